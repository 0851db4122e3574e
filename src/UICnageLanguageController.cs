/*
 * The panel where the player picks the game's language. A choice is kept in PlayerInfoIO.language,
 * LanguageManager loads its texts, and this panel and the location panel behind it show them; the
 * settings panel reopens with them when this one is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;

public class UICnageLanguageController : MonoBehaviour
{
	public Text titleText;
	public Text englishText;
	public Text russianText;

	public void InitPanel()
	{
		SetCurrentText(titleText, LanguageManager.clientLanguage.SettingsLanguages);
		SetCurrentText(englishText, LanguageManager.clientLanguage.SettingsEnglish);
		SetCurrentText(russianText, LanguageManager.clientLanguage.SettingsRussian);
	}

	/// <summary>
	/// Takes the language as PlayerInfoIO keeps it: "english" or "russian".
	/// </summary>
	public void SetLanguage(string language)
	{
		SoundManager.Instance.PlayButtonSoundEvent();
		PlayerInfoIO.language = language;
		LanguageManager.Init();
		InitPanel();

		GameObject locationPanel = ApplicationContainer.Instance.UIController.locationPanel;
		if (locationPanel != null && locationPanel.activeSelf)
		{
			locationPanel.GetComponent<UILocationPanelController>().InitPanel();
		}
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
}
