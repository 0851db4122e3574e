/*
 * Counts down a bomb symbol's fuse by watching GameManager.steps and shows the remaining count on
 * a child text label. When the count reaches zero, it starts a coroutine that raises the lock
 * level of each existing neighbour, then restarts the fuse. InitBomb must run before Update, since
 * it finds the label and sets the fuse.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Runes.LevelSelection;

public class SymbolBombController : MonoBehaviour {

	int currentStepIndex = 0;
	Symbol currentSymbol;
	int previousGameManagerStepCount = 0;
	int stepsToExplode;

	public void InitBomb(Symbol symbol)
	{
		timer = transform.FindChild("label").GetComponent<TextMesh>();
		currentSymbol = symbol;
		// Ids -5 to -8 map to fuses of 5, 10, 15 and 20 steps; other ids leave stepsToExplode
		// unchanged.
		switch (symbol.id) {
		case -5:
			stepsToExplode = 5;
			break;
		case -6:
			stepsToExplode = 10;
			break;
		case -7:
			stepsToExplode = 15;
			break;
		case -8:
			stepsToExplode = 20;
			break;
		default:
			break;
		}
		currentStepIndex = stepsToExplode;
		timer.text = string.Empty + this.currentStepIndex;

		if (GameManager.Instance != null) {
			previousGameManagerStepCount = GameManager.Instance.steps;
		}
	}

	IEnumerator Start()
	{
		yield return new WaitForSeconds (0.5f);
	}

	TextMesh timer;

	void Update () 
	{
		if (GameManager.Instance != null) {
			if (GameManager.Instance.isEndOfGame)
				return;
			// A drop in steps counts as one tick per frame: with a 5-step fuse, steps going from
			// 12 to 11 shows 4.
			if (previousGameManagerStepCount > GameManager.Instance.steps) {
				currentStepIndex--;
				if (currentStepIndex == 0) {
					StartCoroutine (LockSymbols());
					currentStepIndex = stepsToExplode;
				}
				previousGameManagerStepCount = GameManager.Instance.steps;
				timer.text = string.Empty + this.currentStepIndex;
			} else if (GameManager.Instance.steps > previousGameManagerStepCount + 1) {
				previousGameManagerStepCount = GameManager.Instance.steps;
			}
		}
	}

	/// <summary>
	/// Waits 10 frames, then raises each non-null neighbour's lock by one level.
	/// </summary>
	IEnumerator LockSymbols(){
		int delayBeforeLock = 10;
		for (int i = 0; i < delayBeforeLock; i++) {
			yield return null;
		}
		if (currentSymbol.left != null) {
			currentSymbol.left.SetLockState(currentSymbol.left.lockLevel + 1);
		}
		if (currentSymbol.right != null) {
			currentSymbol.right.SetLockState(currentSymbol.right.lockLevel + 1);
		}
		if (currentSymbol.up != null) {
			currentSymbol.up.SetLockState(currentSymbol.up.lockLevel + 1);
		}
		if (currentSymbol.down != null) {
			currentSymbol.down.SetLockState(currentSymbol.down.lockLevel + 1);
		}
	}
}
