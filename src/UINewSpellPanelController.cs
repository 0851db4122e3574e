/*
 * Shows a reward popup in one of two forms. As a new spell it shows the spell icon, its name and
 * two rune-part icons; as a crystal bonus it shows the amount tied to the next level in
 * LevelCrystalsKeeper. InitPanel hides every optional element and then enables only those for the
 * chosen type. It also stores the type and the crystal amount, which GetSpell later uses to grant
 * crystals before closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewSpellPanelController : MonoBehaviour
{

    public Sprite[] spellIcons;
    public Sprite[] partIcons;
    public Text spellName;
    public Image spellImage;
    public Image crystalImage;
    public Image[] spellPartImages;
    public GameObject plusObject;
    public Text buttonText;

    private NewSpellPanelType _type;
    /// <summary>
    /// Computed by InitPanel and paid out by GetSpell. It stays 0 when no level entry matches.
    /// </summary>
    private int _currLevelBonus;

    public void InitPanel(NewSpellPanelType type, int boostId)
    {
        buttonText.text = LanguageManager.clientLanguage.DailyBonusButton;
        _type = type;

        spellImage.gameObject.SetActive(false);
        crystalImage.gameObject.SetActive(false);
        plusObject.SetActive(false);

        // Exactly two part images are handled, so spellPartImages needs at least two entries.
        for (int i = 0; i < 2; i++)
        {
            spellPartImages[i].gameObject.SetActive(false);
        }

        switch (type)
        {
            case NewSpellPanelType.Spell:

                spellImage.gameObject.SetActive(true);
                // spellIcons is indexed by boostId directly, while boostNameList uses boostId - 1.
                // For example, boostId 2 shows spellIcons[2] with boostNameList[1].
                spellImage.sprite = spellIcons[boostId];
                plusObject.SetActive(true);
                spellName.text = LanguageManager.clientLanguage.boostNameList[boostId-1];

                for (int i = 0; i < 2; i++)
                {
                    spellPartImages[i].gameObject.SetActive(true);
                    // Each part sprite is picked by the first two entries of the boost's
                    // runeCombinationIndex.
                    spellPartImages[i].sprite = partIcons[BoostManager.Instance.getBoost(boostId).runeCombinationIndex[i]];
                }    

                break;
            case NewSpellPanelType.Crystal:

                crystalImage.gameObject.SetActive(true);

                _currLevelBonus = 0;

                // levelId and crystals are parallel arrays, searched for the entry equal to the
                // next level. If several entries match, the last one wins. For example, level 4
                // with levelId {5, 10} and crystals {20, 50} gives 20.
                for (int i = 0; i < LevelCrystalsKeeper.levelId.Length; i++)
                {
                    if (PlayerInfoIO.level + 1 == LevelCrystalsKeeper.levelId[i])
                    {
                        _currLevelBonus = LevelCrystalsKeeper.crystals[i];
                    }
                }

                spellName.text = _currLevelBonus.ToString();

                break;
        }
    }

    public void GetSpell()
    {
        // Only the crystal type grants anything here; the spell type just closes the popup. After
        // coins are added, the location panel is re-initialized so its counters and arrows update.
        if (_type == NewSpellPanelType.Crystal)
        {
            PlayerInfoIO.coins += _currLevelBonus;
            LocationManager.Instance.runLevelAction();
            MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.locationPanel.GetComponent<UILocationPanelController>().InitPanel();
        }
        MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ClosePopUp();
    }
}
