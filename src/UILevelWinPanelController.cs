/*
 * Fills the level-complete panel and handles its two buttons. InitPanel first hides every star and
 * level icon. It then lights stars in order while the current score meets each threshold, shows
 * one level icon, writes the score and level numbers and the localized labels, and records the
 * first two tutorial steps in PlayerPrefs. StartNextLevel clears the level panel's target and
 * loads a location. RestartLevel resets the level panel's progress and reloads the game scene when
 * lives remain. InitPanel has to run before the panel is shown, because it sets everything the
 * panel displays.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;
using MagicAcademy.Assets.Content.Scripts.Utils;

public class UILevelWinPanelController : MonoBehaviour
{

    public Text levelValue;
    public Text playerScore;
    /// <summary>
    /// Indexed in step with GameManager.Instance.scoresRequired, so that array needs at least as
    /// many entries as there are stars.
    /// </summary>
    public GameObject[] stars;
    public GameObject[] levelIconSprites;
    public Text levelTextObject;
    public Text[] tasckObjectsText;
    public Text finishTextObject;
    public Text buttonTextObject;
	public GameObject TutorialArrow;
	
	public void InitPanel()
    {	
		int groupOfStars = 0;
		for (int t = 0; t < stars.Length; t++)
        {
            stars[t].SetActive(false);
        }

        for (int i = 0; i < levelIconSprites.Length; i++)
        {
            levelIconSprites[i].SetActive(false);
        }
		int showStarsCondition = 0;

        // Stars light in order and the loop stops at the first unmet threshold, so a later star
        // never shows while an earlier one is off. For example, a score of 1200 against thresholds
        // 1000, 2000 and 3000 lights only star 0.
        for (int t = 0; t < stars.Length; t++)
        {
            if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[t])
            {
                stars[t].SetActive(true);
				showStarsCondition++;
			}
			else 
			{
				break;
			}
        }
		// собираем индекс текущего уровня в бонусном окне
		int IndexLevel = ApplicationContainer.Instance.GetIndexOfLevelIcon();
		// The icon index is treated as 1-based and shifted down to a 0-based array index. A value
		// of 0 is left unchanged, so both 0 and 1 select the first icon.
		if (IndexLevel > 0) {
			IndexLevel--;
		}
		levelIconSprites[IndexLevel].SetActive(true);

        playerScore.text = GameManager.Instance.scoresCurrent.ToString();
        levelValue.text = PlayerInfoIO.level.ToString();
        
        InitTextLocalization();

		// The two keys are checked in order, so the arrow shows only on the first two calls. The
		// first call sets Level1TutorialEnd and the second sets Level2TutorialEnd. Later calls
		// leave the arrow's active state as it already was.
		if (!PlayerPrefs.HasKey("Level1TutorialEnd"))
		{
			TutorialArrow.SetActive(true);
			PlayerPrefs.SetInt ("Level1TutorialEnd", 1);
		} 
		else if (!PlayerPrefs.HasKey("Level2TutorialEnd"))
		{
			TutorialArrow.SetActive(true);
			PlayerPrefs.SetInt ("Level2TutorialEnd", 1);
		}
	}

    private void InitTextLocalization()
    {
        SetCurrentText(levelTextObject, LanguageManager.clientLanguage.RunUpLevel);
        // The level number is appended after the localized prefix has been written. Swapping these
        // two lines would make SetCurrentText overwrite the number.
        levelTextObject.text += " " + PlayerInfoIO.level.ToString();
        SetCurrentText(buttonTextObject, LanguageManager.clientLanguage.LevelCompleteNext);
        SetCurrentText(finishTextObject, LanguageManager.clientLanguage.LevelCompleteCongratulations);

        // Exactly two task labels are expected. Any other count leaves both labels unset and only
        // logs an error.
        if (tasckObjectsText.Length == 2)
        {
            SetCurrentText(tasckObjectsText[0], LanguageManager.clientLanguage.RunUpTargetCollect);
            SetCurrentText(tasckObjectsText[1], LanguageManager.clientLanguage.RunUpTargetPoints);
        }
        else
        {
            Debug.LogError(string.Format("[{0}][InitTextLocalization]Error: tasckObjectsText problem!", GetType()));
        }
    }

    /// <summary>
    /// Logs instead of throwing, so one unassigned label does not stop the remaining labels from
    /// being set.
    /// </summary>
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

    public void StartNextLevel()
    {

		TutorialArrow.SetActive (false);
        // The level panel's target is cleared before the location loads. The location index comes
        // from GetIndexOfLoadedLevel.
        ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ClearTargetValue();
		ApplicationContainer.Instance.LoadLocation (ApplicationContainer.Instance.GetIndexOfLoadedLevel());
    }

    public void RestartLevel()
    {
        // Progress is reset, popups are hidden and the level UI is flagged before the lives check.
        // With zero lives the panel therefore closes but no scene loads.
        ApplicationContainer.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ResetProgress();
        ApplicationContainer.Instance.UIController.HideAllPopUp();
        ApplicationContainer.Instance.UIController.ShowLevelUI = true;
        
        if (PlayerInfoIO.lives > 0)
        {
            // Mana left in GameManager is copied back to PlayerInfoIO before GameScene is
            // reloaded.
            PlayerInfoIO.mana = GameManager.Instance.mana;
            ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
        }
    }
}
