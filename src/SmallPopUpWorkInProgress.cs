/*
 * Lays out the work-in-progress popup, which the no-moves buy button opens. Awake subscribes Draw
 * to orientation changes, draws once and then hides the object. Each draw runs SmallPopup.Draw,
 * then places an icon and a title from fractions of backgroundRect, with separate portrait and
 * landscape constants.
 */
using UnityEngine;
using System;

public class SmallPopUpWorkInProgress : SmallPopup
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
    /// The parameter is unused, and the branch comes from OrientationController.currentOrientation.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        base.Draw(OrientationController.currentOrientation);

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.05f,
                                        backgroundRect.yMin + backgroundRect.height * 0.12f,
                                        backgroundRect.height * 0.24f,
                                        backgroundRect.height * 0.24f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            // The title spans 0.8 of the height. With height 1000 it is 800 by 100, starting 300
            // left of half of xMax.
            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.3f,
                                            backgroundRect.yMin + backgroundRect.height * 0.4f,
                                            backgroundRect.height * 0.8f,
                                            backgroundRect.height * 0.1f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);
            // The localized text is set in portrait only.
            mesaggeTittle.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.WorkInProgress;
        }
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // In landscape, every size here, and the title width, scale with backgroundRect.width.
            // With width 1000, the icon is 280 square at x offset +190.
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.width * 0.19f,
                                        backgroundRect.yMin + backgroundRect.height * 0.12f,
                                        backgroundRect.width * 0.28f,
                                        backgroundRect.width * 0.28f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.width * 0.08f,
                                            backgroundRect.yMin + backgroundRect.height * 0.4f,
                                            backgroundRect.width * 0.8f,
                                            backgroundRect.width * 0.1f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);
        }
    }
}
