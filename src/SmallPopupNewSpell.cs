/*
 * Lays out the new-boost announcement: a title, the boost name, its icon, the two rune stones it
 * needs with a plus sign between them, and a continue button. The orientation-driven Draw always
 * uses boost 1 and lays out only in portrait. DrawSpellPopup activates the popup and builds the
 * same layout for a given boost id, whatever the orientation. Pressing continue invokes
 * LocationManager.Instance.runLevelAction and then hides the popup.
 */
using UnityEngine;
using System;

public class SmallPopupNewSpell : SmallPopup
{
    public SpriteRenderer title;
    public SpriteRenderer spellName;
    public SpriteRenderer spellIcon;
    public SpriteWidgetController buttonContinue;
    public SpriteRenderer requiredFirstStone;
    public SpriteRenderer requiredSecondStone;
    public SpriteRenderer plus;

    /// <summary>
    /// Draw is subscribed to orientation changes, so each change lays the popup out again with
    /// boost 1.
    /// </summary>
    protected void Awake()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
        gameObject.SetActive(false);
    }

    public override void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }

    /// <summary>
    /// The parameter is unused, and OrientationController.currentOrientation picks the branch.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        base.Draw(OrientationController.currentOrientation);
        
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {

            // Boost ids are 1-based here. The icon and getBoost take the id, and the name list
            // takes id-1, so id 1 reads boostNameList[0].
            int _spellIndex = 1;

            spellIcon.transform.GetComponent<IconController>().SetIcon(_spellIndex);
            spellName.transform.FindChild("label").GetComponent<TextMesh>().text =  LanguageManager.clientLanguage.boostNameList[_spellIndex - 1];

            Rect _titleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.24f,
                                    backgroundRect.yMin + backgroundRect.height * 0.12f,
                                    backgroundRect.height * 0.62f,
                                    backgroundRect.height * 0.13f);
            SpriteToRect.Convert(_titleRect, SmallPopup.zOffset, title);
            title.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.NewBoost;

            Rect _spellNameRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.24f,
                                    backgroundRect.yMin + backgroundRect.height * 0.2f,
                                    backgroundRect.height * 0.62f,
                                    backgroundRect.height * 0.13f);
            // The name sprite shares the title's rect size and sits 0.08 of the height lower, at
            // zOffset+0.01.
            SpriteToRect.Convert(_spellNameRect, SmallPopup.zOffset + 0.01f, spellName);
            

            Rect _spellIconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.08f,
                                    backgroundRect.yMin + backgroundRect.height * 0.4f,
                                    backgroundRect.height * 0.3f,
                                    backgroundRect.height * 0.225f);
            SpriteToRect.Convert(_spellIconRect, SmallPopup.zOffset + 0.01f, spellIcon);

            // Rect is a struct, so this is a copy of the spell icon rect. The stones and the plus
            // sign are positioned relative to it.
            Rect _requiredIconsRect = _spellIconRect;

            // With backgroundRect.height 1000, the spell icon is 300 by 225, so each item is 83.25
            // square. The stones sit at x +135 and +240 and y +157.5 inside it. The plus sign sits
            // at x +210, y +123.75.
            float _itemsSize = _requiredIconsRect.height * 0.37f;
            Rect _requiredFirstStoneRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.45f,
                                    _requiredIconsRect.yMin + _requiredIconsRect.height * 0.7f,
                                    _itemsSize,
                                    _itemsSize);
            // BoostManager.Instance is read here without a null check, unlike in the boost info
            // popup. Each stone index must fit the stone's IconList.
            requiredFirstStone.sprite = requiredFirstStone.transform.GetComponent<IconController>().IconList[BoostManager.Instance.getBoost(_spellIndex).runeCombinationIndex[0]];
            SpriteToRect.Convert(_requiredFirstStoneRect, -1.3f, requiredFirstStone);

            Rect _requiredSecondStoneRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.8f,
                                    _requiredIconsRect.yMin + _requiredIconsRect.height * 0.7f,
                                    _itemsSize,
                                    _itemsSize);
            requiredSecondStone.sprite = requiredSecondStone.transform.GetComponent<IconController>().IconList[BoostManager.Instance.getBoost(_spellIndex).runeCombinationIndex[1]];
            SpriteToRect.Convert(_requiredSecondStoneRect, -1.3f, requiredSecondStone);

            Rect _plusRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.7f,
                                    _requiredIconsRect.yMin + _requiredIconsRect.height * 0.55f,
                                    _itemsSize,
                                    _itemsSize);
            // The plus sign uses -1.32, a depth distinct from the stones' -1.3.
            SpriteToRect.Convert(_plusRect, -1.32f, plus);

            Rect _buttonContinueRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.13f,
                                    backgroundRect.yMin + backgroundRect.height * 0.75f,
                                    backgroundRect.height * 0.4f,
                                    backgroundRect.height * 0.13f);
            // InitButton runs again with the button's own state values, so only the rect, the
            // depth and the click action are new.
            buttonContinue.AllowOverrideData();
            buttonContinue.InitButton(buttonContinue.inactive,
                                    buttonContinue.hover,
                                    buttonContinue.locked,
                                    buttonContinue.active,
                                    _buttonContinueRect,
                                    SmallPopup.zOffset,
                                    ()=>
                                    {   
                                        // The level action runs first, and then the popup
                                        // deactivates itself.
                                        LocationManager.Instance.runLevelAction.Invoke();
                                        gameObject.SetActive(false);
                                    });
            buttonContinue.SetText(LanguageManager.clientLanguage.NewBoostContinue);
            
        }
        // The landscape branch is empty, so in landscape only the base drawing happens.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
        }
    }

    /// <summary>
    /// The layout repeats portrait Draw with the id given in _index, and it doesn't check the
    /// orientation. _index must be at least 1, because it reads boostNameList[_index - 1]. For
    /// example, _index 3 shows icon 3, name entry 2 and the stones from getBoost(3). A later
    /// orientation change runs Draw, which resets the content to boost 1.
    /// </summary>
    public void DrawSpellPopup(int _index)
    {
        // The object is activated before anything is positioned. Base drawing and layout follow in
        // the same order as in Draw.
        gameObject.SetActive(true);
        base.Draw(OrientationController.currentOrientation);
        int _spellIndex = _index;
        spellIcon.transform.GetComponent<IconController>().SetIcon(_spellIndex);
        spellName.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.boostNameList[_spellIndex - 1];

        Rect _titleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.24f,
                                backgroundRect.yMin + backgroundRect.height * 0.12f,
                                backgroundRect.height * 0.62f,
                                backgroundRect.height * 0.13f);
        SpriteToRect.Convert(_titleRect, SmallPopup.zOffset, title);
        title.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.NewBoost;

        Rect _spellNameRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.24f,
                                backgroundRect.yMin + backgroundRect.height * 0.2f,
                                backgroundRect.height * 0.62f,
                                backgroundRect.height * 0.13f);
        SpriteToRect.Convert(_spellNameRect, SmallPopup.zOffset + 0.01f, spellName);


        Rect _spellIconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.08f,
                                backgroundRect.yMin + backgroundRect.height * 0.4f,
                                backgroundRect.height * 0.3f,
                                backgroundRect.height * 0.225f);
        SpriteToRect.Convert(_spellIconRect, SmallPopup.zOffset + 0.01f, spellIcon);

        Rect _requiredIconsRect = _spellIconRect;

        float _itemsSize = _requiredIconsRect.height * 0.37f;
        Rect _requiredFirstStoneRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.45f,
                                _requiredIconsRect.yMin + _requiredIconsRect.height * 0.7f,
                                _itemsSize,
                                _itemsSize);
        requiredFirstStone.sprite = requiredFirstStone.transform.GetComponent<IconController>().IconList[BoostManager.Instance.getBoost(_spellIndex).runeCombinationIndex[0]];
        SpriteToRect.Convert(_requiredFirstStoneRect, -1.3f, requiredFirstStone);

        Rect _requiredSecondStoneRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.8f,
                                _requiredIconsRect.yMin + _requiredIconsRect.height * 0.7f,
                                _itemsSize,
                                _itemsSize);
        requiredSecondStone.sprite = requiredSecondStone.transform.GetComponent<IconController>().IconList[BoostManager.Instance.getBoost(_spellIndex).runeCombinationIndex[1]];
        SpriteToRect.Convert(_requiredSecondStoneRect, -1.3f, requiredSecondStone);

        Rect _plusRect = new Rect(_requiredIconsRect.xMin + _requiredIconsRect.width * 0.7f,
                                _requiredIconsRect.yMin + _requiredIconsRect.height * 0.55f,
                                _itemsSize,
                                _itemsSize);
        SpriteToRect.Convert(_plusRect, -1.32f, plus);

        Rect _buttonContinueRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.13f,
                                backgroundRect.yMin + backgroundRect.height * 0.75f,
                                backgroundRect.height * 0.4f,
                                backgroundRect.height * 0.13f);
        buttonContinue.AllowOverrideData();
        buttonContinue.InitButton(buttonContinue.inactive,
                                buttonContinue.hover,
                                buttonContinue.locked,
                                buttonContinue.active,
                                _buttonContinueRect,
                                SmallPopup.zOffset,
                                () =>
                                {
                                    LocationManager.Instance.runLevelAction.Invoke();
                                    gameObject.SetActive(false);
                                });
        // The continue label is set after InitButton, as in Draw.
        buttonContinue.SetText(LanguageManager.clientLanguage.NewBoostContinue);

        
    }
}
