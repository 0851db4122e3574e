/*
 * The board that FieldManager builds from a level: the gems in fieldMatrix and the background
 * cells in backgroundMatrix, both indexed [matrixPositionX][queueIndex], and the swaps, matches,
 * hints, boosts and tutorial locks that FieldManager hands on to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Field : MonoBehaviour {

	public FieldManager fieldManager;

	/// <summary>
	/// A cell without a gem holds null.
	/// </summary>
	public List<Symbol[]> fieldMatrix = new List<Symbol[]>();
	public List<BackgroundCell[]> backgroundMatrix = new List<BackgroundCell[]>();

	/// <summary>
	/// In play the editor's marks on the background cells are hidden; ConstructorField keeps them.
	/// </summary>
	public bool hideConstructorFlags = true;

	/// <summary>
	/// The length of one cell step on screen.
	/// </summary>
	public float symbolVectorSize;

	#region GameField

	public void GenerateField(GenerateFieldParams fieldParams)
	{
	}

	public void InitMatchFigures(MatchFigure[] figures)
	{
	}

	public IEnumerator RedrawField(float heigthLimit, float widthLimit, float widthOffset, float heigthOffset)
	{
		yield break;
	}

	#endregion

	#region Swap

	public bool Swap(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial)
	{
		return false;
	}

	public bool SwapByBoost(Vector2 symbolMatrixPosition, Vector2 swapDirection, bool includeSpecial)
	{
		return false;
	}

	public bool HandleHints(int maxHints, bool showHint)
	{
		return false;
	}

	public IEnumerator Shuffle()
	{
		yield break;
	}

	#endregion

	#region MatchLogick

	public List<MatchInfo> GetMatches(bool includeSpecial)
	{
		return new List<MatchInfo>();
	}

	public List<MatchInfo> GetUniqueMatches()
	{
		return new List<MatchInfo>();
	}

	public IEnumerator HandleMatchEvent(List<MatchInfo> matchList)
	{
		yield break;
	}

	public IEnumerator EndOfGameDestroyEvent(int count)
	{
		yield break;
	}

	#endregion

	#region BoostRules

	public IEnumerator ActivateSelectiveBoost(BoostInfo boost, Symbol selectedSymbol)
	{
		yield break;
	}

	public IEnumerator ActivateRandomBoost(BoostInfo boost)
	{
		yield break;
	}

	public IEnumerator ActivateRandomChangeBoost(BoostInfo boost)
	{
		yield break;
	}

	#endregion

	#region TutorialMechanics

	public void LockAllGems()
	{
	}

	public void UnlockAllGems()
	{
	}

	public void LockTutorialMatrix()
	{
	}

	public void UnlockActiveTutorialElements(Vector2[] elements)
	{
	}

	public void StopTutorial()
	{
	}

	public void UnlockElementAsUsable(Vector2 element, Vector2 allowedReplacementDirection)
	{
	}

	#endregion

	#region Selection grid, arrows and buckets

	public void SetBackgroundSelectionGridState(bool isActive)
	{
	}

	public void ShowSpecialArrows(Vector2[] elements)
	{
	}

	public void HideSpecialArrows(Vector2[] elements)
	{
	}

	public void ShowSpecialBuckets(Vector2[] elements)
	{
	}

	public void HideSpecialBuckets(Vector2[] elements)
	{
	}

	#endregion
}
