/*
 * Lays out the not-enough-moves popup from fractions of backgroundRect. Awake subscribes Draw to
 * OrientationController's orientation-change event, draws once and then hides the object. Each
 * draw calls SmallPopup.Draw first and then places the icon, the title, the buy button and a row
 * of shop icons, using separate constants for portrait and landscape. The buy button's click opens
 * the WorkInProgres small popup through UIManager.Instance.
 */
using UnityEngine;
using System;

public class SmallPopUpNoMoves : SmallPopup
{    
    public SpriteRenderer icon;
    public SpriteRenderer mesaggeTittle;
    public SpriteWidgetController buttonBuy;
    public SpriteRenderer[] shopIcons;
    static System.Action os;
    static System.Action ot; 
    protected void Awake()
    {
        // Once subscribed, every later orientation change runs the layout again.
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw(); 
        // The layout is built once while the object is still active, and then the popup is hidden
        // until other code shows it.
        gameObject.SetActive(false);
    }

    public override void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }

    /// <summary>
    /// The orientation argument is never read: the base call and both branches use
    /// OrientationController.currentOrientation. An orientation that is neither portrait nor
    /// landscape gets only the base drawing.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        // This runs before any rect below reads backgroundRect.
        base.Draw(OrientationController.currentOrientation);

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // Portrait sizes scale with backgroundRect.height, and x is offset from half of
            // backgroundRect.xMax. With xMax 800, yMin 100 and height 1000, the icon rect is x
            // 400-50=350, y 100+80=180, size 240 by 240.
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.05f,
                                        backgroundRect.yMin + backgroundRect.height * 0.08f,
                                        backgroundRect.height * 0.24f,
                                        backgroundRect.height * 0.24f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.17f,
                                            backgroundRect.yMin + backgroundRect.height * 0.36f,
                                            backgroundRect.height * 0.05f,
                                            backgroundRect.height * 0.02f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);
            // The text goes on the child named "label", and only the portrait branch sets it.
            mesaggeTittle.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.NotEnoughMoves;


            Rect _buttonBuyRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.145f,
                                            backgroundRect.yMin + backgroundRect.height * 0.75f,
                                            backgroundRect.height * 0.43f,
                                            backgroundRect.height * 0.13f);
            // InitButton runs again on every draw. It receives the button's own inactive, hover,
            // locked and active values, so only the rect, the depth and the click action come from
            // this call.
            buttonBuy.AllowOverrideData();
            buttonBuy.InitButton(buttonBuy.inactive,
                                buttonBuy.hover,
                                buttonBuy.locked,
                                buttonBuy.active,
                                _buttonBuyRect,
                                SmallPopup.zOffset,
                                ()=> UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres));

            
            buttonBuy.SetText(LanguageManager.clientLanguage.NotEnoughMovesPlayOn);

            // Each shop icon moves right by 0.21 of the height per index. With height 1000, the x
            // offsets from xMax/2 are -108, 102 and 312 for i = 0, 1 and 2. Each icon is 140 by
            // 125, at y offset 580.
            for (int i = 0; i < shopIcons.Length; i++)
            {
                Rect _iconsRect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.108f  + backgroundRect.height * 0.21f * i,
                                        backgroundRect.yMin + backgroundRect.height * 0.58f,
                                        backgroundRect.height * 0.14f,
                                        backgroundRect.height * 0.125f);
                SpriteToRect.Convert(_iconsRect, SmallPopup.zOffset, shopIcons[i]);
            }
         }
        // In landscape, the icon and button sizes scale with backgroundRect.width, while the title
        // and the shop icons still scale with height. This branch sets no title label and no
        // button text, so both keep whatever they held before.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            Rect _iconRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.width * 0.223f,
                                        backgroundRect.yMin + backgroundRect.height * 0.071f,
                                        backgroundRect.width * 0.3137f,
                                        backgroundRect.width * 0.3127f);
            SpriteToRect.Convert(_iconRect, SmallPopup.zOffset, icon);

            Rect _mesaggeTittleRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.07f,
                                            backgroundRect.yMin + backgroundRect.height * 0.4f,
                                            backgroundRect.height * 0.05f,
                                            backgroundRect.height * 0.02f);
            SpriteToRect.Convert(_mesaggeTittleRect, SmallPopup.zOffset, mesaggeTittle);



            // Here the button's width and height both come from backgroundRect.width. With width
            // 1000, it is 540 by 156.9.
            Rect _buttonBuyRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.width * 0.109f,
                                            backgroundRect.yMin + backgroundRect.height * 0.79f,
                                            backgroundRect.width * 0.54f,
                                            backgroundRect.width * 0.1569f);
            buttonBuy.AllowOverrideData();
            buttonBuy.InitButton(buttonBuy.inactive,
                                buttonBuy.hover,
                                buttonBuy.locked,
                                buttonBuy.active,
                                _buttonBuyRect,
                                SmallPopup.zOffset,
                                () => UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres));

            
            // This is the same row as in portrait, but it starts at +0.134, steps by 0.224 and
            // sits at 0.61 of the height.
            for (int i = 0; i < shopIcons.Length; i++)
            {
                Rect _iconsRect = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.134f + backgroundRect.height * 0.224f * i,
                                        backgroundRect.yMin + backgroundRect.height * 0.61f,
                                        backgroundRect.height * 0.146f,
                                        backgroundRect.height * 0.125f);
                SpriteToRect.Convert(_iconsRect, SmallPopup.zOffset, shopIcons[i]);
            }
        }
    }
}
