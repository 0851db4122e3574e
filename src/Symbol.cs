/*
 * One gem on the board; ConstructorCell builds the editor's cells on it. A gem knows its colour id,
 * its level and lock level, its place in the field matrix, its four neighbours and the spot it
 * moves to: every frame it glides toward targetPosition unless the player holds it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Symbol : MonoBehaviour {

	#region Ids

	// Colours are 1 to 6 in the order green, yellow, white, blue, violet, red; forbiddenSymbols
	// and the rune table use the same order (a rune part index is the colour id minus one).
	public const int GreenID = 1;
	public const int YellowID = 2;
	public const int WhiteID = 3;
	public const int BlueID = 4;
	public const int VioletID = 5;
	public const int RedID = 6;
	// A level 3 gem has no colour left: it is the brilliant.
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

	/// <summary>
	/// Set while the player drags the gem, which then stays where the pointer puts it.
	/// </summary>
	public bool isSelected;

	#region Textures

	public Sprite[] symbolTextures;		//level 1 gems, by colour id - 1
	public Sprite[] levelTwoTextures;	//level 2 gems, by colour id - 1
	public Sprite brilliantTexture;		//level 3 gem
	public Sprite specialTexture;		//special gem (-3)
	public Sprite bombTexture;			//bombs (-5 to -8), their fuse is shown by the child "label"
	public Sprite[] lockTextures;		//lock levels 1, 2, ... on the child "lock"

	#endregion

	// How fast the gem closes on its target: the share of the way made in one second.
	const float moveSpeed = 15f;

	void Update()
	{
		if (isSelected)
			return;
		if ((targetPosition - transform.position).sqrMagnitude < 0.00001f) {
			transform.position = targetPosition;
		} else {
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * moveSpeed);
		}
	}

	#region Init

	public void Init(int id)
	{
		Init(id, 1);
	}

	/// <summary>
	/// Id -1 picks a random colour among those the level lets fall.
	/// </summary>
	public void Init(int id, int level)
	{
		this.id = id == -1 ? getRandomColour() : id;
		this.level = level;

		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (this.id == UniqueID) {
			spriteRenderer.sprite = specialTexture;
		} else if (this.id <= -5) {
			spriteRenderer.sprite = bombTexture;
		} else if (this.id == Brilliant || level >= 3) {
			spriteRenderer.sprite = brilliantTexture;
		} else if (this.id >= GreenID && this.id <= RedID) {
			spriteRenderer.sprite = level == 2 ? levelTwoTextures[this.id - 1] : symbolTextures[this.id - 1];
		}
		transform.FindChild("BoostEffects").FindChild("special").gameObject.SetActive(this.id == UniqueID);
	}

	/// <summary>
	/// A random gem.
	/// </summary>
	public void Init()
	{
		Init(-1, 1);
	}

	/// <summary>
	/// Outside a level (the editor) every colour may fall.
	/// </summary>
	int getRandomColour()
	{
		List<int> colours = new List<int>();
		for (int colour = GreenID; colour <= RedID; colour++) {
			if (GameManager.Instance == null || !GameManager.Instance.isForbiddelSymbolIndex(colour - 1)) {
				colours.Add(colour);
			}
		}
		return colours[Random.Range(0, colours.Count)];
	}

	#endregion

	/// <summary>
	/// A locked gem cannot be moved; each match it takes part in takes one level off.
	/// </summary>
	public void SetLockState(int lockLevel)
	{
		this.lockLevel = lockLevel;

		Transform lockSprite = transform.FindChild("lock");
		lockSprite.gameObject.SetActive(lockLevel > 0);
		if (lockLevel > 0) {
			lockSprite.GetComponent<SpriteRenderer>().sprite = lockTextures[Mathf.Clamp(lockLevel, 1, lockTextures.Length) - 1];
		}
	}

	/// <summary>
	/// Keeps a dragged gem near its resting place.
	/// </summary>
	public void ClampPosition()
	{
		float size = GameManager.Instance.symbolVectorSize;
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(position.x, targetPosition.x - size, targetPosition.x + size);
		position.y = Mathf.Clamp(position.y, targetPosition.y - size, targetPosition.y + size);
		transform.position = position;
	}

	/// <summary>
	/// The gem shrinks away in a quarter of a second, while it is moved to its new place, and grows
	/// back in the next quarter.
	/// </summary>
	public IEnumerator PlayReplacement()
	{
		const float duration = 0.25f;
		Vector3 scale = transform.localScale;
		float time = 0;
		while (time < duration) {
			time += Time.deltaTime;
			transform.localScale = scale * Mathf.Clamp01(1 - time / duration);
			yield return null;
		}
		while (time > 0) {
			time -= Time.deltaTime;
			transform.localScale = scale * Mathf.Clamp01(1 - time / duration);
			yield return null;
		}
		transform.localScale = scale;
	}

	/// <summary>
	/// The gems around this one, two cells or less away in each direction.
	/// </summary>
	public List<Symbol> getNeighbourList()
	{
		List<Symbol> neighbours = new List<Symbol>();
		Field field = transform.parent.GetComponent<Field>();
		for (int x = 0; x < field.fieldMatrix.Count; x++) {
			for (int q = 0; q < field.fieldMatrix[x].Length; q++) {
				Symbol symbol = field.fieldMatrix[x][q];
				if (symbol != null && symbol != this && Mathf.Abs(symbol.matrixPositionX - matrixPositionX) <= 2 && Mathf.Abs(symbol.matrixPositionY - matrixPositionY) <= 2) {
					neighbours.Add(symbol);
				}
			}
		}
		return neighbours;
	}
}
