/*
 * Shows the daily bonus chest: if the bonus timer has reached zero and the scene is neither
 * "Lobby" nor "GameScene", it offers the bonus. Otherwise it shows a countdown. While the
 * countdown panel is shown, FixedUpdate refreshes the timer text and calls InitPanel again once
 * time runs out. GetBonus pays the coins, restarts the timer and closes the popup through the
 * UIController.
 */
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyBonusPanelController : MonoBehaviour
{
    public Text textBonusCount;
    public Text titleText;
    public Text buttonText;
    public GameObject WaitForBonusPanel;
    public GameObject GetBonusPanel;
    public Text TimeText;
    public Text ChestClosedMessage;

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
    
    public void InitPanel()
    {
        // Both conditions are required: less than one second left, and a scene other than the two
        // named ones. In those scenes the waiting panel stays up even after the timer expires.
        if (TimeManager.Instance.GetTimeToDailyBonus().TotalSeconds < 1 
            && Application.loadedLevelName != "Lobby"
            && Application.loadedLevelName != "GameScene")
        {
            WaitForBonusPanel.SetActive(false);
            GetBonusPanel.SetActive(true);
            textBonusCount.text = GameRules.dailyBonusCoins.ToString();
            SetCurrentText(titleText, LanguageManager.clientLanguage.DailyBonusMessage);
            SetCurrentText(buttonText, LanguageManager.clientLanguage.DailyBonusButton);
        }
        else
        {
            GetBonusPanel.SetActive(false);
            WaitForBonusPanel.SetActive(true);
            ChestClosedMessage.text = LanguageManager.clientLanguage.DailyBonusChestClosed;
        }
    }

    void FixedUpdate()
    {
        if (GetBonusPanel.activeInHierarchy)
        {
            return;
        }
        var time = TimeManager.Instance.GetTimeToDailyBonus();
        // Zero-pads the minutes and seconds parts, so 3 minutes 7 seconds becomes "03:07". Hours
        // are not shown.
        TimeText.text = (time.Minutes >= 10 ? (string.Empty + time.Minutes) : ("0" + time.Minutes)) + ":" + (time.Seconds >= 10 ? (string.Empty + time.Seconds) : ("0" + time.Seconds));
        if (time.TotalSeconds < 1)
        {
            InitPanel();
        }
    }

    public void GetBonus()
    {
        PlayerInfoIO.coins += GameRules.dailyBonusCoins;
        TimeManager.Instance.ResetTimeToNextDailyBonus();
        // The close reaches the DailyBonus branch of ClosePopUp, which hides this panel and
        // initialises the location panel again.
        ApplicationContainer.Instance.UIController.ClosePopUp();       
    }
}
