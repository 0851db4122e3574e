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

	/// <summary>
	/// In the editor an empty cell (-2) holds a piece too, so that the tools can paint it.
	/// </summary>
	public override Symbol Spawn(int index)
	{
		if (index != -2)
		{
			return base.Spawn(index);
		}
		Symbol symbol = base.Spawn(-1);
		symbol.id = -2;
		return symbol;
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
