/*
 * Lays out and wires the in-level settings popup: a title, music and sound buttons, and four
 * action buttons (restart, login, how to play, leave level), each placed as fractions of
 * backgroundRect. Awake hooks Draw to orientation changes, draws once, then hides the object, so
 * later rotations rebuild the layout. Draw() forwards to Draw(orientation), which runs the base
 * Popup draw and then either the portrait or the landscape branch, re-creating every button's
 * rectangle and click action. Settings and lives are static members of PlayerInfoIO, and the
 * portrait music and sound handlers call Draw again after changing them so the button sprites
 * follow the new value.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine.SocialPlatforms;

public class PopupSettingsGameField : Popup {
    public bool cheatsEnabled = false;
    public SpriteRenderer title;
    public SpriteRenderer musicIcon;
    public SpriteRenderer soundIcon;

    public SpriteWidgetController buttonMusic;
    public SpriteWidgetController buttonSound;
    public SpriteWidgetController buttonCheat;

    /// <summary>
    /// Must hold at least four buttons, because both branches index elements 0 to 3 directly. The
    /// loops that set them only run when the array is non-empty. Portrait order is restart, login,
    /// how to play, leave level.
    /// </summary>
    public SpriteWidgetController[] buttonsSettings;

    /// <summary>
    /// Subscribes before the first draw so orientation changes re-lay out the popup. The object is
    /// deactivated only after the initial Draw, so the layout already exists before anything
    /// activates it.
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
    /// The orientation argument is never read; every check uses
    /// OrientationController.currentOrientation. The two branches are separate ifs, so an
    /// orientation that is neither portrait nor landscape gets only the base draw.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        // Runs before any rectangle below is built from backgroundRect.
        base.Draw(OrientationController.currentOrientation);

        popupType = UIManager.PopupType.PopupSettingsGameField;

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
            // The left edge is half of xMax minus 0.175 of the height, and the top is measured
            // from zero rather than from yMin. With xMax 600 and height 1000, the title is 375 by
            // 100 at (125, 120).
            Rect rect = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.175f, backgroundRect.height * 0.12f, backgroundRect.height * 0.375f, backgroundRect.height * 0.1f);
            SpriteToRect.Convert(rect, 2f, title);
            // Label text is assigned only in the portrait branch; a landscape draw leaves whatever
            // text the label already has.
            title.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.Settings;

            Rect rectMusicIcon = new Rect(backgroundRect.xMin + backgroundRect.width * 0.095f, backgroundRect.yMin + backgroundRect.height *0.238f, backgroundRect.height * 0.05f, backgroundRect.height * 0.05f);
            SpriteToRect.Convert(rectMusicIcon, 2f, musicIcon);



            Rect rectButtonMusic = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.175f, backgroundRect.yMin + backgroundRect.height * 0.225f, backgroundRect.height * 0.15f, backgroundRect.height * 0.085f);
            buttonMusic.AllowOverrideData();
            Sprite s;
            // IconList[1] is picked when music is disabled and IconList[0] when it is enabled, and
            // the cast assumes those entries are Sprites. The same sprite fills all four button
            // states, so the look changes only when Draw runs again.
            if (!PlayerInfoIO.isMusicEnabled) {
                s = (Sprite)buttonMusic.transform.GetComponent<IconController>().IconList[1];
            } else {
                s = (Sprite)buttonMusic.transform.GetComponent<IconController>().IconList[0];

            }
            // Logs the value before flipping it, then redraws so the sprite chosen above matches
            // the new setting.
            buttonMusic.InitButton(s, s, s, s, rectButtonMusic, 2f, (() => {
                Debug.Log("music : " + PlayerInfoIO.isMusicEnabled);
                PlayerInfoIO.isMusicEnabled = !PlayerInfoIO.isMusicEnabled;
                Draw();
            }));

            Rect rectSoundIcon = new Rect(backgroundRect.xMax - backgroundRect.width * 0.475f, backgroundRect.yMin + backgroundRect.height * 0.235f, backgroundRect.height * 0.08f, backgroundRect.height * 0.06f);
            SpriteToRect.Convert(rectSoundIcon, 2f, soundIcon);

            // Both buttons are 0.15 of the height wide, placed around xMax/2. With height 1000,
            // music spans xMax/2 - 175 to -25 and sound spans +45 to +195.
            Rect rectButtonSound = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.045f, backgroundRect.yMin + backgroundRect.height * 0.225f, backgroundRect.height * 0.15f, backgroundRect.height * 0.085f);
            buttonSound.AllowOverrideData();
            if (!PlayerInfoIO.isSoundEnabled) {
                s = (Sprite)buttonSound.transform.GetComponent<IconController>().IconList[1];
            } else {
                s = (Sprite)buttonSound.transform.GetComponent<IconController>().IconList[0];
                
            }
            buttonSound.InitButton(s, s, s, s, rectButtonSound, 2f, (() => {
                Debug.Log("sound : " + PlayerInfoIO.isSoundEnabled);
                PlayerInfoIO.isSoundEnabled = !PlayerInfoIO.isSoundEnabled;
                Draw();
            }));

            // The loop index is not used in this branch; each pass puts all four buttons in the
            // same places, so extra passes repeat the same result.
            for (int i = 0; i < buttonsSettings.Length; i++) {


                // The frame's top is 0.345 of the background height measured from zero, not from
                // yMin.
                Rect rectFrame = new Rect(backgroundRect.xMin + backgroundRect.width * 0.052f, backgroundRect.height * 0.345f, backgroundRect.width * 0.910f, backgroundRect.height * 0.535f);

                // Rows start 0.110 of the frame height down and step 0.248. For a frame height of
                // 100, the tops are yMin + 11, 35.8, 60.6 and 85.4, and each button is 83.5 wide
                // by 17.5 high.
                float y = rectFrame.yMin + rectFrame.height * 0.110f + rectFrame.height * 0.248f * 0;
                Rect rectButtonsSettings = new Rect(rectFrame.xMax / 2 - rectFrame.height * 0.38f, y, rectFrame.height * 0.835f, rectFrame.height * 0.175f);

                buttonsSettings[0].AllowOverrideData();
                buttonsSettings[0].transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.SettingsRestart;
                // Spends a life and reloads GameScene only while lives is above zero; at zero it
                // opens the LifeRequest popup and leaves lives unchanged.
                buttonsSettings[0].InitButton(buttonsSettings[0].inactive, buttonsSettings[0].hover, buttonsSettings[0].locked, buttonsSettings[0].active, rectButtonsSettings, 2f, (() => {
                    if (PlayerInfoIO.lives > 0) {
                        PlayerInfoIO.lives--;
                        ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
                    } else {
                        UIManager.Instance.ShowPopup(UIManager.PopupType.LifeRequest);
                    }
                }));

                y = rectFrame.yMin + rectFrame.height * 0.110f + rectFrame.height * 0.248f * 1;
                rectButtonsSettings = new Rect(rectFrame.xMax / 2 - rectFrame.height * 0.38f, y, rectFrame.height * 0.835f, rectFrame.height * 0.175f);
                buttonsSettings[1].AllowOverrideData();
                buttonsSettings[1].transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.SettingsAuthorization;
                // Starts the login only when FbHolder reports no session; otherwise the click does
                // nothing.
                buttonsSettings[1].InitButton(buttonsSettings[1].inactive, buttonsSettings[1].hover, buttonsSettings[1].locked, buttonsSettings[1].active, rectButtonsSettings, 2f, (() => {
                    if (!FbHolder.Instance.isLogined) {
                        FbHolder.Instance.FBLogin();
                    }
                }));

                y = rectFrame.yMin + rectFrame.height * 0.110f + rectFrame.height * 0.248f * 2;
                rectButtonsSettings = new Rect(rectFrame.xMax / 2 - rectFrame.height * 0.38f, y, rectFrame.height * 0.835f, rectFrame.height * 0.175f);
                buttonsSettings[2].AllowOverrideData();
                buttonsSettings[2].transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.SettingsHowtoplay;
                buttonsSettings[2].InitButton(buttonsSettings[2].inactive, buttonsSettings[2].hover, buttonsSettings[2].locked, buttonsSettings[2].active, rectButtonsSettings, 2f, (() => {
                    UIManager.Instance.ShowPopup(UIManager.PopupType.FAQ);
                }));

                y = rectFrame.yMin + rectFrame.height * 0.110f + rectFrame.height * 0.248f * 3;
                rectButtonsSettings = new Rect(rectFrame.xMax / 2 - rectFrame.height * 0.38f, y, rectFrame.height * 0.835f, rectFrame.height * 0.175f);
                buttonsSettings[3].AllowOverrideData();
                buttonsSettings[3].transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.SettingsExit;
                // Spends one life and copies the current mana from GameManager into PlayerInfoIO.
                // Both happen before loading the scene named by GameInfoKeeper.lastLocationName.
                buttonsSettings[3].InitButton(buttonsSettings[3].inactive, buttonsSettings[3].hover, buttonsSettings[3].locked, buttonsSettings[3].active, rectButtonsSettings, 2f, (() => {
                    PlayerInfoIO.lives--;

                    PlayerInfoIO.mana = GameManager.Instance.mana;

                    ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                }));
            }


            if (cheatsEnabled) {
            }
        }



        // Sizes here come from backgroundRect.width. The music and sound buttons keep their own
        // state sprites and only open the work-in-progress small popup; they do not toggle
        // anything.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
            Rect rect = new Rect(backgroundRect.center.x - backgroundRect.width * 0.166f, backgroundRect.y + backgroundRect.height * 0.049f, backgroundRect.width * 0.334f, backgroundRect.width * 0.088f);
            SpriteToRect.Convert(rect, 2f, title);
            Rect rectMusicIcon = new Rect(backgroundRect.xMin + backgroundRect.width * 0.280f, backgroundRect.yMin + backgroundRect.height * 0.300f, backgroundRect.width * 0.054f, backgroundRect.width * 0.054f);
            SpriteToRect.Convert(rectMusicIcon, 2f, musicIcon);
            Rect rectButtonMusic = new Rect(backgroundRect.xMin + backgroundRect.width * 0.292f, backgroundRect.yMin + backgroundRect.height * 0.29f, backgroundRect.width * 0.14f, backgroundRect.width * 0.070f);
            buttonMusic.AllowOverrideData();
            buttonMusic.InitButton(buttonMusic.inactive, buttonMusic.hover, buttonMusic.locked, buttonMusic.active, rectButtonMusic, 2f, (() => {
                UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
            }));

            Rect rectSoundIcon = new Rect(backgroundRect.xMax - backgroundRect.width * 0.47f, backgroundRect.yMin + backgroundRect.height * 0.300f, backgroundRect.width * 0.07f, backgroundRect.width * 0.054f);
            SpriteToRect.Convert(rectSoundIcon, 2f, soundIcon);
            Rect rectButtonSound = new Rect(backgroundRect.xMax - backgroundRect.width * 0.434f, backgroundRect.yMin + backgroundRect.height * 0.29f, backgroundRect.width * 0.14f, backgroundRect.width * 0.070f);
            buttonSound.AllowOverrideData();
            buttonSound.InitButton(buttonSound.inactive, buttonSound.hover, buttonSound.locked, buttonSound.active, rectButtonSound, 2f, (() => {
                UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
            }));

            // Even passes lay out buttons 0 and 2 in the left column, and odd passes lay out 1 and
            // 3 in the right. Two or more passes therefore set both columns.
            for (int i = 0; i < buttonsSettings.Length; i++) {
                Rect rectFrame = new Rect(backgroundRect.xMin + backgroundRect.width * 0.026f, backgroundRect.height * 0.504f, backgroundRect.width * 0.920f, backgroundRect.height * 0.56f);
                
                float y;
                // Only rows 0 and 2 are used, so the rows are 2 * dY apart. For a frame 1000 wide
                // and 500 high, dY is 102 and the tops sit at yMin + 45 and yMin + 249. Each
                // button is 465 by 92, starting at xMin + 20 on the left or xMin + 542 on the
                // right.
                float dY = rectFrame.height * 0.204f;
                if (i % 2 == 0) {
                    y = rectFrame.yMin + rectFrame.height * 0.090f + dY * 0;
                    Rect rectButtonsSettings = new Rect(rectFrame.xMin + rectFrame.width * 0.020f, y, rectFrame.width * 0.465f, rectFrame.width * 0.092f);
                    buttonsSettings[0].AllowOverrideData();
                    buttonsSettings[0].InitButton(buttonsSettings[0].inactive, buttonsSettings[0].hover, buttonsSettings[0].locked, buttonsSettings[0].active, rectButtonsSettings, 2f, (() => {
                        if (PlayerInfoIO.lives > 0) {
                            PlayerInfoIO.lives--;
                            ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
                        } else {
                            UIManager.Instance.ShowPopup(UIManager.PopupType.LifeRequest);
                        }
                    }));

                    y = rectFrame.yMin + rectFrame.height * 0.090f + dY * 2;
                    rectButtonsSettings = new Rect(rectFrame.xMin + rectFrame.width * 0.020f, y, rectFrame.width * 0.465f, rectFrame.width * 0.092f);
                    buttonsSettings[2].AllowOverrideData();
                    buttonsSettings[2].InitButton(buttonsSettings[2].inactive, buttonsSettings[2].hover, buttonsSettings[2].locked, buttonsSettings[2].active, rectButtonsSettings, 2f, (() => {
                        Debug.Log(buttonsSettings[1].transform.gameObject.name);
                        UIManager.Instance.ShowPopup(UIManager.PopupType.FAQ);
                    }));
                } else {
                    y = rectFrame.yMin + rectFrame.height * 0.090f + dY * 0;
                    Rect rectButtonsSettings = new Rect(rectFrame.xMin + rectFrame.width * 0.542f, y, rectFrame.width * 0.465f, rectFrame.width * 0.092f);
                    buttonsSettings[1].AllowOverrideData();
                    // In landscape this button opens the Autorization popup instead of calling
                    // FbHolder directly, as the portrait version does.
                    buttonsSettings[1].InitButton(buttonsSettings[1].inactive, buttonsSettings[1].hover, buttonsSettings[1].locked, buttonsSettings[1].active, rectButtonsSettings, 2f, (() => {
                        Debug.Log(buttonsSettings[2].transform.gameObject.name);
                        UIManager.Instance.ShowPopup(UIManager.PopupType.Autorization);
                    }));

                    y = rectFrame.yMin + rectFrame.height * 0.090f + dY * 2;
                    rectButtonsSettings = new Rect(rectFrame.xMin + rectFrame.width * 0.542f, y, rectFrame.width * 0.465f, rectFrame.width * 0.092f);
                    buttonsSettings[3].AllowOverrideData();
                    // Same steps as the portrait leave button: one life spent, mana copied from
                    // GameManager, then the last location scene loaded.
                    buttonsSettings[3].InitButton(buttonsSettings[3].inactive, buttonsSettings[3].hover, buttonsSettings[3].locked, buttonsSettings[3].active, rectButtonsSettings, 2f, (() => {
                        PlayerInfoIO.lives--;

                        PlayerInfoIO.mana = GameManager.Instance.mana;

                        ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                    }));
                }

            }
        }

    }
}
