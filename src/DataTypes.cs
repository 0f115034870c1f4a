/// <summary>
/// Plain data for the dungeon and the game: tile types read from JSON, rooms built from the
/// generator's output, and the enums shared by the other classes.
/// </summary>
public class DungeonTile
{
	public int index;
	public string name;
	public float strength;
	/// <summary>
	/// Read by GameManager.IsValidMove, which finds a tile type by its position in
	/// dungeonTileTypes.
	/// </summary>
	public bool walkable;
	public string walkOnSound;
	public string walkOffSound;
	public string function;
	public string ambientLocationSound;
	public string walkOnSpeech;
}


public class DungeonRoom
{
	public int id;
	public int x;
	public int y;
	public string speakText;
}

public enum GameStates { AtMenu, InGame }
public enum MovementDirections { Up, Down, Left, Right }
// Active comes first: an item whose JSON has no "active" is reachable.
public enum MenuActiveType { Active, Inactive }
public enum SpecialMenuTypes { None, Battle }
public enum SpecialMenuCondition { None, HasTechniques, HasMagic }
public enum Modifiers { Left, Right, Up, Down, LowerLeft, LowerRight, Shift, Alt, Control }
/// <summary>
/// Encounter.GetBodyPartLocation maps codes onto these; code 2 and unknown codes give None.
/// </summary>
public enum BodyPartLocation { None, Left, Right, LowerLeft, LowerRight, Up }
public enum JobTypes { None, Fighter }
public enum VoiceEngines { Tolk, SAPI, None }
public enum CreatureClass { None }
public enum RaceTypes { None }
public enum AIPersonalities { None }
public enum GenderType { None }
public enum AITargetTypes { None }
public enum WearTypes { None }
