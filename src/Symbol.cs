/*
 * One gem on the board; ConstructorCell builds the editor's cells on it. A gem knows its colour id,
 * its level and lock level, its place in the field matrix, its four neighbours and the spot it
 * moves to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Symbol : MonoBehaviour {

	#region Ids

	// Colours are 1 to 6 in the order green, yellow, white, blue, violet, red; forbiddenSymbols
	// and the rune table use the same order.
	public const int GreenID = 1;
	public const int YellowID = 2;
	public const int WhiteID = 3;
	public const int BlueID = 4;
	public const int VioletID = 5;
	public const int RedID = 6;
	public const int Brilliant = 7;
	// -1 is a random gem, -2 an empty cell, -3 the special gem and -5 to -8 the bombs.
	public const int UniqueID = -3;

	#endregion

	public int id;
	public int level = 1;
	public int lockLevel;

	#region Field position

	public int matrixPositionX;
	public int matrixPositionY;
	public int queueIndex;

	/// <summary>
	/// The resting place of the gem; dragging and explosions move the gem away from it and back.
	/// </summary>
	public Vector3 targetPosition;

	public Symbol left;
	public Symbol right;
	public Symbol up;
	public Symbol down;

	#endregion

	public bool isSelected;

	#region Init

	public void Init(int id)
	{
		this.id = id;
	}

	public void Init(int id, int level)
	{
		this.id = id;
		this.level = level;
	}

	public void Init()
	{
	}

	#endregion

	public void SetLockState(int lockLevel)
	{
		this.lockLevel = lockLevel;
	}

	/// <summary>
	/// Keeps a dragged gem near its resting place.
	/// </summary>
	public void ClampPosition()
	{
	}

	public IEnumerator PlayReplacement()
	{
		yield break;
	}

	/// <summary>
	/// The gems around this one.
	/// </summary>
	public List<Symbol> getNeighbourList()
	{
		return new List<Symbol>();
	}
}
