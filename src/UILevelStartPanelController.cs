/*
 * Fills the level-start popup from GameInfoKeeper.currentlevelInfo and PlayerInfoIO: earned stars,
 * the level icon, the required score, up to one target slot per task, and the three boost slots.
 * InitPanel must run before the panel is shown, and HideAll clears the stars and level icons it
 * switches on. When the player has none of a boost, SpellButtonLogick and MakePurchase handle
 * buying it with coins. StartLevel resets the per-level attempt count and loads the game scene.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine.UI;

public class UILevelStartPanelController : MonoBehaviour
{
	
	public Text levelLabel;
	public Text collectPoints;
	public GameObject targetBackground;
	
	public Text[] collectItemLabel;
	public Text[] cristalPrice;
	public Text[] targetValue;
	public Image[] targetIcons;
	
	public GameObject[] targetObject;
    public GameObject[] levelStar;
	public GameObject[] levelIcon;
	public GameObject[] collectItemObject;
	public GameObject[] spellActiveImages;
	public GameObject[] spellButtons;
	
	public Sprite[] IconList;
	public Sprite[] BoostIconList;
	
	public GameObject constructorBurron;

    public Text levelTextObject;
    public Text[] tasckObjectsText;
    public Text playTextObject;

    public GameObject TutorialArrow;

    private int _currentPrice;

    public GameObject[] HidableObjects;

    private bool _LastStateOfHidableObjects = true;
	
	public void InitPanel()
	{
		// The same id drives the label text and the star lookup below.
		int currentLvl = GameInfoKeeper.LevelId;//номер уровня они в SO с 0 попорядку
		constructorBurron.SetActive(false);
		
		levelLabel.text = currentLvl.ToString();
		
		// All stars are switched off first, so only the first N stay on, where N is the stored
		// count for this level.
		for (int i = 0; i < levelStar.Length; i++)
		{
			levelStar[i].SetActive(false);   
		}
		
		int stars = PlayerInfoIO.GetPassedLevelStars(currentLvl);//проверяем сколько звезд заработанно на текущем уровне
		for (int i = 0; i < stars; i++)
		{
			levelStar[i].SetActive(true);   
		}

		// Positive indices are reduced by one, so 0 and 1 both show levelIcon[0] and 3 shows
		// levelIcon[2]; other icons are not switched off here, only in HideAll.
		int currenttime = Singleton<ApplicationContainer>.Instance.GetIndexOfLevelIcon();
		if (currenttime > 0)
		{
			currenttime--;
		}
		levelIcon[currenttime].SetActive(true);

		LevelInfo levelInfo =  GameInfoKeeper.currentlevelInfo;
		collectPoints.text = levelInfo.scoresRequired[0].ToString();
		
		InitSpellsBoost();
		// Every target icon is reset to IconList[0] before the tasks assign their own sprites.
		ResrtAllTargetIcons();
		
		TaskInfo[] _targetTask = GameInfoKeeper.currentlevelInfo.tasksPrelevel.ToArray();
		// Slots past the task count are hidden; with two tasks and three slots, slot 2 is switched
		// off.
		for (int i = 0; i < targetIcons.Length;  i++)
		{
			if (_targetTask.Length > i)
            {
                targetObject[i].gameObject.SetActive(true);
                if (_targetTask[i].taskType == TaskInfo.TaskType.useBoost)
                {
                    // Boost targets use the level's useBoostWithId, and other tasks use their task
                    // type as the IconList index.
                    targetIcons[i].sprite = SetBoostIcon(levelInfo.useBoostWithId);
                }
                else
                {
                    targetIcons[i].sprite = SetIcon((int) _targetTask[i].taskType);
                }
                targetValue[i].text = _targetTask[i].value.ToString();
            }
			else
			{
                targetObject[i].gameObject.SetActive(false);
			}
		}

        InitTextLocalization();
	}

    private void InitTextLocalization()
    {
        SetCurrentText(levelTextObject, LanguageManager.clientLanguage.RunUpLevel);
        SetCurrentText(playTextObject, LanguageManager.clientLanguage.RunUpPlay);
        // Exactly three task labels are expected (targets, get, points); any other count logs an
        // error and none of them is set.
        if (tasckObjectsText.Length == 3)
        {
            SetCurrentText(tasckObjectsText[0],LanguageManager.clientLanguage.RunUpTargets);
            SetCurrentText(tasckObjectsText[1], LanguageManager.clientLanguage.RunUpTargetGet);
            SetCurrentText(tasckObjectsText[2], LanguageManager.clientLanguage.RunUpTargetPoints);
        }
        else
        {
            Debug.LogError(string.Format("[{0}][InitTextLocalization]Error: tasckObjectsText problem!", GetType()));
        }
    }

    private void SetCurrentText(Text textObject,string value)
    {
        if (textObject != null)
            textObject.text = value;
        else
        {
            Debug.LogError(string.Format("[{0}][SetCurrentText]Error: textObject is NULL!", GetType()));
        }
    }

	private void InitSpellsBoost()
	{
        // Slot i maps to boost ids 0, 5 and 20, which index PlayerInfoIO.boostCountList.
        int[] boostId = new[] { 0, 5, 20 };

        for (int i=0; i<spellActiveImages.Length; i++)
		{
            // A count of zero or less shows the buy button in place of the active image.
            if (PlayerInfoIO.boostCountList[boostId[i]] <= 0)//если бустов не осталось открыть кнопку их покупки
			{
				spellActiveImages[i].SetActive(false);
				spellButtons[i].SetActive(true);
			}
			else
			{
				spellActiveImages[i].SetActive(true);
                spellButtons[i].SetActive(false);
			}	
		}
	}
	
	private Sprite SetIcon(int iconId)
	{
		// A new empty Sprite is returned when IconList is null.
		Sprite icon = new Sprite();
		if(IconList != null)
		{
			icon = IconList[iconId];
		}
		return icon;
	}

    private Sprite SetBoostIcon(int iconId)
    {
        Sprite boostIcon = new Sprite();
        if (BoostIconList != null)
        {
            // Boost ids are one-based here, so id 1 picks BoostIconList[0].
            boostIcon = BoostIconList[iconId-1];
        }
        return boostIcon;
    }
	
	private void ResrtAllTargetIcons()
	{
		for (int i = 0; i < targetIcons.Length;  i++)
		{
			targetIcons[i].sprite = IconList[0];
		}
	}
	
	public void HideAll()
	{
		for (int i = 0; i < levelStar.Length; i++)
		{
			levelStar[i].SetActive(false);
		}
		for (int i = 0; i < levelIcon.Length; i++)
		{
			levelIcon[i].SetActive(false);
		}
	}

	/// <summary>
	/// Buying is offered only when the player owns none of that boost. Button 0, 1 and 2 cost 50,
	/// 70 and 90 coins; enough coins opens the BuyScrollSpell popup for that button id, otherwise
	/// the CrystalStore popup opens.
	/// </summary>
	public void SpellButtonLogick(int buttonID)
	{
		int boostID = 0;

		int[] boostId = new[] { 0, 5, 20 };

		if (PlayerInfoIO.boostCountList[boostId[buttonID]] > 0)
		{
			
			return;
		}
		switch (buttonID)
		{
			case 0:
			{
					boostID = 0;
					_currentPrice = 50;
					break;
			}
			case 1:
			{
				boostID = 5;
					_currentPrice = 70;
					break;
			}
			case 2:
			{
				boostID = 20;
					_currentPrice = 90;
				break;
			}
		}
		if (PlayerInfoIO.coins >= _currentPrice)
		{
			Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.BuyScrollSpell);
            UIBuyScrollSpellController buyScrollSpellController =
                Singleton<ApplicationContainer>.Instance.UIController.buyScrollSpell.
                GetComponent<UIBuyScrollSpellController>();
			buyScrollSpellController.SetSpell(buttonID);
		}
		else
		{
			Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
		}
	}
	
	/// <summary>
	/// On success, coins drop by the price, the boost count rises by one and the boost slots are
	/// refreshed. The location panel is re-initialised whether or not the purchase went through.
	/// </summary>
	public void MakePurchase(int price, int boostId)
	{
		if (PlayerInfoIO.coins >= price)
		{
			PlayerInfoIO.coins -= price;
			PlayerInfoIO.IncrementBoost(boostId);
			if (SoundManager.Instance != null)
			{
				SoundManager.Instance.PlayBuySoundEvent();
			}
			InitSpellsBoost();
		}
		else
		{
			Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
		}
		Singleton<ApplicationContainer>.Instance.UIController.locationPanel.GetComponent<UILocationPanelController>().
			InitPanel();
	}
	
	public void StartLevel()
	{
        if (TutorialArrow != null && TutorialArrow.activeSelf)
        {
            TutorialArrow.SetActive(false);
        }
		SoundManager.Instance.PlayButtonSoundEvent();
		Singleton<ApplicationContainer>.Instance.UIController.ShowLevelUI = true;
		Singleton<ApplicationContainer>.Instance.UIController.HideAllPopUp();
        // The attempt counter restarts at zero each time the level is entered from this panel.
        GameInfoKeeper.AttemptPerLevel = 0;
        Singleton<ApplicationContainer>.Instance.SceneManager.LoadScene("GameScene");
	}

    public void LoadConstructor()
    {
		Singleton<ApplicationContainer>.Instance.UIController.HideAllPopUp();
		Application.LoadLevel("Constructor");
    }

	public void SetVisibleToHidableObjects(bool Visibility)
	{
		foreach (GameObject obj in HidableObjects)
		{
			obj.SetActive(Visibility);
		}

		// The last visibility passed in is kept in _LastStateOfHidableObjects.
		_LastStateOfHidableObjects = Visibility;
	}
}
