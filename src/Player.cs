/*
 * Tracks the player's grid location and keeps a spawned marker object drawn above that cell.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public Location location;
	public static Player I;
	public Transform playerPrefab;
	public Transform playerTile;
	public Transform upSoundSource, downSoundSource, leftSoundSource, rightSoundSource;
	void Awake()
	{
		I = this;
		location = new Location();
	}

	void Start()
	{
		playerTile = (Transform)Instantiate(playerPrefab);
		upSoundSource = playerTile.FindChild("UpSoundSource");
		downSoundSource = playerTile.FindChild("DownSoundSource");
		leftSoundSource = playerTile.FindChild("LeftSoundSource");
		rightSoundSource = playerTile.FindChild("RightSoundSource");
	}

	void OnDestroy()
	{
		I = null;
	}
	// Update is called once per frame
	void Update ()
	{
		// Grid (x, y) maps to world (x, z) like the dungeon tiles, with 0.2 lifting the marker
		// above them: (8, 8) becomes (8, 0.2, 8).
		playerTile.position = new Vector3(location.x, 0.2f, location.y);
	}
}
