/*
 * Drives the heads-up display drawn over the game field: the score bar with three stars, task
 * icons, the moves and mana bars, lives, the two-rune spell panel, the boost scroll buttons, and
 * the settings, library and player buttons. Draw lays out every sprite from the current screen
 * size and rebinds the button callbacks. It runs on enable, on each orientation change, when moves
 * or mana change, and after a boost is used. Update polls GameManager every frame, eases the bars
 * toward their targets, refreshes texts and task icons, and starts the SwitchRunes coroutine
 * whenever the rune combination changes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameFieldUI : MonoBehaviour {

    /// <summary>
    /// Set only in Start, so it stays unassigned until the first Start has run, even though
    /// OnEnable has already drawn the UI by then.
    /// </summary>
    public static GameFieldUI Instanse;
    public SpriteWidgetController applySpellButton;
    public SpriteButton boostInfoButton;
    public SpriteWidgetController buttonLibrary;
    /// <summary>
    /// Read by Update and by the callbacks bound in RefreshScrollsVizualization. The code indexes
    /// slots 0 to 2 directly, so at least three entries are required.
    /// </summary>
    public SpriteWidgetController[] buttonScrolls;
    public SpriteWidgetController buttonSettings;

    [HeaderAttribute("Var :")]
    public bool cheat = false;

    public SpriteRenderer infoCloud;
    public Transform inGameUIBackground;
    public SpriteRenderer[] levelTaskDoneArrows;
    public SpriteRenderer[] levelTaskIcons;
    public SpriteRenderer livesIcon;
    public SpriteRenderer livesMessageBackground;
    /// <summary>
    /// Local mirror of GameManager.Instance.mana. Update copies the manager value here and redraws
    /// when they differ. The library button writes it back to PlayerInfoIO.mana.
    /// </summary>
    public int localMana;
    public SpriteRenderer manaBackground;
    public SpriteButton manaButtonBuy;
    public SpriteRenderer manaGlassMask;
    public SpriteRenderer manaIcon;
    public SpriteRenderer manaMessageBackground;
    public SpriteRenderer manaProgress;
    public SpriteRenderer movesBackground;
    public SpriteRenderer movesProgress;
    public SpriteRenderer playerButton;
    public SpriteRenderer playerIcon;
    public GameObject runeButtonCircleAnim;
    public SpriteRenderer runeInfoBackground;
    public SpriteRenderer[] runeLeft;
    public SpriteRenderer runeLockIcon;
    public SpriteRenderer runeNoMana;
    public SpriteRenderer[] runeRight;

    [SerializeField]
    private int playerButtonClicks;

    [HeaderAttribute("Content :")]
    public SpriteRenderer scoresBackground;
    public SpriteRenderer scoresProgress;
    /// <summary>
    /// Laid out in Draw in three slots, 0 to 2, each tied to a fixed boostCountList index taken
    /// from boostIdexes.
    /// </summary>
    public SpriteWidgetController[] scrollsButton;
    public SpriteRenderer starsFirst;
    public SpriteRenderer starsSecond;
    public SpriteRenderer starsThird;

    [SerializeField]
    private TextMesh textLives;
    [SerializeField]
    private TextMesh textMana;
    [SerializeField]
    private TextMesh textManaCostRune;
    [SerializeField]
    private TextMesh textMoves;
    [SerializeField]
    private TextMesh textNoManaRune;
    [SerializeField]
    [HeaderAttribute("Level complete Content :")]
    [HeaderAttribute("Text :")]
    private TextMesh textScore;
    [SerializeField]
    private TextMesh[] textTask;

    public Transform winAnimation;

    /// <summary>
    /// Last task values seen by Update, one slot per task. A change in any slot triggers
    /// TaskRedraw. Start sizes it to four, so a level may have at most four tasks.
    /// </summary>
    private int[] _curTaskValue;
    private bool animationPlay;
    private LevelInfo currentLevelInfo;
    /// <summary>
    /// Moves value at the last redraw. Update compares it with GameManager.Instance.steps, and a
    /// difference triggers a full Draw.
    /// </summary>
    private int currentMovesLeft;
    private float currentScores;
    private TaskInfo[] currentTask;
    /// <summary>
    /// Screen rectangle captured by the last Draw. OnGUI and TaskRedraw position things from it, so
    /// they rely on Draw having run first.
    /// </summary>
    private Rect main;
    /// <summary>
    /// The SpriteMask child of manaProgress, fetched in Start. Update moves its pivot so the mask
    /// follows the mana fill level.
    /// </summary>
    private SpriteMask manaProgressMask;
    private float MaxScorePerLevel;
    private float movesProgres;
    private DateTime playerButtonClickTime;
    private float progressMana;
    private Rect rectButtonRunes;
    private float scoreProgress;

    /// <summary>
    /// Base depth passed to SpriteToRect.Convert. Layered elements subtract 0.01 steps from it so
    /// that each layer gets its own depth.
    /// </summary>
    public float delph = 5f;
    /// <summary>
    /// Rune indices currently shown in the left and right slots. A value of -1 means the slot is
    /// empty. Both are compared each frame against GameManager.getRuneCombination.
    /// </summary>
    public int[] runeIconIndexArray = { -1, -1 };
    /// <summary>
    /// Holds the indices being faded out during SwitchRunes. It is reset to -1 values when a full
    /// combination is replaced.
    /// </summary>
    public int[] runePreviousIconIndexArray = { -1, -1 };		// два индекса
    /// <summary>
    /// Number of quick consecutive clicks on the player button needed to set PlayerInfoIO.bonus to
    /// 1.
    /// </summary>
    private int neededClickCount = 5;

    protected void Awake()
    {
        // Subscribes Init so the layout is rebuilt from the new screen size whenever the
        // orientation changes. OnEnable adds the same handler again.
        OrientationController.OnChangeOrientationEvent += Init;

        playerButtonClicks = 0;
        playerButtonClickTime = DateTime.Now;
    }

    // Use this for initialization
    protected void Start () {

        // counter of clicks on player button set to zero
        playerButtonClicks = 0;

        playerButtonClickTime = DateTime.Now;

        cheat = false;
        // Picks the background icon for the current location; see SetBackground.
        SetBackground(GameInfoKeeper.LocationIndex);

        // Both rune slots start empty. The first non-empty combination from GameManager then
        // differs from these values, so Update starts the fade-in animation.
        runeIconIndexArray = new int[2] { -1, -1 };
        runePreviousIconIndexArray = new int[2] { -1, -1 };

        for (int i = 0; i < runeLeft.Length; i++)
        {
            // Every rune icon starts fully transparent. SwitchRunes later raises the alpha only on
            // the icons that are selected.
            runeLeft[i].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            runeRight[i].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        animationPlay = false;


        Instanse = this;
        // The layout is drawn here before mana is loaded, and Update redraws it once it sees that
        // localMana differs from the manager value.
        Init();
        if (GameManager.Instance != null)
        {
            // Copies the persisted mana into the game manager, so both the HUD and the game start
            // from the saved value.
            GameManager.Instance.mana = PlayerInfoIO.mana;
            localMana = GameManager.Instance.mana;
        }

        currentScores = 0;
        scoreProgress = 0.0f;
        // The shader cutoff runs inverse to progress. At progress 0 the cutoff is 1.003, a little
        // above 1, which presumably leaves the bar empty.
        scoresProgress.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(scoreProgress));

        starsFirst.transform.GetComponent<IconController>().SetIcon(0);
        starsSecond.transform.GetComponent<IconController>().SetIcon(0);
        starsThird.transform.GetComponent<IconController>().SetIcon(0);

        for (int i = 0; i < levelTaskIcons.Length; i++)
        {
            levelTaskIcons[i].transform.GetComponent<IconController>().SetIcon(0);
        }

        for (int i = 0; i < levelTaskDoneArrows.Length; i++)
        {
            // An empty Rect is what this class passes for elements that should not show. Here it
            // is used on every task-done arrow.
            SpriteToRect.Convert(new Rect(), delph - 0.1f, levelTaskDoneArrows[i]);
        }
        textNoManaRune.text = string.Empty;
        for (int i = 0; i < levelTaskIcons.Length; i++)
        {
            textTask[i].text = string.Empty;
        }
        // Assumes that the first child of manaProgress carries a SpriteMask component.
        manaProgressMask = manaProgress.transform.GetChild(0).GetComponent<SpriteMask>();
        _curTaskValue = new int[4];

        winAnimation.gameObject.SetActive(false);

        runeButtonCircleAnim.SetActive(false);
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start the first time the object is activated, and again on
        // each later re-activation. This resets the same HUD state that Start does, so a re-shown
        // field starts clean.
        cheat = false;
        SetBackground(GameInfoKeeper.LocationIndex);
        OrientationController.OnChangeOrientationEvent += Init;
        // сбрасываем иконки рун
        runeIconIndexArray = new int[2] { -1, -1 };
        runePreviousIconIndexArray = new int[2] { -1, -1 };

        for (int i = 0; i < runeLeft.Length; i++)
        {
            runeLeft [i].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            runeRight[i].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
        animationPlay = false;

        if (GameManager.Instance != null) {
            GameManager.Instance.mana = PlayerInfoIO.mana;
            localMana = GameManager.Instance.mana;
        }

        currentScores = 0;
        scoreProgress = 0.0f;
        scoresProgress.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(scoreProgress));

        starsFirst.transform.GetComponent<IconController>().SetIcon(0);
        starsSecond.transform.GetComponent<IconController>().SetIcon(0);
        starsThird.transform.GetComponent<IconController>().SetIcon(0);

        for (int i = 0; i < levelTaskIcons.Length; i++)
        {
            levelTaskIcons[i].transform.GetComponent<IconController>().SetIcon(0);
        }

        for (int i = 0; i < levelTaskDoneArrows.Length; i++)
        {
            SpriteToRect.Convert(new Rect(), delph - 0.1f, levelTaskDoneArrows[i]);
        }
        textNoManaRune.text = string.Empty;
        for (int i = 0; i < levelTaskIcons.Length; i++)
        {
            textTask[i].text = string.Empty;
        }
        // Runs Draw before Start on the first activation. Draw does not touch manaProgressMask or
        // _curTaskValue, which Start creates.
        RedrawUI();
        textNoManaRune.text = string.Empty;
        runeButtonCircleAnim.SetActive(false);
    }

    // Update is called once per frame
    void Update() {

        // Nothing on this HUD can update without a game manager, so the whole frame is skipped
        // when none exists.
        if (!GameManager.Instance) { return; }

        // While no cell is awaited, the selection frames of unlocked scroll buttons are hidden,
        // and then all three are unlocked. A button locked by its own click keeps its frame for
        // one more frame and is hidden on the next pass.
        if (!GameManager.Instance.isWaitingForCellToSelect) {
            for (int i = 0; i < buttonScrolls.Length; i++) {
                if (!buttonScrolls[i].GetComponent<SpriteButton>().getLockState())
                    HideScrollSelect(buttonScrolls[i].transform);
            }
            buttonScrolls[0].GetComponent<SpriteButton>().setLockState(false);
            buttonScrolls[1].GetComponent<SpriteButton>().setLockState(false);
            buttonScrolls[2].GetComponent<SpriteButton>().setLockState(false);
        }

        // Below the first threshold all stars are cleared. Further down, every threshold that has
        // been reached is lit again.
        if (currentScores < GameManager.Instance.scoresRequired[0]) {
            starsFirst.transform.GetComponent<IconController>().SetIcon(0);
            starsSecond.transform.GetComponent<IconController>().SetIcon(0);
            starsThird.transform.GetComponent<IconController>().SetIcon(0);
        }

        // если изменились руны - проигрываем анимацию смены рун
        int[] runeIndexes = GameManager.Instance.getRuneCombination();
        if (runeIconIndexArray[0] != runeIndexes[0] || runeIconIndexArray[1] != runeIndexes[1])
        {
            runePreviousIconIndexArray[0] = runeIconIndexArray[0];
            runePreviousIconIndexArray[1] = runeIconIndexArray[1];
            // меняем иконки для новой комбинации рун
            if (runeIconIndexArray[0] != -1 && runeIconIndexArray[1] != -1) {
                runePreviousIconIndexArray = new int[2] { -1, -1 };
                for (int i = 0; i < runeLeft.Length; i++)
                {
                    runeLeft[i ].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    runeRight[i].transform.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
            }
            runeIconIndexArray[0] = GameManager.Instance.getRuneCombination()[0];
            runeIconIndexArray[1] = GameManager.Instance.getRuneCombination()[1];
            // Starts a new fade for every frame in which a change is detected. Only the indices
            // stored just above are animated.
            StartCoroutine(SwitchRunes());	 
        }

        // отрисовка верхней панели
        if (currentMovesLeft != GameManager.Instance.steps) {
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            Draw(OrientationController.currentOrientation);
            currentMovesLeft = GameManager.Instance.steps;
        }
        // Level info and scores are re-read on every frame, whether or not moves changed, because
        // the progress, text and task code below use them.
        currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
        currentTask = currentLevelInfo.tasksPrelevel.ToArray();
        currentScores = GameManager.Instance.scoresCurrent;
        MaxScorePerLevel = currentLevelInfo.scoresRequired[2];

        float delta;
        float current;
        float progress = 0;
        // Each third of the bar covers one star interval. For example, with thresholds 100, 200
        // and 400, a score of 150 falls in the second band: delta is 100 and current is 50, so
        // progress is (1 + 0.5) / 3 = 0.5. A score above the last threshold pins progress at 1.
        if (currentScores <= currentLevelInfo.scoresRequired[0]) { //будем считать точки от 0 до first
            delta = currentLevelInfo.scoresRequired[0];
            current = (currentScores);
            progress = (current / delta) / 3;
        } else if (currentScores <= currentLevelInfo.scoresRequired[1]) { //считаем точки от first до second
            delta = currentLevelInfo.scoresRequired[1] - currentLevelInfo.scoresRequired[0];
            current = (currentScores - currentLevelInfo.scoresRequired[0]);
            progress = (1 + current / delta) / 3;
        } else if (currentScores <= currentLevelInfo.scoresRequired[2]) { //считаем точки от second до third
            delta = currentLevelInfo.scoresRequired[2] - currentLevelInfo.scoresRequired[1];
            current = (currentScores - currentLevelInfo.scoresRequired[1]);
            progress = (2  + current / delta) / 3;
        } else {
            progress = 1;
        }

        // Moves the bar 5% of the remaining distance toward the target each frame, so it eases in
        // instead of jumping.
        scoreProgress = Mathf.Lerp(scoreProgress, progress, 0.05f);
        scoresProgress.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(scoreProgress));


		// Mana fills against a fixed scale of 99. For example, 33 mana gives a target of about
		// 0.33. The mask pivot then runs from 1.5 when empty down to 0.5 when full.
		progressMana = Mathf.Lerp(progressMana, localMana * 1f / 99f, 0.05f);
		manaProgress.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(progressMana));
        manaProgressMask.pivot = new Vector2(0.5f, 1.5f - Mathf.Clamp01(progressMana));

        // hp / moves
        float progressMoves = (GameManager.Instance.steps) / (float)GameInfoKeeper.currentlevelInfo.stepsPerLevel;
        movesProgres = Mathf.Lerp(movesProgres, progressMoves, 0.05f);
        movesProgress.transform.GetComponent<Renderer>().material.SetFloat("_Cutoff", 1.003f - Mathf.Clamp01(movesProgres));


        // A change in mana changes which lock or no-mana overlay Draw shows on the spell button,
        // so a change forces a relayout.
        if (localMana != GameManager.Instance.mana) {
            localMana = GameManager.Instance.mana;
            Draw(OrientationController.currentOrientation);
        }

        // Called on every frame, so the scroll button callbacks are rebound and the selected boost
        // list is rebuilt each frame.
        RefreshScrollsVizualization();
       
        // если набрали скоров для звезд - то включаем иконки звезд
        if (currentScores >= GameManager.Instance.scoresRequired[0]) {
            starsFirst.transform.GetComponent<IconController>().SetIcon(1);
        }
        if (currentScores >= GameManager.Instance.scoresRequired[1]) {
            starsSecond.transform.GetComponent<IconController>().SetIcon(1);
        }
        if (currentScores >= GameManager.Instance.scoresRequired[2]) {
            starsThird.transform.GetComponent<IconController>().SetIcon(1);
        }
       
        // перерисовывение текста
        RefreshText();

        // перерисовывание задачек
        for (int i = 0; i < currentTask.Length; i++) {
            // Only tasks present in currentTask are compared. A change in any task value redraws
            // all task icons.
            if (_curTaskValue[i] != currentTask[i].value) {
                _curTaskValue[i] = currentTask[i].value;
                TaskRedraw();
            }
        }

        BoostInfo info = BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID());
        // Hides the ready-circle animation whenever a rune slot is empty, the boost level is more
        // than one above the player level, or mana is short of its cost. These are the opposite of
        // the conditions SwitchRunes uses to show it.
        if (runeIconIndexArray[0] == -1 || runeIconIndexArray[1] == -1 || info.level - 1 > PlayerInfoIO.level || localMana < info.manaCost) {
            runeButtonCircleAnim.SetActive(false);
        }
    }

    private void RefreshText() {
        textScore.text  = string.Empty + currentScores;
        textLives.text = string.Empty + PlayerInfoIO.lives;
        textMana.text = string.Empty + localMana;
        // Shows the moves label with the stored moves value, which may lag GameManager.steps by
        // one frame because Update refreshes it only after the change check.
        textMoves.text = LanguageManager.clientLanguage.InGameMoves + " " + currentMovesLeft;
        if (GameManager.Instance.getCurrentRuneID() != -1) {
            textManaCostRune.text = string.Empty + BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID()).manaCost;
        } else {
            textManaCostRune.text = string.Empty;
        }
        // The not-enough-mana text is set whenever both rune slots hold an index, without checking
        // mana. Whether it is visible depends on the runeNoMana overlay placed by Draw.
        if (runeIconIndexArray[0] != -1 && runeIconIndexArray[1] != -1) {
            textNoManaRune.text = LanguageManager.clientLanguage.InGameNotEnoughMana;
        } else {
            textNoManaRune.text = string.Empty;
        }
        
        // перерисовывание задачек
        for (int i = 0; i < levelTaskIcons.Length; i++) {
            if (currentTask.Length > i) {
                if (currentTask[i].value != 0) {
                    // Shows the completed amount out of the start amount. For example, startValue
                    // 20 and value 5 gives "15/20". A task whose value is 0 shows no text.
                    textTask[i].text = (currentTask[i].startValue - currentTask[i].value)  + "/" + currentTask[i].startValue;
                } else {
                    textTask[i].text = string.Empty;
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds GameInfoKeeper.SelectedBoosts as a list of one-based boost ids the player owns,
    /// then rebinds the three buttonScrolls callbacks.
    /// </summary>
    public void RefreshScrollsVizualization() {


        if (GameInfoKeeper.SelectedBoosts != null) {
            List<int> dummyList = new List<int>();
            for (int i = 0; i < GameInfoKeeper.SelectedBoosts.Length; i++) {
                // Each selected id is one-based, so it is shifted down by one to index
                // boostCountList. Ids with no count left and duplicates are dropped.
                if (PlayerInfoIO.boostCountList[GameInfoKeeper.SelectedBoosts[i] - 1] > 0 && !dummyList.Contains(GameInfoKeeper.SelectedBoosts[i]))
                    dummyList.Add(GameInfoKeeper.SelectedBoosts[i]);
            }
            if (dummyList.Count < 3) {
                // Fills from all owned boosts in id order, skipping ids already present. The inner
                // loop adds every owned id, so the result can hold more than three ids.
                for (int i = dummyList.Count; i < 3; i++) {
                    for (int j = 0; j < PlayerInfoIO.boostCountList.Length; j++) {
                        if (PlayerInfoIO.boostCountList[j] > 0 && !dummyList.Contains(j + 1))
                            dummyList.Add(j + 1);
                    }
                }
            }
            GameInfoKeeper.SelectedBoosts = dummyList.ToArray();

            buttonScrolls[0].SetEvent(new Action(() => {
                if (!GameManager.Instance.isWaitingForCellToSelect) {
                    // Passes the slot position 0, 1 or 2 to SetScrolEvent, which uses it directly
                    // as a boostCountList index.
                    SetScrolEvent(0);
                    Draw(OrientationController.currentOrientation);

                    // Locking the button keeps Update from hiding its selection frame while
                    // GameManager waits for a target cell.
                    buttonScrolls[0].GetComponent<SpriteButton>().setLockState(true);
                    StartCoroutine(ShowScrollSelect(buttonScrolls[0].transform));
                }
            }));
            buttonScrolls[1].SetEvent(new Action(() => {
                if (!GameManager.Instance.isWaitingForCellToSelect) {
                    SetScrolEvent(1);
                    Draw(OrientationController.currentOrientation);

                    buttonScrolls[1].GetComponent<SpriteButton>().setLockState(true);
                    StartCoroutine(ShowScrollSelect(buttonScrolls[1].transform));
                }
            }));
            buttonScrolls[2].SetEvent(new Action(() => {
                if (!GameManager.Instance.isWaitingForCellToSelect) {
                    SetScrolEvent(2);
                    Draw(OrientationController.currentOrientation);

                    buttonScrolls[2].GetComponent<SpriteButton>().setLockState(true);
                    StartCoroutine(ShowScrollSelect(buttonScrolls[2].transform));
                }
            }));
        }
    }

    // on draw
    void OnGUI() {
        // Debug controls, drawn with immediate-mode GUI at positions taken from the screen
        // rectangle of the last Draw.
        if (cheat) {
            if (GUI.Button(new Rect(10, main.height * 0.775f, 70, 60), "Win")) {
                GameManager.Instance.WinLevelCheat();
            }
            if (GUI.Button(new Rect(main.width - 80, main.height * 0.775f, 70, 25), "Speed x5")) {
                // Time.timeScale speeds up or slows down every time-based update in the scene, not
                // just this HUD.
                Time.timeScale = 5;
            }
            if (GUI.Button(new Rect(main.width - 80, main.height * 0.82f, 70, 25), "Speed x1")) {
                Time.timeScale = 1;
            }
        }
    }

    /// <summary>
    /// Handler for orientation change events. It rebuilds the layout for whatever orientation is
    /// now current.
    /// </summary>
    public void Init() {
        Draw(OrientationController.currentOrientation);
    }

    public void RedrawUI() {
        Draw(OrientationController.currentOrientation);
    }


    /// <summary>
    /// Cross-fades rune icons. On each frame the new icon gains 0.1 alpha and the old one loses
    /// 0.1, until the new icon reaches full opacity. Only a slot whose index actually changed is
    /// animated.
    /// </summary>
    private IEnumerator SwitchRunes() {
        animationPlay = true;

        float aplphaPrevious = 1.0f;
        float aplphaCurrent = 0.0f;
        
        BoostInfo boost = BoostManager.Instance.getBoost(GameManager.Instance.getCurrentRuneID());
        // The ready circle is shown only when both runes are set, the boost level is at most one
        // above the player level, and mana covers the cost.
        if (runeIconIndexArray[0] != -1 && runeIconIndexArray[1] != -1 && boost.level - 1 <= PlayerInfoIO.level && localMana >= boost.manaCost) {
            runeButtonCircleAnim.transform.localScale = Vector3.one;
            // Deactivating and then reactivating restarts the circle's animation from the start,
            // even if it was already running.
            runeButtonCircleAnim.SetActive(false);
            runeButtonCircleAnim.SetActive(true);
        }

        while (aplphaCurrent < 1.0f) {
            // анимация изменения иконок
            // делаем текущую иконку менее непрозрачной а предыдущую делаем более прозрачной
            aplphaPrevious -= 0.1f;
            aplphaCurrent += 0.1f;
            Color _colorPrevious = new Color(1, 1, 1, aplphaPrevious);
            Color _colorCurrent  = new Color(1, 1, 1, aplphaCurrent);

            if (runeIconIndexArray[1] >= 0 && runeIconIndexArray[1] != runePreviousIconIndexArray[1]) {
                // The rune index is used directly as an index into runeRight and runeLeft, so
                // every index GameManager returns must be within those arrays.
                runeRight[runeIconIndexArray[1]].color = _colorCurrent;
                if (runePreviousIconIndexArray[1] >= 0) {
                    runeRight[runePreviousIconIndexArray[1]].color = _colorPrevious;
                }
            }
            if (runeIconIndexArray[0] >= 0 && runeIconIndexArray[0] != runePreviousIconIndexArray[0]) {
                runeLeft[runeIconIndexArray[0]].color = _colorCurrent;
                if (runePreviousIconIndexArray[0] >= 0) {
                    runeLeft[runePreviousIconIndexArray[0]].color = _colorPrevious;
                }
            }
            yield return null;
        }
        yield return null;
        
        animationPlay = false;
        // Relays out the HUD once the fade ends, so the spell button and its overlays match the
        // new combination.
        RedrawUI();
    }

    /// <summary>
    /// The orientation argument is not read. The layout depends only on Screen.width and
    /// Screen.height at the time of the call, so callers pass the current orientation only as a
    /// formality.
    /// </summary>
    protected void Draw( OrientationController.Orientations orientation ) {

        if (!GameManager.Instance) { return; }

        main = new Rect(0, 0, Screen.width, Screen.height);

        //scores
        Rect scoresBackgoundRect = new Rect( main.width / 2 - main.height * 0.212f, 0, main.height * 0.425f, main.height * 0.064f );
        SpriteToRect.Convert( scoresBackgoundRect, delph, scoresBackground );

        Rect scoresBarRect = new Rect( scoresBackgoundRect.xMin + scoresBackgoundRect.width * 0.2f, scoresBackgoundRect.yMin + scoresBackgoundRect.height * 0.28f, scoresBackgoundRect.width * 0.595f, scoresBackgoundRect.height * 0.42f );
        SpriteToRect.Convert( scoresBarRect, delph - 0.01f, scoresProgress );

        Rect scoresStarFirstRect = new Rect( scoresBackgoundRect.xMin + scoresBackgoundRect.width * 0.356f, scoresBackgoundRect.yMin + scoresBackgoundRect.height * 0.3f, scoresBackgoundRect.height * 0.36f, scoresBackgoundRect.height * 0.38f );
        SpriteToRect.Convert( scoresStarFirstRect, delph - 0.02f, starsFirst );

        Rect scoresStarSecondRect = new Rect( scoresBackgoundRect.xMin + scoresBackgoundRect.width * 0.5f, scoresBackgoundRect.yMin + scoresBackgoundRect.height * 0.3f, scoresBackgoundRect.height * 0.65f, scoresBackgoundRect.height * 0.38f );
        SpriteToRect.Convert( scoresStarSecondRect, delph - 0.02f, starsSecond );
        // Only the second and third stars are lit here. Update lights all three on the next frame.
        if( currentScores >= GameManager.Instance.scoresRequired[1] ) {
            starsSecond.transform.GetComponent<IconController>().SetIcon(1);
        }

        Rect scoresStarThirdRect  = new Rect( scoresBackgoundRect.xMin + scoresBackgoundRect.width *  0.65f, scoresBackgoundRect.yMin + scoresBackgoundRect.height * 0.3f, scoresBackgoundRect.height * 0.9f, scoresBackgoundRect.height * 0.38f );
        SpriteToRect.Convert( scoresStarThirdRect, delph - 0.02f, starsThird );

        if( currentScores >= GameManager.Instance.scoresRequired[2] ) {
            starsThird.transform.GetComponent<IconController>().SetIcon(1);
        }

        // tasks
        if (GameManager.Instance != null) {
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask      = currentLevelInfo.tasksPrelevel.ToArray();

            // The boost-info button is first hidden and given a no-op action. It is shown again
            // below only if a pending useBoost task exists.
            SpriteToRect.Convert(new Rect(), delph, boostInfoButton.GetComponent<SpriteRenderer>());
            boostInfoButton.action = new Action(() =>
            {
            });
            for (int i = 0; i < levelTaskIcons.Length; i++)
            {
                if (currentTask.Length > i)
                {
                    float taskHeight = main.height * 0.05f;
                    float taskMargin = taskHeight * 0.27f;
                    float middle = main.width / 2f;
                    // Centres the task row. For example, on a 1000 px tall screen with three
                    // tasks, each icon step is 50 + 13.5 px, the row is 177 px wide, and the first
                    // icon starts 88.5 px left of centre plus a 4 px inset.
                    float total = currentTask.Length * (taskHeight + taskMargin) - taskMargin;
                    float taskStart = middle - total / 2f;

                    float taskX = taskStart + (taskHeight + taskMargin) * i + taskHeight * 0.08f;

                    Rect taskRect = new Rect(taskX, main.yMin + main.height * 0.069f, main.height * 0.043f, main.height * 0.043f);

                    Rect arrowRect;
                    // Отрисовывает значок задачи только если ее значение не ноль (задача еще не выполнена) 
                    if (currentTask[i].value != 0)
                    {
                        Rect boostRect = new Rect(taskX, main.yMin + main.height * 0.069f, main.height * 0.043f, main.height * 0.043f);
                        if (currentTask[i].taskType == TaskInfo.TaskType.useBoost)
                        {
                            levelTaskIcons[i].transform.GetComponent<IconController>().SetBoostIcon(currentLevelInfo.useBoostWithId);
                            //переносим указатель бустов на значок задачи
                            SpriteToRect.Convert(boostRect, delph, boostInfoButton.GetComponent<SpriteRenderer>());
                            boostInfoButton.action = new Action(() =>
                            {

                                if (TutorialManager.Instance.isUILocked)
                                    return;

                                Library.currentBoostInfoId = currentLevelInfo.useBoostWithId - 1;
                            });
                        }
                        else
                        {
                            levelTaskIcons[i].transform.GetComponent<IconController>().SetIcon((int)currentTask[i].taskType);
                        }
                        SpriteToRect.Convert(taskRect, delph, levelTaskIcons[i]);
                        levelTaskIcons[i].color = new Color(1f, 1f, 1f, 1f);
                        arrowRect = new Rect();                 // сброс на изначальный прямоугольник
                        SpriteToRect.Convert(arrowRect, delph - 0.01f, levelTaskDoneArrows[i]);

                        textTask[i].text = (currentTask[i].startValue - currentTask[i].value) + "/" + currentTask[i].startValue;
                    }
                    //отрисовываем галочку и состояние с отсутсвующим значком задачи
                    else
                    {
                        // A completed task keeps its icon at 60% opacity and places a check mark
                        // over its lower-right part.
                        levelTaskIcons[i].color = new Color(1f, 1f, 1f, 0.6f);
                        // создаем положение галочки
                        arrowRect = new Rect(taskRect.xMin + taskRect.width * 0.56f, taskRect.yMin + taskRect.height * 0.56f, taskRect.height * 0.5f, taskRect.height * 0.5f);
                        SpriteToRect.Convert(arrowRect, delph - 0.01f, levelTaskDoneArrows[i]);

                        textTask[i].text = string.Empty;
                    }
                }
            }
        }

        // moves
        Rect movesBgRect = new Rect(main.width / 2 - main.height * 0.16f, main.height * 0.133f, main.height * 0.32f, main.height * 0.058f);
        SpriteToRect.Convert( movesBgRect, delph, movesBackground );
        // Background and progress share one rectangle, and the progress sprite sits one depth step
        // in front of it.
        SpriteToRect.Convert( movesBgRect, delph - 0.01f, movesProgress );

        // lives
        Rect livesBackRect = new Rect( main.width * 0.017f, main.height * 0.014f, main.height * 0.089f, main.height * 0.092f );
        SpriteToRect.Convert( livesBackRect, delph, playerIcon );

        Rect livesBackOvalRect = new Rect(livesBackRect.xMin + livesBackRect.width * 0.5f, livesBackRect.yMax - livesBackRect.width *0.4f, livesBackRect.height * 0.7f, livesBackRect.height * 0.7f);
        SpriteToRect.Convert( livesBackOvalRect, delph - 0.01f, livesMessageBackground );

        Rect livesIconRect = new Rect(livesBackOvalRect.xMin + livesBackOvalRect.width * 0.15f, livesBackOvalRect.yMin + livesBackOvalRect.width * 0.22f, livesBackOvalRect.height * 0.56f, livesBackOvalRect.height * 0.49f );
        SpriteToRect.Convert( livesIconRect, delph - 0.02f, livesIcon );

        // mana
        Rect manaBarBackRect  = new Rect( main.width - (main.width * 0.017f + main.height * 0.089f), main.height * 0.014f, main.height * 0.089f, main.height * 0.092f );
        SpriteToRect.Convert( manaBarBackRect, delph, manaBackground );
        SpriteToRect.Convert( manaBarBackRect, delph - 0.02f, manaGlassMask );
        SpriteToRect.Convert( manaBarBackRect, delph - 0.01f, manaProgress );
       
        Rect manaBackOvalRect = new Rect(manaBarBackRect.xMin - manaBarBackRect.width * 0.26f, manaBarBackRect.yMax - manaBarBackRect.width * 0.4f, manaBarBackRect.height * 0.7f, manaBarBackRect.height * 0.7f);
        SpriteToRect.Convert( manaBackOvalRect, delph - 0.03f, manaMessageBackground );

        Rect manaIconRect = new Rect(manaBackOvalRect.xMin + manaBackOvalRect.width * 0.15f, manaBackOvalRect.yMin + manaBackOvalRect.width * 0.16f, manaBackOvalRect.height * 0.57f, manaBackOvalRect.height * 0.57f);
        SpriteToRect.Convert( manaIconRect, delph - 0.04f, manaIcon );

        // Rebinds the buy-mana button on every Draw. The action returns early while the tutorial
        // locks the UI.
        manaButtonBuy.action = new Action( () => {
            if (TutorialManager.Instance.isUILocked) {
                return;
            }
        });

        // runes
        Rect runesBarRect  = new Rect( main.width / 2 - main.height * 0.168f, main.height * 0.775f, main.height * 0.337f, main.height * 0.145f );
        SpriteToRect.Convert( runesBarRect, delph, runeInfoBackground );

        if( GameManager.Instance != null ) {
            Rect runeIconLeftRect  = new Rect( runesBarRect.xMin + runesBarRect.width * 0.04f, runesBarRect.yMin + runesBarRect.width * 0.11f, runesBarRect.height * 0.48f, runesBarRect.height * 0.48f );
            Rect runeIconRightRect = new Rect( runesBarRect.xMax - (runesBarRect.width * 0.04f + runesBarRect.height * 0.48f), runesBarRect.yMin + runesBarRect.width * 0.11f, runesBarRect.height * 0.48f, runesBarRect.height * 0.48f );
            // All rune icons share the two slot rectangles and are stacked. Visibility comes only
            // from the alpha values set in SwitchRunes.
            for (int i = 0; i < runeLeft.Length; i++)
            {
                SpriteToRect.Convert(runeIconLeftRect, delph - 0.01f, runeLeft[i]);
                SpriteToRect.Convert(runeIconRightRect, delph - 0.01f, runeRight[i]);
            }
        }

        // apply spell       
        IconController _iconSA = applySpellButton.transform.GetComponent<IconController>();
        rectButtonRunes = new Rect( runesBarRect.xMin + runesBarRect.width * 0.5f - runesBarRect.height * 0.45f, runesBarRect.yMin + runesBarRect.height * 0.05f, runesBarRect.height * 0.9f, runesBarRect.height * 0.9f);
        applySpellButton.AllowOverrideData();
        // With no rune combination, the spell button shows icon 0. Its click still calls TryRune
        // and leaves the button unlocked.
        if( GameManager.Instance.getCurrentRuneID() == -1 ) {
            applySpellButton.InitButton( _iconSA.IconList[0], _iconSA.IconList[0], _iconSA.IconList[0], _iconSA.IconList[0], rectButtonRunes, delph - 0.01f,
            new Action( () => {
                if( !GameManager.Instance.isWaitingForCellToSelect ) {
                    GameManager.Instance.TryRune( true );
                    applySpellButton.GetComponent<SpriteButton>().setLockState(false);
                }
            }));
            applySpellButton.GetComponent<SpriteButton>().setLockState(false);
        } else {
            // The current rune id indexes the button's IconList directly, so IconList must have an
            // entry for every id.
            applySpellButton.InitButton( _iconSA.IconList[ GameManager.Instance.getCurrentRuneID()], _iconSA.IconList[GameManager.Instance.getCurrentRuneID()], _iconSA.IconList[GameManager.Instance.getCurrentRuneID()], _iconSA.IconList[GameManager.Instance.getCurrentRuneID()], rectButtonRunes, delph - 0.01f,
            new Action( () => {
                if( !GameManager.Instance.isWaitingForCellToSelect ) {
                    GameManager.Instance.TryRune( true );
                    // After a successful-looking tap the button is locked and the ready circle is
                    // hidden, so it cannot be pressed twice while the spell resolves.
                    applySpellButton.GetComponent<SpriteButton>().setLockState(true);
                    runeButtonCircleAnim.SetActive(false);
                }
            }));
            applySpellButton.GetComponent<SpriteButton>().setLockState(false);
        }

        if( GameManager.Instance.getCurrentRuneID() != -1 ) {
            BoostInfo _info = BoostManager.Instance.getBoost( GameManager.Instance.getCurrentRuneID() );
            // Same test as in SwitchRunes, inverted. For example, with player level 3, a boost of
            // level 5 shows the lock and level 4 does not. The no-mana overlay is shown only when
            // the boost is unlocked and mana is short.
            if( _info.level > (PlayerInfoIO.level + 1) ) {
                Rect boostButtonRect = new Rect(runesBarRect.xMin + runesBarRect.width * 0.5f - runesBarRect.height * 0.45f, runesBarRect.yMin + runesBarRect.height * 0.05f, runesBarRect.height * 0.9f, runesBarRect.height * 0.9f);
                SpriteToRect.Convert(boostButtonRect, delph - 0.02f, runeLockIcon);
                SpriteToRect.Convert(new Rect(), delph - 0.02f, runeNoMana);
            } else {
                SpriteToRect.Convert(new Rect(), delph - 0.02f, runeLockIcon);
                if( localMana < _info.manaCost ) {
                    Rect _r = new Rect( runesBarRect.xMin + runesBarRect.width* 0.5f - runesBarRect.height * 0.45f, runesBarRect.yMin + runesBarRect.height * 0.05f, runesBarRect.height * 0.9f, runesBarRect.height * 0.9f);
                    SpriteToRect.Convert( _r, delph - 0.02f, runeNoMana );
                } else {
                    SpriteToRect.Convert(new Rect(), delph - 0.02f, runeNoMana);
                }
            }
        } else {
            SpriteToRect.Convert(new Rect(), delph - 0.02f, runeLockIcon);
        }

        // scroll buttons
        int[] boostIdexes = { 0, 5, 20 };                   // hardcoded for the better times ^_^
        for( int i = 0; i < 3; i++ ) {
            float ssa_x = main.width / 2 - main.height * 0.148f + main.width * 0.183f * i;
            float ssa_width = main.height * 0.09f;
            float ssa_margin = ssa_width * 0.25f;
            float ssa_middle = main.width / 2;
            float ssa_total = 3 * (ssa_width + ssa_margin) - ssa_margin;
            float ssa_start = ssa_middle - ssa_total / 2;

            // Three buttons centred as a row. Each is 0.09 of the screen height wide with a
            // quarter-width gap, so the row spans 0.315 of the screen height.
            float ssa_newX = ssa_start + (ssa_width + ssa_margin) * i;
            ssa_x = ssa_newX;
            Rect _r = new Rect(ssa_x, main.height * 0.915f, main.height * 0.09f, main.height * 0.082f);

            scrollsButton[i].AllowOverrideData();

            // An empty slot shows sprite 1 and an owned boost shows sprite 0. The real click
            // handling is bound by SetEvent just below.
            if( PlayerInfoIO.boostCountList[boostIdexes[i]] <= 0 ) {
                Sprite d = scrollsButton[i].transform.GetComponent<IconController>().IconList[1];
                scrollsButton[i].InitButton( d, d, d, d, _r, delph,
                new Action( () => {
                } ));
            } else {
                Sprite d = scrollsButton[i].transform.GetComponent<IconController>().IconList[0];
                scrollsButton[i].InitButton( d, d, d, d, _r, delph,
                new Action( () => {
                } ));
            }
        }
        scrollsButton[0].SetEvent(new Action( () => {
            // Tapping an empty slot records which slot to buy for. An owned slot activates the
            // boost, unless a cell is already awaited, and then relays out.
            if( PlayerInfoIO.boostCountList[boostIdexes[0]] <= 0 ) {
                GameInfoKeeper.BuySpellIndex = 0;
            } else {
                if( !GameManager.Instance.isWaitingForCellToSelect ) {
                    SetScrolEvent( boostIdexes[0] );
                    Draw(OrientationController.currentOrientation);
                }
            }

        }));
        scrollsButton[1].SetEvent(new Action( () => {
            if( PlayerInfoIO.boostCountList[boostIdexes[1]] <= 0 ) {
                GameInfoKeeper.BuySpellIndex = 1;
            } else {
                if( !GameManager.Instance.isWaitingForCellToSelect ) {
                    SetScrolEvent( boostIdexes[1] );
                    Draw(OrientationController.currentOrientation);
                }
            }
        }));
        scrollsButton[2].SetEvent(new Action( () => {
            if( PlayerInfoIO.boostCountList[boostIdexes[2]] <= 0 ) {
                GameInfoKeeper.BuySpellIndex = 2;
            } else {
                if( !GameManager.Instance.isWaitingForCellToSelect ) {
                    SetScrolEvent( boostIdexes[2] );
                    Draw(OrientationController.currentOrientation);
                }
            }
        }));

        // SETTINGS
        Rect setButtonRect = new Rect(main.width * 0.018f, main.height * 0.920f, main.height * 0.068f, main.height * 0.068f);
        buttonSettings.AllowOverrideData();
        buttonSettings.InitButton(buttonSettings.inactive,
                                  buttonSettings.hover,
                                  buttonSettings.locked,
                                  buttonSettings.active,
                                  setButtonRect,
                                  delph,
        new Action(() =>
        {
            if (TutorialManager.Instance.isUILocked)
                return;

            // Mutes the game-field soundtrack when settings are opened. Nothing in this class
            // restores the volume.
            SoundManager.Instance.gamefieldSoundTrack.volume = 0f;
        }));

        // library
        Rect libraryButtonRect = new Rect(main.width - (main.width * 0.017f + main.height * 0.089f), main.height * 0.9f, main.height * 0.089f, main.height * 0.089f);
        buttonLibrary.AllowOverrideData();
        buttonLibrary.InitButton(buttonLibrary.inactive,
                                 buttonLibrary.hover,
                                 buttonLibrary.locked,
                                 buttonLibrary.active,
                                 libraryButtonRect,
                                 delph,
        new Action(() =>
        {
            if (TutorialManager.Instance.isUILocked)
                return;

            // Saves the HUD's mana to the persisted player data before the library opens.
            PlayerInfoIO.mana = localMana;
        }));

        // infoCloud
        Rect infoCloudRect = new Rect(libraryButtonRect.xMin - libraryButtonRect.height * 0.18f, libraryButtonRect.yMin, libraryButtonRect.height * 0.43f, libraryButtonRect.height * 0.35f);
        SpriteToRect.Convert(infoCloudRect, delph - 0.01f, infoCloud);

        // player icon button
        Rect playerButtonRect = new Rect(main.width * 0.017f, main.height * 0.014f, main.height * 0.089f, main.height * 0.092f);
        SpriteToRect.Convert(playerButtonRect, delph, playerButton);
        playerButton.GetComponent<SpriteButton>().action = new Action(() =>
        {
            // A first click has no previous time, so the timestamp is set here and the gap works
            // out to about zero.
            if (playerButtonClicks == 0)                                             // if it first click, init time
                playerButtonClickTime = DateTime.Now;

            TimeSpan ts = DateTime.Now - playerButtonClickTime;                      // calculate the delta time
            playerButtonClickTime = DateTime.Now;                                    // change click time
            // Each click within 0.5 s of the previous one counts. For example, five clicks each
            // 0.3 s apart bring the count to 5 and set the bonus. A pause of 0.5 s or more resets
            // the count to 0, and that click is not counted. Once the bonus is 1, clicks change
            // nothing.
            if (playerButtonClicks < neededClickCount && ts.TotalSeconds < 0.5f && PlayerInfoIO.bonus != 1)    // if click count is less then needed and time is accepteble
            {
                playerButtonClicks++;                                                // increment click count

                if (playerButtonClicks == neededClickCount)                           // if count is enough
                    PlayerInfoIO.bonus = 1;                                           // set bonus to 1
            }
            else if (playerButtonClicks < neededClickCount && ts.TotalSeconds >= 0.5f && PlayerInfoIO.bonus != 1)     // else if click count is less then needed and time in NOT accepteble         
                playerButtonClicks = 0;                                              // reset click count
        });
    }

    // перерисовывание задач
    public void TaskRedraw() {
        // Repeats the task part of Draw without the boost-info button handling. It uses main from
        // the last Draw, so Draw must have run at least once.
        if (GameManager.Instance != null) {
            currentLevelInfo = GameManager.Instance.getAdditionalLevelInfo();
            currentTask = currentLevelInfo.tasksPrelevel.ToArray();

            for (int i = 0; i < levelTaskIcons.Length; i++) {
                if (currentTask.Length > i) {
                    float taskHeight = main.height * 0.05f;
                    float taskMargin = taskHeight * 0.27f;
                    float middle = main.width / 2f;
                    float total = currentTask.Length * (taskHeight + taskMargin) - taskMargin;
                    float taskStart = middle - total / 2f;

                    float taskX = taskStart + (taskHeight + taskMargin) * i + taskHeight * 0.08f;

                    Rect taskRect = new Rect(taskX, main.yMin + main.height * 0.069f, main.height * 0.043f, main.height * 0.043f);

                    Rect arrowRect;
                    // Отрисовывает значок задачи только если ее значение не ноль (задача еще не выполнена) 
                    if ( currentTask[i].value != 0 ) {
                        if( currentTask[i].taskType == TaskInfo.TaskType.useBoost ) {
                            levelTaskIcons[i].transform.GetComponent<IconController>().SetBoostIcon( currentLevelInfo.useBoostWithId );
                        } else {
                            levelTaskIcons[i].transform.GetComponent<IconController>().SetIcon( (int)currentTask[i].taskType);
                        }
                        SpriteToRect.Convert( taskRect, delph,levelTaskIcons[i] );
                        levelTaskIcons[i].color = new Color(1f, 1f, 1f, 1f);
                        arrowRect = new Rect();                 // сброс на изначальный прямоугольник
                        SpriteToRect.Convert( arrowRect, delph - 0.01f, levelTaskDoneArrows[i]);

                        textTask[i].text = (currentTask[i].startValue  - currentTask[i].value) + "/" + currentTask[i].startValue;
                    }
                    //отрисовываем галочку и состояние с отсутсвующим значком задачи
                    else
                    {
                        levelTaskIcons[i].color = new Color(1f, 1f, 1f, 0.6f);
                        // создаем положение галочки
                        arrowRect = new Rect(taskRect.xMin + taskRect.width * 0.56f, taskRect.yMin + taskRect.height * 0.56f, taskRect.height * 0.5f, taskRect.height * 0.5f);
                        SpriteToRect.Convert(arrowRect, delph - 0.01f, levelTaskDoneArrows[i]);

                        textTask[i].text = string.Empty;
                    }
                }
            }
        }
    }

    public void SetScrolEvent(int index) {
        // index is a zero-based boostCountList position, and the boost id passed to GameManager
        // and BoostManager is index + 1. Nothing happens when the player has none of that boost
        // left.
        if (PlayerInfoIO.boostCountList[index] > 0) {
            if (!GameManager.Instance.locked && !GameManager.Instance.isWaitingForCellToSelect) {
                GameManager.Instance.ActivateBoost(index + 1, false);
                // A selective boost is counted by GameManager once its cell is picked.
                if (BoostManager.Instance.getBoost(index + 1).boostType != BoostInfo.BoostType.Selective)
                    PlayerInfoIO.DecrementBoost(index);
                RedrawUI();

                int boostIndex = index + 1;
                // For the listed one-based boost ids, the buy-mana and library buttons are locked
                // after activation. Nothing in this class unlocks them again.
                if (boostIndex == 1 ||
                                      boostIndex == 4 ||
                                      boostIndex == 6 ||
                                      boostIndex == 9 ||
                                      boostIndex == 10 ||
                                      boostIndex == 12 ||
                                      boostIndex == 14 ||
                                      boostIndex == 15 ||
                                      boostIndex == 17 ||
                                      boostIndex == 18
                                      ) {
                    Debug.Log(boostIndex);
                    manaButtonBuy.setLockState(true);
                    buttonLibrary.GetComponent<SpriteButton>().setLockState(true);
                }
            }
            // Refreshes the selected boost list even when activation was refused because the
            // manager was locked or waiting for a cell.
            RefreshScrollsVizualization();
        }
    }

	// переключить бэк в зависимости от локации
	public void SetBackground (int _currLocationIndex) {
		// The location index is used directly as the icon index on the background's
		// IconController.
		inGameUIBackground.transform.GetComponent<IconController>().SetIcon( _currLocationIndex );
	}

    public void PlayWinAnimation() {
        winAnimation.gameObject.SetActive(true);
        // Only the exact value "english" selects the first text object. Any other language shows
        // the other one. Both children must exist under winAnimation.
        if (PlayerInfoIO.language == "english") {
            winAnimation.transform.FindChild("LevelCompleteTextGlow").gameObject.SetActive(true);
            winAnimation.transform.FindChild("LevelCompleteTextGlowRus").gameObject.SetActive(false);
        } else {
            winAnimation.transform.FindChild("LevelCompleteTextGlow").gameObject.SetActive(false);
            winAnimation.transform.FindChild("LevelCompleteTextGlowRus").gameObject.SetActive(true);
        }
    }

    public void StopWinAnimation() {
        winAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits three frames, then fades the selection frame from clear to opaque in ten steps of 0.1
    /// alpha, one step per frame. Update may hide it again once the button is unlocked.
    /// </summary>
    private IEnumerator ShowScrollSelect(Transform scroll) {
        yield return null;
        yield return null;
        yield return null;

        SpriteRenderer _scroll = scroll.transform.FindChild("scroll_select_frame").GetComponent<SpriteRenderer>();
        _scroll.color = new Color(1f, 1f, 1f, 0);
        for (int i = 0; i < 10; i++) {
            _scroll.color += new Color(0, 0, 0, 0.1f);
            yield return null;
        }
        yield return null;
    }
    private void HideScrollSelect(Transform scroll) {
        // Expects a child named scroll_select_frame with a SpriteRenderer. Setting alpha to 0
        // hides it at once without stopping a fade already running.
        SpriteRenderer _scroll = scroll.transform.FindChild("scroll_select_frame").GetComponent<SpriteRenderer>();
        _scroll.color = new Color(1f, 1f, 1f, 0);
    }
}
