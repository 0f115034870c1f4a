/*
 * Boots the game: Start speaks the intro, opens the main menu and builds the dungeon from a Lua
 * generator, and the first Update sets up a test fight between two actors loaded from JSON. The
 * loaders read text files from the Entities and Scripts folders under the working directory.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;

public class Main : MonoBehaviour
{

	public static Main I;
	bool firstDebug = true;

	void Awake()
	{
		I = this;
	}

	void OnDestroy()
	{
		I = null;
	}
	// Use this for initialization
	void Start () 
	{
		//print out the game version and description.
		Dictionary<string,string> intro = LoadJSON<Dictionary<string, string>>("Intro");
		// Intro.txt must hold the keys introduction and version.
		TTS.I.Speak(intro["introduction"] + " " + intro["version"]);
		UI.I.LoadMenu("Main");
		GenerateDungeon();
	}

	void Update()
	{
		// firstDebug makes this setup run once, on the first frame.
		if(firstDebug)
		{
			firstDebug = false;
			List<Actor> actors = LoadJSON<List<Actor>>("/Actors/Actors");
			List<Job> jobs = LoadJSON<List<Job>>("/Jobs/Jobs");
			UnityEngine.Debug.Log(jobs[0].type);
			Actor human = actors.Where(p => p.name == "Human").FirstOrDefault();
			Actor wolf = actors.Where(p => p.name == "Wolf").FirstOrDefault();
			human.LoadBodyType();
			wolf.LoadBodyType();
			// LoadBodyType runs before this, so the human's hp ends as the Fighter job's hpBonus.
			human.SetPrimaryJob(jobs.Where(p => p.type == JobTypes.Fighter).FirstOrDefault());
			GameManager.I.encounter = new Encounter();
			GameManager.I.encounter.actors.Add(human);
			GameManager.I.encounter.actors.Add(wolf);
			wolf.nextAction = 11f;
			wolf.team = 1;
			human.nextAction = 3f;
			human.playable = true;
			GameManager.I.StartEncounter();
		}
	}

	public T LoadJSON<T>(string name)
	{
		// For "/Jobs/Jobs" this reads <working dir>/Entities//Jobs/Jobs.txt.
		string path = Path.GetFullPath(".") + "/Entities/" + name + ".txt";
		string json = System.IO.File.ReadAllText(path);
		return JsonConvert.DeserializeObject<T>(json);
	}

	public void GenerateDungeon()
	{
		string generator = LoadScript("DungeonGenerator");
		Script script = new Script();
		script.DoString(generator);	
		// The returned tuple must follow SetDungeon's layout: map grid, rooms, then ambient
		// sounds.
		DynValue dungeon = script.Call(script.Globals["GenerateDungeon"], 16);
		GameManager.I.SetDungeon(dungeon);
	}

	IEnumerator LoadExternalSound()
	{
		WWW sound = new WWW ("file://C:/Users/sampleuser/Documents/Unity Projects/Entombed2/Entities/Sounds/axehit01.wav");
		// Polls once per frame until the download finishes, then plays the clip at this object's
		// position.
		while(!sound.isDone)
		{
			yield return new WaitForEndOfFrame();
		}
		UnityEngine.Debug.Log("Done.");
		AudioClip ac = sound.audioClip;
		UnityEngine.Debug.Log(ac.length);
		AudioSource.PlayClipAtPoint(ac, this.transform.position);
	}

	public string LoadScript (string script)
	{
		string path = Path.GetFullPath(".") + "/Scripts/" + script + ".txt";
		return System.IO.File.ReadAllText(path);
	}

	/// <summary>
	/// Unlike LoadScript, this runs the source in a fresh Script so its globals exist; each call
	/// gets separate globals.
	/// </summary>
	public Script LoadAndReturnScript (string script)
	{
		string path = Path.GetFullPath(".") + "/Scripts/" + script + ".txt";
		string code = System.IO.File.ReadAllText(path);
		Script s =  new Script();
		s.DoString(code);
		return s;
	}
}
