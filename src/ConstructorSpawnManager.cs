/*
 * The level editor's spawn manager: spawns the palette pieces and picks random pieces for the
 * default field. Piece ids run from 1 to spawnSymbolLength.
 */
using UnityEngine;

public class ConstructorSpawnManager : SpawnManager
{
	public static new ConstructorSpawnManager Instance;

	public int spawnSymbolLength = 6;

	/// <summary>
	/// This Awake hides SpawnManager's, so it sets both instances.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		SpawnManager.Instance = this;
	}

	public int getRandomSymbolIndex()
	{
		return Random.Range(1, spawnSymbolLength + 1);
	}

	/// <summary>
	/// The bomb piece starts with the shortest fuse, id -5.
	/// </summary>
	public Symbol SpawnBombSymbol()
	{
		return Spawn(-5);
	}
}
