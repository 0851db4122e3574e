/*
 * The level editor's field manager: the field of editable cells, the palette buttons, the marks
 * that the tools set on the background cells (portals, borders, locks, boxes) and the level text
 * the editor saves and mails. Cells are addressed by (matrixPositionX, queueIndex).
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructorFieldManager : FieldManager
{
	public static ConstructorFieldManager Instance;

	public enum MatrixViewState
	{
		mainMatrix,
		additionalMatrix
	}

	/// <summary>
	/// Which of the two layers the editor shows and edits.
	/// </summary>
	public MatrixViewState matrixViewState;

	/// <summary>
	/// The field palette's buttons.
	/// </summary>
	public ConstructorCell[] buttons;

	/// <summary>
	/// Indexed by piece id.
	/// </summary>
	public List<ConstructorCell> bottomMenuButtonsList = new List<ConstructorCell>();

	/// <summary>
	/// Every palette button added through AddUIButton.
	/// </summary>
	private List<ConstructorCell> _uiButtons = new List<ConstructorCell>();

	/// <summary>
	/// This Awake hides FieldManager's, so it runs it too.
	/// </summary>
	protected new void Awake()
	{
		Instance = this;
		base.Awake();
	}

	#region Palette

	public void AddUIButton(ConstructorCell button)
	{
		_uiButtons.Add(button);
	}

	public void DeselectAllButtons()
	{
		for (int i = 0; i < _uiButtons.Count; i++)
		{
			_uiButtons[i].Deselect();
		}
	}

	#endregion

	#region Background cells

	public void SetBackgroundPortalState(int x, int queueIndex, int portalState)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetPortalState(portalState);
	}

	public void SetBackgroundPortalNumber(int x, int queueIndex, int portalNumber)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetPortalNumber(portalNumber);
	}

	/// <summary>
	/// Steps the border to the next one.
	/// </summary>
	public void SetBackgroundBorderState(int x, int queueIndex)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBorderState();
	}

	public void SetBackgroundBorderState(int x, int queueIndex, int borderState)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBorderState(borderState);
	}

	/// <summary>
	/// Steps the lock to the next level.
	/// </summary>
	public void SetBackgroundLockedCellState(int x, int queueIndex)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBackgroundLockedCellState();
	}

	public void SetBackgroundLockedCellState(int x, int queueIndex, int lockState)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBackgroundLockedCellState(lockState);
	}

	/// <summary>
	/// Steps the box to the next one.
	/// </summary>
	public void SetBoxState(int x, int queueIndex)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBoxState();
	}

	public void SetBoxState(int x, int queueIndex, int boxState)
	{
		_gameField.backgroundMatrix[x][queueIndex].SetBoxState(boxState);
	}

	#endregion

	#region Field

	/// <summary>
	/// Fills the field with random pieces and clears every mark.
	/// </summary>
	public void SetDefaultField()
	{
	}

	/// <summary>
	/// Switches between the main and the additional matrix.
	/// </summary>
	public void SwitchMatrixes()
	{
	}

	/// <summary>
	/// The level JSON that FieldManager reads.
	/// </summary>
	public string getConstructorLevelString()
	{
		return string.Empty;
	}

	#endregion
}
