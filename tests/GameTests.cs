using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test builds the example's scene and runs the engine stand-in's frames on key lines.
public class GameTests
{
	List<Component> scene;
	string[] output;

	// Feeds fightKeys while the opening fight lasts (none when null), then the given lines. The
	// lines are read lazily, one frame at a time, so an iterator can look at the game between them.
	class Keys : TextReader
	{
		public string fightKeys;
		public IEnumerator<string> lines;
		int fightFrames = 200;

		public override string ReadLine()
		{
			if (fightKeys != null && GameManager.I.encounter.active && fightFrames-- > 0)
				return fightKeys;
			return lines.MoveNext() ? lines.Current : null;
		}
	}

	// Returns the spoken texts, in order.
	List<string> Play(string fightKeys, IEnumerable<string> lines)
	{
		GameObject.scene.Clear();
		Scene.Build();
		scene = GameObject.scene.SelectMany(g => g.components).ToList();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Application.Run(new Keys { fightKeys = fightKeys, lines = lines.GetEnumerator() });
		}
		finally
		{
			Console.SetOut(console);
		}
		// Encounter's finalizer clears Encounter.I, even when a later Encounter has set it.
		GC.SuppressFinalize(Get<GameManager>().encounter);
		this.output = output.ToString().Split(Environment.NewLine);
		return this.output.Where(l => l.Contains(" says: ")).Select(l => l.Substring(l.IndexOf(" says: ") + 7)).ToList();
	}

	List<string> Play(string fightKeys, params string[] lines)
	{
		return Play(fightKeys, (IEnumerable<string>)lines);
	}

	T Get<T>()
	{
		return scene.OfType<T>().Single();
	}

	[Fact]
	public void StartSpeaksTheIntroBuildsTheDungeonAndOpensTheFight()
	{
		List<string> spoken = Play(null);
		Assert.Equal(new[] { "Welcome to the dungeon, a game played by ear. Version 0.1.", "Main Start Game", "Human. Attack" }, spoken);
		int[,] map = Get<GameManager>().dungeonRaw;
		Assert.Equal(new[] { 16, 16 }, new[] { map.GetLength(0), map.GetLength(1) });
		Assert.Equal(new[] { 8, 8 }, new[] { Get<Player>().location.x, Get<Player>().location.y });
		// The border is wall, there is one exit, and every walkable cell is reached from the centre.
		Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { map[i, 0], map[i, 15], map[0, i], map[15, i] }));
		Assert.Single(map.Cast<int>(), c => c == 5);
		HashSet<(int, int)> reached = new HashSet<(int, int)>();
		Stack<(int, int)> open = new Stack<(int, int)>(new[] { (8, 8) });
		while (open.Count > 0)
		{
			(int x, int y) = open.Pop();
			if (map[x, y] != 0 && reached.Add((x, y)))
				foreach ((int, int) next in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
					open.Push(next);
		}
		Assert.Equal(map.Cast<int>().Count(c => c != 0), reached.Count);
	}

	[Fact]
	public void AWholeFightEndsOnTheMainMenu()
	{
		List<string> spoken = Play("Keypad8 Return");
		Assert.Equal("Target Wolf", spoken[3]);
		Assert.Contains(spoken, s => s.StartsWith("Wolf hits") || s.StartsWith("Wolf misses"));
		Assert.All(spoken.Where(s => s.StartsWith("Human hits")), s => Assert.StartsWith("Human hits the Wolf's head", s));
		Assert.Matches("^(Human|Wolf) wins the fight.$", spoken[spoken.Count - 2]);
		Assert.Equal("Main Start Game", spoken.Last());
		Assert.False(Get<GameManager>().encounter.active);
	}

	[Fact]
	public void TheLowestNextActionActsAndTheLastSideStandingWins()
	{
		List<string> spoken = Play(null, Turns());
		Assert.Equal("Human wins the fight.", spoken[spoken.Count - 2]);
		Assert.Equal("Main Start Game", spoken.Last());
	}

	IEnumerable<string> Turns()
	{
		Encounter encounter = Get<GameManager>().encounter;
		Actor human = encounter.actors[0], wolf = encounter.actors[1];
		Assert.Same(human, encounter.activeActor);
		// The wolf, now first, acts on its own, and then the human's menu comes back.
		wolf.nextAction = 1;
		Get<GameManager>().StartEncounter();
		Assert.Same(human, encounter.activeActor);
		Assert.True(wolf.nextAction > 1);
		// A dead actor never acts, however early.
		wolf.hpCurrent = 0;
		wolf.nextAction = 0;
		Get<GameManager>().StartEncounter();
		Assert.False(encounter.active);
		yield break;
	}

	[Fact]
	public void MenuNavigationWrapsAndPassesOverInactiveItems()
	{
		// Techniques and Magic are Inactive, so Attack is the only item reached in the fight menu.
		Assert.Equal(new[] { "Attack", "Attack" }, Play(null, "DownArrow", "UpArrow").Skip(3));
		List<string> spoken = Play("Return", "UpArrow", "DownArrow", "RightArrow", "S", "LeftArrow", "W");
		Assert.Equal(new[] { "Exit", "Start Game", "Options", "Exit", "Options", "Start Game" }, spoken.TakeLast(6));
	}

	[Fact]
	public void MenuItemsRunTheirActionsAndOpenTheirMenus()
	{
		List<string> spoken = Play("Return", Actions());
		Assert.Equal(new[] { "System Resume", "Menu Closed.", "System Resume", "Menu Closed.", "System Resume", "Return to Main Menu",
			"Main Start Game", "Options", "Options Change Voice", "Main Start Game", "Exit" }, spoken.TakeLast(11));
	}

	IEnumerable<string> Actions()
	{
		GameManager gameManager = Get<GameManager>();
		yield return "Return";
		Assert.Equal(GameStates.InGame, gameManager.state);
		yield return "Escape";
		Assert.Equal(GameStates.AtMenu, gameManager.state);
		yield return "Escape";
		Assert.Equal(GameStates.InGame, gameManager.state);
		// In play, Return runs no menu item.
		yield return "Return";
		yield return "Escape";
		yield return "Return";
		Assert.Equal(GameStates.InGame, gameManager.state);
		yield return "Escape";
		yield return "DownArrow";
		yield return "Return";
		Assert.Equal(GameStates.AtMenu, gameManager.state);
		yield return "RightArrow";
		yield return "Return";
		yield return "Escape";
		yield return "UpArrow";
		yield return "Return";
		// Exit has quit: this line is never read.
		throw new Exception("The frames went on after Exit.");
	}

	[Fact]
	public void WalkingStepsOntoWalkableCellsAndNotIntoWalls()
	{
		List<string> spoken = Play("Return", Walk());
		Assert.Equal(new[] { "Sound Step at Player", "Sound StepWall at Player", "Sound StepStone at Player", "Sound Step at Player", "Sound StepWall at Player" }, output.Where(l => l.StartsWith("Sound Step")));
		Assert.Contains("Sound StairsUp at UpSoundSource", output);
		Assert.StartsWith("You enter ", spoken.Last());
	}

	IEnumerable<string> Walk()
	{
		int[,] map = Get<GameManager>().dungeonRaw;
		Player player = Get<Player>();
		// Floor above the start, the exit above that, and a wall to the left of the floor.
		map[8, 9] = 1;
		map[8, 10] = 5;
		map[7, 9] = 0;
		map[8, 8] = 3;
		yield return "Return";
		yield return "UpArrow";
		Assert.Equal(9, player.location.y);
		yield return "LeftArrow";
		Assert.Equal(8, player.location.x);
		yield return "DownArrow";
		Assert.Equal(8, player.location.y);
		// Onto the top row, then off it: the step would wrap onto the bottom row's wall.
		map[8, 14] = map[8, 15] = 1;
		player.location.y = 14;
		yield return "UpArrow";
		yield return "UpArrow";
		Assert.Equal(15, player.location.y);
	}

	[Fact]
	public void SpaceOrPeriodOnTheExitMakesANewDungeon()
	{
		Play("Return", NewDungeons());
	}

	IEnumerable<string> NewDungeons()
	{
		GameManager gameManager = Get<GameManager>();
		int[,] first = gameManager.dungeonRaw;
		yield return "Space";
		int[,] second = gameManager.dungeonRaw;
		Assert.NotSame(first, second);
		second[8, 8] = 3;
		yield return "Period";
		Assert.Same(second, gameManager.dungeonRaw);
		second[8, 8] = 5;
		yield return "Period";
		Assert.NotSame(second, gameManager.dungeonRaw);
	}

	[Fact]
	public void SpeechRateStepsByAHundredNeverBelowZeroAndIsKept()
	{
		PlayerPrefs.SetInt("VoiceRate", 0);
		List<string> spoken = Play(null, "Equals", "Equals", "Minus", "Minus", "Minus", "Equals");
		Assert.Equal(new[] { "Voice rate: 100", "Voice rate: 200", "Voice rate: 100", "Voice rate: 0", "Voice rate: 0", "Voice rate: 100" }, spoken.Skip(3));
		Play(null);
		Assert.Equal(100, Get<TTS>().rate);
	}

	[Fact]
	public void ChangeVoiceCyclesAndIsKeptAndTheEngineAlternates()
	{
		PlayerPrefs.SetInt("VoiceNumber", 2);
		List<string> spoken = Play("Return", "RightArrow", "Return", "Return", "Return", "DownArrow", "Return", "Return");
		Assert.Equal(new[] { "Voice set to Anna", "Voice set to Bruno", "Change Voice Engine", "Voice Engine Changed to SAPI.", "Voice Engine Changed to Tolk." }, spoken.TakeLast(5));
		Play(null);
		Assert.Equal(1, Get<TTS>().voiceNumber);
	}
}
