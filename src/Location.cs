/// <summary>
/// A grid cell's x and y, such as the player's place on the map.
/// </summary>
public class Location
{
	public int x;
	public int y;
}
