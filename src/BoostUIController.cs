/*
 * Holds scene references for a boost panel's sprites, buttons and info, and on Awake turns off the
 * text outline on the "label" child of both the level and mana sprites.
 */
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class BoostUIController : MonoBehaviour
{
    public SpriteRenderer background;

    public SpriteWidgetController boostButton;

    public BoostInfo boostInfo;

    public SpriteWidgetController boostInfoButton;

    public SpriteRenderer boostScroll;

    public SpriteRenderer icon;

    public SpriteRenderer level;

    public SpriteRenderer mana;

    private void Awake()
    {
        TextMesh component = level.transform.FindChild("label").GetComponent<TextMesh>();
        TextMesh component2 = mana.transform.FindChild("label").GetComponent<TextMesh>();
        // The level and mana sprites each need a child named "label" with a TextOutline, or these
        // chained lookups fail with a null reference.
        level.transform.FindChild("label").GetComponent<TextOutline>().enabled = false;
        mana.transform.FindChild("label").GetComponent<TextOutline>().enabled = false;
    }
}
