/*
 * Holds the editor and play state of one board cell and shows it on four child sprite renderers
 * that Awake finds, so Awake must run before any setter. Each feature (border, box, portal, lock)
 * keeps an int where 0 means absent and n selects texture n - 1. The setters without parameters
 * step to n + 1 and wrap back to 0 past the array length. The portal type picks the blue or orange
 * child, and the portal number is shown as number minus one. Lock levels count down through
 * DowngradeBackgroundLockedCellState, which tells GameManager when the last level goes and
 * otherwise plays a break sound.
 */
using UnityEngine;

public class BackgroundCell : MonoBehaviour
{
	SpriteRenderer portal;					//portal sprite renderer
	SpriteRenderer border;					//border sprite renderer
	SpriteRenderer box;						//box sprite renderer
	public Sprite[] boxTextures;			//array for box sprites
	public Sprite[] borderTextures;			//array for border sprites
	public Sprite[] portalTextures;			//array for portal sprites
	public bool canContainsFigure;			//can field has an active object on it
	public int matrixPositionX;				//matrix position X for background field
	public int matrixPositionY;				//matrix position Y for backgroud field

	public int queueIndex;
	public int borderType;					//number of the border in the borderTextures array
	public int boxType;						//number of the box in the boxTextures array
	public int portalType;					//number of the portal in the portalTextures array
	public int portalNumber;				//number of the paired portal
	public int backgroundLockedCellType;	//locked cell saved state
	public Sprite[] backgroundLockedTextures; //locked cell textures
	SpriteRenderer backgroundLock;			//locked cell sprite renderer

	GameObject _block;						//reference to locked cell object
	GameObject _boxObject;

	public ParticleSystem blockOverVFX;		//particle system on chaign blocks over background cell

	//Awake is called once
	void Awake()
	{
		// FindChild runs only here, so the setters rely on these four children existing under
		// exactly these names.
		border = transform.FindChild("border").GetComponent<SpriteRenderer>();
		box = transform.FindChild("box").GetComponent<SpriteRenderer>();
		portal = transform.FindChild("portal").GetComponent<SpriteRenderer>();
		backgroundLock = transform.FindChild("backgroundLockedCell").GetComponent<SpriteRenderer>();
	}

	//remove background square flags
	public void HideConstructorFlags()
	{
		// Only a blue portal numbered 1 loses its sprite; every other portal keeps its sprite and
		// loses only the number label.
		if (portalType == 1 && portalNumber == 1)
		{
			portal.sprite = null;
			portal.transform.FindChild("PORTAL_BLUE").gameObject.SetActive(false);
		}
		portal.transform.FindChild("portalNumber").GetComponent<TextMesh>().text = string.Empty;
	}
	//show selection grid sprite
	public void ShowSelectionGrid()
	{
		transform.FindChild ("selectionGrid").gameObject.SetActive (true);
	}
	//hide selection grid sprite
	public void HideSelectionGrid()
	{
		transform.FindChild ("selectionGrid").gameObject.SetActive (false);
	}

	//toggle border state to the given id (borderId)
	public void SetBorderState(int borderId)
	{
		if (borderId > 0)
		{
			// For example, id 3 shows borderTextures[2].
			border.sprite = borderTextures[borderId - 1];
		}
		else {
			border.sprite = null; 
		}
		borderType = borderId;
	}

	//toggle border state to the next one in the array
	public void SetBorderState()
	{
		borderType++;
		// With 4 textures, type 4 steps to 5, which wraps to 0 and clears the sprite, so the cycle
		// has length plus one states.
		if (borderType > borderTextures.Length)
		{
			borderType = 0;
		}
		if (borderType > 0)
		{
			border.sprite = borderTextures[borderType - 1];
		}
		else {
			border.sprite = null; 
		}

	}
	public void SetPortalState(int portalId)
	{
		portalType = portalId;

		portal.transform.FindChild("PORTAL_BLUE").gameObject.SetActive(false);
		portal.transform.FindChild("PORTAL_ORANGE").gameObject.SetActive(false);

		if (portalId > 0)
		{
			if (portalId == 1)
			{
				portal.transform.FindChild("PORTAL_BLUE").gameObject.SetActive(true);
			}
			else {
				portal.transform.FindChild("PORTAL_ORANGE").gameObject.SetActive(true);
			}
			// This steps portalNumber up from its current value and does not reset it, so the
			// shown number depends on earlier calls.
			SetPortalState();
		}
		else { 
			portal.sprite = null; 
		}
	}
	//toggle portal state to the next portal number
	public void SetPortalState()
	{
		portalNumber++;
		SetPortalNumber(portalNumber);
	}

	//switch portal number to the given number (number)
	public void SetPortalNumber(int number)
	{
		// Zero returns at once, leaving portalNumber, the sprite and the label unchanged.
		if (number == 0)
		{
			//ignore 0 setup
			return;
		}
		portalNumber = number;
		// A number of 9 wraps to 0 and hides both portal children, so cycling runs through 1 to 8
		// and then turns the portal off.
		if (portalNumber > 8)
		{
			portalNumber = 0;
			portal.sprite = null;
			portal.transform.FindChild("PORTAL_BLUE").gameObject.SetActive(false);
			portal.transform.FindChild("PORTAL_ORANGE").gameObject.SetActive(false);
		}
		else
		{
			// A type 2 portal never keeps number 1; for example, 1 becomes 2, which is shown as
			// "1".
			if (portalType == 2 && portalNumber < 2)
			{
				portalNumber = 2;
			}
			// portalType must be 1 or more here, because it selects texture portalType - 1.
			portal.sprite = portalTextures[portalType - 1];
		}
		// The label shows the number minus one, so 2 reads "1" and 1 shows nothing.
		portal.transform.FindChild("portalNumber").GetComponent<TextMesh>().text = portalNumber > 1 ? string.Empty + (portalNumber - 1) : string.Empty;
	}

	//toggle locked cell state to the next one in the array
	public void SetBackgroundLockedCellState()
	{
		backgroundLockedCellType++;
		if (backgroundLockedCellType > backgroundLockedTextures.Length)
		{
			backgroundLockedCellType = 0;
		}

		//set backgroundLock sprite
		if (backgroundLockedCellType > 0)
		{
			backgroundLock.sprite = backgroundLockedTextures[backgroundLockedCellType - 1];
		}
		else
		{
			backgroundLock.sprite = null;

			// Reaching level 0 also destroys the held block object, if there is one.
			if (_block != null) 
			{
				Destroy (_block);
				_block = null;
			}
		}

	}

	//set locked cell state to the given level (lockLevel)
	public void SetBackgroundLockedCellState(int lockLevel)
	{
		if (lockLevel > 0)
		{
			backgroundLock.sprite = backgroundLockedTextures[lockLevel - 1];
		}
		else
		{
			backgroundLock.sprite = null;

			if (_block != null) 
			{
				Destroy (_block);
				_block = null;
			}
		}

		backgroundLockedCellType = lockLevel;
	}

	public void DowngradeBackgroundLockedCellState()
	{
		// This check runs before the decrement, so the game is told while the cell still reports
		// level 1.
		if (backgroundLockedCellType == 1) {
			GameManager.Instance.HandleTaskExecution (this);
		}

		backgroundLockedCellType--;

		//set backgroundLock sprite
		if (backgroundLockedCellType > 0)
		{
			backgroundLock.sprite = backgroundLockedTextures[backgroundLockedCellType - 1];
			// The sound plays only for a partial break; the break that reaches 0 plays nothing
			// here.
			SoundManager.Instance.PlayMatchLianaBreakSoundEvent ();
		}
		else
		{
			backgroundLock.sprite = null;

			if (_block != null) 
			{
				Destroy (_block);
				_block = null;
			}
		}
	}

	//toggle box state to the given id (boxType)
	public void SetBoxState(int boxType)
	{
		if (boxType > 0)
		{
			box.gameObject.SetActive (true);
		}
		else
		{
			// Negative ids are stored as 0.
			boxType = 0;
			box.gameObject.SetActive (false);
		}
		// The parameter hides the field, so this is needed to store it; only the box child's
		// visibility changes, never its sprite.
		this.boxType = boxType;
	}

	//toggle box state to the next one in the array
	public void SetBoxState()
	{
		boxType++;
		if (boxType > boxTextures.Length)
		{
			boxType = 0;
		}
		// Every nonzero type shows the same box child; only the stored number differs.
		if (boxType > 0)
		{
			box.gameObject.SetActive (true);
		}
		else {
			box.gameObject.SetActive (false); 
		}
	}
}
