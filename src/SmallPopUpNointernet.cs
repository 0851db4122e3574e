/*
 * Lays out the no-internet popup. Awake subscribes Draw to orientation changes, draws once and
 * then hides the object. Each draw lets SmallPopup.Draw run first, then places an icon and a title
 * sprite from fractions of backgroundRect, with separate constants for portrait and landscape.
 */
using UnityEngine;
using System;

public class SmallPopUpNointernet : SmallPopup
{    
    public SpriteRenderer icon;
    public SpriteRenderer mesaggeTittle;
   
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
    /// The argument is ignored, and OrientationController.currentOrientation picks the branch.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        base.Draw(OrientationController.currentOrientation);

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // Portrait sizes follow backgroundRect.height. With height 1000 and yMin 0, the icon
            // is 240 square at y 120.
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.05f,
                                        backgroundRect.yMin + backgroundRect.height * 0.12f,
                                        backgroundRect.height * 0.24f,
                                        backgroundRect.height * 0.24f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.308f,
                                            backgroundRect.yMin + backgroundRect.height * 0.4f,
                                            backgroundRect.height * 0.03f,
                                            backgroundRect.height * 0.01f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);
            // Only the portrait branch writes the localized text into the title's "label" child.
            mesaggeTittle.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.NoInternetConnection;
        }
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // Landscape icon sizes follow backgroundRect.width instead.
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.width * 0.223f,
                                        backgroundRect.yMin + backgroundRect.height * 0.071f,
                                        backgroundRect.width * 0.3137f,
                                        backgroundRect.width * 0.3127f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            // The title's y is taken from the icon rect, not from the background. With yMin 0,
            // height 600 and width 1000, the icon is 312.7 high at y 42.6, so yMax is 355.3 and
            // the title sits at 355.3 + 118.8 = 474.1.
            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.width * 0.02f,
                                            _iconRect.yMax + _iconRect.height * 0.38f,
                                            backgroundRect.width * 0.032f,
                                            backgroundRect.width * 0.0094f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);
        }
    }
}
