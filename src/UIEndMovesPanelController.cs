/*
 * Offers extra moves when a level runs out of them. InitPanel fills the texts, and ByMoves either
 * buys five moves for 100 coins or, without enough coins, sends the player to the crystal store.
 * When the player buys, the window is hidden through HideEndMove instead of ClosePopUp, so the
 * loss animation does not play.
 */
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;

public class UIEndMovesPanelController : MonoBehaviour {
    public Text titleText;
    public Text buttonText;
    public Text descriptionText;

    public void InitPanel()
    {
        SetCurrentText(titleText, LanguageManager.clientLanguage.NotEnoughMovesTitle);
        SetCurrentText(descriptionText, LanguageManager.clientLanguage.NotEnoughMovesMessage);
        SetCurrentText(buttonText, LanguageManager.clientLanguage.NotEnoughMoneyBuy);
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
    public void ByMoves()
    {
        // Exactly 100 coins is enough; with 80 coins the else branch runs.
        if(PlayerInfoIO.coins >= 100)
        {
            SoundManager.Instance.PlayBuySoundEvent();
            GameManager.Instance.steps += 5;
            GameManager.Instance.locked = false;
            GameManager.Instance.isEndOfGame=false;
            PlayerInfoIO.coins -= 100;
            UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuySteps();
            ApplicationContainer.Instance.UIController.HideEndMove();
        }
        else
        {
            // Suppresses the loss animation for the close that CrystalStore performs on this
            // window. Closing the store later reopens this window from _previousOpenUI.
            ApplicationContainer.Instance.UIController.ShowFailurePanel = false;

            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
        }
    }
}
