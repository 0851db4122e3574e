/*
 * Fills the level-failure popup from the current game results and lets the player retry. InitPanel
 * stops the level panel's moves indicator animation and shows the stars earned by score, the
 * points still missing for the first threshold, and the level number and icon. It then shows one
 * row per level task, with the level panel's current progress against the task's target, and
 * applies the localized texts. ReloadLevel restarts the game scene when lives remain and otherwise
 * opens the no-lives popup.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;

public class UILevelFailurePanelController : MonoBehaviour {

	public Text scoreValue;
	public Text levelValue;

	public Text[] targetCurrentValues;
	public Text[] targetDestinationValues;

	public GameObject[] levelIconsObjects;
	public GameObject[] starsObjects;
	public GameObject[] targetsObjects;
	public GameObject[] scoreTargetObjects;
	public Image[] targetImages;
	public Sprite[] iconList;
	public Sprite[] boostIconList;


	public Text levelTextObject;
	public Text [] tasckObjectsText;
	public Text finishTextObject;
	public Text buttonTextObject;

	public void InitPanel() {
		Singleton<ApplicationContainer>.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().StopMovesIndicatorAnimation();
		// All level icons and stars are hidden first, so only the ones chosen below stay visible.
		for (int i = 0; i < levelIconsObjects.Length; i++) {
			levelIconsObjects [i].SetActive (false);
		}
		for (int i = 0; i < starsObjects.Length; i++) {
			starsObjects [i].SetActive (false);
		}
		// Stars light in order and the loop stops at the first threshold not reached, so a score
		// of 150 against thresholds 100, 200 and 300 shows one star.
		for (int i = 0; i < starsObjects.Length; i++) {
			if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired [i]){
				starsObjects [i].SetActive (true);
			} else {
				break;
			}
		}
			
		levelValue.text = (PlayerInfoIO.level + 1).ToString();

		// The score target row appears only while the score is below the first threshold; for
		// example, 80 against 100 shows 20.
		if (GameManager.Instance.scoresRequired[0] - GameManager.Instance.scoresCurrent > 0) {
			for (int i = 0; i < scoreTargetObjects.Length; i++) {
				scoreTargetObjects [i].SetActive (true);
			}
			scoreValue.text = (GameManager.Instance.scoresRequired[0] - GameManager.Instance.scoresCurrent).ToString();
		} else {
			for (int i = 0; i < scoreTargetObjects.Length; i++) {
				scoreTargetObjects [i].SetActive (false);
			}
		
		}



		int indexOfLevelIcon = Singleton<ApplicationContainer>.Instance.GetIndexOfLevelIcon();
		// A positive index is shifted down by one and 0 stays 0, so both 0 and 1 select the first
		// icon.
		if (indexOfLevelIcon > 0) {
			indexOfLevelIcon--;
		}
		levelIconsObjects [indexOfLevelIcon].SetActive (true);


		TaskInfo[] tasksPerLevel = GameInfoKeeper.currentlevelInfo.tasksPrelevel.ToArray ();
		LevelInfo levelInfo = GameInfoKeeper.currentlevelInfo;
		for (int i = 0; i < targetsObjects.Length; i++) {
			// Rows beyond the level's task count are hidden.
			if (tasksPerLevel.Length > i) {
				targetsObjects [i].gameObject.SetActive (true);
				// Boost tasks take their icon from boostIconList at the level's useBoostWithId
				// minus one; other tasks index iconList by their numeric task type.
				if (tasksPerLevel [i].taskType == TaskInfo.TaskType.useBoost) {
					targetImages [i].sprite =  SetBoostIcon(levelInfo.useBoostWithId);
				} else {
					targetImages [i].sprite = SetIcon ((int)tasksPerLevel [i].taskType);
				}
				// Current progress is read from the level panel's TargetCurrentValue at the same
				// row index as the task.
				int curValue = Singleton<ApplicationContainer>.Instance.UIController.levelPanel.GetComponent<UILevelPanelController> ().TargetCurrentValue [i];
				targetCurrentValues [i].text = string.Format("{0}", curValue);
				targetDestinationValues [i].text = tasksPerLevel [i].value.ToString ();
			} else {
				targetsObjects [i].gameObject.SetActive (false);
			}
		}

		InitTextLocalization ();

	}

	void InitTextLocalization() {
		SetCurrentText (levelTextObject, LanguageManager.clientLanguage.RunUpLevel);
		SetCurrentText (buttonTextObject, LanguageManager.clientLanguage.LevelCompleteAgain);
		SetCurrentText (finishTextObject, LanguageManager.clientLanguage.LevelCompleteFailure);
		// Exactly two task labels are expected; any other count leaves both unset and logs an
		// error.
		if (tasckObjectsText.Length == 2) {
			SetCurrentText (tasckObjectsText[0], LanguageManager.clientLanguage.LevelCompleteNotEnough);
			SetCurrentText (tasckObjectsText[1], LanguageManager.clientLanguage.RunUpTargetPoints);
		} else {
			Debug.LogError(string.Format("[{0}][InitTextLocalization]Error: tasckObjectsText problem!", GetType ()));
		}
		 
	
	}

	// Установить текущий текст
	void SetCurrentText(Text textObject, string value) {
		
		if (textObject != null) {
			textObject.text = value;
		} else {
			Debug.LogError (string.Format ("[{0}][SetCurrentText]Error: textObject is NULL!", GetType ()));
		}
	}

	private Sprite SetIcon (int iconId) {
		Sprite icon = new Sprite();
		if (iconList != null) {
			icon = iconList[iconId];
		}
		return icon;
	}

	private Sprite SetBoostIcon (int iconId) {
		Sprite icon = new Sprite();
		if (boostIconList != null) {
			icon = boostIconList[iconId-1];
		}
		return icon;
	}
	
	public void ReloadLevel() {
		// With lives left, the GameManager mana is stored back to PlayerInfoIO, the level panel's
		// progress is reset, popups are hidden and the game scene is loaded again.
		if (PlayerInfoIO.lives > 0) {
			PlayerInfoIO.mana = GameManager.Instance.mana;
			Singleton<ApplicationContainer>.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ResetProgress();
			Singleton<ApplicationContainer>.Instance.UIController.ShowLevelUI = true;
			Singleton<ApplicationContainer>.Instance.UIController.HideAllPopUp();
			Singleton<ApplicationContainer>.Instance.SceneManager.LoadScene ("GameScene");
		} else {
			// With no lives left, the UI controller's ReloadLevel flag is set, and then this popup
			// is closed and the no-lives popup is shown.
			Singleton<ApplicationContainer>.Instance.UIController.ReloadLevel = true;
			Singleton<ApplicationContainer>.Instance.UIController.ClosePopUp ();
			Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp (UIPopupTypes.NoLive);
		}
	}
}
