/*
 * Builds a paged how-to-play popup on top of the base Popup layout. It picks portrait or landscape
 * geometry from OrientationController.currentOrientation and sizes every piece as a fraction of
 * backgroundRect. Awake hooks Draw to the orientation-change event and draws once before hiding
 * the object, so the popup is already laid out before it is first shown. The currentPage field is
 * the state shared by all methods: Draw and DrawCurrentPage give the matching dialog and tutorial
 * entries a real Rect and every other entry an empty Rect. The next and previous callbacks move
 * currentPage within 0 to tutorial.Length - 1 and then lay the page out again.
 */
using UnityEngine;
using System;
using ShadowCore.AssetManagement;


/// <summary>
/// Pages are parallel arrays indexed by currentPage, so dialog[i] and tutorial[i] belong to page i.
/// The total shown to the player is tutorial.Length.
/// </summary>
public class PopupFAQ : Popup
{
    public SpriteRenderer title;
    public SpriteRenderer[] dialog;
    public SpriteRenderer playerIcon;
    public SpriteRenderer[] tutorial;
    public SpriteRenderer pageCounter;
    public SpriteWidgetController buttonNext;
    public SpriteWidgetController buttonPrevios;

    /// <summary>
    /// Zero-based index of the page on screen. The button callbacks only move it within 0 to
    /// tutorial.Length - 1, and the counter label shows it plus one.
    /// </summary>
    public int currentPage;

    bool isDrawed;

    /// <summary>
    /// Subscribes first so that later orientation changes run the layout again. It then draws while
    /// the object is still active and deactivates it, so the popup starts hidden but already laid
    /// out for the current orientation.
    /// </summary>
    protected void Awake()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// This parameterless entry point is what the orientation event and the portrait button
    /// callbacks call. It forwards the current orientation to the overload.
    /// </summary>
    override public void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }
    /// <summary>
    /// The orientation argument is not read; the base call and both branch tests use
    /// OrientationController.currentOrientation. The two branches are separate ifs, so an
    /// orientation matching neither gets only the base layout.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        // popupType is assigned before base.Draw runs, so the value is already in place during the
        // base layout.
        popupType = UIManager.PopupType.FAQ;

        // draw base
        base.Draw(OrientationController.currentOrientation);

        // draw faq atributes
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // The title's x is half of xMax minus a height-based offset, and its width also comes
            // from the height. With xMax 600 and height 1000 it starts at 300 - 205 = 95 and is
            // 425 wide, so its middle is at about 307.
            Rect backTitleRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
            SpriteToRect.Convert(backTitleRect, 2f, title);
            (title.transform.FindChild("label").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HowToPlayTitle;

            // The player icon is a square whose side is 0.158 of the background height. This Rect
            // is captured by both button callbacks, which pass it to DrawCurrentPage to anchor the
            // dialog bubble.
            Rect rectPlayerIcon = new Rect(
                backgroundRect.width * 0.07f, backgroundRect.height * 0.285f,
                backgroundRect.height * 0.158f, backgroundRect.height * 0.158f
                );
            SpriteToRect.Convert(rectPlayerIcon, 1, playerIcon);


            // Every dialog label gets its localized text, so HowToPlayDescriptionsList must hold
            // at least dialog.Length entries. Only the current page's bubble gets a sized Rect;
            // the rest receive an empty Rect.
            for(int i = 0; i < dialog.Length; i++)
            {
                dialog[i].transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HowToPlayDescriptionsList[i];
                if (i == currentPage)
                {
                    // The bubble is anchored to the icon. It starts 2% of the icon width before
                    // the icon's right edge, at the icon's yMin minus a quarter of the icon
                    // height.
                    Rect rectDialog = new Rect(
                        rectPlayerIcon.xMax-rectPlayerIcon.width*0.02f, rectPlayerIcon.yMin-rectPlayerIcon.height*0.25f,
                        backgroundRect.height * 0.348f ,  backgroundRect.height * 0.18f
                        );
                    SpriteToRect.Convert(rectDialog, 0, dialog[i]);
                }
                else
                {
                    SpriteToRect.Convert(new Rect(), 0, dialog[i]);
                }
            }
         
            // The tutorial screenshots follow the same selection: only tutorial[currentPage] gets
            // the centered Rect, and every other entry gets an empty one.
            for(int i = 0; i < tutorial.Length; i++)
            {
                if (i == currentPage)
                {
                    Rect rectTutorialScreen = new Rect(
                        backgroundRect.width / 2f - backgroundRect.height * 0.195f, backgroundRect.height * 0.41f,
                        backgroundRect.height * 0.43f , backgroundRect.height * 0.29f
                        );
                    SpriteToRect.Convert(rectTutorialScreen, 2, tutorial[i]);
                }
                else
                {
                    SpriteToRect.Convert(new Rect(), 2, tutorial[i]);
                }
            }

            (pageCounter.transform.FindChild("label")).GetComponent<TextMesh>().text = (currentPage + 1).ToString() + " " + LanguageManager.clientLanguage.HowToPlayFrom + " " +tutorial.Length;
            // The counter text is the page number plus one, the HowToPlayFrom text, then the
            // total; for example, currentPage 0 with four tutorials gives 1, the word, then 4. Its
            // Rect is measured back from the background's xMax and yMax.
            Rect rectPageCounter = new Rect(
                        backgroundRect.xMax - backgroundRect.width * 0.444f, backgroundRect.yMax - backgroundRect.height * 0.28f,
                        backgroundRect.height * 0.24f , backgroundRect.height * 0.085f
                        );
            SpriteToRect.Convert(rectPageCounter, 2, pageCounter);

           
            // Next starts just right of half of xMax and Previous 0.22 of the height left of it.
            // Both sit at yMax minus 0.155 of the height and share the same size.
            Rect buttonNextRect = new Rect(
                backgroundRect.xMax / 2f + backgroundRect.height * 0.04f, backgroundRect.yMax - backgroundRect.height * 0.155f,
                backgroundRect.height * 0.2f , backgroundRect.height * 0.075f
            );
            buttonNext.AllowOverrideData();
            buttonNext.SetText(LanguageManager.clientLanguage.HowToPlayNext);
            // The callback guards the upper bound; with four tutorials it advances only while
            // currentPage is below 3. After DrawCurrentPage it runs the full Draw, which lays out
            // every element again, so the final portrait bubble size is the one set in Draw.
            buttonNext.InitButton(buttonNext.inactive, buttonNext.hover, buttonNext.locked, buttonNext.active, buttonNextRect, 2f, () => {
                if (currentPage < tutorial.Length - 1)
                {
                    currentPage++;
                    DrawCurrentPage(currentPage, rectPlayerIcon);
                    Draw();
                }
            });

            Rect buttonPreviosRect = new Rect(
                backgroundRect.xMax / 2f - backgroundRect.height * 0.22f, backgroundRect.yMax - backgroundRect.height * 0.155f,
                backgroundRect.height * 0.2f , backgroundRect.height * 0.075f
            );
            buttonPrevios.AllowOverrideData();
            buttonPrevios.SetText(LanguageManager.clientLanguage.HowToPlayPrevious);
            // This mirrors Next: it stops at page 0, so pressing Previous on the first page
            // changes nothing.
            buttonPrevios.InitButton(buttonPrevios.inactive, buttonPrevios.hover, buttonPrevios.locked, buttonPrevios.active, buttonPreviosRect, 2f, () => {
                if(currentPage > 0)
                {
                    currentPage--;
                    DrawCurrentPage(currentPage, rectPlayerIcon);
                    Draw();
                }
            });

        }

        // Landscape sizes nearly everything from the background width rather than the height.
        // Unlike portrait, it sets no title, dialog or button text, and the counter uses the fixed
        // word from instead of HowToPlayFrom.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // The title starts 0.204 of the width left of backgroundRect.center.x and is 0.406
            // wide, so it is centered to within a small margin.
            Rect backTitleRect = new Rect(backgroundRect.center.x - backgroundRect.width * 0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width * 0.406f, backgroundRect.width * 0.093f);
            SpriteToRect.Convert(backTitleRect, 2f, title);

            Rect rectPlayerIcon = new Rect(
                backgroundRect.width * 0.065f, backgroundRect.height * 0.3556f,
                backgroundRect.width * 0.144f, backgroundRect.width * 0.144f
                );
            SpriteToRect.Convert(rectPlayerIcon, 1, playerIcon);
       

            for(int i = 0; i < dialog.Length; i++)
            {
                if (i == currentPage)
                {
                    // The anchoring matches portrait, except the bubble starts 2% of the icon
                    // width past the icon's right edge and 0.256 of the icon height before its
                    // yMin.
                    Rect rectDialog = new Rect(
                        rectPlayerIcon.xMax + rectPlayerIcon.width * 0.02f, rectPlayerIcon.yMin - rectPlayerIcon.height * 0.256f,
                        backgroundRect.width * 0.3515f , backgroundRect.width * 0.1281f
                        );
                    SpriteToRect.Convert(rectDialog, 0, dialog[i]);
                }
                else
                {
                    SpriteToRect.Convert(new Rect(), 0, dialog[i]);
                }
            }
            for(int i = 0; i < tutorial.Length; i++)
            {
                if (i == currentPage)
                {
                    Rect rectTutorialScreen = new Rect(
                        backgroundRect.width / 2f - backgroundRect.width * 0.162f, backgroundRect.height * 0.304f,
                        backgroundRect.width * 0.359f , backgroundRect.width * 0.248f
                        );
                    SpriteToRect.Convert(rectTutorialScreen, 2, tutorial[i]);
                }
                else
                {
                    SpriteToRect.Convert(new Rect(), 2, tutorial[i]);
                }
            }


            (pageCounter.transform.FindChild("label")).GetComponent<TextMesh>().text = (currentPage + 1).ToString() + " from " + tutorial.Length;
            Rect rectPageCounter = new Rect(
                        backgroundRect.xMax - backgroundRect.width * 0.475f, backgroundRect.yMax - backgroundRect.height * 0.2f,
                        backgroundRect.width * 0.192f , backgroundRect.width * 0.07f
                        );
            SpriteToRect.Convert(rectPageCounter, 2, pageCounter);


            // Next reuses the counter's x and width and sits at yMax minus 0.168 of the height.
            // Previous starts 0.2796 of the width in from xMin at the same y.
            Rect buttonNextRect = new Rect(
                backgroundRect.xMax - backgroundRect.width * 0.475f, backgroundRect.yMax - backgroundRect.height * 0.168f,
                backgroundRect.width * 0.192f , backgroundRect.width * 0.07f
            );
            buttonNext.AllowOverrideData();
            // Landscape callbacks call only DrawCurrentPage, which moves the bubble and screenshot
            // and updates the counter; nothing else is laid out again. A press at the limit only
            // writes a log line.
            buttonNext.InitButton(buttonNext.inactive, buttonNext.hover, buttonNext.locked, buttonNext.active, buttonNextRect, 2f, () => {
                if (currentPage < tutorial.Length - 1)
                {
                    currentPage++;
                    DrawCurrentPage(currentPage, rectPlayerIcon);
                    Debug.Log("curr page" + currentPage);
                }
                else
                    Debug.Log("is max " + currentPage);
            });

            Rect buttonPreviosRect = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.2796f, backgroundRect.yMax - backgroundRect.height * 0.168f,
                backgroundRect.width * 0.192f , backgroundRect.width * 0.07f
            );
            buttonPrevios.AllowOverrideData();
            buttonPrevios.InitButton(buttonPrevios.inactive, buttonPrevios.hover, buttonPrevios.locked, buttonPrevios.active, buttonPreviosRect, 2f, () => {
                if(currentPage > 0)
                {
                    currentPage--;
                    DrawCurrentPage(currentPage, rectPlayerIcon);
                    Debug.Log("--" + currentPage);
                }
                else
                    Debug.Log("is min " + currentPage);
            });
        }
    }
    /// <summary>
    /// Lays out only the page-dependent pieces for _currentPage: the dialog bubble anchored to
    /// IconRect, the tutorial screenshot and the counter text. It loops over tutorial.Length but
    /// also indexes dialog[i], so dialog must be at least as long as tutorial. The counter reads
    /// the currentPage field, which both callers pass in as _currentPage.
    /// </summary>
    public void DrawCurrentPage(int _currentPage, Rect IconRect)
    {
        // These landscape Rects repeat the ones in Draw's landscape branch, so a page change
        // produces the same geometry as a full redraw.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            for (int i = 0; i < tutorial.Length; i++)
            {
                if (_currentPage == i)
                {
                    Rect rectDialog = new Rect(
                        IconRect.xMax + IconRect.width * 0.02f, IconRect.yMin - IconRect.height * 0.256f,
                        backgroundRect.width * 0.3515f , backgroundRect.width * 0.1281f
                        );
                    SpriteToRect.Convert(rectDialog, 0, dialog[i]);


                    Rect rectTutorialScreen = new Rect(
                        backgroundRect.width / 2f - backgroundRect.width * 0.162f, backgroundRect.height * 0.304f,
                        backgroundRect.width * 0.359f , backgroundRect.width * 0.248f
                        );
                    SpriteToRect.Convert(rectTutorialScreen, 2, tutorial[i]);

                    (pageCounter.transform.FindChild("label")).GetComponent<TextMesh>().text = (currentPage + 1).ToString() + " from " + tutorial.Length;
                }
                else
                {
                    // For every other page, both the screenshot and the bubble are given an empty
                    // Rect.
                    SpriteToRect.Convert(new Rect(), 2, tutorial[i]);
                    SpriteToRect.Convert(new Rect(), 0, dialog[i]);
                }
            }
        }
        // In portrait the bubble here is 0.368 by 0.14 of the height, not Draw's 0.348 by 0.18.
        // The portrait callbacks call Draw immediately afterward, which sets it again.
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            for (int i = 0; i < tutorial.Length; i++)
            {
                if (_currentPage == i)
                {
                    Rect rectDialog = new Rect(
                        IconRect.xMax - IconRect.width * 0.02f, IconRect.yMin - IconRect.height * 0.25f,
                        backgroundRect.height * 0.368f , backgroundRect.height * 0.14f
                        );
                    SpriteToRect.Convert(rectDialog, 0, dialog[i]);

                    Rect rectTutorialScreen = new Rect(
                        backgroundRect.width / 2f - backgroundRect.height * 0.195f, backgroundRect.height * 0.41f,
                        backgroundRect.height * 0.43f , backgroundRect.height * 0.29f
                        );
                    SpriteToRect.Convert(rectTutorialScreen, 2, tutorial[i]);

                    (pageCounter.transform.FindChild("label")).GetComponent<TextMesh>().text = (currentPage + 1).ToString() + " " + LanguageManager.clientLanguage.HowToPlayFrom + " "+tutorial.Length;
                }
                else
                {
                    // This matches the landscape branch: each page other than _currentPage gets an
                    // empty Rect for its screenshot and bubble.
                    SpriteToRect.Convert(new Rect(), 2, tutorial[i]);
                    SpriteToRect.Convert(new Rect(), 0, dialog[i]);
                }
            }
        }
    }
}
