/*
 * Shows a seven-page spellbook with three spells per page, filling each slot's gem pair, icon,
 * instruction image, name, cost and unlock level from parallel 21-entry tables. Page changes come
 * from swipes, arrow buttons or direct page selection, and all of them go through InitPanel.
 * InitPanel stores the current page, highlights its pagination button and tints the arrows.
 */
using UnityEngine;

using UnityEngine.UI;




public class UISpellbookPanelController : MonoBehaviour
{
	public Sprite[] gemsSprites;

	public Sprite[] spellIconsSprites;

	public Sprite[] instructionsSprites;

	public GameObject[] spellInstructions;

	public Image[] firstGemsImages;

	public Image[] secondGemsImages;

	public Image[] spellIconsImages;

	public Image[] instructionsImages;

	public Text[] spellNameText;

	public Text[] spellCostText;

	public Text[] spellLevelText;

	public Text title;

	public Text[] levelObjectText;

	private int[] firstGemIndexes;

	private int[] secondGemIndexes;

	private int[] spellCost;

	private int[] spellLevel;

	public Image PrevButtonImage;
	public Image NextButtonImage;

    [Header("Pagination")]
    public Sprite PassiveButtonImage;
    public Sprite ActiveButtonImage;

    public Image[] PaginationButtons;
	
	/// <summary>
	/// -1 means no page has been shown yet. ChangePage(true) from here opens page 0, while
	/// ChangePage(false) does nothing.
	/// </summary>
	private int currenPage = -1;
	private int _pageCount = 7;



	private void Start()
	{
		SwipeOnPanelScript component = GetComponent<SwipeOnPanelScript>();
		if (component != null)
		{
			// Swipe handling is wired up only when a SwipeOnPanelScript sits on the same object.
			component.Swipe += new System.Action<SwipeDirection>(Cmp_Swipe);
		}
	}


	private void Cmp_Swipe (SwipeDirection obj)
	{
		if (obj == SwipeDirection.Left)
		{
			ChangePage(true);
		}
		if (obj == SwipeDirection.Right)
		{
			ChangePage(false);
		}
	}

    /// <summary>
    /// Инициализар панели по индексу
    /// </summary>
    /// <param name="pageIndex"></param>
	public void InitPanel(int pageIndex)
	{
		// Indexes into gemsSprites for each spell's first gem. Entry n lines up with entry n of
		// secondGemIndexes, spellCost, spellLevel, spellIconsSprites, instructionsSprites and
		// boostNameList.
		firstGemIndexes = new int[]
		{
			5,
			4,
			3,
			1,
			2,
			0,
			5,
			5,
			5,
			5,
			5,
			4,
			4,
			4,
			4,
			3,
			3,
			3,
			1,
			1,
			2
		};
		secondGemIndexes = new int[]
		{
			5,
			4,
			3,
			1,
			2,
			0,
			4,
			3,
			1,
			2,
			0,
			3,
			1,
			2,
			0,
			1,
			2,
			0,
			2,
			0,
			0
		};
		spellCost = new int[]
		{
			10,
			10,
			10,
			10,
			10,
			15,
			15,
			15,
			20,
			20,
			20,
			25,
			25,
			25,
			30,
			30,
			30,
			35,
			35,
			40,
			40
		};
		spellLevel = new int[]
		{
			5,
			5,
			5,
			5,
			5,
			5,
			34,
			40,
			42,
			48,
			54,
			60,
			62,
			68,
			74,
			80,
			82,
			96,
			90,
			94,
			100
		};
		int num = 3;
		for (int i = 0; i < num; i++)
		{
			// Spell index for slot i: on page 2, slots 0 to 2 show entries 6, 7 and 8, and page 6
			// reaches entry 20, the last one.
			int num2 = i + pageIndex * num;
			firstGemsImages[i].sprite = this.gemsSprites[this.firstGemIndexes[num2]];
			secondGemsImages[i].sprite = this.gemsSprites[this.secondGemIndexes[num2]];
			spellIconsImages[i].sprite = this.spellIconsSprites[num2];
			instructionsImages[i].sprite = this.instructionsSprites[num2];
			spellNameText[i].text = LanguageManager.clientLanguage.boostNameList[num2];
			spellCostText[i].text = this.spellCost[num2].ToString();
			spellLevelText[i].text = this.spellLevel[num2].ToString();
		}
		currenPage = pageIndex;

        // All pagination buttons are reset to the passive sprite before the current one is marked
        // active, so only one stays highlighted.
        DeactivateButtons();
        ChangePageButtonActivity(true, currenPage);

		SetCurrentText(this.title, LanguageManager.clientLanguage.Spellbook);
		for (int j = 0; j < levelObjectText.Length; j++)
		{
			SetCurrentText(levelObjectText[j], LanguageManager.clientLanguage.RunUpLevel);
		}

		UpdateArrow(currenPage);
	}
	
	/// <summary>
	/// A missing Text logs an error instead of throwing, so the remaining labels still get filled.
	/// </summary>
	private void SetCurrentText(Text textObject, string value)
	{
		if (textObject != null)
		{
			textObject.text = value;
			return;
		}
		Debug.LogError(string.Format("[{0}][SetCurrentText]Error: textObject is NULL!", GetType()));
	}

    /// <summary>
    /// Зменить страницу
    /// </summary>
    /// <param name="next"></param>
	public void ChangePage(bool next)
	{
        SoundManager.Instance.PlayButtonSoundEvent();

        if (!next)
        {
            if (currenPage > 0)
            {
                InitPanel(currenPage - 1);
            }
        }
        else
        {
            // Pages run from 0 to 6, so these bounds keep InitPanel inside the 21-entry tables.
            if (currenPage < 6)
            {
                InitPanel(currenPage + 1);
            }
        }

        UpdateArrow(currenPage);
	}

    /// <summary>
    /// Перейти на страницу по номеру
    /// </summary>
    /// <param name="PageNumber"></param>
    public void GoToPage(int PageNumber)
    {
        // Takes a one-based page number and clamps values out of range, so 9 becomes 7 and then
        // page index 6.
        PageNumber = Mathf.Clamp(PageNumber, 1, 7);

        PageNumber--;

        InitPanel(PageNumber);
    }

    private void DeactivateButtons()
    {
        foreach(Image curImg in PaginationButtons)
        {
            curImg.sprite = PassiveButtonImage;
        }
    }

    private void ChangePageButtonActivity(bool IsActive, int PageNumber)
    {
        PaginationButtons[PageNumber].sprite = IsActive ? ActiveButtonImage : PassiveButtonImage;
    }
	
	private void UpdateArrow(int currenPage)
	{
		// The first page dims Previous and the last page dims Next, using the default ColorBlock
		// colors. Any other page, including -1, shows both arrows in the normal color.
		if (currenPage == 0){
			PrevButtonImage.color = ColorBlock.defaultColorBlock.disabledColor;
			NextButtonImage.color = ColorBlock.defaultColorBlock.normalColor;
		}
		else if (currenPage == _pageCount - 1){
			NextButtonImage.color = ColorBlock.defaultColorBlock.disabledColor;
			PrevButtonImage.color = ColorBlock.defaultColorBlock.normalColor;
		}
		else{
			Color color = ColorBlock.defaultColorBlock.normalColor;
			NextButtonImage.color = color;
			PrevButtonImage.color = color;
		}
	}
}
