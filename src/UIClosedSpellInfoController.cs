/*
 * The panel that tells about a spell the player has not opened yet; SetSpell picks it by its rune
 * id.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClosedSpellInfoController : MonoBehaviour
{
	public Sprite[] spellIcons;
	public Sprite[] partIcons;
	public Image spellImage;
	public Image[] spellPartImages;
	public Text spellName;
	public Text levelText;
	public Text messageText;

	public void InitPanel()
	{
		messageText.text = LanguageManager.clientLanguage.LockedBoostMessage;
	}

	/// <summary>
	/// Shows the spell's icon, name and two runes, and the level from which it can be cast.
	/// </summary>
	public void SetSpell(int runeId)
	{
		BoostInfo boost = BoostManager.Instance.getBoost(runeId);
		spellImage.sprite = spellIcons[runeId];
		spellName.text = LanguageManager.clientLanguage.boostNameList[runeId - 1];
		for (int i = 0; i < 2; i++)
		{
			spellPartImages[i].sprite = partIcons[boost.runeCombinationIndex[i]];
		}
		levelText.text = string.Format("{0} {1}", LanguageManager.clientLanguage.RunUpLevel, boost.level);
	}
}
