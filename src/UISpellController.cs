/*
 * Shows one spell-book slot: two rune-part images, the spell image and a lock object, plus an
 * animated effect for a newly opened spell. SetNewSpellPart and SetSpell choose sprites by index
 * from the two icon arrays, and ResetAll returns the slot to the index-0 sprites with the lock
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISpellController : MonoBehaviour
{

    public Sprite[] spellPartIcon;
    public Sprite[] spellIcon;

    /// <summary>
    /// спелл бук UI
    /// </summary>
    public Image spellLeftPart;
    public Image spellRightPart;
    public Image spell;
    public GameObject lockObject;
    /// <summary>
    /// Exposed through SpellIndex; among these methods only ResetAll writes it, setting it to 0.
    /// </summary>
    private int _spellIndex = 0;
    private bool spellUnlock = false;

    /// <summary>
    /// новый спелл аниматор
    /// </summary>
    public GameObject SpellParticleObject;

    public int SpellIndex
    {
        get { return _spellIndex; }
    }

    public void SetNewSpellPart(int[] indexes)
    {
        // Arrays with fewer than two entries are ignored. A -1 entry marks an empty part and shows
        // spellIcon[0] instead of a part icon.
        if (indexes.Length > 1)
        {

            if (indexes[0] != -1)
            spellLeftPart.sprite = spellPartIcon[indexes[0]];
            else
            spellLeftPart.sprite = spellIcon[0];

            if (indexes[1] != -1)
            spellRightPart.sprite = spellPartIcon[indexes[1]];
            else   
            spellRightPart.sprite = spellIcon[0];

        }
    }

    /// <summary>
    /// запуск анимации открытия нового спелла
    /// </summary>
    public void PlayOpenSpellAnimation () {
        
        // Rebinding resets the animator before activation, so "OpenSpellAnim" starts from its
        // first frame on every call.
        SpellParticleObject.GetComponent<Animator>().Rebind();
        SpellParticleObject.SetActive(true);
        SpellParticleObject.GetComponent<Animator>().Play("OpenSpellAnim");
    }

    public void SetSpell(int index)
    {
        // The index is used directly into spellIcon, so it has to be within that array.
        spell.sprite = spellIcon[index];
        
    }

    public void ResetAll()
    {
        // Both parts and the spell go back to the index-0 sprites, and the lock object is hidden.
        spellLeftPart.sprite = spellPartIcon[0];
        spellRightPart.sprite = spellPartIcon[0];
        spell.sprite = spellIcon[0];
        _spellIndex = 0;
        spellUnlock = false;
        lockObject.SetActive(false);
        
    }

}
