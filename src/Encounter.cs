/*
 * Holds the actors in a fight and whose turn it is, and offers helpers to the Lua encounter
 * script, which gets this object as its Encounter global. ProcessRound sends a playable actor's
 * turn to the Battle menu and any other actor's turn to the script's DetermineAction.
 */
using System.Collections.Generic;

[MoonSharp.Interpreter.MoonSharpUserData]
public class Encounter
{
	public static Encounter I;
	public List<Actor> actors = new List<Actor>();
	public float difficulty;
	public Actor activeActor;
	public bool active = true;
	public Encounter()
	{
		I = this;
	}
	~Encounter()
	{
		I = null;
	}

/// <summary>
/// Pairs with GetBodyPartLocation: Left gives 4, which maps back to Left; Down gives 2, which maps
/// to None, as does any unlisted modifier.
/// </summary>
public static int GetLocationFromModifier(Modifiers modifier)
{
	switch(modifier)
	{
		case Modifiers.Left: return 4;
		case Modifiers.Down: return 2;
		case Modifiers.LowerLeft: return 1;
		case Modifiers.LowerRight: return 3;
		case Modifiers.Right: return 6;
		case Modifiers.Up: return 8;
		default: return 0;
	}
}
public static BodyPartLocation GetBodyPartLocation(int location)
{
	switch(location)
	{
		case 4: return BodyPartLocation.Left;
		case 6: return BodyPartLocation.Right;
		case 2: return BodyPartLocation.None;
		case 1: return BodyPartLocation.LowerLeft;
		case 3: return BodyPartLocation.LowerRight;
		case 8: return BodyPartLocation.Up;
		default: return BodyPartLocation.None;
	}
}

	//helper functions
	public void ProcessRound()
	{
		if(active)
		{
			if(activeActor.playable)
			{
				UI.I.LoadMenu("Battle");
			} else {
				GameManager.I.encounterScript.Call(GameManager.I.encounterScript.Globals["DetermineAction"]);
			}
		}
		else
		{
			UI.I.LoadMenu("Main");
		}
	}

	public float RandomRange(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	public int RandomIntRange(int min, int max)
	{
		// Unity's integer Range excludes max, so adding 1 makes it inclusive: (1, 6) can return 6.
		return UnityEngine.Random.Range(min, max+1);
	}

	public void Speak(string text)
	{
		TTS.I.Speak(text, true);
	}

	public void Log(string text)
	{
		UnityEngine.Debug.Log(text);
	}
}
