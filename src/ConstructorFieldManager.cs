/*
 * The level editor's field manager: the field of editable cells, the palette buttons, the marks
 * that the tools set on the background cells (portals, borders, locks, boxes) and the level text
 * the editor saves and mails. Cells are addressed by (matrixPositionX, queueIndex).
 */
using System.Collections.Generic;
using System.Text.Json;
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
	/// The main matrix's levels and locks, kept while the additional matrix is shown.
	/// </summary>
	private List<int[]> _mainLevels;
	private List<int[]> _mainLocks;

	/// <summary>
	/// This Awake hides FieldManager's, so it runs it too.
	/// </summary>
	protected new void Awake()
	{
		Instance = this;
		base.Awake();
	}

	/// <summary>
	/// The editor only builds the field: nothing is matched or played.
	/// </summary>
	private void Start()
	{
		InitGameField(debug.Length > 0 ? debug : GameInfoKeeper.MapInput);
	}

	/// <summary>
	/// Builds the field as FieldManager does, but as a ConstructorField whose cells the tools paint.
	/// </summary>
	protected override void GenerateField(List<int[]> matrix, List<int[]> figureIndexes,
		List<int[]> figureLevels, List<int[]> lockedSymbolsIndexes,
		List<int[]> backbroundBodrersIndexes, List<int[]> portalInIndexes,
		List<int[]> portalOutIndexes, List<int[]> backgroundLockedIndexes,
		List<int[]> boxIndexes, List<int[]> additionalMatrixIndexes)
	{
		GameObject _field = new GameObject("field");
		ConstructorField field = _field.AddComponent<ConstructorField>();
		field.fieldManager = this;
		_gameField = field;
		_field.transform.parent = transform;

		GenerateFieldParams gp = new GenerateFieldParams();
		gp.matrix = matrix;
		gp.boxIndexes = boxIndexes;
		gp.widthLimit = widthLimit;
		gp.heigthLimit = heigthLimit;
		gp.widthOffset = widthOffset;
		gp.heigthOffset = heigthOffset;
		gp.figureLevels = figureLevels;
		gp.figureIndexes = figureIndexes;
		gp.portalInIndexes = portalInIndexes;
		gp.portalOutIndexes = portalOutIndexes;
		gp.lockedSymbolsIndexes = lockedSymbolsIndexes;
		gp.backgroundLockedIndexes = backgroundLockedIndexes;
		gp.additionalMatrixIndexes = additionalMatrixIndexes;
		gp.backgroundBodrersIndexes = backbroundBodrersIndexes;
		field.GenerateField(gp);

		field.additionalMatrixIndexes = additionalMatrixIndexes;
		field.InitComponents();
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
		((ConstructorField)_gameField).SetDefaultField();
	}

	/// <summary>
	/// Switches between the main and the additional matrix. Both are edited on the same cells: the
	/// main matrix's pieces, levels, locks and selection are kept aside while the additional one is
	/// shown, and the additional one is read back from the cells when the main one returns. A cell
	/// without an additional piece shows nothing and is kept as -2.
	/// </summary>
	public void SwitchMatrixes()
	{
		ConstructorField field = (ConstructorField)_gameField;
		if (matrixViewState == MatrixViewState.mainMatrix)
		{
			field.matrixCellIndexes = field.getMatrix();
			field.matrixSymbolIndexes = GetCells(symbol => symbol.id);
			_mainLevels = GetCells(symbol => symbol.level);
			_mainLocks = GetCells(symbol => symbol.lockLevel);
			ShowCells(field.additionalMatrixIndexes, null, null, null);
			matrixViewState = MatrixViewState.additionalMatrix;
		}
		else
		{
			field.additionalMatrixIndexes = GetCells(symbol => symbol.GetComponent<SpriteRenderer>().enabled ? symbol.id : -2);
			ShowCells(field.matrixSymbolIndexes, _mainLevels, _mainLocks, field.matrixCellIndexes);
			matrixViewState = MatrixViewState.mainMatrix;
		}
	}

	/// <summary>
	/// A value of every cell, column by column.
	/// </summary>
	private List<int[]> GetCells(System.Func<Symbol, int> value)
	{
		List<int[]> cells = new List<int[]>();
		foreach (Symbol[] column in _gameField.fieldMatrix)
		{
			cells.Add(System.Array.ConvertAll(column, symbol => value(symbol)));
		}
		return cells;
	}

	/// <summary>
	/// Puts pieces on the cells (-2 where ids has none). Without levels, locks and selection the
	/// pieces are level 1, unlocked, and only the cells that hold one are shown.
	/// </summary>
	private void ShowCells(List<int[]> ids, List<int[]> levels, List<int[]> locks, List<int[]> selected)
	{
		for (int x = 0; x < _gameField.fieldMatrix.Count; x++)
		{
			for (int q = 0; q < _gameField.fieldMatrix[x].Length; q++)
			{
				Symbol symbol = _gameField.fieldMatrix[x][q];
				int id = x < ids.Count && q < ids[x].Length ? ids[x][q] : -2;
				bool shown = selected == null ? id != -2 : System.Array.IndexOf(selected[x], symbol.matrixPositionY) >= 0;
				symbol.Init(id, levels == null ? 1 : levels[x][q]);
				symbol.SetLockState(locks == null ? 0 : locks[x][q]);
				symbol.GetComponent<SpriteRenderer>().enabled = shown;
				symbol.GetComponent<ConstructorCell>().isSelected = shown;
			}
		}
	}

	/// <summary>
	/// The level JSON that FieldManager reads: the selected cells and their marks, the additional
	/// matrix and the rules that LevelSetup applied.
	/// </summary>
	public string getConstructorLevelString()
	{
		ConstructorField field = (ConstructorField)_gameField;
		LevelInfo levelInfo = getAdditionalLevelInfo();

		Dictionary<string, object> matrixInfo = new Dictionary<string, object>();
		matrixInfo.Add("matrixCellIndexes", field.getMatrix());
		matrixInfo.Add("matrixSymbolIndexes", field.getMatrixSymbols());
		matrixInfo.Add("matrixSymbolLevels", field.getMatrixLevels());
		matrixInfo.Add("lockedSymbolsIndexes", field.getMatrixLockedSymbols());
		matrixInfo.Add("backbroundBodrersIndexes", field.getMatrixBackgroundBorderIndexes());
		matrixInfo.Add("portalInIndexes", field.getMatrixPortalsInIndexes());
		matrixInfo.Add("portalOutIndexes", field.getMatrixPortalsOutIndexes());
		matrixInfo.Add("backgroundLockedCellIndexes", field.getMatrixBackgroundLockIndexes());
		matrixInfo.Add("boxIndexes", field.getMatrixBoxIndexes());
		matrixInfo.Add("additionalMatrix", field.getAdditionalMatrixSymbols());

		Dictionary<string, int> tasks = new Dictionary<string, int>();
		foreach (TaskInfo task in levelInfo.tasksPrelevel)
		{
			tasks.Add(task.taskType.ToString(), task.value);
		}

		Dictionary<string, object> rulesPerLevel = new Dictionary<string, object>();
		rulesPerLevel.Add("title", levelInfo.title);
		rulesPerLevel.Add("description", levelInfo.description);
		rulesPerLevel.Add("stepsPerLevel", levelInfo.stepsPerLevel);
		rulesPerLevel.Add("scoresRequired", levelInfo.scoresRequired);
		rulesPerLevel.Add("tasksPerLevel", tasks);
		rulesPerLevel.Add("useBoostWithId", levelInfo.useBoostWithId);
		rulesPerLevel.Add("forbiddenSymbols", levelInfo.forbiddenSymbols);

		Dictionary<string, object> level = new Dictionary<string, object>();
		level.Add("matrixInfo", matrixInfo);
		level.Add("rulesPerLevel", rulesPerLevel);
		return JsonSerializer.Serialize(level);
	}

	#endregion
}
