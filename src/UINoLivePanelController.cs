/*
 * Runs the out-of-lives popup with localized labels and a countdown updated every frame from
 * TimeManager. When the time to a full restore is zero the timer stays blank. Otherwise it shows
 * minutes and seconds until the next life. When that reaches zero, the popup closes itself and,
 * outside GameScene, opens the start-level popup. OpenLiveStore replaces this popup with the lives
 * store.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;

public class UINoLivePanelController : MonoBehaviour {

    public Text timerText;
    public Text titleText;
    public Text buttonText;

    public void InitPanel()
    {
        SetCurrentText(titleText, LanguageManager.clientLanguage.AskForLifeNoMoreLifes);
        SetCurrentText(buttonText, LanguageManager.clientLanguage.AskForLifeGetLife);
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

    private void Update()
    {
        // Only the Minutes and Seconds parts of the full-restore span are compared.
        if (TimeManager.Instance.getTimeToFullLivesRestore().Minutes == 0 && TimeManager.Instance.getTimeToFullLivesRestore().Seconds == 0)
        {
            timerText.text = string.Empty;
        }
        else
        {
            int min = TimeManager.Instance.getTimeToNearestLivesRestore().Minutes;
            int sec = TimeManager.Instance.getTimeToNearestLivesRestore().Seconds;

            // This check runs on every frame while the remaining time reads 00:00. The timer text
            // below is still written on the frame the popup closes.
            if (min == 0 && sec == 0)
            {
                ApplicationContainer.Instance.UIController.ClosePopUp();

                if (Application.loadedLevelName != "GameScene")
                {
                    ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.StartLevel);
                }
            }

            // Each part is padded to two digits. For example, 4 minutes 7 seconds shows "04:07".
            timerText.text = string.Empty + (min < 10 ? ("0" + min) : string.Empty + min) + ":" + (sec < 10 ? ("0" + sec) : string.Empty + sec);
        }
    }

    public void OpenLiveStore()
    {
        // The flag is set before ClosePopUp, so it is already in place when the store popup opens.
        ApplicationContainer.Instance.UIController.ByLive = true;
        ApplicationContainer.Instance.UIController.ClosePopUp();
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.LiveStore);
    }

}
