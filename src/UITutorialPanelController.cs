/*
 * Drives the tutorial popup. InitPanel hides the skip, continue and arrow objects and clears the
 * text, and SetDescription fills in a step's message. Continue advances the scenario chosen by
 * ScenarioID and then undoes the highlight selected by Option. EndTutorial closes the popup, stops
 * TutorialManager's scenario and leaves the level panel's ReloadTargetCheker set to true.
 */
using UnityEngine;


using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;


public class UITutorialPanelController : MonoBehaviour
{
    #region Objects
    public Text tutorialText;

    public GameObject buttonSkip;

    public GameObject buttonContinue;

    public Text[] buttonText;

    public GameObject TutorialArrow;
    #endregion

    /// <summary>
    /// Selects which highlight Continue clears: 0 clears the button mask, 1 the special arrows and
    /// buckets, and 2 the targets mask. 3 and any other value clear nothing.
    /// </summary>
    private int _option = -1;

    /// <summary>
    /// Index into TutorialManager.scenariosList. It starts at -1, so it has to be set to a real
    /// scenario before Continue is called.
    /// </summary>
    private int _scenarioID = -1;

   
    #region Get/Set info
    public int Option
    {
        get
        {
            return this._option;
        }
        set
        {
            this._option = value;
        }
    }
    public int ScenarioID
    {
        get
        {
            return this._scenarioID;
        }
        set
        {
            this._scenarioID = value;
        }
    }
    #endregion

    #region Startup

    public void InitPanel()
    {
        buttonSkip.SetActive(false);
        buttonContinue.SetActive(false);
        TutorialArrow.SetActive(false);
        tutorialText.text = string.Empty;
        for (int i = 0; i < this.buttonText.Length; i++)
        {
            // Every button gets the same localized continue label.
            this.buttonText[i].text = LanguageManager.clientLanguage.GameFinalContinue;
        }
    }

    #endregion

    #region Methods


    public void ActivateTutorialArrow(bool isActive)
    {
        TutorialArrow.SetActive(isActive);
    }

    /// <summary>
    /// Установить сообщение на этап туториала
    /// </summary>
    /// 
    /// <param name="descriptipon"></param>
    public void SetDescription(string descriptipon)
    {
        tutorialText.text = descriptipon;
    }

    /// <summary>
    /// Запустить окончание туториала
    /// </summary>
    public void EndTutorial()
    {
        ApplicationContainer.Instance.UIController.ClosePopUp();

        TutorialManager.Instance.StopScenario();
        // The check only ever turns the flag on, so after EndTutorial ReloadTargetCheker is true
        // whatever it was before.
        if (!ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ReloadTargetCheker)
        {
            ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ReloadTargetCheker = true;
        }
    }

    /// <summary>
    /// Запустить проигрывания следующего этапа
    /// </summary>
    public void Continue()
    {
        // replaceEvent is cleared before the next stage runs, so anything RunNextStage sets is
        // kept.
        TutorialManager.Instance.replaceEvent = null;

        buttonContinue.SetActive(false);

        TutorialManager.Instance.scenariosList[_scenarioID].RunNextStage();

        switch (_option)
        {
            case 0:
                UIManager.Instance.ButtonMask.gameObject.SetActive(false);
                // Looks up the child named "arrow" under ButtonMask's parent and hides it as well.
                UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
                //Спрятать стрелку, которая указывает на специальное действие (вдруг осталась)
                ApplicationContainer.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(false);
                break;
            case 1://spell

                TutorialManager.Instance.HideSpecialArrows();
                TutorialManager.Instance.HideSpecialBuckets();

                ApplicationContainer.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(false);
                break;
            case 2://targets

                UIManager.Instance.TargetsMask.gameObject.SetActive(false);

                ApplicationContainer.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(false);
                break;
            case 3:// watch
                break;
            default:break;

        }
    }
	#endregion

}
