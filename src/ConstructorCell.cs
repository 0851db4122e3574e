/*
 * Handles left clicks on editor cells. A cell whose cellType is not ordinary works as a palette
 * button: it stores itself in ConstructorManager.Instance.spawncell and sets
 * ConstructorManager.Instance.inputType. An ordinary cell later applies that active tool to
 * itself, changing its visibility, id, sprite, lock level, level, or the background state held by
 * ConstructorFieldManager. For ordinary cells, isSelected marks whether the cell belongs to the
 * layout, and it is the flag ConstructorField checks when exporting. Start captures startColor,
 * which Deselect and the grey highlight in Select both depend on.
 */
using UnityEngine;

public class ConstructorCell : Symbol
{
	public enum CellType
	{
		ordinary,
		add,
		destroy,
		replace,
		lockedCell,
		emptyCell,
		border,
		portal_in,
		portal_out,
		backgroundLocked,
		box,
		levelUp,
		bombCell
	}

	public Sprite[] specialSymbolTextures;

	/// <summary>
	/// The value ordinary marks a field cell that receives tools. Every other value marks a palette
	/// button that picks a tool in the else branch of Select.
	/// </summary>
	public CellType cellType;

	/// <summary>
	/// For field cells, true means the cell is part of the layout and is included in
	/// ConstructorField exports. For palette buttons, true means the button is highlighted.
	/// </summary>
	public bool isSelected;

	public Color startColor;

	protected void Update()
	{
	}

	private void Start()
	{
		// Initial selection follows whether the sprite renderer starts enabled. An id of -2, or
		// any id below -3, forces the cell to selected.
		isSelected = base.GetComponent<SpriteRenderer>().enabled;
		if (id == -2)
		{
			Symbol symbol = GetComponent<Symbol>();
			symbol.GetComponent<SpriteRenderer>().enabled = true;
			// An id of -2 takes the sprite of the emptyCell palette button. If several buttons
			// have that type, the last one in buttons wins.
			for (int i = 0; i < ConstructorFieldManager.Instance.buttons.Length; i++)
			{
				if (ConstructorFieldManager.Instance.buttons[i].cellType == CellType.emptyCell)
				{
					symbol.GetComponent<SpriteRenderer>().sprite = ConstructorFieldManager.Instance.buttons[i].GetComponent<SpriteRenderer>().sprite;
				}
			}
			isSelected = true;
		}
		if (id < -3)
		{
			isSelected = true;
		}
		// This is read after the branches above, so it keeps the renderer's tint as it was at
		// start. Deselect restores it, and the palette highlight multiplies it.
		startColor = GetComponent<SpriteRenderer>().color;
	}

	/// <summary>
	/// Removes the highlight and clears the active tool, so ordinary cells ignore clicks until
	/// another button is picked. If this runs before Start, startColor is still its default value.
	/// </summary>
	public void Deselect()
	{
		isSelected = false;
		GetComponent<SpriteRenderer>().color = startColor;
		ConstructorManager.Instance.inputType = ConstructorManager.InputType.none;
	}

	/// <summary>
	/// OnMouseOver fires on every frame the pointer stays over the collider. Select therefore acts
	/// only on the frame the left button goes down, which gives one action per click.
	/// </summary>
	private void OnMouseOver()
	{
		Select();
	}

	public void Select()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0))
		{
			// Field cell: apply whichever tool the last clicked palette button set.
			if (cellType == CellType.ordinary)
			{
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.bombCell)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					GetComponent<Symbol>().SetLockState(0);
					// Bomb ids cycle -5, -6, -7, -8, then back to -5. Ids from -5 to -7 step down
					// by one, and -8 or any id above -5 resets to -5. For example, -7 becomes -8,
					// and the next click turns -8 into -5.
					if (GetComponent<Symbol>().id < -4 && GetComponent<Symbol>().id > -8)
					{
						GetComponent<Symbol>().id--;
					}
					else if (GetComponent<Symbol>().id > -5 || GetComponent<Symbol>().id <= -8)
					{
						GetComponent<Symbol>().id = -5;
					}
					GetComponent<Symbol>().Init(GetComponent<Symbol>().id, 1);
				}
				// Copies the chosen button's sprite and id onto the cell and reinitialises it at
				// level 1. The special boost-effect child is hidden unless the button's id is -3.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.replace)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					GetComponent<SpriteRenderer>().sprite = ConstructorManager.Instance.spawncell.GetComponent<SpriteRenderer>().sprite;
					GetComponent<Symbol>().id = ConstructorManager.Instance.spawncell.id;
					GetComponent<Symbol>().SetLockState(0);
					GetComponent<Symbol>().Init(GetComponent<Symbol>().id, 1);
					if (ConstructorManager.Instance.spawncell.id != -3)
					{
						base.transform.FindChild("BoostEffects").FindChild("special").gameObject.SetActive(false);
					}
				}
				// Replace and bomb were already applied above, so they still work while the
				// additional matrix is shown. Every other tool is cancelled in that view, so the
				// tool blocks below run only in the main matrix view.
				if (ConstructorFieldManager.Instance.matrixViewState == ConstructorFieldManager.MatrixViewState.additionalMatrix && ConstructorManager.Instance.inputType != ConstructorManager.InputType.replace && ConstructorManager.Instance.inputType != ConstructorManager.InputType.bombCell)
				{
					ConstructorFieldManager.Instance.DeselectAllButtons();
					return;
				}
				// Delete hides and unselects the cell, so exports skip it. It also resets the
				// cell's background portal state to 0.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.delete)
				{
					isSelected = false;
					GetComponent<SpriteRenderer>().enabled = false;
					GetComponent<Symbol>().SetLockState(0);
					GetComponent<Symbol>().Init(GetComponent<Symbol>().id, 1);
					Symbol component = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBackgroundPortalState(component.matrixPositionX, component.queueIndex, 0);
				}
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.add)
				{
					isSelected = true;
					GetComponent<SpriteRenderer>().enabled = true;
					GetComponent<Symbol>().SetLockState(0);
				}
				// Each click raises lockLevel by one and wraps after 5, giving 0, 1, 2, 3, 4, 5,
				// 0.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.lockedCell)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					lockLevel++;
					if (lockLevel > 5)
					{
						lockLevel = 0;
					}
					GetComponent<Symbol>().SetLockState(lockLevel);
				}
				// Unlike replace, this copies the button's sprite and id but does not call Init.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.emptyCell)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					GetComponent<SpriteRenderer>().sprite = ConstructorManager.Instance.spawncell.GetComponent<SpriteRenderer>().sprite;
					GetComponent<Symbol>().id = ConstructorManager.Instance.spawncell.id;
					GetComponent<Symbol>().SetLockState(0);
				}
				// Border and backgroundLocked change background state through
				// ConstructorFieldManager. They reapply the cell's current lockLevel rather than
				// clearing it.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.border)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					Symbol component2 = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBackgroundBorderState(component2.matrixPositionX, component2.queueIndex);
					GetComponent<Symbol>().SetLockState(lockLevel);
				}
				// Portal state 2 marks an entrance and 1 marks an exit. ConstructorField filters
				// its portal exports by these same two values.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.portal_in)
				{
					isSelected = true;
					GetComponent<SpriteRenderer>().enabled = true;
					Symbol component3 = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBackgroundPortalState(component3.matrixPositionX, component3.queueIndex, 2);
					GetComponent<Symbol>().SetLockState(0);
				}
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.portal_out)
				{
					isSelected = true;
					GetComponent<SpriteRenderer>().enabled = true;
					Symbol component4 = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBackgroundPortalState(component4.matrixPositionX, component4.queueIndex, 1);
					GetComponent<Symbol>().SetLockState(0);
				}
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.backgroundLocked)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					Symbol component5 = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBackgroundLockedCellState(component5.matrixPositionX, component5.queueIndex);
					GetComponent<Symbol>().SetLockState(lockLevel);
				}
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.box)
				{
					isSelected = true;
					GetComponent<SpriteRenderer>().enabled = true;
					Symbol component6 = GetComponent<Symbol>();
					ConstructorFieldManager.Instance.SetBoxState(component6.matrixPositionX, component6.queueIndex);
					GetComponent<Symbol>().SetLockState(0);
				}
				// Levels cycle 1, 2, 3, 1. After level 3 the level resets to 1, and Init receives
				// this component's own id instead of the id read from GetComponent<Symbol>(). For
				// example, level 2 becomes 3, and level 3 becomes 1.
				if (ConstructorManager.Instance.inputType == ConstructorManager.InputType.levelUp)
				{
					isSelected = true;
					base.GetComponent<SpriteRenderer>().enabled = true;
					int num = GetComponent<Symbol>().level + 1;
					int num2 = GetComponent<Symbol>().id;
					if (num > 3)
					{
						num = 1;
						num2 = id;
					}
					GetComponent<Symbol>().Init(num2, num);
				}
			}
			else
			{
				// Palette button: highlights are cleared on all buttons first, so only this one
				// ends up tinted.
				ConstructorFieldManager.Instance.DeselectAllButtons();
				if (cellType == CellType.replace)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.replace;
				}
				if (cellType == CellType.bombCell)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.bombCell;
				}
				// Replace and bombCell were set before this check so they survive in the
				// additional matrix view. Any other button returns here without setting a tool or
				// being highlighted.
				if (ConstructorFieldManager.Instance.matrixViewState == ConstructorFieldManager.MatrixViewState.additionalMatrix && ConstructorManager.Instance.inputType != ConstructorManager.InputType.replace && ConstructorManager.Instance.inputType != ConstructorManager.InputType.bombCell)
				{
					ConstructorFieldManager.Instance.DeselectAllButtons();
					return;
				}
				// Add and destroy need no source button, so spawncell keeps whatever it held
				// before.
				if (cellType == CellType.add)
				{
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.add;
				}
				if (cellType == CellType.destroy)
				{
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.delete;
				}
				if (cellType == CellType.lockedCell)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.lockedCell;
				}
				if (cellType == CellType.emptyCell)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.emptyCell;
				}
				if (cellType == CellType.border)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.border;
				}
				if (cellType == CellType.portal_in)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.portal_in;
				}
				if (cellType == CellType.portal_out)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.portal_out;
				}
				if (cellType == CellType.backgroundLocked)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.backgroundLocked;
				}
				if (cellType == CellType.box)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.box;
				}
				if (cellType == CellType.levelUp)
				{
					ConstructorManager.Instance.spawncell = this;
					ConstructorManager.Instance.inputType = ConstructorManager.InputType.levelUp;
				}
				isSelected = true;
				// Color.grey is (0.5, 0.5, 0.5, 1), so the highlight halves the RGB channels and
				// keeps alpha. Deselect restores startColor.
				GetComponent<SpriteRenderer>().color = startColor * Color.grey;
			}
		}
	}

	/// <summary>
	/// Resets an ordinary cell to a plain symbol with the given id, taking its sprite from
	/// bottomMenuButtonsList[id], so id must be a valid index into that list. It first repeats the
	/// delete tool's steps, then shows the cell and sets id, border, background lock and box state.
	/// Palette buttons are left untouched.
	/// </summary>
	public void SetDefaultField(int id)
	{
		if (cellType == CellType.ordinary)
		{
			int num = id;
			Symbol component = GetComponent<Symbol>();
			isSelected = false;
			base.GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<Symbol>().SetLockState(0);
			GetComponent<Symbol>().Init(GetComponent<Symbol>().id, 1);
			ConstructorFieldManager.Instance.SetBackgroundPortalState(component.matrixPositionX, component.queueIndex, 0);
			isSelected = true;
			base.GetComponent<SpriteRenderer>().enabled = true;
			GetComponent<Symbol>().SetLockState(0);
			GetComponent<SpriteRenderer>().sprite = ConstructorFieldManager.Instance.bottomMenuButtonsList[num].GetComponent<SpriteRenderer>().sprite;
			GetComponent<Symbol>().id = num;
			GetComponent<Symbol>().Init(GetComponent<Symbol>().id, 1);
			ConstructorFieldManager.Instance.SetBackgroundBorderState(component.matrixPositionX, component.queueIndex, 0);
			ConstructorFieldManager.Instance.SetBackgroundLockedCellState(component.matrixPositionX, component.queueIndex, 0);
			ConstructorFieldManager.Instance.SetBoxState(component.matrixPositionX, component.queueIndex, 0);
			// Cells with matrixPositionX below 7 and queueIndex 0 become exit portals with number
			// 1. Every other cell keeps portal state 0 and gets portal number 10. For example, x 3
			// with queue 0 gets an exit, while x 7 with queue 0 does not.
			if (component.matrixPositionX < 7 && component.queueIndex == 0)
			{
				ConstructorFieldManager.Instance.SetBackgroundPortalState(component.matrixPositionX, component.queueIndex, 1);
				ConstructorFieldManager.Instance.SetBackgroundPortalNumber(component.matrixPositionX, component.queueIndex, 1);
			}
			else
			{
				ConstructorFieldManager.Instance.SetBackgroundPortalNumber(component.matrixPositionX, component.queueIndex, 10);
			}
			// Hides the special effect and zeroes lockLevel, so a later lockedCell click starts
			// its cycle at 1.
			base.transform.FindChild("BoostEffects").FindChild("special").gameObject.SetActive(false);
			lockLevel = 0;
		}
	}
}
