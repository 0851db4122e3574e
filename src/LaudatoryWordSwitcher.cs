/*
 * Shows a praise word image and plays its sound for a word code offset by StartIndex. With the
 * default of 4, code 6 picks the third English sprite and sound index 2. The sound plays even when
 * the index is past the sprite array.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaudatoryWordSwitcher : MonoBehaviour {
    public Image WordImage;

    public Sprite[] RussianWorld;
    public Sprite[] EnglishWorld;
    public int StartIndex = 4;

    public void PrepareWord(int WordCode)
    {
        if (WordImage == null)
        {
            return;
        }
        
        Sprite[] sprites = EnglishWorld;

        int start = WordCode - StartIndex;

        if (sprites.Length > start)
        {
            WordImage.sprite = sprites[start];
        }

        SoundManager.Instance.PlayLaudatoryWords(start);
    }
}
