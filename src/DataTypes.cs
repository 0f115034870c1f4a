/// <summary>
/// The list in DungeonTileTypes is indexed by tile code, so each entry's position must equal its
/// code.
/// </summary>
public class DungeonTile
{
	public int index;
	public string name;
	public float strength;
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
