/*
 * The panel that offers to buy a spell scroll for crystals; SetSpell picks the scroll by the
 * scroll button's index.
 */
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;

public class UIBuyScrollSpellController : MonoBehaviour
{
	public Sprite[] spellIcons;
	public Image spellImage;
	public Text spellName;
	public Text priceText;
	public Text buttonText;

	// The scroll buttons hold boosts 1, 6 and 21 (0-based 0, 5 and 20) at 50, 70 and 90 crystals,
	// as on the level and level start panels.
	private readonly int[] _boostIndexes = { 0, 5, 20 };
	private readonly int[] _prices = { 50, 70, 90 };
	private int _buttonId;

	public void InitPanel()
	{
		buttonText.text = LanguageManager.clientLanguage.BuySpellButton;
	}

	public void SetSpell(int buttonId)
	{
		_buttonId = buttonId;
		int boostId = _boostIndexes[buttonId] + 1;
		spellImage.sprite = spellIcons[boostId];
		spellName.text = LanguageManager.clientLanguage.boostNameList[boostId - 1];
		priceText.text = _prices[buttonId].ToString();
	}

	/// <summary>
	/// The Buy button: one scroll for its price, then the panel closes; short of crystals the
	/// crystal store opens instead.
	/// </summary>
	public void BuySpell()
	{
		if (PlayerInfoIO.coins >= _prices[_buttonId])
		{
			PlayerInfoIO.coins -= _prices[_buttonId];
			PlayerInfoIO.IncrementBoost(_boostIndexes[_buttonId]);
			SoundManager.Instance.PlayBuySoundEvent();
			UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuySpell(_boostIndexes[_buttonId] + 1);
			ApplicationContainer.Instance.UIController.ClosePopUp();
		}
		else
		{
			ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.CrystalStore);
		}
	}
}
