/*
 * Runs the in-game HUD: it reads moves, score, level tasks, lives, mana, runes and boosts from
 * GameManager and the other singletons, and places sprites and buttons in rectangles built from
 * fractions of the screen size, using SpriteToRect.Convert and SpriteWidgetController.InitButton.
 * FixedUpdate rewrites the text and calls Draw when the move count changes or Redraw has set the
 * static flag. On every tick it also eases the score ring and the mana bar toward their targets
 * through the material "_Cutoff" value, rebuilds the boost buttons and updates the rune button
 * animations. Update calls Draw when the rune combination or the mana changes, and it moves the
 * mana indicator on every frame. Draw does all the layout, with one branch for portrait and one
 * for landscape, and it is called from Init (which is also subscribed to the orientation-change
 * event), FixedUpdate, Update and the boost button handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

//Class controles sprites on game screen
public class InGameUI : MonoBehaviour
{
    public SpriteWidgetController buttonBook;
    public SpriteWidgetController buttonRunes;
    public SpriteWidgetController buttonSettings;
    public SpriteWidgetController manaVer;
    /// <summary>
    /// Boost (scroll) buttons. SetBoostText addresses indices 0 to 4 directly, so this array needs
    /// at least five elements.
    /// </summary>
    public SpriteWidgetController[] scroll;

    public SpriteRenderer playerHp;

    public TextMesh currentScore;
    public TextMesh targetScore;
    public TextMesh moves;
    public TextMesh manaPointsVer;

    public SpriteRenderer ScoreStarTop;
    public SpriteRenderer scoreStarTwo;
    public SpriteRenderer scoreStarOne;
    public SpriteRenderer scoreField;
    public SpriteRenderer playerMoves;
    public SpriteRenderer playerHpHeartIcon;

    public SpriteRenderer playerIcon;

    /// <summary>
    /// Task slots and their icons are paired by index, and Draw reads both arrays with the same
    /// index, so targetsIcon must be at least as long as targets. Each target needs child objects
    /// "label_name" and "label_count" that carry a TextMesh.
    /// </summary>
    public SpriteRenderer[] targets;
    public SpriteRenderer[] targetsIcon;

    public SpriteRenderer progressBar;
    public SpriteRenderer progressBarBG;
    public SpriteRenderer progressBarBorder;
    public SpriteRenderer manaVerBar;
    public SpriteRenderer manaVerIdicator;

    /// <summary>
    /// One sprite per rune id for each of the two rune slots. Draw places only the sprite whose
    /// index equals playerRune[0] or playerRune[1] and gives every other sprite an empty Rect.
    /// </summary>
    public SpriteRenderer[] runeFirst;
    public SpriteRenderer[] runeSecond;

    public SpriteRenderer runesField;
    public SpriteRenderer runeManaField;

    public Transform runesButtonInsideAnimation;
    public Transform runesButtonOutsideAnimation;
    public Transform runesButtonCompleteRunes;

    /// <summary>
    /// Cached copy of GameManager's rune combination, where -1 means the slot is empty. Update
    /// compares it each frame and calls Draw only when either slot differs.
    /// </summary>
    public int[] playerRune = new int[2] { -1, -1 };
    
    /// <summary>
    /// Mana as the HUD last saw it. It sets the bar target (localMana / 99) and the label. Update
    /// calls Draw when GameManager's mana moves away from it, and the book button writes it back to
    /// PlayerInfoIO.mana.
    /// </summary>
    public int localMana;

    /// <summary>
    /// currentScores holds GameManager.scoresCurrent as a float for the band arithmetic in
    /// FixedUpdate. MaxScorePerLevel is set to the third threshold on each tick.
    /// </summary>
    private float currentScores = 0, MaxScorePerLevel;
    /// <summary>
    /// Step count shown on the last rebuild. FixedUpdate compares it with GameManager.steps to
    /// decide whether to rebuild text and layout.
    /// </summary>
    private int currentMovesLeft;
    private LevelInfo currentLevelInfo;
    /// <summary>
    /// Base depth passed to SpriteToRect.Convert. The HUD layers are fixed offsets from it: -0.1
    /// for icons over their frames, -0.2 for the ring border, +0.1 for rune sprites, +0.2 for the
    /// mana bar and +1 for the runes field.
    /// </summary>
    public float delph = 5f;
    /// <summary>
    /// Eased fill of the score ring. It is clamped to 0..1 when turned into the cutoff value.
    /// </summary>
    private float progress = 0;
    /// <summary>
    /// Static so that Redraw() can request a rebuild without an instance. The flag is shared by
    /// every instance, and the first FixedUpdate that sees it clears it.
    /// </summary>
    private static bool redraw = false;
    /// <summary>
    /// Eased mana fill. It drives the mana bar cutoff in FixedUpdate and the indicator height in
    /// Update.
    /// </summary>
    private float progressMana = 0;
    private int[] _currentBoostsList;
    private float manaIndicatorYpos;
    public int currRuneId = -1;
    /// <summary>
    /// Screen-space rectangles. rectMana is set by Init and by each Draw branch, and Update derives
    /// rectManaIdicaor from it. rectButtonRunes anchors the rune sprites and the runes field.
    /// </summary>
    private Rect rectMana, rectManaIdicaor, rectButtonRunes;
    private TaskInfo[] currentTask;

    protected void Awake()
    {
        // Running Init on each orientation change recomputes every rectangle for the new screen
        // shape.
        OrientationController.OnChangeOrientationEvent += this.Init;
    }

    protected  void Start() 
    {
        // Init runs first, but Draw returns at once if TimeManager is not there yet.
        Init();
        if (GameManager.Instance != null)
        {
            // The saved mana is pushed into GameManager and then cached, so the HUD and the game
            // start from the same value.
            GameManager.Instance.mana = PlayerInfoIO.mana;
            localMana = GameManager.Instance.mana;
            currRuneId = GameManager.Instance.getCurrentRuneID();
            // The completion effect starts hidden, and RunesButtonAnimate turns it back on when a
            // new rune becomes current.
            runesButtonCompleteRunes.gameObject.SetActive(false);
        }

        currentScores = 0; progress = 0;
        // With progress 0 the cutoff is 1.003, just above 1, and with full progress it is 0.003.
        // Resetting it here starts the ring from its empty state at once, without easing.
        progressBar.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(progress));
    }
    /// <summary>
    /// Repeats Start's reset whenever the HUD is enabled again. In Unity, OnEnable runs before
    /// Start on the first activation, so both run then.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.mana = PlayerInfoIO.mana;
            localMana = GameManager.Instance.mana;
            currRuneId = GameManager.Instance.getCurrentRuneID();
            runesButtonCompleteRunes.gameObject.SetActive(false);
        }
        currentScores = 0; progress = 0;
        progressBar.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(progress));
    }

    

    public void Init()
    {
        // rectMana gets the portrait value before Draw, so Update has a usable rectangle even when
        // Draw returns early. Draw then overwrites it for the current orientation.
        rectMana = new Rect(Screen.width * 0.88f, Screen.height - Screen.height * 0.185f, Screen.height * 0.048f, Screen.height * 0.158f);
        Draw(OrientationController.currentOrientation);
    }

    protected  void FixedUpdate()
    {
        // Without a GameManager there is nothing to show, so the whole tick is skipped.
        if (!GameManager.Instance) return;

        // Text and layout are rebuilt only when the step count changes or a redraw was requested.
        // The easing below runs on every tick either way.
        if (currentMovesLeft != GameManager.Instance.steps || redraw)
        {
            // currentLevelInfo is first set here or in Draw, and the threshold code below reads it
            // on every tick.
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            for (int i = 0; i < targets.Length; i++)
            {
                // Slots beyond the number of tasks get empty labels. Task slots always get an
                // empty name, and their count label shows the task value.
                if(currentTask.Length > i)
                {
                    targets[i].transform.FindChild("label_name").GetComponent<TextMesh>().text = string.Empty;
                    targets[i].transform.FindChild("label_count").GetComponent<TextMesh>().text = string.Empty + currentTask[i].value;
                }
                else
                {
                    targets[i].transform.FindChild("label_name").GetComponent<TextMesh>().text = string.Empty;
                    targets[i].transform.FindChild("label_count").GetComponent<TextMesh>().text = string.Empty;
                }
            }
            moves.text = "MOVES : " + GameManager.Instance.steps;
            currentMovesLeft = GameManager.Instance.steps;
            currentScore.text = "  Scores : \n " + GameManager.Instance.scoresCurrent;
            // The three checks run from the highest threshold down, so the last true one wins and
            // the target shows the lowest threshold not yet reached. With thresholds
            // 1000/2000/3000 and score 1500, the checks against 3000 and 2000 pass and the one
            // against 1000 fails, so the target shows 2000. At 3000 or more no check passes and
            // the text keeps its previous value.
            if (GameManager.Instance.scoresCurrent < currentLevelInfo.scoresRequired[2])
                targetScore.text = "  Target : \n " + currentLevelInfo.scoresRequired[2];
            if (GameManager.Instance.scoresCurrent < currentLevelInfo.scoresRequired[1])
                targetScore.text = "  Target : \n " + currentLevelInfo.scoresRequired[1];
            if (GameManager.Instance.scoresCurrent < currentLevelInfo.scoresRequired[0])
                targetScore.text = "  Target : \n " + currentLevelInfo.scoresRequired[0];
            redraw = false;
            // Layout is redone with the fresh task data, and the redraw flag has already been
            // cleared.
            Draw(OrientationController.currentOrientation);
        }
        currentScores = GameManager.Instance.scoresCurrent;
        MaxScorePerLevel = currentLevelInfo.scoresRequired[2]; 
        float maxScoresPerArea, scoreDelta;
        int state = 0;

        // The score is mapped onto three equal thirds of the ring, one for each threshold band.
        // With thresholds 1000/2000/4000, a score of 500 gives 500/1000/3 ≈ 0.167, and a score of
        // 3000 falls in the third band: (2 + 1000/2000)/3 ≈ 0.833. A score exactly on a threshold
        // ends its band at 1/3 or 2/3.
        float progToSet = 0.0f;
        if (currentScores <= currentLevelInfo.scoresRequired[0])
        {
            maxScoresPerArea = currentLevelInfo.scoresRequired[0];
            scoreDelta = currentScores;
            progToSet = scoreDelta / maxScoresPerArea / 3.0f;
            state = 1;
        }
        else if (currentScores <= currentLevelInfo.scoresRequired[1])
        {
            maxScoresPerArea = currentLevelInfo.scoresRequired[1] - currentLevelInfo.scoresRequired[0];
            scoreDelta = currentScores - currentLevelInfo.scoresRequired[0];
            progToSet = (1.0f + scoreDelta / maxScoresPerArea) / 3.0f;
            state = 2;
        }
        else if (currentScores <= currentLevelInfo.scoresRequired[2])
        {
            maxScoresPerArea = currentLevelInfo.scoresRequired[2] - currentLevelInfo.scoresRequired[1];
            scoreDelta = currentScores - currentLevelInfo.scoresRequired[1];
            progToSet = (2.0f + scoreDelta / maxScoresPerArea) / 3.0f;
            state = 3;
        }
        else
        {
            // Any score above the top threshold fills the ring.
            progToSet = 1.0f;
        }

        float t = progToSet;
        currentScore.text = "  Scores : \n " + GameManager.Instance.scoresCurrent;

        // Each fixed step closes 5% of the remaining gap. Going from 0 toward 1, progress is 0.05
        // after one tick and 0.0975 after two, approaching the target without ever stepping past
        // it.
        progress = Mathf.Lerp(progress, t, 0.05f);
        
        progressBar.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(progress));

        // Mana is scaled against 99, so 33 mana targets 0.333. Values of 99 or more fill the bar
        // because the value is clamped.
        progressMana = Mathf.Lerp(progressMana, localMana / 99f, 0.05f);
        manaVerBar.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(progressMana));
            // SetBoostText runs on every tick, so GameInfoKeeper.SelectedBoosts and the scroll
            // button handlers are refreshed continuously.
            SetBoostText();

        // The lives label is refreshed on every tick from TimeManager, separately from the Draw
        // rebuild.
        playerHp.transform.FindChild("label_lives").GetComponent<TextMesh>().text = String.Empty + TimeManager.Instance.GetCurrentLives();
        RunesButtonAnimate();
    }

    void Update()
    { 
        if (!GameManager.Instance) return;
        // The combination is compared with the cached copy, and Draw runs only when a slot
        // changes.
        int[] local_rune_combination = GameManager.Instance.getRuneCombination();
        if (playerRune[0] != local_rune_combination[0] || playerRune[1] != local_rune_combination[1])
        {
            playerRune[0] = GameManager.Instance.getRuneCombination()[0];
            playerRune[1] = GameManager.Instance.getRuneCombination()[1];
                Draw(OrientationController.currentOrientation);
        }
        // The indicator falls from the bar's yMax by progressMana times its height, clamped
        // between yMin + 5% and yMax - 45% of the height. For a bar with yMin 100 and height 200,
        // progress 0.25 gives 250, which is clamped to 210. Progress 0.9 gives 120, which stays
        // above the lower bound of 110.
        manaIndicatorYpos = Mathf.Clamp(rectMana.yMax - rectMana.height * progressMana, rectMana.yMin + rectMana.height * 0.05f, rectMana.yMax - rectMana.height * 0.45f);
        // The indicator is a square 55% of the bar's width, inset 23.9% of the width from the
        // bar's left edge.
        rectManaIdicaor = new Rect(rectMana.xMin + rectMana.width * 0.239f, manaIndicatorYpos, rectMana.width * 0.55f, rectMana.width * 0.55f);
        SpriteToRect.Convert(rectManaIdicaor, delph - 0.1f, manaVerIdicator);
        // A mana change calls Draw so the mana label and the rune button are refreshed.
        if (localMana != GameManager.Instance.mana)
        {
            localMana = GameManager.Instance.mana;
                Draw(OrientationController.currentOrientation);
        }
    }

    /// <summary>
    /// Positions every HUD element for the given orientation. Rectangles are fractions of the
    /// screen, mostly scaled by Screen.height in portrait and by Screen.width in landscape. A
    /// zero-sized new Rect() is passed for elements with no content. It returns early without
    /// TimeManager, because the lives label reads from it.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        if (!TimeManager.Instance) return;
        if (orientation == OrientationController.Orientations.portrait)
        {
            rectMana = new Rect(Screen.width * 0.88f, Screen.height - Screen.height * 0.185f, Screen.height * 0.048f, Screen.height * 0.158f);
            Rect tmpRect = new Rect(Screen.width * 0.03f, Screen.height * 0.015f, Screen.height * 0.11f, Screen.height * 0.11f);
            SpriteToRect.Convert(tmpRect, delph, playerIcon);
            // The heart icon is placed using the player icon's height, so it scales with that
            // icon.
            float iconHeight = tmpRect.height;

            tmpRect = new Rect(Screen.width * 0.05f, Screen.height * 0.12f, Screen.height * 0.085f, Screen.height * 0.04f);
            SpriteToRect.Convert(tmpRect, delph, playerHp);
            playerHp.transform.FindChild("label_lives").GetComponent<TextMesh>().text = String.Empty + TimeManager.Instance.GetCurrentLives();

            Rect tmpRect2 = new Rect(tmpRect.xMin + tmpRect.width * 0.256f, iconHeight * 1.21f, iconHeight * 0.17f, iconHeight * 0.15f);
            SpriteToRect.Convert(tmpRect2, delph - 1, playerHpHeartIcon);

            tmpRect = new Rect(Screen.width * 0.035f, Screen.height * 0.175f, Screen.height * 0.155f, Screen.height * 0.055f);
            SpriteToRect.Convert(tmpRect, delph, playerMoves);

            // Screen.width / 2 is integer division, so on an odd width the centre is rounded down
            // before the float offsets are applied.
            tmpRect = new Rect(Screen.width / 2 - Screen.height * 0.067f, Screen.height * 0.048f, Screen.height * 0.165f, Screen.height * 0.165f);
            SpriteToRect.Convert(tmpRect, delph, scoreField);

            tmpRect = new Rect(Screen.width / 2 - Screen.height * 0.1f, Screen.height * 0.118f, Screen.height * 0.025f, Screen.height * 0.024f);
            SpriteToRect.Convert(tmpRect, delph, scoreStarOne);
            tmpRect = new Rect(Screen.width / 2, Screen.height * 0.015f, Screen.height * 0.035f, Screen.height * 0.025f);
            SpriteToRect.Convert(tmpRect, delph, scoreStarTwo);
            tmpRect = new Rect(Screen.width / 2 + Screen.height * 0.1f, Screen.height * 0.118f, Screen.height * 0.04f, Screen.height * 0.025f);
            SpriteToRect.Convert(tmpRect, delph, ScoreStarTop);

            // The ring background, fill and border share one rectangle and differ only in depth.
            tmpRect = new Rect(Screen.width / 2 - Screen.height * 0.09f, Screen.height * 0.022f, Screen.height * 0.213f, Screen.height * 0.215f);
            SpriteToRect.Convert(tmpRect, delph, progressBarBG);
            tmpRect = new Rect(Screen.width / 2 - Screen.height * 0.09f, Screen.height * 0.022f, Screen.height * 0.213f, Screen.height * 0.215f);
            SpriteToRect.Convert(tmpRect, delph - 0.1f, progressBar);
            tmpRect = new Rect(Screen.width / 2 - Screen.height * 0.09f, Screen.height * 0.022f, Screen.height * 0.213f, Screen.height * 0.215f);
            SpriteToRect.Convert(tmpRect, delph - 0.2f, progressBarBorder);

            // Task data is fetched again so the layout matches the current tasks even when Draw is
            // called from Update or Init.
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            // Portrait tasks form two rows. Even indices sit at 11.4% of the height and odd
            // indices at 18%. The column uses i for even indices and i - 1 for odd ones, so each
            // pair shares a column. For example, i = 2 and i = 3 both get x = width - 0.11w -
            // 0.12w = 0.77w.
            for (int i = 0; i < targets.Length; i++)
            {
                if (i % 2 == 0)
                {
                    if(currentTask.Length > i)
                    {
                        // A task whose value is 0 gets an empty Rect, like a slot with no task.
                        if(currentTask[i].value != 0)
                        {
                            float xx = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * i;
                            tmpRect = new Rect(xx, Screen.height * 0.114f, Screen.height * 0.052f, Screen.height * 0.052f);
                            SpriteToRect.Convert(tmpRect, delph, targets[i]);
                            IconController ic = targetsIcon[i].transform.GetComponent<IconController>();
                            // The task type is cast to an int to pick the icon sprite.
                            ic.SetIcon((int)currentTask[i].taskType);

                            float xx1 = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * i;

                            tmpRect = new Rect(xx1, Screen.height * 0.114f, Screen.height * 0.052f, Screen.height * 0.052f);
                            SpriteToRect.Convert(tmpRect, delph - 0.1f, targetsIcon[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph, targets[i]);
                            SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                        }
                    }
                    else
                    {
                        SpriteToRect.Convert(new Rect(), delph, targets[i]);
                        SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                    }
                }
                else
                {
                    if(currentTask.Length > i)
                    {
                        if(currentTask[i].value != 0)
                        {
                        float xx = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * (i - 1);
                        tmpRect = new Rect(xx, Screen.height * 0.180f, Screen.height * 0.052f, Screen.height * 0.052f);
                        SpriteToRect.Convert(tmpRect, delph, targets[i]);
                        IconController ic = targetsIcon[i].transform.GetComponent<IconController>();
                        ic.SetIcon((int)currentTask[i].taskType);

                        float xx1 = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * (i - 1);
                        tmpRect = new Rect(xx1, Screen.height * 0.180f, Screen.height * 0.052f, Screen.height * 0.052f);
                        SpriteToRect.Convert(tmpRect, delph - 0.1f, targetsIcon[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph, targets[i]);
                            SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                        }
                    }
                    else
                    {
                        SpriteToRect.Convert(new Rect(), delph, targets[i]);
                        SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                    }
                }
            }


            tmpRect = new Rect(Screen.width - Screen.width * 0.128f, Screen.height * 0.025f, Screen.height * 0.052f, Screen.height * 0.052f);
            buttonSettings.AllowOverrideData();
            // The settings button is re-initialised with its own four sprites, and its handler
            // only checks the tutorial lock.
            buttonSettings.InitButton(buttonSettings.inactive, buttonSettings.hover, buttonSettings.locked, buttonSettings.active, tmpRect, delph, () => { if (TutorialManager.Instance.isUILocked) return; });
            IconController ico = buttonRunes.transform.GetComponent<IconController>(); ;
            // The rune button rectangle is kept in a field because the rune sprites and the runes
            // field below are placed relative to it.
            rectButtonRunes = new Rect(Screen.width * 0.052f, Screen.height - Screen.height * 0.18f, Screen.height * 0.12f, Screen.height * 0.12f);
            buttonRunes.AllowOverrideData();
            // With no rune, the button shows IconList[0] for three states and IconList[Length/2]
            // for the active state. A current rune at id r uses r and Length/2 + r. In a 10-sprite
            // list, rune 3 gives sprites 3 and 8.
            if (GameManager.Instance.getCurrentRuneID() == -1)
            {
                // Presses are ignored while GameManager waits for a cell selection. Otherwise the
                // press calls TryRune(true) and sets the button's lock state.
                buttonRunes.InitButton(ico.IconList[0], ico.IconList[0], ico.IconList[0], ico.IconList[ico.IconList.Length / 2], rectButtonRunes, delph, () =>
                { if (!GameManager.Instance.isWaitingForCellToSelect) { GameManager.Instance.TryRune(true); buttonRunes.GetComponent<SpriteButton>().setLockState(false); } });
                buttonRunes.GetComponent<SpriteButton>().setLockState(false);
            }
            else
            {
                buttonRunes.InitButton( ico.IconList[GameManager.Instance.getCurrentRuneID()], ico.IconList[GameManager.Instance.getCurrentRuneID()], 
                                        ico.IconList[ico.IconList.Length / 2 + GameManager.Instance.getCurrentRuneID()], ico.IconList[ico.IconList.Length / 2 + GameManager.Instance.getCurrentRuneID()],
                                        rectButtonRunes, delph, () =>
                { if (!GameManager.Instance.isWaitingForCellToSelect) { GameManager.Instance.TryRune(true); buttonRunes.GetComponent<SpriteButton>().setLockState(true); } });
                // Both branches leave the rune button unlocked right after initialising it.
                buttonRunes.GetComponent<SpriteButton>().setLockState(false);
            }

            // The button label shows the mana cost of the current rune from BoostManager, or is
            // blank when no rune is set.
            if (GameManager.Instance.getCurrentRuneID() != -1) { buttonRunes.SetText("" + BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID()).manaCost); }
            else { buttonRunes.SetText(""); };
            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.08f, Screen.height - Screen.height * 0.08f, Screen.height * 0.1f, Screen.height * 0.05f);
            SpriteToRect.Convert(tmpRect, delph + 1, runesField);
            if (GameManager.Instance != null)
            {
                // For each rune slot, an empty slot (-1) shows sprite 0 and clears all the others.
                // A filled slot shows only the sprite at its rune index. The first slot sits 26%
                // across the button and the second 56%.
                for (int i = 0; i < runeFirst.Length; i++)// Draw Runes
                {
                    if (playerRune[0] != -1)
                    {
                        if (i == playerRune[0])
                        {
                            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.26f, Screen.height - Screen.height * 0.065f, Screen.height * 0.02f, Screen.height * 0.02f);
                            SpriteToRect.Convert(tmpRect, delph + 0.1f, runeFirst[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeFirst[i]);
                        }
                    }
                    else
                    {
                        tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.26f, Screen.height - Screen.height * 0.065f, Screen.height * 0.02f, Screen.height * 0.02f);
                        SpriteToRect.Convert(tmpRect, delph + 0.1f, runeFirst[0]);
                        for (int Zspriv = 1; Zspriv < runeFirst.Length; Zspriv++)
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeFirst[Zspriv]);
                    }
                }

                for (int i = 0; i < runeFirst.Length; i++)// Draw Runes
                {
                    if (playerRune[1] != -1)
                    {
                        if (i == playerRune[1])
                        {
                            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.56f, Screen.height - Screen.height * 0.065f, Screen.height * 0.02f, Screen.height * 0.02f);
                            SpriteToRect.Convert(tmpRect, delph + 0.1f, runeSecond[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeSecond[i]);
                        }
                    }
                    else
                    {
                        tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.56f, Screen.height - Screen.height * 0.065f, Screen.height * 0.02f, Screen.height * 0.02f);
                        SpriteToRect.Convert(tmpRect, delph + 0.1f, runeSecond[0]);
                        for (int Zspriv = 1; Zspriv < runeFirst.Length; Zspriv++)
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeSecond[Zspriv]);
                    }
                }
            }

            tmpRect = new Rect(rectButtonRunes.xMax - rectButtonRunes.width * 0.2f, Screen.height - Screen.height * 0.18f, Screen.height * 0.03f, Screen.height * 0.03f);
            // runeManaField is given an empty Rect.
            SpriteToRect.Convert(new Rect(), delph, runeManaField);

            // Each scroll button is first reset to an empty Rect at depth 0, then placed only if a
            // selected boost exists at that index. In portrait, indices 0 to 2 form the upper row
            // and indices from 3 on the lower row, offset by i - 3. Index 4 lands at x = 0.335w +
            // 0.18w = 0.515w and y = h - 0.105h.
            for (int i = 0; i < scroll.Length; i++)
            {
                SpriteToRect.Convert(new Rect(), 0, scroll[i].transform);
                if (GameInfoKeeper.SelectedBoosts.Length > i)
                {
                    if (i < GameInfoKeeper.SelectedBoosts.Length)
                    {
                        if (i <= 2)
                        {
                            IconController ic = scroll[i].transform.GetComponent<IconController>();
                            // Boost ids are 1-based, so the id minus one picks the normal sprite,
                            // and Length/2 is added to get the paired sprite for the locked and
                            // active states.
                            int index = GameInfoKeeper.SelectedBoosts[i] - 1;
                            Rect localRect = new Rect(Screen.width * 0.335f + i * Screen.width * 0.18f, Screen.height - Screen.height * 0.188f, Screen.height * 0.083f, Screen.height * 0.075f);
                            scroll[i].AllowOverrideData();
                            scroll[i].InitButton(ic.IconList[index], ic.IconList[index], ic.IconList[ic.IconList.Length / 2 + index], ic.IconList[ic.IconList.Length / 2 + index],
                            localRect, delph, () =>
                            { setScrolEvent(i); GetComponent<SpriteButton>().setLockState(true); Debug.Log("pressed"); });
                        }
                        else
                        {
                            IconController ic = scroll[i].transform.GetComponent<IconController>();
                            int index = GameInfoKeeper.SelectedBoosts[i] - 1;
                            Rect localRect = new Rect(Screen.width * 0.335f + (i - 3) * Screen.width * 0.18f, Screen.height - Screen.height * 0.105f, Screen.height * 0.083f, Screen.height * 0.075f);
                            scroll[i].AllowOverrideData();
                            scroll[i].InitButton(ic.IconList[index], ic.IconList[index], ic.IconList[ic.IconList.Length / 2 + index], ic.IconList[ic.IconList.Length / 2 + index],
                            localRect, delph, () =>
                            { setScrolEvent(i); GetComponent<SpriteButton>().setLockState(true); Debug.Log("pressed"); });
                        }
                        if (GameInfoKeeper.SelectedBoosts != null)
                        {
                            if (i < GameInfoKeeper.SelectedBoosts.Length)
                            {
                                scroll[i].SetText("");
                            }
                        }
                    }
                }
            }


            // Unless the tutorial locks the UI, the book button saves the cached mana to
            // PlayerInfoIO and plays the library soundtrack.
            tmpRect = new Rect(Screen.width * 0.689f, Screen.height - Screen.height * 0.103f, Screen.height * 0.083f, Screen.height * 0.075f);
            buttonBook.AllowOverrideData();
            buttonBook.InitButton(buttonBook.inactive, buttonBook.hover, buttonBook.locked, buttonBook.active, tmpRect, delph, () => { if (TutorialManager.Instance.isUILocked) return; PlayerInfoIO.mana = localMana; SoundManager.Instance.PlayLibrarySoundTrack(); });

            // The mana button and the mana bar below use the same rectangle.
            rectMana = new Rect(Screen.width * 0.88f, Screen.height - Screen.height * 0.185f, Screen.height * 0.048f, Screen.height * 0.158f);
            manaVer.AllowOverrideData();
            manaVer.InitButton(manaVer.inactive, manaVer.hover, manaVer.locked, manaVer.active, rectMana, delph, () => { if (TutorialManager.Instance.isUILocked) return; }  );

            tmpRect = new Rect(Screen.width * 0.88f, Screen.height - Screen.height * 0.185f, Screen.height * 0.048f, Screen.height * 0.158f);
            SpriteToRect.Convert(tmpRect, delph + 0.2f, manaVerBar);

            // The indicator reuses the rectangle Update computed last. Until the first Update
            // runs, that is the default Rect.
            SpriteToRect.Convert(rectManaIdicaor, delph - 0.1f, manaVerIdicator);
            manaPointsVer.text = "" + localMana;
        }
        if (orientation == OrientationController.Orientations.landscape)
        {
            // Landscape sizes are taken from Screen.width, and the player block sits at the top
            // right.
            Rect tmpRect = new Rect(Screen.width - Screen.width * 0.19f, Screen.width * 0.028f, Screen.width * 0.11f, Screen.width * 0.11f);
            SpriteToRect.Convert(tmpRect, delph - 0.1f, playerIcon);
            float iconHeight = tmpRect.height;

            tmpRect = new Rect(tmpRect.xMin + tmpRect.width * 0.1f, tmpRect.yMax - tmpRect.height * 0.1f, Screen.width * 0.085f, Screen.width * 0.04f);
            SpriteToRect.Convert(tmpRect, delph, playerHp);
            playerHp.transform.FindChild("label_lives").GetComponent<TextMesh>().text = String.Empty + TimeManager.Instance.GetCurrentLives();

            Rect tmpRect2 = new Rect(tmpRect.xMin + tmpRect.width * 0.256f, iconHeight * 1.276f, iconHeight * 0.17f, iconHeight * 0.15f);
            SpriteToRect.Convert(tmpRect2, delph - 1, playerHpHeartIcon);

            tmpRect = new Rect(Screen.width - Screen.width * 0.18f, Screen.height * 0.345f, Screen.width * 0.158f, Screen.width * 0.054f);
            SpriteToRect.Convert(tmpRect, delph, playerMoves);

            tmpRect = new Rect(Screen.width * 0.048f, Screen.height * 0.09f, Screen.width * 0.165f, Screen.width * 0.165f);
            SpriteToRect.Convert(tmpRect, delph, scoreField);


            // The three stars are placed relative to the score field rectangle just computed.
            tmpRect2 = new Rect(tmpRect.xMin - tmpRect.width * 0.205f, tmpRect.yMin + tmpRect.height * 0.440f, tmpRect.width * 0.15f, tmpRect.width * 0.14f);
            SpriteToRect.Convert(tmpRect2, delph, scoreStarOne);
            tmpRect2 = new Rect(tmpRect.xMax/2.0f + tmpRect.width*0.05f, tmpRect.yMin - tmpRect.height * 0.18f, tmpRect.width * 0.2f, tmpRect.width * 0.14f);
            SpriteToRect.Convert(tmpRect2, delph, scoreStarTwo);
            tmpRect2 = new Rect(tmpRect.xMax + tmpRect.width * 0.020f, tmpRect.yMin + tmpRect.height * 0.440f, tmpRect.width * 0.23f, tmpRect.width * 0.15f);
            SpriteToRect.Convert(tmpRect2, delph, ScoreStarTop);

            tmpRect2 = new Rect(tmpRect.xMin - tmpRect.width * 0.15f, tmpRect.yMin - tmpRect.height * 0.15f, tmpRect.width*1.3f, tmpRect.width*1.3f);
            SpriteToRect.Convert(tmpRect2, delph, progressBarBG);
            tmpRect2 = new Rect(tmpRect.xMin - tmpRect.width * 0.15f, tmpRect.yMin - tmpRect.height * 0.15f, tmpRect.width * 1.3f, tmpRect.width * 1.3f);
            SpriteToRect.Convert(tmpRect2, delph - 0.1f, progressBar);
            tmpRect2 = new Rect(tmpRect.xMin - tmpRect.width * 0.15f, tmpRect.yMin - tmpRect.height * 0.15f, tmpRect.width * 1.3f, tmpRect.width * 1.3f);
            SpriteToRect.Convert(tmpRect2, delph - 0.2f, progressBarBorder);
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            // Landscape tasks form one row from left to right at x = 0.017w + 0.06w·i. Each icon
            // is inset 15% and sized 70% of its frame. With a width of 1000 and i = 2, the frame
            // is at x 137 with size 48, and the icon at 144.2 with size 33.6.
            for (int i = 0; i < targets.Length; i++)
            {
                
                
                if (currentTask.Length > i)
                {
                    if(currentTask[i].value != 0)
                    {
                    float xx = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * i;
                    tmpRect = new Rect(Screen.width * 0.017f + Screen.width * 0.06f * i, Screen.height * 0.48f, Screen.width * 0.048f, Screen.width * 0.048f);
                    SpriteToRect.Convert(tmpRect, delph, targets[i]);
                    IconController ic = targetsIcon[i].transform.GetComponent<IconController>();
                    ic.SetIcon((int)currentTask[i].taskType);

                    float xx1 = Screen.width - Screen.width * 0.11f - Screen.width * 0.06f * i;
                    tmpRect = new Rect(tmpRect.xMin+ tmpRect.width*0.15f, tmpRect.yMin+ tmpRect.width*0.15f, tmpRect.width * 0.7f, tmpRect.width * 0.7f);
                    SpriteToRect.Convert(tmpRect, delph - 0.1f, targetsIcon[i]);
                    }
                    else
                    {
                        SpriteToRect.Convert(new Rect(), delph, targets[i]);
                        SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                    }

                }
                else
                {
                    SpriteToRect.Convert(new Rect(), delph, targets[i]);
                    SpriteToRect.Convert(new Rect(), delph - 0.1f, targetsIcon[i]);
                }
            }

            tmpRect = new Rect(Screen.width - Screen.width * 0.07f, Screen.width * 0.028f, Screen.width * 0.055f, Screen.width * 0.055f);
            buttonSettings.AllowOverrideData();
            buttonSettings.InitButton(buttonSettings.inactive, buttonSettings.hover, buttonSettings.locked, buttonSettings.active, tmpRect, delph, () => { if (TutorialManager.Instance.isUILocked) return; });
            IconController ico = buttonRunes.transform.GetComponent<IconController>(); ;
            // The landscape rune button sits at the lower left and is sized from the screen width.
            rectButtonRunes = new Rect(Screen.width * 0.018f, Screen.height *0.695f, Screen.width * 0.12f, Screen.width * 0.12f);
            buttonRunes.AllowOverrideData();
            if (GameManager.Instance.getCurrentRuneID() == -1)
            {
                // This handler also logs the current rune id before the same wait check used in
                // portrait.
                buttonRunes.InitButton(ico.IconList[0], ico.IconList[0], ico.IconList[0], ico.IconList[ico.IconList.Length / 2], rectButtonRunes, delph, () => 
               { Debug.Log(String.Empty + GameManager.Instance.getCurrentRuneID());
               if (!GameManager.Instance.isWaitingForCellToSelect)
                {

                    GameManager.Instance.TryRune(true); buttonRunes.GetComponent<SpriteButton>().setLockState(false);
                }
                });
                buttonRunes.GetComponent<SpriteButton>().setLockState(false);

            }
            else
            {
                buttonRunes.InitButton(ico.IconList[GameManager.Instance.getCurrentRuneID()], ico.IconList[GameManager.Instance.getCurrentRuneID()],
                                        ico.IconList[ico.IconList.Length / 2 + GameManager.Instance.getCurrentRuneID()], ico.IconList[ico.IconList.Length / 2 + GameManager.Instance.getCurrentRuneID()],
                                        rectButtonRunes, delph, () =>
                                          {
                    if (!GameManager.Instance.isWaitingForCellToSelect)
                    {
                        GameManager.Instance.TryRune(true); buttonRunes.GetComponent<SpriteButton>().setLockState(true);
                    }
                });
                buttonRunes.GetComponent<SpriteButton>().setLockState(false);
            }

            if (GameManager.Instance.getCurrentRuneID() != -1) { buttonRunes.SetText("" + BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID()).manaCost); }
            else { buttonRunes.SetText(""); };
            // The runes field hangs below the rune button, starting at 85% of its height.
            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.09f, rectButtonRunes.yMin + rectButtonRunes.height * 0.85f, rectButtonRunes.height * 0.82f, rectButtonRunes.height * 0.4f);
            SpriteToRect.Convert(tmpRect, delph+1, runesField);
            if (GameManager.Instance != null)
            {
                for (int i = 0; i < runeFirst.Length; i++)// Draw Runes
                {
                    if (playerRune[0] != -1)
                    {
                        if (i == playerRune[0])
                        {
                            // Landscape rune sprites sit just below the button, at 1.02 times its
                            // height, 28% and 58% across.
                            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.28f, rectButtonRunes.yMin + rectButtonRunes.height * 1.02f, rectButtonRunes.height * 0.14f, rectButtonRunes.height * 0.14f);
                            SpriteToRect.Convert(tmpRect, delph + 0.1f, runeFirst[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeFirst[i]);
                        }
                    }
                    else
                    {
                        tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.28f, rectButtonRunes.yMin + rectButtonRunes.height * 1.02f, rectButtonRunes.height * 0.14f, rectButtonRunes.height * 0.14f);
                        SpriteToRect.Convert(tmpRect, delph + 0.1f, runeFirst[0]);
                        for (int Zspriv = 1; Zspriv < runeFirst.Length; Zspriv++)
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeFirst[Zspriv]);
                    }
                }

                for (int i = 0; i < runeFirst.Length; i++)// Draw Runes
                {
                    if (playerRune[1] != -1)
                    {
                        if (i == playerRune[1])
                        {
                            tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.58f, rectButtonRunes.yMin + rectButtonRunes.height * 1.02f, rectButtonRunes.height * 0.14f, rectButtonRunes.height * 0.14f);
                            SpriteToRect.Convert(tmpRect, delph + 0.1f, runeSecond[i]);
                        }
                        else
                        {
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeSecond[i]);
                        }
                    }
                    else
                    {
                        tmpRect = new Rect(rectButtonRunes.xMin + rectButtonRunes.width * 0.58f, rectButtonRunes.yMin + rectButtonRunes.height * 1.02f, rectButtonRunes.height * 0.14f, rectButtonRunes.height * 0.14f);
                        SpriteToRect.Convert(tmpRect, delph + 0.1f, runeSecond[0]);
                        for (int Zspriv = 1; Zspriv < runeFirst.Length; Zspriv++)
                            SpriteToRect.Convert(new Rect(), delph + 0.1f, runeSecond[Zspriv]);
                    }
                }
            }

            tmpRect = new Rect(rectButtonRunes.xMax - rectButtonRunes.width * 0.22f, rectButtonRunes.yMin + Screen.height * 0.005f, rectButtonRunes.height * 0.26f, rectButtonRunes.height * 0.26f);
            SpriteToRect.Convert(new Rect(), delph, runeManaField);

            // Landscape boosts form two columns. Even indices go in the left column at row i, and
            // odd indices in the right column at row i - 1, so pairs share a row: 0 and 1 at 0.5h,
            // 2 and 3 at 0.666h, and 4 at 0.832h.
            for (int i = 0; i < scroll.Length; i++)
            {
                SpriteToRect.Convert(new Rect(), 0, scroll[i].transform);
                if (GameInfoKeeper.SelectedBoosts.Length > i)
                {
                    if (i < GameInfoKeeper.SelectedBoosts.Length)
                    {
                        if (i % 2 == 0)
                        {
                            IconController ic = scroll[i].transform.GetComponent<IconController>();
                            int index = GameInfoKeeper.SelectedBoosts[i] - 1;
                            Rect localRect = new Rect(Screen.width - Screen.width * 0.19f, Screen.height * 0.5f + i * Screen.height * 0.083f, Screen.width * 0.083f, Screen.width * 0.075f);
                            
                            scroll[i].AllowOverrideData();
                            scroll[i].InitButton(ic.IconList[index], ic.IconList[index], ic.IconList[ic.IconList.Length / 2 + index], ic.IconList[ic.IconList.Length / 2 + index],
                            localRect, delph, () =>
                            { setScrolEvent(i); GetComponent<SpriteButton>().setLockState(true); Debug.Log("pressed"); });
                            
                        }
                        else
                        {
                            IconController ic = scroll[i].transform.GetComponent<IconController>();
                            int index = GameInfoKeeper.SelectedBoosts[i] - 1;
                            Rect localRect = new Rect(Screen.width -  Screen.width * 0.095f, Screen.height*0.5f + (i - 1) * Screen.height * 0.083f, Screen.width * 0.083f, Screen.width * 0.075f);
                            
                            scroll[i].AllowOverrideData();
                            scroll[i].InitButton(ic.IconList[index], ic.IconList[index], ic.IconList[ic.IconList.Length / 2 + index], ic.IconList[ic.IconList.Length / 2 + index],
                            localRect, delph, () =>
                            {setScrolEvent(i); GetComponent<SpriteButton>().setLockState(true); Debug.Log("pressed"); });
                            
                        }
                        if (GameInfoKeeper.SelectedBoosts != null)
                        {
                            if (i < GameInfoKeeper.SelectedBoosts.Length)
                            {
                                scroll[i].SetText("");
                            }
                        }
                    }
                    
                }
            }

            // The book button takes row 4 of the right column, next to scroll index 4.
            tmpRect = new Rect(Screen.width - Screen.width * 0.095f, Screen.height * 0.5f + 4 * Screen.height * 0.083f, Screen.width * 0.083f, Screen.width * 0.075f);
            buttonBook.AllowOverrideData();
            buttonBook.InitButton(buttonBook.inactive, buttonBook.hover, buttonBook.locked, buttonBook.active, tmpRect, delph, () => { if (TutorialManager.Instance.isUILocked) return; PlayerInfoIO.mana = localMana; SoundManager.Instance.PlayLibrarySoundTrack();  });

            // The landscape mana bar sits at the lower left, and its rectangle is shared by the
            // mana button and the bar sprite.
            rectMana = new Rect(Screen.width * 0.174f, Screen.height - Screen.height * 0.315f, Screen.height * 0.090f, Screen.height * 0.285f);
            manaVer.AllowOverrideData();
            manaVer.InitButton(manaVer.inactive, manaVer.hover, manaVer.locked, manaVer.active, rectMana, delph, () => { if (TutorialManager.Instance.isUILocked) return; });

            tmpRect = new Rect(Screen.width * 0.174f, Screen.height - Screen.height * 0.315f, Screen.height * 0.090f, Screen.height * 0.285f);
            SpriteToRect.Convert(tmpRect, delph + 0.2f, manaVerBar);

            SpriteToRect.Convert(rectManaIdicaor, delph - 0.1f, manaVerIdicator);
            manaPointsVer.text = "" + localMana;
        }
        // Every scroll button is unlocked after each Draw, whichever branch ran.
        for (int i = 0; i < scroll.Length; i++)
        {
            scroll[i].transform.GetComponent<SpriteButton>().setLockState(false);
        }
    }

    /// <summary>
    /// Only sets the shared flag. The rebuild happens in the next FixedUpdate.
    /// </summary>
    public static void Redraw()
    {
        redraw = true;
    }

    /// <summary>
    /// Builds the list of distinct boost ids that are in stock. Selected ids with a count above
    /// zero are kept in order, then every other stocked id is appended in id order. With selection
    /// [2,5] and counts for ids 1..6 of [0,3,1,0,2,4], the kept ids are [2,5], and the fill adds 3
    /// and 6 to give [2,5,3,6]. Out-of-stock ids are dropped, and the fill is not capped at five.
    /// </summary>
    private void SetBoostText()
    {
        List<int> tmp = new List<int>();
        for(int i = 0; i < GameInfoKeeper.SelectedBoosts.Length; i++)
        {
            if(PlayerInfoIO.boostCountList[GameInfoKeeper.SelectedBoosts[i] - 1] > 0 && !tmp.Contains(GameInfoKeeper.SelectedBoosts[i]))
                tmp.Add(GameInfoKeeper.SelectedBoosts[i]);
        }

        if(tmp.Count < 5)
        {
            for(int i = tmp.Count; i < 5; i++)
            {
                for(int j = 0; j < PlayerInfoIO.boostCountList.Length; j++)
                {
                    if(PlayerInfoIO.boostCountList[j] > 0 && !tmp.Contains(j + 1))
                    {
                        tmp.Add(j + 1);
                    }
                }
            }
        }

        // Writing the list back to GameInfoKeeper means the next Draw lays out the scroll buttons
        // from it.
        GameInfoKeeper.SelectedBoosts = tmp.ToArray();

        scroll[0].SetText("");
        scroll[1].SetText("");
        scroll[2].SetText("");
        scroll[3].SetText("");
        scroll[4].SetText("");

        // Buttons are unlocked only while GameManager is not waiting for a cell selection.
        if(!GameManager.Instance.isWaitingForCellToSelect)
        {
            scroll[0].GetComponent<SpriteButton>().setLockState(false);
            scroll[1].GetComponent<SpriteButton>().setLockState(false);
            scroll[2].GetComponent<SpriteButton>().setLockState(false);
            scroll[3].GetComponent<SpriteButton>().setLockState(false);
            scroll[4].GetComponent<SpriteButton>().setLockState(false);
        }

        // Each button gets a handler with a fixed index. The handler does nothing while
        // GameManager waits for a cell; otherwise it spends the boost, redraws and locks that
        // button. Because this runs on every FixedUpdate, these handlers are set again after each
        // Draw.
        scroll[0].SetEvent(() => { if(!GameManager.Instance.isWaitingForCellToSelect) {setScrolEvent(0); Draw(OrientationController.currentOrientation); scroll[0].GetComponent<SpriteButton>().setLockState(true);} });
        scroll[1].SetEvent(() => { if(!GameManager.Instance.isWaitingForCellToSelect) {setScrolEvent(1); Draw(OrientationController.currentOrientation); scroll[1].GetComponent<SpriteButton>().setLockState(true);} });
        scroll[2].SetEvent(() => { if(!GameManager.Instance.isWaitingForCellToSelect) {setScrolEvent(2); Draw(OrientationController.currentOrientation); scroll[2].GetComponent<SpriteButton>().setLockState(true);} });
        scroll[3].SetEvent(() => { if(!GameManager.Instance.isWaitingForCellToSelect) {setScrolEvent(3); Draw(OrientationController.currentOrientation); scroll[3].GetComponent<SpriteButton>().setLockState(true);} });
        scroll[4].SetEvent(() => { if(!GameManager.Instance.isWaitingForCellToSelect) {setScrolEvent(4); Draw(OrientationController.currentOrientation); scroll[4].GetComponent<SpriteButton>().setLockState(true);} });
    }

    public void setScrolStateIcon(int _index)
    {
    }

    /// <summary>
    /// Activates and spends the selected boost at this index. The boost is spent only when it is in
    /// stock, GameManager is not locked and no cell selection is pending. ActivateBoost takes the
    /// 1-based id and DecrementBoost the 0-based index. SetBoostText runs whenever the boost is in
    /// stock, even when activation was skipped.
    /// </summary>
    public void setScrolEvent(int index)
    {
        if (GameInfoKeeper.SelectedBoosts != null)
        {
            if (index < GameInfoKeeper.SelectedBoosts.Length)
            {
                if (PlayerInfoIO.boostCountList[GameInfoKeeper.SelectedBoosts[index] - 1] > 0)
                {
                    if (!GameManager.Instance.locked)
                    {
                        if (!GameManager.Instance.isWaitingForCellToSelect)
                        {
                            GameManager.Instance.ActivateBoost(GameInfoKeeper.SelectedBoosts[index], false);
                            PlayerInfoIO.DecrementBoost(GameInfoKeeper.SelectedBoosts[index] - 1);
                        }
                    }
                    SetBoostText();
                }
            }
        }
    }

    /// <summary>
    /// Called on each FixedUpdate to sync the rune button effects with the current rune, its cost
    /// and the press state.
    /// </summary>
    public void RunesButtonAnimate()
    {
        // The cost of the current rune from BoostManager, or 0 when there is none.
        float spentMana;
        if (GameManager.Instance.getCurrentRuneID() != -1)
            spentMana = BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID()).manaCost;
        else
            spentMana = 0;
        float currManaCount = localMana;

        // With no rune, any press state on the button is cleared.
        if (GameManager.Instance.getCurrentRuneID() == -1)
            buttonRunes.GetComponent<SpriteButton>().isPressed = false;

        // The outer effect shows only while the button is pressed and mana covers the cost.
        // Otherwise the press is cancelled, so with cost 30 and mana 20 the press resets on the
        // next tick.
        if (buttonRunes.GetComponent<SpriteButton>().isPressed && currManaCount >= spentMana)
        {
            if (!runesButtonOutsideAnimation.gameObject.active)
                runesButtonOutsideAnimation.gameObject.SetActive(true);
        }
        else
        {
            runesButtonOutsideAnimation.gameObject.SetActive(false);
            buttonRunes.GetComponent<SpriteButton>().isPressed = false;
        }

        // The completion effect fires once when the current rune changes to a new, non-empty id
        // and mana is strictly greater than the cost. Turning it off and on again restarts it even
        // if it was still active.
        if ((GameManager.Instance.getCurrentRuneID() != currRuneId) && spentMana < currManaCount && GameManager.Instance.getCurrentRuneID() != -1)
        {
            runesButtonCompleteRunes.gameObject.SetActive(false);
            runesButtonCompleteRunes.gameObject.SetActive(true);
            // currRuneId is updated only here, so if mana is too low the check repeats on each
            // tick and fires once mana exceeds the cost.
            currRuneId = GameManager.Instance.getCurrentRuneID();
        }

        // The inner effect is active whenever any rune is current.
        if (GameManager.Instance.getCurrentRuneID() != -1)
        {
            if(!runesButtonInsideAnimation.gameObject.active)
            {
                runesButtonInsideAnimation.gameObject.SetActive(true);
            }
        }
        else
        {
            // Resetting to -1 makes choosing the same rune again later count as a change.
            currRuneId = -1;
            if(runesButtonInsideAnimation.gameObject.active)
            {
                runesButtonInsideAnimation.gameObject.SetActive(false);
            }
        }
    }
}
