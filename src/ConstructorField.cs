/*
 * Extends Field for editing. InitComponents attaches a ConstructorCell to every field cell, and
 * the get methods then write out the layout as one int array per fieldMatrix entry. Each export
 * walks fieldMatrix[i] in order and includes only non-null cells whose ConstructorCell is
 * selected. Arrays from different exports therefore line up element for element, provided
 * selection does not change between calls. Background exports read backgroundMatrix at the same
 * [i][j], so it must match fieldMatrix in shape. SetDefaultField refills the field with random
 * symbols that avoid matching their neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConstructorField : Field
{
	private List<int[]> _matrixSymbolIndexes;

	private List<int[]> _matrixCellIndexes;

	private List<int[]> _additionalMatrixIndexes;

	private List<int[]> _matrixPortalInIndexes;

	private List<int[]> _matrixPortalOutIndexes;

	/// <summary>
	/// These list properties create an empty list on first read, so a get never returns null.
	/// Assigning null is allowed, and the next get replaces it with a fresh empty list.
	/// </summary>
	public List<int[]> additionalMatrixIndexes
	{
		get
		{
			if (_additionalMatrixIndexes == null)
			{
				_additionalMatrixIndexes = new List<int[]>();
			}
			return _additionalMatrixIndexes;
		}
		set
		{
			_additionalMatrixIndexes = value;
		}
	}

	public List<int[]> matrixSymbolIndexes
	{
		get
		{
			if (_matrixSymbolIndexes == null)
			{
				_matrixSymbolIndexes = new List<int[]>();
			}
			return _matrixSymbolIndexes;
		}
		set
		{
			_matrixSymbolIndexes = value;
		}
	}

	public List<int[]> matrixCellIndexes
	{
		get
		{
			if (_matrixCellIndexes == null)
			{
				_matrixCellIndexes = new List<int[]>();
			}
			return _matrixCellIndexes;
		}
		set
		{
			_matrixCellIndexes = value;
		}
	}

	public List<int[]> matrixPortalInIndexes
	{
		get
		{
			if (_matrixPortalInIndexes == null)
			{
				_matrixPortalInIndexes = new List<int[]>();
			}
			return _matrixPortalInIndexes;
		}
		set
		{
			_matrixPortalInIndexes = value;
		}
	}

	public List<int[]> matrixPortalOutIndexes
	{
		get
		{
			if (_matrixPortalOutIndexes == null)
			{
				_matrixPortalOutIndexes = new List<int[]>();
			}
			return _matrixPortalOutIndexes;
		}
		set
		{
			_matrixPortalOutIndexes = value;
		}
	}

	private void Awake()
	{
		hideConstructorFlags = false;
	}

	/// <summary>
	/// This must run before any export or SetDefaultField, because those call
	/// GetComponent&lt;ConstructorCell&gt;() on every cell. Unlike them, it does not skip null
	/// entries. A cell id of -1 is replaced with a random index from ConstructorSpawnManager.
	/// </summary>
	public void InitComponents()
	{
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				ConstructorCell constructorCell = fieldMatrix[i][j].gameObject.AddComponent<ConstructorCell>();
				if (fieldMatrix[i][j].id == -1)
				{
					constructorCell.id = ConstructorSpawnManager.Instance.getRandomSymbolIndex();
				}
				else
				{
					constructorCell.id = fieldMatrix[i][j].id;
				}
			}
		}
	}

	/// <summary>
	/// Stores matrixPositionY rather than the loop index j. Each selected cell keeps its position
	/// even though unselected cells are dropped from the array.
	/// </summary>
	public List<int[]> getMatrix()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					list2.Add(fieldMatrix[i][j].matrixPositionY);
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixSymbols()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (!(fieldMatrix[i][j] != null) || !fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					continue;
				}
				// A level 3 cell whose id is -1 is written as 1 instead of its id. Every other
				// selected cell writes its id.
				if (fieldMatrix[i][j].level == 3 && fieldMatrix[i][j].id == -1)
				{
					list2.Add(1);
					continue;
				}
				list2.Add(fieldMatrix[i][j].id);
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixLockedSymbols()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					// Uses the same filter as the other exports. The lock array is parallel to the
					// symbol and level arrays.
					list2.Add(fieldMatrix[i][j].lockLevel);
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixLevels()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					list2.Add(fieldMatrix[i][j].level);
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixBackgroundBorderIndexes()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					// borderType comes from the BackgroundCell at the same index, so background
					// state is saved only where the field cell is selected.
					list2.Add(backgroundMatrix[i][j].GetComponent<BackgroundCell>().borderType);
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixPortalsInIndexes()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					// Writes the portal number only where portalType is 2, the value set by the
					// portal_in tool, and writes 0 otherwise. For example, an exit cell with
					// portalType 1 and number 1 writes 0 here. getMatrixPortalsOutIndexes mirrors
					// this with portalType 1.
					if (backgroundMatrix[i][j].portalType == 2)
					{
						list2.Add(backgroundMatrix[i][j].GetComponent<BackgroundCell>().portalNumber);
					}
					else
					{
						list2.Add(0);
					}
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixPortalsOutIndexes()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					if (backgroundMatrix[i][j].portalType == 1)
					{
						list2.Add(backgroundMatrix[i][j].GetComponent<BackgroundCell>().portalNumber);
					}
					else
					{
						list2.Add(0);
					}
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixBackgroundLockIndexes()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					// Background lock values of 0 or below are written as 0, so the output never
					// holds a negative lock type.
					if (backgroundMatrix[i][j].backgroundLockedCellType > 0)
					{
						list2.Add(backgroundMatrix[i][j].GetComponent<BackgroundCell>().backgroundLockedCellType);
					}
					else
					{
						list2.Add(0);
					}
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public List<int[]> getMatrixBoxIndexes()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (fieldMatrix[i][j] != null && fieldMatrix[i][j].GetComponent<ConstructorCell>().isSelected)
				{
					// boxType is written as stored, with no filtering, including 0 for cells reset
					// by SetDefaultField.
					list2.Add(backgroundMatrix[i][j].GetComponent<BackgroundCell>().boxType);
				}
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	/// <summary>
	/// Returns the stored list itself rather than a copy, so changes made by the caller alter this
	/// field's data. The count is logged first.
	/// </summary>
	public List<int[]> getAdditionalMatrixSymbols()
	{
		Debug.Log(additionalMatrixIndexes.Count);
		return additionalMatrixIndexes;
	}

	/// <summary>
	/// Unlike the exports, this counts every entry including null ones. It gives zero-filled arrays
	/// with the full length of each fieldMatrix[i].
	/// </summary>
	public List<int[]> getEmptyMatrix()
	{
		List<int[]> list = new List<int[]>();
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			List<int> list2 = new List<int>();
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				list2.Add(0);
			}
			list.Add(list2.ToArray());
		}
		return list;
	}

	public void SetDefaultField()
	{
		for (int i = 0; i < fieldMatrix.Count; i++)
		{
			for (int j = 0; j < fieldMatrix[i].Length; j++)
			{
				if (!(fieldMatrix[i][j] != null))
				{
					continue;
				}
				// Walks cells in index order and redraws the candidate until it differs from the
				// ids at [i-1][j] and [i][j-1], where those exist. Comparing with [i-1][j]
				// requires list i-1 to have at least j+1 entries.
				int randomSymbolIndex = ConstructorSpawnManager.Instance.getRandomSymbolIndex();
				if (i > 0)
				{
					if (j == 0)
					{
						while (randomSymbolIndex == fieldMatrix[i - 1][j].id)
						{
							randomSymbolIndex = ConstructorSpawnManager.Instance.getRandomSymbolIndex();
						}
					}
					else
					{
						while (randomSymbolIndex == fieldMatrix[i - 1][j].id || randomSymbolIndex == fieldMatrix[i][j - 1].id)
						{
							randomSymbolIndex = ConstructorSpawnManager.Instance.getRandomSymbolIndex();
						}
					}
				}
				else if (j > 0)
				{
					while (randomSymbolIndex == fieldMatrix[i][j - 1].id)
					{
						randomSymbolIndex = ConstructorSpawnManager.Instance.getRandomSymbolIndex();
					}
				}
				// The cell ignores this call unless its cellType is ordinary.
				fieldMatrix[i][j].GetComponent<ConstructorCell>().SetDefaultField(randomSymbolIndex);
			}
		}
	}
}
