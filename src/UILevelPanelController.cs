using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using System;
using UnityEngine.UI;

public class UILevelPanelController : MonoBehaviour
{
    public Text moviesText;
    public Text scoresText;
    public Text manaText;
    public Text LevelNumberText;
    public Text SpellBookText;
    public Text MovesText;
    public Text ManaCostText;

    public Image progressBarImage;
    public Image[] targetImages;
    public Text[] targetCurrentValues;
    public Text[] targetValues;
    public Text[] targetSeparator;

    public Sprite[] iconList;
    public Sprite[] boostIconList;
    public GameObject spellButton;

    public GameObject[] targetCheckers;
    public GameObject[] stars;
    public GameObject[] boostsButtons;
    public GameObject[] boostsNotActive;

    public UISpellController spellController;

    public Animator MovesIconAnimator;

    public Image[] spellPartImages;
    public Sprite[] partIcons;

    private int _localMana;
    private int _currentScores;
    private int _currentMovesLeft;
    private bool _MovesAnimationPlayed;
    private bool _reloadTargetCheker = true;
    private LevelInfo _currentLevelInfo;
    private TaskInfo[] _currentTask;
    private TaskInfo[] _targetTask;
    private bool _spellActive = false;
    private int[] _targetCurrentValue;
    private int _currentPrice;
    private bool _endGame;

    public int[] TargetCurrentValue
    {
        get { return _targetCurrentValue;}
    }

    public bool ReloadTargetCheker
    {
        get { return _reloadTargetCheker; }
        set { _reloadTargetCheker = value; }
    }

    public void ClearTargetValue()
    {
        _currentTask = null;
    }


    private void Update()
    {
        UpdateScore();
        UpdateMana();
        UpdateMovies();

        UpdateTasckText();
        UpdateTargetCheckers();

        InitSpellsBoost();

        CheckLock();

        if (GameManager.Instance.getCurrentRuneID() == -1)
        {
            spellController.SetSpell(0);
        }
        else
        {
            spellController.SetSpell(GameManager.Instance.getCurrentRuneID());
        }
        spellController.SetNewSpellPart(GameManager.Instance.getRuneCombination());

        CheckEndGame();
    }

    public void InitPanel()
    {
        _endGame = false;
        _targetTask = GameInfoKeeper.currentlevelInfo.tasksPrelevel.ToArray();
        _currentLevelInfo = GameInfoKeeper.currentlevelInfo;

        progressBarImage.fillAmount = 0;

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }

        spellController.ResetAll();

        GameManager.Instance.mana = PlayerInfoIO.mana;
        _localMana = PlayerInfoIO.mana;

        UpdateMana();
        _currentScores = 0;
        _currentMovesLeft = GameManager.Instance.steps;
        moviesText.text = _currentMovesLeft.ToString();
        InitSpellsBoost();
        InitTargets();
        if (LevelNumberText != null)
        {
            LevelNumberText.text = string.Format("{0} {1}", LanguageManager.clientLanguage.RunUpLevel,GameInfoKeeper.LevelId);
        }

        if (SpellBookText != null)
        {
            SpellBookText.text = LanguageManager.clientLanguage.SpellbookFlagText;
        }

        moviesText.color = Color.white;

        Singleton<ApplicationContainer>.Instance.UIController.SpellPressed = false;

        if (MovesText != null)
        {
            MovesText.text = LanguageManager.clientLanguage.InGameMoves;
        }
        _MovesAnimationPlayed = false;
    }


    private void InitTargets()
    {
        _targetCurrentValue = new int[targetImages.Length];

        for (int i = 0; i < targetImages.Length; i++)
        {
            targetCheckers[i].gameObject.SetActive(false);

            if (_targetTask.Length > i)
            {
                targetImages[i].gameObject.SetActive(true);
                targetImages[i].gameObject.transform.parent.gameObject.SetActive(true);
                targetValues[i].gameObject.SetActive(true);
                targetCurrentValues[i].gameObject.SetActive(true);
                targetSeparator[i].gameObject.SetActive(true);

                if (_targetTask[i].taskType == TaskInfo.TaskType.useBoost)
                {
                    targetImages[i].sprite = SetBoostIcon(_currentLevelInfo.useBoostWithId);

                    for (int r = 0; r < 2; r++)
                    {
                        LevelTargetComponent bustTargetObj = targetImages[i].GetComponent<LevelTargetComponent>();
                        if (bustTargetObj != null)
                        {
                            if (bustTargetObj.SpellParts.Length == 0)
                            {
                                continue;
                            }
                            bustTargetObj.SpellParts[r].gameObject.SetActive(true);
                            int currentSpellPart = BoostManager.Instance.getBoost(_currentLevelInfo.useBoostWithId).runeCombinationIndex[r];

                            bustTargetObj.SpellParts[r].sprite = partIcons[currentSpellPart];
                        }
                    }

#if UNITY_5_3 || UNITY_5_3_OR_NEWER || UNITY_5_4
                    targetImages[i].gameObject.AddComponent<BoxCollider2D>();
#else
                    targetImages[i].gameObject.AddComponent<BoxCollider>();
#endif
                    targetImages[i].gameObject.AddComponent<ClickableComponent>();
#if UNITY_5_3 || UNITY_5_3_OR_NEWER || UNITY_5_4
                    targetImages[i].gameObject.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
#else
                    targetImages[i].gameObject.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
#endif

                    targetImages[i].gameObject.GetComponent<ClickableComponent>().Action = () =>
                    { 
                        if (!(TutorialManager.Instance.NeedWaitTutorial || TutorialManager.Instance.isUILocked))
                        {
                            Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.NewSpell);
                            if (Singleton<ApplicationContainer>.Instance.UIController.newSpellPanel != null)
                            {
                                UINewSpellPanelController newSpellPanelObject =
                                Singleton<ApplicationContainer>.Instance.UIController.newSpellPanel.GetComponent<UINewSpellPanelController>();
                                if (newSpellPanelObject != null)
                                {
                                    newSpellPanelObject.InitPanel(NewSpellPanelType.Spell, _currentLevelInfo.useBoostWithId);
                                }
                            }
                        }
                    };
                }
                else
                { 
                    #if UNITY_5_3 || UNITY_5_3_OR_NEWER || UNITY_5_4
                        targetImages[i].gameObject.AddComponent<BoxCollider2D>();
                    #else
                        targetImages[i].gameObject.AddComponent<BoxCollider>();
                    #endif
                    targetImages[i].gameObject.AddComponent<ClickableComponent>();
                    #if UNITY_5_3 || UNITY_5_3_OR_NEWER || UNITY_5_4
                        targetImages[i].gameObject.GetComponent<BoxCollider2D>().size = new Vector2(100,100);
                    #else
                        targetImages[i].gameObject.GetComponent<BoxCollider>().size = new Vector3(100,100, 1);
                    #endif

                    targetImages[i].gameObject.GetComponent<ClickableComponent>().Action = () =>
                    {
                        if (!(TutorialManager.Instance.NeedWaitTutorial || TutorialManager.Instance.isUILocked))
                        {
                            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default && !_endGame)
                            {
                                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.LevelTargetsPanel);
                            }
                        }
                    };
                    targetImages[i].sprite = SetIcon((int) _targetTask[i].taskType);
                    for (int r = 0; r < 2; r++)
                    {
                        LevelTargetComponent bustTargetObj = targetImages[i].GetComponent<LevelTargetComponent>();

                        if (bustTargetObj != null)
                        {
                            if (bustTargetObj.SpellParts.Length == 0)
                            {
                                continue;
                            }
                            bustTargetObj.SpellParts[r].gameObject.SetActive(false);
                        }
                    }
                }
                targetCurrentValues[i].text = string.Format("0");
                targetValues[i].text = _targetTask[i].value.ToString();
            }
            else
            {
                targetImages[i].gameObject.SetActive(false);
                targetImages[i].gameObject.transform.parent.gameObject.SetActive(false);
                targetValues[i].gameObject.SetActive(false);
                targetCurrentValues[i].gameObject.SetActive(false);
                targetSeparator[i].gameObject.SetActive(false);
            }
        }
    }

    private Sprite SetIcon(int iconId)
    {
        Sprite icon = new Sprite();
        if(iconList != null)
        {
            icon = iconList[iconId];
        }
        return icon;
    }

    private Sprite SetBoostIcon(int iconId)
    {
        Sprite boostIcon = new Sprite();
        if(boostIconList != null)
        {
            boostIcon = boostIconList[iconId-1];
        }
        return boostIcon;
    }

    private void UpdateMana()
    {
        if (_localMana != GameManager.Instance.mana)
        {
            _localMana = GameManager.Instance.mana;
        }

        manaText.text = _localMana.ToString();
    }

    private void UpdateMovies()
    {
        _currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
        _currentTask = _currentLevelInfo.tasksPrelevel.ToArray();
        _currentMovesLeft = GameManager.Instance.steps;
        moviesText.text = _currentMovesLeft.ToString();

        if (!_MovesAnimationPlayed && _currentMovesLeft < 6)
        {
            InvokeRepeating("PlayMovesIndicatorAnimation", 0f, 5f);
            _MovesAnimationPlayed = true;
        }
    }

    private void PlayMovesIndicatorAnimation()
    {
        if (_endGame)
        {
            CancelInvoke("PlayMovesIndicatorAnimation");
            return;
        }

        MovesIconAnimator.Rebind();
        MovesIconAnimator.Play("MovesIndicatorAnim");
    }

    public void StopMovesIndicatorAnimation()
    {
        CancelInvoke("PlayMovesIndicatorAnimation");
    }


    private void UpdateScore()
    {
        _currentScores = GameManager.Instance.scoresCurrent;
        scoresText.text = _currentScores.ToString();
        CheckStars();

        progressBarImage.fillAmount = (_currentScores/(_currentLevelInfo.scoresRequired[2]/100.0f))/100.0f;
    }

    private void CheckStars()
    {
        for (int i=0; i<3; i++)//3 - количество звезд
        {
            if (_currentScores >= GameManager.Instance.scoresRequired[i])
            {
                stars[i].SetActive(true);
            }
        }
    }

    private void InitSpellsBoost()
    {
        int[] boostId = new []{0,5,20};

        for (int i=0; i<boostsButtons.Length; i++)
        {
            //если бустов не осталось открыть кнопку их покупки
            if (PlayerInfoIO.boostCountList[boostId[i]] <= 0)
            {
                boostsButtons[i].SetActive(false);
                boostsNotActive[i].SetActive(true);
            }
            else
            {
                boostsButtons[i].SetActive(true);
                boostsNotActive[i].SetActive(false);
            }
        }
    }

    private void UpdateTasckText()
    {
        if (_currentTask != null)
        {
            for (int i = 0; i < _targetTask.Length; i++)
            {
                if (i < targetCurrentValues.Length)
                {
                    if (i < _currentTask.Length)
                    {
                        if ((_currentTask[i].startValue - _currentTask[i].value) < 0)
                        {
                            targetCurrentValues[i].text = "0";
                            _targetCurrentValue[i] = 0;
                        }
                        else
                        {
                            targetCurrentValues[i].text = string.Format("{0}", (_currentTask[i].startValue - _currentTask[i].value));
                            _targetCurrentValue[i] = (_currentTask[i].startValue - _currentTask[i].value);
                        }
                    }
                    else
                    {
                        targetCurrentValues[i].text = "0";
                        _targetCurrentValue[i] = 0;
                    }
                }
            }
        }
    }

    private void UpdateTargetCheckers()
    {
        if (_reloadTargetCheker)
        {
            if (_currentTask != null)
            {
                for (int i = 0; i < _targetTask.Length; i++)
                {
                    if (i < _currentTask.Length)
                    {
                        if ((_currentTask[i].startValue - _currentTask[i].value) == _targetTask[i].value)
                        {
                            targetCheckers[i].SetActive(true);
                        }
                    }
                    else
                    {
                        targetCheckers[i].SetActive(false);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < targetCheckers.Length; i++)
            {
                targetCheckers[i].SetActive(false);
            }
        }
    }


    public void Pause()
    {
        #region
        if (!_endGame)
        {
            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default)
            {
                SoundManager.Instance.PlayButtonSoundEvent();
                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.Pause);
            }
        }
        #endregion
    }

    public void OpenSpellBook()
    {
        if (!_endGame)
        {
            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default)
            {
                if (TutorialManager.Instance.NeedWaitTutorial || TutorialManager.Instance.isUILocked)
                {
                    return;
                }
                SoundManager.Instance.PlayButtonSoundEvent();
                PlayerInfoIO.mana = _localMana;
                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.SpellBook);
            }
        }
    }

    public void OpenManaStore()
    {
        if (!_endGame)
        {
            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default)
            {
                if (TutorialManager.Instance.NeedWaitTutorial || TutorialManager.Instance.isUILocked)
                {
                    return;
                }
                SoundManager.Instance.PlayButtonSoundEvent();
                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.ManaStore);
            }
        }
    }

    public void UseBoost(int buttonId)
    {
        if (!_endGame)
        {
            var cont = Singleton<ApplicationContainer>.Instance.UIController;

            if (cont.OpenUI == UIPopupTypes.Default)
            {
                /* Если Босст уже выбран - сбрасываем выбор */
                if (cont.IsBoostSelected)
                {
                    cont.SpellUsingCanceled = true;
                    cont.IsBoostSelected = false;
                    return;
                }

                if (!GameManager.Instance.isWaitingForCellToSelect)
                {
                    int boostID = 0;

                    switch (buttonId)
                    {
                        case 0:
                            {
                                boostID = 0;
                                _currentPrice = 50;
                                #region
                                cont.IsBoostSelected = true;
                                cont.SpellUsingCanceled = false;
                                #endregion
                                break;
                            }
                        case 1:
                            {
                                boostID = 5;
                                _currentPrice = 70;
                                #region
                                cont.IsBoostSelected = true;
                                cont.SpellUsingCanceled = false;
                                #endregion
                                break;
                            }
                        case 2:
                            {
                                boostID = 20;
                                _currentPrice = 90;
                                break;
                            }
                    }
                    SetScrolEvent(boostID);
                }
            }
        }
    }

    private void SetScrolEvent(int index)
    {
        if (PlayerInfoIO.boostCountList[index] > 0)
        {
            if (!GameManager.Instance.locked)
            {
                if (!GameManager.Instance.isWaitingForCellToSelect)
                {
                    GameManager.Instance.ActivateBoost(index + 1, false);
                    if (index == 20)
                    {
                        PlayerInfoIO.DecrementBoost(index);
                    }
                }
            }
        }
    }

    public void ByBoost(int buttonId)
    {
        if (!_endGame)
        {
            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default)
            {
                int[] boostId = new[] { 0, 5, 20 };

                if (PlayerInfoIO.boostCountList[boostId[buttonId]] > 0)
                {
                    return;
                }

                switch (buttonId)
                {
                    case 0:
                        {
                            _currentPrice = 50;
                            break;
                        }
                    case 1:
                        {
                            _currentPrice = 70;
                            break;
                        }
                    case 2:
                        {
                            _currentPrice = 90;
                            break;
                        }
                }
                if (PlayerInfoIO.coins >= _currentPrice)
                {
                    Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.BuyScrollSpell);
                    UIBuyScrollSpellController buyScrollSpellController = Singleton<ApplicationContainer>.Instance.UIController.buyScrollSpell.GetComponent<UIBuyScrollSpellController>();
                    buyScrollSpellController.SetSpell(buttonId);
                }
                else
                {
                    Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
                }
            }
        }
    }
        
    private void MakePurchase(int price, int boostId)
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
    }


    public void DoSpell()
    {
        if (!_endGame)
        {
            if (Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Default || Singleton<ApplicationContainer>.Instance.UIController.OpenUI == UIPopupTypes.Tutorial)
            {
                if (_spellActive)
                {
                    BoostInfo boost = BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID());

                    if (!TutorialManager.Instance.isRunningTutorialScenario && boost.boostType == BoostInfo.BoostType.Selective)
                    {
                        if (Singleton<ApplicationContainer>.Instance.UIController.SpellPressed)
                        {
                            Singleton<ApplicationContainer>.Instance.UIController.SpellPressed = false;
                            Singleton<ApplicationContainer>.Instance.UIController.SpellUsingCanceled = true;
                          
                            return;
                        }
                        else
                        {
                            Singleton<ApplicationContainer>.Instance.UIController.SpellPressed = true;
                            Singleton<ApplicationContainer>.Instance.UIController.SpellUsingCanceled = false;
                        }
                    }

                    if (boost != null)
                    {
                        if (_localMana < boost.manaCost)
                        {
                            Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.ManaStore);
                            Singleton<ApplicationContainer>.Instance.UIController.SpellPressed = false;
                        }
                        else
                        {
                            if (!GameManager.Instance.isWaitingForCellToSelect)
                            {
                                GameManager.Instance.TryRune(true);
                                spellController.ResetAll();
                                _spellActive = false;//СБРОС выбора спелла до дефолтного значения
                            }
                        }
                    }
                }
                else
                {
                    if (!TutorialManager.Instance.isRunningTutorialScenario)
                    {
                        int spellId = GameManager.Instance.getCurrentRuneID();
                        if (spellId != -1)
                        {
                            if (PlayerInfoIO.level + 1 == 18)
                            {
                                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.NewSpell);
                                if (Singleton<ApplicationContainer>.Instance.UIController.newSpellPanel != null)
                                {
                                    UINewSpellPanelController newSpellPanelObject = Singleton<ApplicationContainer>.Instance.UIController.newSpellPanel.GetComponent<UINewSpellPanelController>();
                                    if (newSpellPanelObject != null)
                                    {
                                        newSpellPanelObject.InitPanel(NewSpellPanelType.Spell, 1);
                                    }
                                }
                            }
                            else
                            {
                                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.ClosedSpellInfo);
                                Singleton<ApplicationContainer>.Instance.UIController.ClosedSpellInfoPanel.GetComponent<UIClosedSpellInfoController>().
                                    SetSpell(spellId);
                            }
                        }
                    }
                }
            }
        }
    }

    private void CheckLock()
    {
        if (ManaCostText)
        {
            ManaCostText.text = string.Empty;
        }
        if (GameManager.Instance.getCurrentRuneID() != -1)
        {
            BoostInfo boost = BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID());

            if(boost != null)
            if (ManaCostText)
            {
                ManaCostText.text = boost.manaCost.ToString();
            }

            if (boost.level > (PlayerInfoIO.level + 1))
            {
                spellController.lockObject.SetActive(true);
                _spellActive = false;
            }
            else//если шарик не заблокирован - то проигрываем анимку появления шарика
            {
                spellController.lockObject.SetActive(false); 
                if (!_spellActive)
                {
                    spellController.PlayOpenSpellAnimation();
                }
                _spellActive = true;
            }
        }
        else
        {
            spellController.lockObject.SetActive(false);
            _spellActive = false;
        }
    }

    public void ResetProgress()
    {
        if (_currentTask != null)
        {
            for (int i = 0; i < _currentTask.Length; i++)
            {
                _currentTask[i].value = _currentTask[i].startValue;
            }
        }
    }


    public void SetLevelEnd()
    {
    }

    private void CheckEndGame()
    {
        int completedTask = 0;
        for (int i = 0; i < _targetTask.Length; i++)
        {
            if (_targetCurrentValue[i] == _targetTask[i].value)
            {
                completedTask++;
            }
        }

        if ((_targetTask.Length == completedTask) && (_currentScores >= GameManager.Instance.scoresRequired[0]))
        {
            _endGame = true;
        }
    }


}
