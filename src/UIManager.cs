/*
 * Keeps one persistent UI root that switches between child windows, popups and small popups by
 * type. Each Show method activates the children whose type matches, deactivates the rest of that
 * kind and calls Draw on the match. Before showing, it stores in currentPrevious the name of what
 * was open, and OpenPrevious uses those names to close the current element and bring back the one
 * it came from.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AssemblyCSharp;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; the object survives scene loads, so later scenes reach it through Instance.
    /// </summary>
    public static UIManager Instance;

    public enum WindowType
    {
        none,
        shopMain,
        library,
        shopSpecialOffers,
        shopCoins,
        shopLives,
        shopMana,
        LevelSetup
    }

    public enum PopupType
    {
        none,
        RunUp,
        EndOfGameWin,
        EndOfGameLose,
        HighScore,
        FAQ,
        PopupSettingsLocation,
        PopupSettingsGameField,
        Autorization,
        Notification,
        languages,
        LifeRequest,
        LibrarySpell
    }

    public enum SmallPopupType
    {
        none,
        NoInternet,
        NoMoney,
        NoMoves,
        BoostInfo,
        WorkInProgres,
        NewSpell,
        ShopMoves,
        DailyBonus,
        SmallPopupSale,
        Quit,
        GameFinal,
        PlayerBonus,
        LevelBonus,
        PopupSale,
        BuySpell
    }
    public Transform ButtonMask;
    public Transform ScoreMask;
    public Transform TargetsMask;
    public List<GameObject> uiElemetsList;
    public string currentPrevious = string.Empty;

    public SpecialOffersManager specialOffersManager;

    public void ShowIngameUI()
    {
        // Both methods do nothing when no child named IngameUI exists.
        if (transform.FindChild("IngameUI"))
        {
            transform.FindChild("IngameUI").gameObject.SetActive(true);
        }
    }

    public void HideIngameUI()
    {
        if(transform.FindChild("IngameUI"))
        {
            transform.FindChild("IngameUI").gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        
        currentPrevious = string.Empty;
        LanguageManager.Init();
    }

    /// <summary>
    /// Shows the window of this type and hides the other windows. The open popup or window it was
    /// called from goes to currentPrevious, which the shown window keeps as its calledFrom.
    /// </summary>
    public void ShowWindow(WindowType windowType)
    {
        ShowWindow(windowType, getOpenedElementName());
    }

    public void ShowWindow(WindowType windowType, string calledFrom)
    {
        currentPrevious = calledFrom;
        // Passing true includes inactive children, so a hidden window can be found and shown; if
        // no window has this type, all of them end up hidden.
        foreach (Window window in GetComponentsInChildren<Window>(true))
        {
            window.gameObject.SetActive(window.windowType == windowType);
            if (window.windowType == windowType)
            {
                window.Draw();
            }
        }
    }

    /// <summary>
    /// Shows the popup of this type over the windows and hides the other popups, noting where it
    /// was called from as ShowWindow does.
    /// </summary>
    public void ShowPopup(PopupType popupType)
    {
        currentPrevious = getOpenedElementName();
        foreach (Popup popup in GetComponentsInChildren<Popup>(true))
        {
            // Matching is by type, so every popup with that type is shown and drawn.
            popup.gameObject.SetActive(popup.popupType == popupType);
            if (popup.popupType == popupType)
            {
                popup.Draw();
            }
        }
    }

    /// <summary>
    /// Shows the small popup of this type over whatever is open; currentPrevious stays.
    /// </summary>
    public void ShowSmallPopup(SmallPopupType smallPopupType)
    {
        foreach (SmallPopup smallPopup in GetComponentsInChildren<SmallPopup>(true))
        {
            smallPopup.gameObject.SetActive(smallPopup.smallPopupType == smallPopupType);
            if (smallPopup.smallPopupType == smallPopupType)
            {
                smallPopup.Draw();
            }
        }
    }

    /// <summary>
    /// Leaves windows, small popups and currentPrevious unchanged.
    /// </summary>
    public void HideAllPopups()
    {
        foreach (Popup popup in GetComponentsInChildren<Popup>(true))
        {
            popup.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Name of the open popup, else of the open window, else empty.
    /// </summary>
    string getOpenedElementName()
    {
        // Without the true flag only active children are returned, so an open popup wins over an
        // open window, and the first one in hierarchy order is used.
        Popup[] popups = GetComponentsInChildren<Popup>();
        if (popups.Length > 0)
        {
            return popups[0].gameObject.name;
        }
        Window[] windows = GetComponentsInChildren<Window>();
        if (windows.Length > 0)
        {
            return windows[0].gameObject.name;
        }
        return string.Empty;
    }

    /// <summary>
    /// Hides _current by name, then reactivates _calledFrom and makes its own calledFrom the new
    /// currentPrevious, so repeated calls walk back along the chain. Example: if window "Main"
    /// opened popup "Help", OpenPrevious("Main", "Help") hides Help, shows Main and takes Main's
    /// calledFrom.
    /// </summary>
    public void OpenPrevious(string _calledFrom, string _current)
    {

        // Rebuilt on each call with inactive elements included, and emptied at the end.
        uiElemetsList = new List<GameObject>();
        foreach (Window window in GetComponentsInChildren<Window>(true))
        {
            uiElemetsList.Add(window.gameObject);
        }
        foreach (Popup popup in GetComponentsInChildren<Popup>(true))
        {
            uiElemetsList.Add(popup.gameObject);
        }
        for (int i = 0; i < uiElemetsList.Count; i++)
        {
            // Every element with that name is hidden, not just the first.
            if (uiElemetsList[i].name == _current)
            {
                uiElemetsList[i].SetActive(false);
            }
        }
        // An empty _calledFrom only closes the current element.
        if (_calledFrom != string.Empty)
        {
            for (int i = 0; i < uiElemetsList.Count; i++)
            {
                if (uiElemetsList[i].gameObject.name == _calledFrom)
                {

                    if (uiElemetsList[i].GetComponent<Popup>() != null)
                    {
                        currentPrevious = uiElemetsList[i].GetComponent<Popup>().calledFrom;
                    }
                    else
                    {
                        currentPrevious = uiElemetsList[i].GetComponent<Window>().calledFrom;
                    }
                    uiElemetsList[i].gameObject.SetActive(true);
                }
            }
        }


        // When every window and popup is now inactive there is nothing to return to, so
        // currentPrevious is cleared.
        int _counter = 0;
        for (int i = 0; i < uiElemetsList.Count; i++)
        {
            if (!uiElemetsList[i].activeSelf)
            {
                _counter++;
            }
        }
        if (_counter == uiElemetsList.Count)
        {
            currentPrevious = string.Empty;
        }
        uiElemetsList.Clear();
    }

    public void ShowGameFinalPopup ()
    {
        StartCoroutine(GameFinalPopup(2.5f));
    }

    IEnumerator GameFinalPopup (float delay)
    {
        yield return new WaitForSeconds(delay);
    }
}
