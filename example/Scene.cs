/*
 * Builds the example's scene, which Application.Run then plays. The "Game" object carries
 * MacSpeech, TTS, UI, GameManager and Main, and Run sends Awake and Start in that order of adding.
 * The player has a tile prefab with four named sound-source children. A renderer-bearing dungeon
 * tile and six materials complete the GameManager's settings.
 */
using UnityEngine;

// The engine's part: the scene's objects and what Unity's inspector would set on them.
public static class Scene
{
	public static void Build()
	{
		GameObject game = new GameObject("Game");
		game.AddComponent<MacSpeech>();
		game.AddComponent<TTS>();
		game.AddComponent<UI>();
		GameManager gameManager = game.AddComponent<GameManager>();
		game.AddComponent<Main>();
		Player player = new GameObject("Player").AddComponent<Player>();
		// Instantiate copies a Transform with its children, so each copy of this prefab keeps the
		// four sound sources, which can be found by name.
		player.playerPrefab = new GameObject("PlayerTile").transform;
		foreach (string name in new[] { "UpSoundSource", "DownSoundSource", "LeftSoundSource", "RightSoundSource" })
		{
			new GameObject(name).transform.parent = player.playerPrefab;
		}
		GameObject tile = new GameObject("DungeonTile");
		// Copy gives a renderer only to copies of a tile that has one.
		tile.AddComponent<Renderer>();
		gameManager.dungeonTile = tile.transform;
		gameManager.floorMaterial = new Material();
		gameManager.wallMaterial = new Material();
		gameManager.roomMaterial = new Material();
		gameManager.doorMaterial = new Material();
		gameManager.playerMaterial = new Material();
		gameManager.exitMaterial = new Material();
	}
}
