/*
 * Shows a paged how-to-play guide in which one page index selects the description string, the
 * image and the pagination dot that gets the active sprite. Swipes from a SwipeOnPanelScript on
 * the same object, NextPage, PreviousPage and GoToPage each change that index and then call
 * InitPanel to redraw the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHowToPlayPanelController : MonoBehaviour {

	public Sprite[] faqSprites;
	public Image faqImage;
	public Text description;
	public Text currentPage;
	public Text titleText;
	public Text separatorText;
	/// <summary>
	/// Zero-based page index that the paging methods keep between 0 and 7; it starts at 0.
	/// </summary>
	int currentPageIndex;

	[Header("Pagination")]
	public Sprite PassiveButtonImage;
	public Sprite ActiveButtonImage;
	public Image[] PaginationButtons ;

	// Use this for initialization
	void Start () {
		// Without a SwipeOnPanelScript on this object, swipes do nothing and pages change only
		// through the public methods.
		SwipeOnPanelScript cmp = GetComponent<SwipeOnPanelScript>();
		if (cmp != null) {
			cmp.Swipe += Cmp_Swipe;
		}
	}

	void Cmp_Swipe (SwipeDirection obj) {
		// A left swipe moves forward and a right swipe moves back; nothing happens at the first or
		// last page.
		if (obj == SwipeDirection.Left) {
			NextPage ();
		}
		if (obj == SwipeDirection.Right) {
			PreviousPage ();
		} 
	}
	
	public void InitPanel() {
		description.text = LanguageManager.clientLanguage.HowToPlayDescriptionsList [currentPageIndex];
		// The page number is shown one-based, so index 2 displays "3".
		currentPage.text = (1 + currentPageIndex).ToString ();
		faqImage.sprite = faqSprites [currentPageIndex];
		SetCurrentText (titleText, LanguageManager.clientLanguage.HowToPlayTitle);
		SetCurrentText (separatorText, LanguageManager.clientLanguage.HowToPlayFrom);
		// Every dot is set to passive first, so only the current page's dot ends up active.
		DeactivateButtons ();
		ChangePageButtonActivity (true, currentPageIndex);
	}

	// Установить текущий текст
	void SetCurrentText(Text textObject, string value) {

		if (textObject != null) {
			textObject.text = value;
		} else {
			Debug.LogError (string.Format ("[{0}][SetCurrentText]Error: textObject is NULL!", GetType ()));
		}
	}

	public void NextPage() {
		if (currentPageIndex < 7) {
			currentPageIndex++;
			InitPanel();
		}
	}

	public void PreviousPage() {
		if (currentPageIndex > 0) {
			currentPageIndex--;
			InitPanel();
		}
	}


	void DeactivateButtons() {
		foreach (Image button in PaginationButtons) {
			button.sprite = PassiveButtonImage;
		}
	}

	void ChangePageButtonActivity(bool IsActive, int PageNumber) {
		PaginationButtons[PageNumber].sprite = IsActive? ActiveButtonImage: PassiveButtonImage;
	}

	public void GoToPage(int PageNumber) {
		// Takes a one-based page number: 0 clamps to 1 and becomes index 0, and 12 clamps to 8 and
		// becomes index 7.
		PageNumber = Mathf.Clamp (PageNumber, 1, 8);
		PageNumber -- ;
		currentPageIndex = PageNumber;
		InitPanel ();

	}


}
