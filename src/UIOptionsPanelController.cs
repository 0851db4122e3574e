/*
 * Configures the settings popup either as the in-level pause panel or as the location-screen
 * panel. InitPanel toggles the matching object group and shows one of the two buttons for sound
 * and for music from the saved flags. It then fills the localized labels, and on the location
 * variant also the language flag image. The handlers start a login, open the how-to-play or
 * language popup, restart the level, exit to the current location, or store the sound and music
 * flags. InitPanel has to run before the text setup, because InitTextLocalization reads the type
 * it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine.SceneManagement;

public class UIOptionsPanelController : MonoBehaviour {

    /// <summary>
    /// Two entries each: index 0 is shown while the setting is off, index 1 while it is on.
    /// </summary>
    public GameObject[] soundButtons;
    public GameObject[] musicButtons;
    public GameObject[] levelObjects;
    public GameObject[] locationObjects;
    public Text settingText;
    public Text authorizationText;
    public Text howToPlayText;
    public Text languagesText;
    public Text restartText;
    public Text liderboardText;
    public Text buttonExitText;
    public Image ActiveLanguageImage;
    public Sprite RussianLanguageImage;
    public Sprite EnglishLanguageImage;

    /// <summary>
    /// Stored by InitPanel and read by InitTextLocalization to choose the title text and whether to
    /// set the flag image.
    /// </summary>
    private OptionPanelType _type;

    public void InitPanel(OptionPanelType type)
    {
        _type = type;

        // Any type other than the two listed leaves both object groups as they were.
        switch (type)
        {
            case OptionPanelType.LevelPanel:
                SetActiveObjects(true, false);
                break;
            case OptionPanelType.LocationPanel:
                SetActiveObjects(false, true);
                break;
        }

        if (PlayerInfoIO.isMusicEnabled)
        {
            musicButtons[0].SetActive(false);
            musicButtons[1].SetActive(true);
        }
        else
        {
            musicButtons[0].SetActive(true);
            musicButtons[1].SetActive(false);
        }

        if (PlayerInfoIO.isSoundEnabled)
        {
            soundButtons[0].SetActive(false);
            soundButtons[1].SetActive(true);
        }
        else
        {
            soundButtons[0].SetActive(true);
            soundButtons[1].SetActive(false);
        }

        InitTextLocalization();

    }

    private void InitTextLocalization()
    {
        switch (_type)
        {
            case OptionPanelType.LevelPanel:
                SetCurrentText(settingText, LanguageManager.clientLanguage.SettingsPause);
                break;
            case OptionPanelType.LocationPanel:
                SetCurrentText(settingText, LanguageManager.clientLanguage.Settings);
                // Only "russian" and "english" change the flag. Any other language keeps whatever
                // sprite was shown before.
                if(PlayerInfoIO.language == "russian")
                {
                    ActiveLanguageImage.sprite = RussianLanguageImage;
                }
                if(PlayerInfoIO.language == "english")
                {
                    ActiveLanguageImage.sprite = EnglishLanguageImage;
                }
                break;
        }

        SetCurrentText(authorizationText, LanguageManager.clientLanguage.SettingsAuthorization);
        SetCurrentText(howToPlayText, LanguageManager.clientLanguage.SettingsHowtoplay);
        SetCurrentText(languagesText, LanguageManager.clientLanguage.SettingsLanguages);
        SetCurrentText(restartText, LanguageManager.clientLanguage.SettingsRestart);
        SetCurrentText(liderboardText, LanguageManager.clientLanguage.SettingsHighScores);
        SetCurrentText(buttonExitText, LanguageManager.clientLanguage.SettingsExit);
    }

    private void SetCurrentText(Text textObject, string value)
    {
        if (textObject != null)
        {
            textObject.text = value;
        }
        else
        {
            Debug.LogError(string.Format("[{0}][SetCurrentText]Error: textObject is NULL!", GetType()));
        }
    }

    /// <summary>
    /// Sets every object in each group. For example, LevelPanel shows all level objects and hides
    /// all location objects.
    /// </summary>
    private void SetActiveObjects(bool levelObjectActive, bool locationObjectActive)
    {
        for (int i = 0; i < levelObjects.Length; i++)
        {
            levelObjects[i].SetActive(levelObjectActive); 
        }
        for (int k = 0; k < locationObjects.Length; k++)
        {
            locationObjects[k].SetActive(locationObjectActive); 
        }
    }

    /// <summary>
    /// Starts a login only when not already logged in.
    /// </summary>
    public void Autorization()
    {
        if(!FbHolder.Instance.isLogined)
        {
            FbHolder.Instance.FBLogin();
        }
    }

    public void HowPlay()
    {
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.HowToPlay);
    }

    public void Restart()
    {
        // With zero lives the NoLive popup is shown and the method returns before anything is
        // reset or reloaded.
        if (PlayerInfoIO.lives == 0)
        {
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.NoLive);
            return;
        }
        // Clears the level target, hides popups, re-enables the level UI, resets the attempt
        // counter to 0 and reloads GameScene, in that order.
        ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ClearTargetValue();
        ApplicationContainer.Instance.UIController.HideAllPopUp();
        ApplicationContainer.Instance.UIController.ShowLevelUI = true;
        GameInfoKeeper.AttemptPerLevel = 0;
        ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
    }

    public void Exit()
    {
        // Leaves the level by clearing its target and loading the location the player came from.
        ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ClearTargetValue();
        ApplicationContainer.Instance.LoadLocation(ApplicationContainer.Instance.CurrentLocation);
    }

    public void ChangeLanguage()
    {
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.ChangeLanguage);
    }

    public void Leaderboard()
    {
    }

    /// <summary>
    /// Only plays the click and stores the flag; the toggle buttons are not switched here.
    /// InitPanel shows the new state the next time it runs.
    /// </summary>
    public void SetSound(bool turnOn)
    {
        SoundManager.Instance.PlayButtonSoundEvent();
        PlayerInfoIO.isSoundEnabled = turnOn;
    }

    public void SetMusic(bool turnOn)
    {
        SoundManager.Instance.PlayButtonSoundEvent();
        PlayerInfoIO.isMusicEnabled = turnOn;
    }
}
