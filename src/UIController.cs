/*
 * Opens and closes the game's popup windows on one canvas, creating each window from a prefab
 * under Resources/UIWindowsPrefabs the first time it is needed and reusing that instance
 * afterwards. ShowPopUp builds, initialises and shows a window, brings up the shared mascot,
 * close-button and cloud overlays, records the window in _openUI and locks the GameManager.
 * ClosePopUp reads _openUI to decide what to hide and where to go next, then unlocks the
 * GameManager. Several windows save the current popup in _previousOpenUI so that closing them
 * reopens it. Start must have filled the prefab-name table before any popup is shown by type.
 */
using UnityEngine;
using System.Collections.Generic;
using MagicAcademy.Assets.Content.Scripts.System;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Panel fields may be left empty in the Inspector, because CreateUIWindowFromPrefab fills a
    /// null one on first use. mascImage, cloudPanel and closePanel are used without null checks in
    /// ShowPopUp, ClosePopUp and PlayOpenWindowAnimation, so they must be assigned before any of
    /// those run.
    /// </summary>
    public GameObject mascImage;
    public GameObject startLevelPanel;
    public GameObject winLevelPanel;
    public GameObject failureLevelPanel;
    public GameObject cloudPanel;
    public GameObject social1Panel;
    public GameObject closePanel;
    public GameObject locationPanel;
    public GameObject levelPanel;
    /// <summary>
    /// Shared by the Option and Pause popups. Closing Option destroys the instance so the next open
    /// builds a new one, while closing Pause only hides it.
    /// </summary>
    public GameObject optionsPanel;
    /// <summary>
    /// One instance serves the crystal, mana and live stores. Its InitPanel call picks which store
    /// content is shown.
    /// </summary>
    public GameObject storePanel;
    public GameObject mapPanel;
    public GameObject spellbookPanel;
    public GameObject endMovesPanel;
    public GameObject dailyBonusPanel;
    public GameObject tutorialPanel;
    public GameObject salePanel;
    public GameObject newSpellPanel;
    public GameObject howToPlayPanel;
    public GameObject noLivePanel;
    public GameObject ChangeLanguagePanel;
    public GameObject buyScrollSpell;
    public GameObject MagicTimeObject;
    public GameObject WinGameObject;
    public GameObject LossGameObject;
    public GameObject LaudatoryWordObject;
    public GameObject PauseButton;
    public GameObject ClosedSpellInfoPanel;
    public GameObject LevelTargetsPanel;

    /// <summary>
    /// Cleared whenever the Level popup is shown.
    /// </summary>
    private bool _showLevelUI = false;
    private bool _reloadLevel = false;
    private bool _byLive = false;
    private bool _tutorial = false;
    public bool SpellUsingCanceled = false;
    public bool SpellPressed = false;
    public bool IsBoostSelected = false;
    /// <summary>
    /// Parent for every window created from a prefab, so it must be set before the first window is
    /// created.
    /// </summary>
    public GameObject UIMainSceneCanvas;

    /// <summary>
    /// The single popup that ClosePopUp acts on; Default means none is tracked. Level and Location
    /// are never stored here, and a deferred NewSpell leaves the current value in place.
    /// </summary>
    private UIPopupTypes _openUI = UIPopupTypes.Default;

    /// <summary>
    /// A one-slot return point, not a stack. It is filled by CrystalStore when another popup is
    /// open, and by HowToPlay, BuyScrollSpell and ChangeLanguage. Closing those windows reopens the
    /// saved popup and resets the slot to Default.
    /// </summary>
    private UIPopupTypes _previousOpenUI = UIPopupTypes.Default;
    /// <summary>
    /// When false, the next EndMoves close skips the loss animation once and sets this back to
    /// true.
    /// </summary>
    private bool _showFailurePanel = true;

    /// <summary>
    /// Keys are UIPopupTypes values cast to int. Dictionary.Add throws on a repeated key, so each
    /// type may be listed only once.
    /// </summary>
    private Dictionary<int, string> UiWindowPrefabNames = new Dictionary<int, string>();
	// Use this for initialization
	void Start ()
	{
	    UiWindowPrefabNames.Add((int)UIPopupTypes.LevelTargetsPanel, "LevelTargetsPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.ClosedSpellInfo, "ClosedSpellInfoPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.NoLive, "NoLivePanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.BuyScrollSpell, "BuySpellPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.HowToPlay, "HowToPlayPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.NewSpell, "NewSpellBoostIcon");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Sale,      "SalePanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.OnlyCloseButton, "SocialPanel1");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Tutorial, "TutorialPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.DailyBonus, "DailyBonusPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.EndMoves, "EndMovesPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.SpellBook, "SpellBookPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Map, "MapPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Option, "OptionsPanel");
        // The three store types map to the same prefab because they share the storePanel instance.
        UiWindowPrefabNames.Add((int)UIPopupTypes.CrystalStore, "StorPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.ManaStore, "StorPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.LiveStore, "StorPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.StartLevel, "LevelStartPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.WinLevel, "LevelWinPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.FailureLevel, "LevelFailurePanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Location, "LocationPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.Level, "LevelPanel");
        // Pause reuses the options prefab, and ShowPopUp calls its InitPanel with
        // OptionPanelType.LevelPanel instead of LocationPanel.
        UiWindowPrefabNames.Add((int)UIPopupTypes.Pause, "OptionsPanel");
        UiWindowPrefabNames.Add((int)UIPopupTypes.ChangeLanguage, "ChangeLangPanel");
    }

    public void OnMagicTimeStart()
    {
        if (MagicTimeObject == null)
        {
            // Created on first use and kept afterwards; later calls only replay the animation.
            CreateUIWindowFromPrefab("MagicTime", ref MagicTimeObject);
        }
        
        if (MagicTimeObject != null)
        {
            // Rebind returns the Animator to its default state, so the clip restarts from the
            // beginning even if this object was shown before.
            MagicTimeObject.GetComponent<Animator>().Rebind();
            MagicTimeObject.SetActive(true);
            SoundManager.Instance.PlayMagicTimeSound();
        }
    }

    public void OnWinGameStart()
    {
        if (WinGameObject == null)
        {
            CreateUIWindowFromPrefab("Win_popup", ref WinGameObject);
        }

        if (WinGameObject != null)
        {
            WinGameObject.GetComponent<Animator>().Rebind();
            WinGameObject.SetActive(true);
        }
    }

    public void OnLossGameEvent()
    {
        if (LossGameObject == null)
        {
            CreateUIWindowFromPrefab("Loss_popup", ref LossGameObject);
        }

        if (LossGameObject != null)
        {
            LossGameObject.GetComponent<Animator>().Rebind();
            LossGameObject.SetActive(true);
        }
    }

    public void ShowLaudatoryWord(int WordCode)
    {
        if (LaudatoryWordObject == null)
        {
            CreateUIWindowFromPrefab("Laudatory_parent", ref LaudatoryWordObject);
        }
        if (LaudatoryWordObject != null)
        {
            // The word is prepared before the Animator is reset and the object is shown, so the
            // chosen word is already in place when the animation starts.
            LaudatoryWordObject.GetComponent<LaudatoryWordSwitcher>().PrepareWord(WordCode);
            LaudatoryWordObject.GetComponent<Animator>().Rebind();
            LaudatoryWordObject.SetActive(true);
            
        }
    }

    public bool ShowLevelUI
    {
        get { return _showLevelUI; }
        set { _showLevelUI = value; }
    }

    public UIPopupTypes OpenUI
    {
        get { return _openUI; }
        set { _openUI = value; }
    }

    /// <summary>
    /// Example: EndMoves is open and the player has too few coins. ByMoves sets this to false and
    /// opens CrystalStore. CrystalStore closes EndMoves, and that close sees false, so it skips
    /// OnLossGameEvent and resets this to true. Closing the store then reopens EndMoves from
    /// _previousOpenUI.
    /// </summary>
    public bool ShowFailurePanel
    {
        get { return _showFailurePanel; }
        set { _showFailurePanel = value; }
    }

    /// <summary>
    /// When false, closing FailureLevel reloads the location. When true, closing LiveStore clears
    /// it and reloads the location.
    /// </summary>
    public bool ReloadLevel {
        get {
            return _reloadLevel;
        } set {
            _reloadLevel = value;
        }
     }

    /// <summary>
    /// When true, closing NoLive only clears the flag. When false, closing NoLive reloads the
    /// location if the level panel is active.
    /// </summary>
    public bool ByLive
    {
        get { return _byLive; }
        set { _byLive = value;}
    }

    /// <summary>
    /// Вызов всплывающих окон
    /// </summary>
    public void ShowPopUp(UIPopupTypes currentPopUp)
    {
        // Set when a NewSpell request arrives while another popup is tracked. It keeps that popup
        // in _openUI instead of overwriting it.
        bool newSpellUnlocked = false;
        // The sound plays before the switch, so a Pause request that returns early still plays it.
        SoundManager.Instance.PlaySweepWindowSound();
        switch (currentPopUp)
        {
            case UIPopupTypes.StartLevel:
                // Each case follows the same order: create the window if its field is null, run
                // its controller's InitPanel, then activate it.
                CreateUIWindowFromPrefab(currentPopUp, ref startLevelPanel);
                startLevelPanel.GetComponent<UILevelStartPanelController>().InitPanel();
                startLevelPanel.SetActive(true);
                PlayOpenWindowAnimation();
                // Start level drives its own appear clip. ClosePopUp only plays Panel_disappear on
                // it and does not deactivate it.
                startLevelPanel.GetComponent<Animator>().Play("Panel_appear");
                break;
            case UIPopupTypes.WinLevel:
                CreateUIWindowFromPrefab(currentPopUp, ref winLevelPanel);
                winLevelPanel.GetComponent<UILevelWinPanelController>().InitPanel();       
                winLevelPanel.SetActive(true);
                break;
            case UIPopupTypes.FailureLevel:
                CreateUIWindowFromPrefab(currentPopUp, ref failureLevelPanel);
                failureLevelPanel.GetComponent<UILevelFailurePanelController>().InitPanel();       
                failureLevelPanel.SetActive(true);
                break;
            case UIPopupTypes.Location:
                CreateUIWindowFromPrefab(currentPopUp, ref locationPanel);
                locationPanel.GetComponent<UILocationPanelController>().InitPanel();       
                locationPanel.SetActive(true);
                break;
            case UIPopupTypes.Level:
                CreateUIWindowFromPrefab(currentPopUp, ref levelPanel);
                // The tutorial panel is instantiated together with the level panel but is not
                // activated here.
                CreateUIWindowFromPrefab(UIPopupTypes.Tutorial, ref tutorialPanel);
                levelPanel.GetComponent<UILevelPanelController>().InitPanel();       
                levelPanel.SetActive(true);
                _showLevelUI = false;
                break;
            case UIPopupTypes.Option:
                CreateUIWindowFromPrefab(currentPopUp, ref optionsPanel);
                optionsPanel.GetComponent<UIOptionsPanelController>().InitPanel(OptionPanelType.LocationPanel);
                optionsPanel.SetActive(true);
                PlayOpenWindowAnimation();
                break;
            case UIPopupTypes.Pause:
                // Returning here leaves _openUI, the GameManager lock and the soundtrack volume
                // unchanged.
                if (TutorialManager.Instance.isUILocked) return;
                // The soundtrack is muted while paused; the Pause branch of ClosePopUp restores
                // the volume to 1.
                SoundManager.Instance.gamefieldSoundTrack.volume = 0;
                CreateUIWindowFromPrefab(currentPopUp, ref optionsPanel);
                optionsPanel.GetComponent<UIOptionsPanelController>().InitPanel(OptionPanelType.LevelPanel);
                optionsPanel.SetActive(true);
                PlayOpenWindowAnimation();
                break;
            case UIPopupTypes.CrystalStore:
                // A popup that is already open is saved and closed first, so closing the store can
                // reopen it.
                if(_openUI != UIPopupTypes.Default)
                {
                    Debug.Log(string.Format("_openUI={0}", _openUI));
                    _previousOpenUI = _openUI;
                    ClosePopUp();
                } 
                CreateUIWindowFromPrefab(currentPopUp, ref storePanel);
                storePanel.GetComponent<UIStorePanelController>().InitPanel(StoreType.Crystal);
                storePanel.SetActive(true);
                PlayOpenWindowAnimation();
                break;
            case UIPopupTypes.ManaStore:
                PlayOpenWindowAnimation();
                // Remembers that the mana store was opened over the tutorial, so closing the store
                // sets _openUI back to Tutorial. The tutorial panel itself is not closed.
                if (_openUI == UIPopupTypes.Tutorial)
                {
                    _tutorial = true;
                }
                CreateUIWindowFromPrefab(currentPopUp, ref storePanel);
                storePanel.GetComponent<UIStorePanelController>().InitPanel(StoreType.Mana);
                storePanel.SetActive(true);
                break;
            case UIPopupTypes.LiveStore:
                PlayOpenWindowAnimation(); 
                CreateUIWindowFromPrefab(currentPopUp, ref storePanel);
                storePanel.GetComponent<UIStorePanelController>().InitPanel(StoreType.Live);
                storePanel.SetActive(true);
                break;
            case UIPopupTypes.Map:
                CreateUIWindowFromPrefab(currentPopUp, ref mapPanel);
                mapPanel.GetComponent<UIMapPanelController>().InitPanel();       
                mapPanel.SetActive(true);
                break;
            case UIPopupTypes.SpellBook:
                PlayOpenWindowAnimation();
                CreateUIWindowFromPrefab(currentPopUp, ref spellbookPanel);
                spellbookPanel.GetComponent<UISpellbookPanelController>().InitPanel(0);
                spellbookPanel.SetActive(true);
                break;
            case UIPopupTypes.EndMoves:
                PlayOpenWindowAnimation();
                CreateUIWindowFromPrefab(currentPopUp, ref endMovesPanel);
                endMovesPanel.GetComponent<UIEndMovesPanelController>().InitPanel();       
                endMovesPanel.SetActive(true);
                break;
            case UIPopupTypes.DailyBonus:
                CreateUIWindowFromPrefab(currentPopUp, ref dailyBonusPanel);
                dailyBonusPanel.GetComponent<UIDailyBonusPanelController>().InitPanel();
                dailyBonusPanel.SetActive(true);
                break;
            case UIPopupTypes.Tutorial:
                PlayOpenWindowAnimation();
                CreateUIWindowFromPrefab(currentPopUp, ref tutorialPanel);
                tutorialPanel.GetComponent<UITutorialPanelController>().InitPanel();
                tutorialPanel.SetActive(true);
                // PlayOpenWindowAnimation has just shown the close button, so it is hidden again
                // here. The block after the switch also skips Tutorial, so the tutorial has no
                // close button.
                closePanel.SetActive(false);
                break;    
            case UIPopupTypes.Sale:
                CreateUIWindowFromPrefab(currentPopUp, ref salePanel);
                salePanel.GetComponent<UISalePanelController>().InitPanel();
                salePanel.SetActive(true);
                break;   
            case UIPopupTypes.NewSpell:
                // A new spell is announced only when no popup is tracked. Otherwise the request is
                // dropped but still marked in newSpellUnlocked.
                if(OpenUI == UIPopupTypes.Default)
                {
                    CreateUIWindowFromPrefab(currentPopUp, ref newSpellPanel);
                    newSpellPanel.SetActive(true);
                }else
                {
                    newSpellUnlocked = true;
                }
                break;
            case UIPopupTypes.HowToPlay:
                // Saves the current popup and closes it, so the HowToPlay close branch can reopen
                // it.
                _previousOpenUI = _openUI;
                ClosePopUp();
                CreateUIWindowFromPrefab(currentPopUp, ref howToPlayPanel);
                howToPlayPanel.GetComponent<UIHowToPlayPanelController>().InitPanel();
                howToPlayPanel.SetActive(true);
                PlayOpenWindowAnimation();
                break;     
            case UIPopupTypes.NoLive:
                CreateUIWindowFromPrefab(currentPopUp, ref noLivePanel);
                noLivePanel.GetComponent<UINoLivePanelController>().InitPanel();
                noLivePanel.SetActive(true);
                break;
            case UIPopupTypes.BuyScrollSpell:
                _previousOpenUI = _openUI;
                ClosePopUp();
                CreateUIWindowFromPrefab(currentPopUp, ref buyScrollSpell);
                buyScrollSpell.GetComponent<UIBuyScrollSpellController>().InitPanel();
                buyScrollSpell.SetActive(true);
                PlayOpenWindowAnimation();
                break;
            case UIPopupTypes.ChangeLanguage:
                CreateUIWindowFromPrefab(currentPopUp, ref ChangeLanguagePanel);
                // The window is created before the current popup is closed; ClosePopUp does not
                // touch this panel unless ChangeLanguage itself is the open popup.
                _previousOpenUI = _openUI;
                ClosePopUp();
                ChangeLanguagePanel.GetComponent<UICnageLanguageController>().InitPanel();
                ChangeLanguagePanel.SetActive(true);
                 PlayOpenWindowAnimation();
                break;
		        case UIPopupTypes.ClosedSpellInfo:
            CreateUIWindowFromPrefab(currentPopUp, ref ClosedSpellInfoPanel);
            ClosedSpellInfoPanel.GetComponent<UIClosedSpellInfoController>().InitPanel();
		        ClosedSpellInfoPanel.SetActive(true);
                break;
		        
		    case UIPopupTypes.LevelTargetsPanel:
            CreateUIWindowFromPrefab(currentPopUp, ref LevelTargetsPanel);
            // Reuses the start-level controller and hides its hidable objects, so only the level
            // targets stay visible.
            LevelTargetsPanel.GetComponent<UILevelStartPanelController>().InitPanel();
            LevelTargetsPanel.GetComponent<UILevelStartPanelController>().SetVisibleToHidableObjects(false);
            LevelTargetsPanel.SetActive(true);
            break;
        }
        // Level, Location and Tutorial open without the mascot and cloud overlay.
        if (currentPopUp != UIPopupTypes.Level && currentPopUp != UIPopupTypes.Location && currentPopUp != UIPopupTypes.Tutorial)
        {         
            mascImage.SetActive(true);
            // The win window opens without the shared close button.
            if (currentPopUp != UIPopupTypes.WinLevel && currentPopUp != UIPopupTypes.Tutorial)
            {
                closePanel.SetActive(true);
                closePanel.GetComponent<Animator>().Play("ClosePanel_appear");
            }
            cloudPanel.SetActive(true);
            cloudPanel.GetComponent<Animator>().Play("Clouds_appear");
        }
        // Tracks every popup except the two base screens and a deferred NewSpell. The GameManager
        // is locked for all tracked popups except Tutorial.
        if (currentPopUp != UIPopupTypes.Location && currentPopUp != UIPopupTypes.Level && newSpellUnlocked == false)
        {
            _openUI = currentPopUp;
            if (GameManager.Instance != null && _openUI != UIPopupTypes.Tutorial)
                GameManager.Instance.locked = true;
        }
    }

    /// <summary>
    /// Returns at once if the field already holds a window. Otherwise it loads the prefab named in
    /// the table and instantiates it under the canvas. A type missing from the table, such as
    /// Default, makes the dictionary lookup throw. Passing false to SetParent keeps the prefab's
    /// local layout instead of its world position.
    /// </summary>
    private void CreateUIWindowFromPrefab(UIPopupTypes currentPopUp, ref GameObject window)
    {
        if (window != null) return;
        window = Resources.Load<GameObject>("UIWindowsPrefabs/" + UiWindowPrefabNames[(int)currentPopUp]);
        window = Instantiate(window);
        window.transform.SetParent(UIMainSceneCanvas.transform, false);
    }


    /// <summary>
    /// Same as the overload above, but takes the prefab name directly, so it works for windows that
    /// have no table entry.
    /// </summary>
    private void CreateUIWindowFromPrefab(string PrefabName, ref GameObject window)
    {
        if (window != null) return;
        window = Resources.Load<GameObject>("UIWindowsPrefabs/" + PrefabName);
        window = Instantiate(window);
        window.transform.SetParent(UIMainSceneCanvas.transform, false);
    }
    
    private void DestroyUIWindow(GameObject window)
    {
        Destroy(window);
    }
    
    /// <summary>
    /// Закрытие всплывающих окон попапов
    /// </summary>
    public void ClosePopUp()
    {
        // Plays the closing sound, hides the mascot and animates the overlays away. It then acts
        // on _openUI and unlocks the GameManager last.
        SoundManager.Instance.PlayButtonSoundEvent();

        mascImage.SetActive(false); 
               
        // The overlays are animated out rather than deactivated. PlayOpenWindowAnimation rebinds
        // them before the next show.
        closePanel.GetComponent<Animator>().Play("ClosePanel_disappear");
        cloudPanel.GetComponent<Animator>().Play("Clouds_disappear");

        switch (_openUI)
        {
            case UIPopupTypes.StartLevel:
                startLevelPanel.GetComponent<Animator>().Play("Panel_disappear");
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.WinLevel:
                winLevelPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.FailureLevel:
                failureLevelPanel.SetActive(false);
                // Resets level progress and, unless ReloadLevel is set, reloads the location at
                // the index of the loaded level. _openUI is not changed in this branch.
                ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ResetProgress();
                if (_reloadLevel == false)
                {
                    ApplicationContainer.Instance.LoadLocation(ApplicationContainer.Instance.GetIndexOfLoadedLevel());
                }
                break;
            case UIPopupTypes.Option:
                optionsPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                // Once Unity has destroyed the object, the field compares equal to null, so the
                // next Option or Pause request builds a new window.
                DestroyUIWindow(optionsPanel);
                break;
            case UIPopupTypes.Pause:
                SoundManager.Instance.gamefieldSoundTrack.volume = 1;
                optionsPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.CrystalStore:
            case UIPopupTypes.ManaStore:
            case UIPopupTypes.LiveStore:
                storePanel.SetActive(false);
                // Only the live store can trigger a level reload. Only the mana store can return
                // to the tutorial. Only the crystal store reopens the popup saved in
                // _previousOpenUI.
                if(_openUI != UIPopupTypes.CrystalStore)
                {                    
                    if (_openUI == UIPopupTypes.LiveStore)
                    {
                        if (_reloadLevel == true)
                        {
                            _reloadLevel = false;
                            ApplicationContainer.Instance.UIController.HideAllPopUp();
                            ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ResetProgress();
                            ApplicationContainer.Instance.LoadLocation(ApplicationContainer.Instance.GetIndexOfLoadedLevel());
                        }
                        _openUI = UIPopupTypes.Default;
                    }
                    if (_openUI == UIPopupTypes.ManaStore)
                    {
                        if (_tutorial == true)
                        {
                            _tutorial = false;
                            _openUI = UIPopupTypes.Tutorial;
                        }
                        else
                        {
                            _openUI = UIPopupTypes.Default;
                        }
                    }
                } else if(_previousOpenUI != UIPopupTypes.Default)
                {
                    // ShowPopUp records the reopened popup and locks the GameManager. The unlock
                    // after the switch still runs afterwards.
                    ShowPopUp(_previousOpenUI);
                    _openUI = _previousOpenUI;
                    _previousOpenUI = UIPopupTypes.Default;                    
                } else 
                {
                    _openUI = UIPopupTypes.Default;
                }
                break;
            case UIPopupTypes.Map:
                mapPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.SpellBook:
                spellbookPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.EndMoves:
                // Copies the game's mana into PlayerInfoIO. _openUI keeps the value EndMoves in
                // this branch.
                PlayerInfoIO.mana = GameManager.Instance.mana;
                SoundManager.Instance.PlayLoseSoundEvent();
                endMovesPanel.SetActive(false);
                if (_showFailurePanel)
                {
                    OnLossGameEvent();
                }
                else
                {
                    _showFailurePanel = true;
                }
                break;
            case UIPopupTypes.DailyBonus:
                dailyBonusPanel.SetActive(false);
                // The location panel is initialised again once the bonus window is closed.
                locationPanel.GetComponent<UILocationPanelController>().InitPanel();
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.Tutorial:
                tutorialPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.Sale:
                salePanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.NewSpell:
                newSpellPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
            case UIPopupTypes.HowToPlay:
                howToPlayPanel.SetActive(false);
                if(_previousOpenUI != UIPopupTypes.Default)
                {
                    ShowPopUp(_previousOpenUI);
                    _openUI = _previousOpenUI;
                    _previousOpenUI = UIPopupTypes.Default;                    
                } 
                break;    
            case UIPopupTypes.NoLive:
                noLivePanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                // Without ByLive, closing this window also hides all popups, resets progress and
                // reloads the location, but only while the level panel is active.
                if (_byLive == false)
                {
                    if (ApplicationContainer.Instance.UIController.levelPanel.activeSelf == true)
                    {
                        _reloadLevel = false;
                        ApplicationContainer.Instance.UIController.HideAllPopUp();
                        ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ResetProgress();
                        ApplicationContainer.Instance.LoadLocation(ApplicationContainer.Instance.GetIndexOfLoadedLevel());
                    }
                } else{
                    _byLive = false;
                }
                break;
            case UIPopupTypes.ChangeLanguage:
                ChangeLanguagePanel.SetActive(false);
                if(_previousOpenUI != UIPopupTypes.Default)
                {
                    ShowPopUp(_previousOpenUI);
                    _openUI = _previousOpenUI;
                    _previousOpenUI = UIPopupTypes.Default;                    
                } 
                break;
            case UIPopupTypes.BuyScrollSpell:
                buyScrollSpell.SetActive(false);
                if(_previousOpenUI != UIPopupTypes.Default)
                {
                    ShowPopUp(_previousOpenUI);
                    _openUI = _previousOpenUI;
                    _previousOpenUI = UIPopupTypes.Default;                    
                } else 
                {
                    _openUI = UIPopupTypes.Default;
                }
                break;
            
            case UIPopupTypes.ClosedSpellInfo:
		        ClosedSpellInfoPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;

            case UIPopupTypes.LevelTargetsPanel:
                LevelTargetsPanel.SetActive(false);
                _openUI = UIPopupTypes.Default;
                break;
        }
        // Runs after every branch, including those that reopen a saved popup.
        if (GameManager.Instance != null)
        {
            GameManager.Instance.locked = false;
        }
    }

    private void PlayOpenWindowAnimation()
    {
        // Rebinding first restarts the appear clips from their first frame, even if a disappear
        // clip was the last one played.
        closePanel.GetComponent<Animator>().Rebind();
        cloudPanel.GetComponent<Animator>().Rebind();
        
        closePanel.SetActive(true);
        closePanel.GetComponent<Animator>().Play("ClosePanel_appear");
        cloudPanel.SetActive(true);
        cloudPanel.GetComponent<Animator>().Play("Clouds_appear");
    }

    public void SetPauseButtonVisibility(bool isVisible)
    {
        if(PauseButton != null)
            PauseButton.SetActive(isVisible);
    }
    
	/// <summary>
	/// Deactivates each panel that has been created, and null-checks them because panels are
	/// created only when first needed. Panels not listed here keep their current state. Both
	/// tracked popup values return to Default, but the GameManager lock is left unchanged.
	/// </summary>
	public void HideAllPopUp()
	{
        if (startLevelPanel != null)
        {
            // The start-level controller's HideAll runs before its panel is deactivated.
            startLevelPanel.GetComponent<UILevelStartPanelController>().HideAll();
        }
        if (failureLevelPanel != null)
        {
            failureLevelPanel.SetActive(false);
        }
        if (startLevelPanel != null)
        {
            startLevelPanel.SetActive(false);
        }
        if (dailyBonusPanel != null)
        {
            dailyBonusPanel.SetActive(false);
        }
        if (spellbookPanel != null)
        {
            spellbookPanel.SetActive(false);
        }
        if (locationPanel != null)
        {
            locationPanel.SetActive(false);
        }
        if (winLevelPanel != null)
        {
            winLevelPanel.SetActive(false);
        }
        if (endMovesPanel != null)
        {
            endMovesPanel.SetActive(false);
        }
        if (tutorialPanel != null)
        {
            tutorialPanel.SetActive(false);
        }
        if (social1Panel != null)
        {
            social1Panel.SetActive(false);
        }
        if (optionsPanel != null)
        {
            optionsPanel.SetActive(false);
        }
        // These two are not null-checked, so they must be assigned.
        closePanel.SetActive(false);
        cloudPanel.SetActive(false);
        if (levelPanel != null)
        {
            levelPanel.SetActive(false);
        }
        if (storePanel != null)
        {
            storePanel.SetActive(false);
        }
        if (mascImage != null)
        {
            mascImage.SetActive(false);
        }
        if (mapPanel != null)
        {
            mapPanel.SetActive(false);
        }
        if (buyScrollSpell != null){
            buyScrollSpell.SetActive(false);
        }
		if(ClosedSpellInfoPanel != null)
		{
			ClosedSpellInfoPanel.SetActive(false);
		}

	    if (LevelTargetsPanel != null)
        {
            LevelTargetsPanel.SetActive(false);
        }
		
        _openUI = UIPopupTypes.Default;
        _previousOpenUI = UIPopupTypes.Default;
	}

    /// <summary>
    /// Hides the end-moves window and overlays at once, without ClosePopUp, so there is no closing
    /// sound, no loss animation and no change to the GameManager lock.
    /// </summary>
    public void HideEndMove()
    {
        mascImage.SetActive(false);
        closePanel.SetActive(false);
        cloudPanel.SetActive(false);
        endMovesPanel.SetActive(false);
        _openUI = UIPopupTypes.Default;
    }	



}
