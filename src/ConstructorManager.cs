/*
 * The level editor's tool state: the tool the palette picked (inputType) and the palette cell
 * whose piece that tool places (spawncell).
 */
using UnityEngine;

public class ConstructorManager : MonoBehaviour
{
	public static ConstructorManager Instance;

	public enum InputType
	{
		none,
		add,
		delete,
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

	public InputType inputType;

	public ConstructorCell spawncell;

	private void Awake()
	{
		Instance = this;
	}
}
