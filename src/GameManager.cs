/*
 * Builds and holds the dungeon grid and wires up the Lua encounter script. Start loads the tile
 * types and the encounter script and registers script-visible types. Main later passes the
 * generator's output to SetDungeon, which fills rooms, starts ambient sounds, fills dungeonRaw,
 * centres the player and places one tile object per cell; IsValidMove then reads dungeonRaw
 * against the tile types.
 */
using System.Collections.Generic;
using UnityEngine;
using MoonSharp.Interpreter;
using DarkTonic.MasterAudio;

public class GameManager : MonoBehaviour
{

	public static GameManager I;
	public int[,] dungeonRaw;
	public List<DungeonRoom> rooms; 
	public Transform dungeonTile;
	public Material floorMaterial, wallMaterial, roomMaterial, doorMaterial, playerMaterial, exitMaterial;
	public List<DungeonTile> dungeonTileTypes;
	public Script encounterScript;
	public GameStates state = GameStates.AtMenu;
	public Encounter encounter;
	

	void Awake()
	{
		I = this;
	}
	// Use this for initialization
	void Start () 
	{
		dungeonTileTypes = Main.I.LoadJSON<List<DungeonTile>>("/Types/DungeonTileTypes");
		// Running the script once here defines the global functions that StartEncounter and
		// ProcessRound call.
		encounterScript = Main.I.LoadAndReturnScript("Encounter");
		//register the user data types as usable in scripts.
		UserData.RegisterAssembly();
		
	}

	void OnDestroy()
	{
		I = null;
	}

	public void StartEncounter()
	{
		// encounter must be assigned first, as Main.Update does before calling this.
		encounterScript.Globals["Encounter"] = encounter;
		encounterScript.Call(encounterScript.Globals["GetNextCombatActor"]);
	}



	public void SetDungeon(DynValue dungeon)
	{
		rooms = new List<DungeonRoom>();
		// Tuple item 1 holds room tables; Lua arrays start at 1, so i runs from 1 to Length
		// inclusive.
		for(int i = 1; i<=dungeon.Tuple[1].Table.Length; i++)
		{
			DungeonRoom d = new DungeonRoom();
			d.id = (int)dungeon.Tuple[1].Table.Get(i).Table.Get("id").Number;
			d.x = (int)dungeon.Tuple[1].Table.Get(i).Table.Get("x").Number;
			d.y = (int)dungeon.Tuple[1].Table.Get(i).Table.Get("y").Number;
			d.speakText = dungeon.Tuple[1].Table.Get(i).Table.Get("speakText").String;
			rooms.Add(d);
		}
		// Tuple item 2 lists ambient sounds, each started in 3D with its x, y placed on the
		// world's x, z plane.
		for(int i = 1; i<=dungeon.Tuple[2].Table.Length; i++)
		{
			Vector3 l = new Vector3((float)dungeon.Tuple[2].Table.Get(i).Table.Get("x").Number, 0f, (float)dungeon.Tuple[2].Table.Get(i).Table.Get("y").Number);
			MasterAudio.PlaySound3DAtVector3(dungeon.Tuple[2].Table.Get(i).Table.Get("ambientSound").String, l);
		}
		Table generatedMap = dungeon.Tuple[0].Table;
		// The grid is treated as square, its side being the row count of item 0.
		int size = generatedMap.Length;
		dungeonRaw = new int[size, size];
		for(int x = 0; x < size; x++)
		{
			for(int y = 0; y < size; y++)
			{
				// Lua index (y+1, x+1) lands in dungeonRaw[y, x], so dungeonRaw's first index is
				// the Lua table's first index; later code reads it as world x.
				dungeonRaw[y, x] = int.Parse(generatedMap[y+1, x+1].ToString());	
			}
		}
		// With a side of 16 the player starts at (8, 8); Player.I must already exist.
		Player.I.location.x = size / 2;
		Player.I.location.y = size / 2;
		GameObject tiles = GameObject.Find("DungeonTileParent");
		if(tiles==null)
		{
			tiles = new GameObject("DungeonTileParent");
		}
		else
		{
			// Destroying the old parent removes every tile from an earlier dungeon before
			// rebuilding.
			DestroyImmediate(tiles);
			tiles = new GameObject("DungeonTileParent");
		}
		for(int y = 0; y < size; y++)
			{
				for(int x = 0; x < size; x++)
				{
					Transform tile = (Transform)Instantiate(dungeonTile, new Vector3(x, 0, y), Quaternion.identity);
					// Codes 0, 3, 2 and 5 get wall, room, door and exit materials; other codes
					// keep the prefab's material.
					if(dungeonRaw[x, y]==0)
					{
						tile.renderer.material = wallMaterial;
					}
					else if(dungeonRaw[x, y]==3)
					{
						tile.renderer.material = roomMaterial;
					}
					else if(dungeonRaw[x, y]==2)
					{
						tile.renderer.material = doorMaterial;
					}
					else if(dungeonRaw[x, y]==5)
					{
						tile.renderer.material = exitMaterial;
					}
					tile.parent = tiles.transform;
				}
			}
	}


	/// <summary>
	/// The tile code indexes dungeonTileTypes, so the list order must match the codes. A step off an
	/// edge wraps to the opposite edge, as UI.Update moves it, so that cell must be walkable. A
	/// blocked move plays StepWall.
	/// </summary>
	public bool IsValidMove(MovementDirections direction)
	{
		switch(direction)
		{
			case MovementDirections.Right:
				// At the last column, such as x 15 with a side of 16, the move wraps, so column 0
				// is checked instead.
				if(Player.I.location.x+1>dungeonRaw.GetLength(0)-1)
				{
					if(!dungeonTileTypes[dungeonRaw[0, Player.I.location.y]].walkable)
					{
						break;
					}
					return true;
				}
				if(dungeonTileTypes[dungeonRaw[Player.I.location.x+1, Player.I.location.y]].walkable)
				{
					return true;
				}
				break;
			case MovementDirections.Left:
				if(Player.I.location.x-1<0)
				{
					if(!dungeonTileTypes[dungeonRaw[dungeonRaw.GetLength(0)-1, Player.I.location.y]].walkable)
					{
						break;
					}
					return true;
				}
				if(dungeonTileTypes[dungeonRaw[Player.I.location.x-1, Player.I.location.y]].walkable)
				{
					return true;
				}
				break;
			case MovementDirections.Up:
				if(Player.I.location.y+1>dungeonRaw.GetLength(1)-1)
				{
					if(!dungeonTileTypes[dungeonRaw[Player.I.location.x, 0]].walkable)
					{
						break;
					}
					return true;
				}
				if(dungeonTileTypes[dungeonRaw[Player.I.location.x, Player.I.location.y+1]].walkable)
				{
					return true;
				}
				break;
			case MovementDirections.Down:
				if(Player.I.location.y-1<0)
				{
					if(!dungeonTileTypes[dungeonRaw[Player.I.location.x, dungeonRaw.GetLength(1)-1]].walkable)
					{
						break;
					}
					return true;
				}
				if(dungeonTileTypes[dungeonRaw[Player.I.location.x, Player.I.location.y-1]].walkable)
				{
					return true;
				}
				break;

		}
		// Each blocked direction breaks out of the switch to reach this sound.
		MasterAudio.PlaySound3DAndForget("StepWall", Player.I.transform);
		return false;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
