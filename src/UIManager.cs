using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using AssemblyCSharp;

public class UIManager : MonoBehaviour {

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

    public void OpenPrevious(string _calledFrom, string _current)
    {

        uiElemetsList = new List<GameObject>();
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
