/*
 * Shows details for the boost whose index is in Library.currentBoostInfoId. It shows the boost's
 * icon and name, a description picture, the two rune stones it needs, its mana cost and its level.
 * While the popup is enabled, Library scrolling is switched off, and it is switched back on when
 * the popup is disabled. Each draw refills boostsList from BoostManager and then lays out the
 * sprites from fractions of backgroundRect, using portrait and landscape constants. Every part
 * that reads boostsList or the name list is skipped while BoostManager.Instance is null. In that
 * case, getBoostInfo schedules another Draw one fixed timestep later.
 */
using UnityEngine;
using UnityEngineInternal;
using System;

public class SmallPopupBoostInfo : SmallPopup
{
    public SpriteRenderer boostIcon;
    public SpriteRenderer descriptionPicture;
    public SpriteRenderer descriptionBackground;
    public SpriteRenderer requiredFirstStone;
    public SpriteRenderer requiredSecondStone;
    public SpriteRenderer requiredMana;
    public SpriteRenderer requiredLVL;

    /// <summary>
    /// Slot i holds the boost that BoostManager returns for id i+1. Filling stops at this array's
    /// length, so its size sets how many boosts are read.
    /// </summary>
    public BoostInfo[] boostsList = new BoostInfo[21];
    /// <summary>
    /// This value is copied from Library.currentBoostInfoId on each draw. It is used as the index
    /// into boostsList, into every IconList and into the portrait name list.
    /// </summary>
    private int currentBoost;

    /// <summary>
    /// OnEnable and OnDisable toggle Library's scrollable state as a pair. The null checks let them
    /// run when no Library instance exists.
    /// </summary>
    void OnEnable()
    {
        if (Library.Instance != null)
        {
            Library.Instance.SetScrollableState(false);
        }
    }

    void OnDisable()
    {
        if (Library.Instance != null)
        {
            Library.Instance.SetScrollableState(true);
        }
    }

    protected void Awake()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ids passed to getBoost are 1-based, and the slots are 0-based. For example, boostsList[0]
    /// receives getBoost(1) and boostsList[20] receives getBoost(21).
    /// </summary>
    public void getBoostInfo()
    {
        if (BoostManager.Instance != null)
        {
            for (int i = 0; i < boostsList.Length; i++)
            {
                boostsList[i] = BoostManager.Instance.getBoost(i + 1);
            }
        }
        else
        {
            // Unity's Invoke calls the parameterless Draw by name after Time.fixedDeltaTime
            // seconds. That Draw calls back into this method, so the retry repeats until
            // BoostManager.Instance exists.
            Invoke("Draw", Time.fixedDeltaTime);
        }
    }

    public override void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }

    protected void Draw(OrientationController.Orientations orientation)
    {
        // SmallPopup.Draw runs before currentBoost and boostsList are set. After that, every rect
        // reads backgroundRect.
        base.Draw(OrientationController.currentOrientation);
        currentBoost = Library.currentBoostInfoId;
        getBoostInfo();

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.07f,
                                        backgroundRect.yMin - backgroundRect.height * 0.045f,
                                        backgroundRect.height * 0.275f,
                                        backgroundRect.height * 0.225f);
            // The icon sprite is chosen by currentBoost, whether or not BoostManager is ready.
            boostIcon.sprite = boostIcon.GetComponent<IconController>().IconList[currentBoost];
            // Icon and picture sprites sit at zOffset+0.01, apart from the base popup depth. The
            // requirement items use a fixed -1.3.
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset + 0.01f, boostIcon);

            if (BoostManager.Instance != null)
            {
                // In portrait, the name comes from the localized boostNameList. In landscape, it
                // comes from the boost's own name field.
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.boostNameList[currentBoost];
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 28;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().alignment = TextAlignment.Center;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
            }
            // The label position is set even when BoostManager is missing. It sits 1.6 local units
            // below the icon's origin.
            boostIcon.transform.FindChild("label").transform.localPosition = new Vector3(0f, -1.6f, -0.1f);

            Rect _descriptionPictureRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.169f,
                                        backgroundRect.yMin + backgroundRect.height * 0.35f,
                                        backgroundRect.height * 0.47f,
                                        backgroundRect.height * 0.47f);
            // The description picture uses the same currentBoost index into its own IconList.
            descriptionPicture.sprite = descriptionPicture.GetComponent<IconController>().IconList[currentBoost];
            SpriteToRect.Convert(_descriptionPictureRect, SmallPopup.zOffset + 0.01f, descriptionPicture);

            Rect _descriptionBackgroundRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.2f,
                                        backgroundRect.yMin + backgroundRect.height * 0.865f,
                                        backgroundRect.height * 0.54f,
                                        backgroundRect.height * 0.14f);
            SpriteToRect.Convert(_descriptionBackgroundRect, SmallPopup.zOffset + 0.01f, descriptionBackground);

            // Requirement items need boostsList[currentBoost], so they are laid out only after
            // getBoostInfo has filled it.
            if (BoostManager.Instance != null)
            {
                // Requirement items are square, 0.45 of the description background height. With
                // backgroundRect.height 1000, that background is 540 by 140, so each item is 63
                // square. The items start at x +54, +162, +270 and +388.8 and at y +56 inside it.
                float _itemsSize = _descriptionBackgroundRect.height * 0.45f;
                Rect _requiredFirstStoneRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.1f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize,
                                        _itemsSize);
                // Each stone sprite is picked by the boost's rune index, not by currentBoost.
                // runeCombinationIndex[0] and [1] must both be valid indices into the stone's
                // IconList.
                requiredFirstStone.sprite = requiredFirstStone.transform.GetComponent<IconController>().IconList[boostsList[currentBoost].runeCombinationIndex[0]];
                SpriteToRect.Convert(_requiredFirstStoneRect, -1.3f, requiredFirstStone);

                Rect _requiredSecondStoneRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.3f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize,
                                        _itemsSize);
                requiredSecondStone.sprite = requiredSecondStone.transform.GetComponent<IconController>().IconList[boostsList[currentBoost].runeCombinationIndex[1]];
                SpriteToRect.Convert(_requiredSecondStoneRect, -1.3f, requiredSecondStone);

                // The mana rect is 0.05 of the background height narrower than the others, which
                // is 63-7 = 56 wide in the example above.
                Rect _requiredManaRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.5f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize - _descriptionBackgroundRect.height * 0.05f,
                                        _itemsSize);
                SpriteToRect.Convert(_requiredManaRect, -1.3f, requiredMana);
                // Concatenating with "" turns the number into text. Size, font size and position
                // are then set, and TextOutline.Refresh runs after them.
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boostsList[currentBoost].manaCost;
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.65f;
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 23;
                requiredMana.transform.FindChild("label").transform.localPosition = new Vector3(0.85f, 0.71f, -0.1f);
                requiredMana.transform.FindChild("label").GetComponent<TextOutline>().Refresh();

                Rect _requiredLVLRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.72f,
                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                        _itemsSize,
                        _itemsSize);
                SpriteToRect.Convert(_requiredLVLRect, -1.3f, requiredLVL);
                // The level label is filled and styled in the same way as mana, with its own size
                // and offset.
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().text =  "" + boostsList[currentBoost].level;
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 25;
                requiredLVL.transform.FindChild("label").transform.localPosition = new Vector3(0.55f, 0.32f, -0.1f);
                requiredLVL.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
            }


        }
        // This uses the same sequence as portrait. The icon is sized from backgroundRect.width,
        // and the description parts move right to +0.084 and +0.0494 of the height. The
        // description background drops to 0.915 of the height.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.width * 0.21f,
                                        backgroundRect.yMin - backgroundRect.height * 0.055f,
                                        backgroundRect.width * 0.333f,
                                        backgroundRect.width * 0.26f);
            boostIcon.sprite = boostIcon.GetComponent<IconController>().IconList[currentBoost];
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset + 0.01f, boostIcon);
            if (BoostManager.Instance != null)
            {
                // Landscape shows boostsList[currentBoost].name, so it needs the filled list
                // rather than the language table.
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boostsList[currentBoost].name;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 28;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().alignment = TextAlignment.Center;
                boostIcon.transform.FindChild("label").GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
            }
            boostIcon.transform.FindChild("label").transform.localPosition = new Vector3(0f, -1.6f, -0.1f);
            Rect _descriptionPictureRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.084f,
                                       backgroundRect.yMin + backgroundRect.height * 0.35f,
                                       backgroundRect.height * 0.47f,
                                       backgroundRect.height * 0.47f);
            descriptionPicture.sprite = descriptionPicture.GetComponent<IconController>().IconList[currentBoost];
            SpriteToRect.Convert(_descriptionPictureRect, SmallPopup.zOffset + 0.01f, descriptionPicture);

            Rect _descriptionBackgroundRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.0494f,
                                        backgroundRect.yMin + backgroundRect.height * 0.915f,
                                        backgroundRect.height * 0.54f,
                                        backgroundRect.height * 0.14f);
            SpriteToRect.Convert(_descriptionBackgroundRect, SmallPopup.zOffset + 0.01f, descriptionBackground);

            if (BoostManager.Instance != null)
            {
                float _itemsSize = _descriptionBackgroundRect.height * 0.45f;
                Rect _requiredFirstStoneRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.1f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize,
                                        _itemsSize);
                requiredFirstStone.sprite = requiredFirstStone.transform.GetComponent<IconController>().IconList[boostsList[currentBoost].runeCombinationIndex[0]];
                SpriteToRect.Convert(_requiredFirstStoneRect, -1.3f, requiredFirstStone);

                Rect _requiredSecondStoneRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.3f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize,
                                        _itemsSize);
                requiredSecondStone.sprite = requiredSecondStone.transform.GetComponent<IconController>().IconList[boostsList[currentBoost].runeCombinationIndex[1]];
                SpriteToRect.Convert(_requiredSecondStoneRect, -1.3f, requiredSecondStone);

                Rect _requiredManaRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.5f,
                                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                                        _itemsSize - _descriptionBackgroundRect.height * 0.05f,
                                        _itemsSize);
                SpriteToRect.Convert(_requiredManaRect, -1.3f, requiredMana);
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boostsList[currentBoost].manaCost;
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.65f;
                requiredMana.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 23;
                // The mana label x is 0.96 here, against 0.85 in portrait. The level label keeps
                // the same offset in both orientations.
                requiredMana.transform.FindChild("label").transform.localPosition = new Vector3(0.96f, 0.71f, -0.1f);
                requiredMana.transform.FindChild("label").GetComponent<TextOutline>().Refresh();

                Rect _requiredLVLRect = new Rect(_descriptionBackgroundRect.xMin + _descriptionBackgroundRect.width * 0.72f,
                        _descriptionBackgroundRect.yMin + _descriptionBackgroundRect.height * 0.4f,
                        _itemsSize,
                        _itemsSize);
                SpriteToRect.Convert(_requiredLVLRect, -1.3f, requiredLVL);
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boostsList[currentBoost].level;
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                requiredLVL.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 25;
                requiredLVL.transform.FindChild("label").transform.localPosition = new Vector3(0.55f, 0.32f, -0.1f);
                requiredLVL.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
            }

        }
    }
}
