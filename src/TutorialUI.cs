/*
 * Lays out the tutorial overlay of player icon, message dialog, and skip and tap-to-continue
 * buttons, all sized from screen fractions. Draw runs on Start and again whenever
 * OrientationController raises its orientation change event. SetDescription swaps the message and
 * keeps it in tutorialMessage, so a later redraw shows the same text.
 */
using UnityEngine;
using System;
using AssemblyCSharp;
public class TutorialUI : MonoBehaviour {
    public SpriteRenderer playerIcon;
    public SpriteRenderer dialog;
    public SpriteWidgetController buttonSkip;
    public SpriteWidgetController buttonTapToContinue;
    public string tutorialMessage = "Description";
    /// <summary>
    /// Depth passed to SpriteToRect.Convert; landscape uses it minus 0.1.
    /// </summary>
    public float delph = 5.0f;
    public void PlayFadeAnimation()
    {
        Animator anim = GetComponent<Animator>();
        // Rebind resets the Animator so BlackFade starts from its beginning on every call.
        anim.Rebind();
        anim.Play("BlackFade");
    }

    public void FadeAnimationEnd()
    {
        // Does nothing unless a tutorial scenario is running.
        if (TutorialManager.Instance.isRunningTutorialScenario)
        { 
            TutorialManager.Instance.UnlockElementAsUsable();

        }
    }


    protected void Awake()
    {
        // Subscribing in Awake lets the layout follow every orientation change after Start's first
        // draw.
        OrientationController.OnChangeOrientationEvent += Init;
    }
    protected void Start()
    {
        Init();
    }

    public void Init()
    {
        Draw(OrientationController.currentOrientation);
    }

    protected void Draw(OrientationController.Orientations orientation)
    {
        if (orientation == OrientationController.Orientations.portrait)
        {
            // Portrait sizes come mostly from screen height: on 1080 by 1920 the icon is at x
            // 22.7, y 28.2, 201.6 by 228.5, and the dialog starts 21.6 left of the icon's right
            // edge, at x 202.7, and 5.8 past its bottom, at y 262.5.
            Rect _playerIconBg = new Rect(Screen.width * 0.021f, Screen.height * 0.0147f, Screen.height*0.105f, Screen.height * 0.119f);
            SpriteToRect.Convert(_playerIconBg, delph, playerIcon);

            Rect _dialogBg = new Rect(_playerIconBg.xMax - Screen.width * 0.02f, _playerIconBg.yMax + (Screen.height * 0.003f), Screen.height * 0.35f, Screen.height * 0.17f);
            SpriteToRect.Convert(_dialogBg, delph, dialog);

            dialog.transform.FindChild("label").GetComponent<TextMesh>().text = tutorialMessage;

            Rect _tutorialSkipButton = new Rect(Screen.width / 2 - Screen.height * 0.087f, Screen.height * 0.85f, Screen.height * 0.18f, Screen.height * 0.07f);
            buttonSkip.AllowOverrideData();
            // The skip button stops the tutorial scenario; tap-to-continue gets no callback here.
            buttonSkip.InitButton(buttonSkip.inactive, buttonSkip.hover, buttonSkip.locked, buttonSkip.active, _tutorialSkipButton, 3f, delegate()
            {
                TutorialManager.Instance.StopScenario();
            });
            buttonSkip.SetText(LanguageManager.clientLanguage.TutorialSkipButton);

            Rect _tutorialTapToContinueButton = new Rect(Screen.width / 2 - Screen.height * 0.085f, Screen.height * 0.325f, Screen.height * 0.18f, Screen.height * 0.07f);
            buttonTapToContinue.AllowOverrideData();
            buttonTapToContinue.InitButton(buttonTapToContinue.inactive, buttonTapToContinue.hover, buttonTapToContinue.locked, buttonTapToContinue.active, _tutorialTapToContinueButton, 3f);
            buttonTapToContinue.SetText(LanguageManager.clientLanguage.TutorialTapToContinue);
        }
        if (orientation == OrientationController.Orientations.landscape)
        {

            // Landscape sizes come from screen width; the dialog is only relabelled, the
            // tap-to-continue button keeps its previous layout, and the skip text is the literal
            // "Skip".
            Rect _playerIconBg = new Rect(Screen.width - Screen.width *0.19f, Screen.width * 0.028f, Screen.width * 0.11f, Screen.width*0.11f);
            SpriteToRect.Convert(_playerIconBg, delph - 0.1f, playerIcon);

            Rect _skip = new Rect(Screen.width - Screen.width * 0.19f, Screen.width * 0.028f, Screen.width * 0.11f, Screen.width * 0.11f);
            SpriteToRect.Convert(_skip, delph - 0.1f, playerIcon);

            dialog.transform.FindChild("label").GetComponent<TextMesh>().text = tutorialMessage;
            Rect _tutorialSkipButton = new Rect(Screen.width / 2 -  Screen.width * 0.1465f, 0 + Screen.height*0.7995f, Screen.width * 0.2902f, Screen.width * 0.0806f);
            buttonSkip.AllowOverrideData();
            buttonSkip.InitButton(buttonSkip.inactive, buttonSkip.hover, buttonSkip.locked, buttonSkip.active, _tutorialSkipButton, 3f, delegate()
            {
                TutorialManager.Instance.StopScenario();
            });
            buttonSkip.SetText("Skip");
        }
    }

    public void SetDescription(string description)
    {
        // Each label renderer takes its TextMesh font's material before the new text is set.
        dialog.transform.FindChild("label").GetComponent<Renderer>().material = dialog.transform.FindChild("label").GetComponent<TextMesh>().font.material;
        buttonSkip.transform.FindChild("label").GetComponent<Renderer>().material = buttonSkip.transform.FindChild("label").GetComponent<TextMesh>().font.material;
        buttonTapToContinue.transform.FindChild("label").GetComponent<Renderer>().material = buttonTapToContinue.transform.FindChild("label").GetComponent<TextMesh>().font.material;
        tutorialMessage = description;
        dialog.transform.FindChild("label").GetComponent<TextMesh>().text = tutorialMessage;
    }
}
