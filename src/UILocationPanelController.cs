/*
 * Drives the location screen header. InitPanel shows or hides the left and right arrows from the
 * current location's position between location 1 and the loaded-level index, and sets the
 * localized button labels. The crystal, mana and lives counters are written by InitPanel and again
 * on every frame. The three store handlers open their popup only while no other popup is open,
 * while settings, spell book and map open theirs unconditionally. The arrow handlers ask
 * ApplicationContainer to move one location, and the arrows themselves are only updated by
 * InitPanel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MagicAcademy.Assets.Content.Scripts.System;

public class UILocationPanelController : MonoBehaviour
{

    public Text crystalText;
    public Text liveText;
    public Text manaText;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public Text SpellBookText;
    public Text SettingButtonText;
    public Text MailButtonText;
    public Text MapButtonText;

    public void InitPanel()
    {
        // Location 1 is treated as the first location, so it gets no left arrow.
        if (ApplicationContainer.Instance.CurrentLocation == 1)
        {
            leftArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(true);
        }

        // The right arrow shows only while the current location is below GetIndexOfLoadedLevel.
        // For example, current location 2 with index 3 shows it, and current location 3 hides it.
        if (ApplicationContainer.Instance.CurrentLocation < ApplicationContainer.Instance.GetIndexOfLoadedLevel())
        {
            rightArrow.SetActive(true);
        }
        else
        {
            rightArrow.SetActive(false);
        }

        SetDinamicValue();

        // SpellBookText is optional and skipped when unassigned. The three labels after it are not
        // checked.
        if (SpellBookText != null)
        {
            SpellBookText.text = LanguageManager.clientLanguage.SpellbookFlagText;
        }

        SettingButtonText.text = LanguageManager.clientLanguage.Settings;
        MailButtonText.text = LanguageManager.clientLanguage.Mail;
        MapButtonText.text = LanguageManager.clientLanguage.Map;
    }

    /// <summary>
    /// Refreshing every frame makes purchases and life timers appear without another InitPanel
    /// call.
    /// </summary>
    private void Update()
    {
        SetDinamicValue();
    }

    private void SetDinamicValue()
    {
        crystalText.text = PlayerInfoIO.coins.ToString();
        manaText.text = PlayerInfoIO.mana.ToString();
       // The lives count comes from TimeManager rather than PlayerInfoIO, so it reflects timed
       // restores.
       liveText.text = TimeManager.Instance.GetCurrentLives().ToString();
    }

    public void ByCrystal()
    {
        // Requiring UIPopupTypes.Default keeps a store popup from opening over another open popup.
        if (ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default)
        {
            SoundManager.Instance.PlayButtonSoundEvent();
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
        }
    }

    public void ByLive()
    {
        if (ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default)
        {
            SoundManager.Instance.PlayButtonSoundEvent();
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.LiveStore);
        }
    }

    public void ByMana()
    {
        if (ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default)
        {
            SoundManager.Instance.PlayButtonSoundEvent();
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.ManaStore);
        }
    }

    public void OpenSettings()
    {
        SoundManager.Instance.PlayButtonSoundEvent();
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Option);
    }

    public void OpenSpellBook()
    {
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.SpellBook);
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayButtonSoundEvent();
        }
    }

    public void OpenMap()
    {
        SoundManager.Instance.PlayButtonSoundEvent();
        ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Map);
    }

    public void SendMail()
    {
        // Starts a login only when an FbHolder exists and is not already logged in. Otherwise the
        // call does nothing.
        if (FbHolder.Instance != null)
        {
            if (!FbHolder.Instance.isLogined)
            {
                FbHolder.Instance.FBLogin();
            }
        }
    }

    public void LoadPreviousLocation()
    {
        ApplicationContainer.Instance.ChangeLocation(LocationDirection.Left);
    }

    public void LoadNextLocation()
    {
        ApplicationContainer.Instance.ChangeLocation(LocationDirection.Right);
    }

}
