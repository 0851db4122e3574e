/*
 * Runs one level of a match-3 board. It holds the moves left, mana, score and star thresholds,
 * passes player swaps to the field manager, and checks each frame whether the level has ended.
 * Swaps, boost casts and the level ending run as coroutines that set the shared locked flag while
 * the board is busy. Update, TryRune, ActivateBoost and the input controller all refuse to act
 * while that flag is set. Selective boosts wait for the player to pick a cell through the input
 * controller before they are paid for. When the level ends, the closing coroutine settles the
 * outcome, saves progress, sends analytics and raises the win or magic-time events that Start
 * connects to the UI controller.
 */
using System.Collections;
using System.Collections.Generic;
using GameDataEditor;
using MagicAcademy.Assets.Content.Scripts.System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the GameManager that woke most recently. Start, the input controller and
    /// other objects reach the level through it.
    /// </summary>
    public static GameManager Instance;

    #region Public variables

    public float delayAfterDestroy = 0.5f;
    public float delayAfterMatch = 0.5f;
    public float delayAfterSpawn = 0.5f;
    public float delayBetweenFlushSymbols = 0.05f;
    public float delayBetweenSpawnSymbols = 0.05f;
    /// <summary>
    /// Update shows a hint once currentDelay reaches this many seconds. Each hint sets the timer
    /// back to zero, so with the default of 3 a hint appears every 3 seconds while the board stays
    /// idle and unlocked.
    /// </summary>
    public float delayToShowHint = 3f;

    public delegate void GameManagerEvent();

    public int[] availableBoostList;
    /// <summary>
    /// Counts seconds since the board was last busy. SwapSymbols sets it to zero, and so does every
    /// locked frame in Update and every hint shown.
    /// </summary>
    public float currentDelay;
    public FieldManager fieldManager;

    public InputController inputController;
    /// <summary>
    /// EndOfGameEvent sets this once. Update then stops checking the end condition, so the ending
    /// coroutine is started only one time.
    /// </summary>
    public bool isEndOfGame;
    /// <summary>
    /// Stays true while a selective boost waits for its target cell. The input controller then
    /// keeps its selected cell, and TryRune refuses to cast.
    /// </summary>
    public bool isWaitingForCellToSelect;
    /// <summary>
    /// Stays true while the board animates or the level is ending. Drags, rune casts, boost
    /// activation, the end check in Update and the hint timer all stop while it is set.
    /// </summary>
    public bool locked;
    /// <summary>
    /// Loaded from PlayerInfoIO in Start. Each rune payment lowers it and writes it back at once,
    /// so the saved mana stays in step during the level.
    /// </summary>
    public int mana;
    public int scoresCurrent;
    /// <summary>
    /// Moves left. Only a swap that makes a match lowers it, and Update ends the level once it
    /// reaches zero or below.
    /// </summary>
    public int steps;
    public bool IsLevelWin;
    /// <summary>
    /// Holds the three star thresholds copied from the level in Start. Index 0 is the minimum score
    /// needed to win; indices 1 and 2 give the second and third star in EndOfGameEvent.
    /// </summary>
    public int[] scoresRequired = new int[3];

    /// <summary>
    /// Board position that a tutorial expects the player to swap. SwapSymbols compares the swapped
    /// symbol's position with it.
    /// </summary>
    public Vector2 TutorialUsableElementCoords = new Vector2(-1, -1);

    // Combo nums showing params
    private int _ComboMatchesCount = 0;
    /// <summary>
    /// Seconds since the combo count last changed. The ComboMatchesCount setter resets it, and
    /// Update resets it together with the count after _TimeToResetComboCounter seconds.
    /// </summary>
    private float _MatchComboTime = 0;

    public event GameManagerEvent StartMagicTimeEvent;

    public event GameManagerEvent WinGameEvent;
    public event GameManagerEvent LossGameEvent;

    #endregion

    #region Private variables
    private AnalitycsWebRequestSender sender;
    /// <summary>
    /// The mana, crystals and steps ending in OnStart are captured in Start. EndOfGameEvent
    /// subtracts the current values from them to report what the level used.
    /// </summary>
    private int manaOnStart;
    /// <summary>
    /// Rune being built from matched symbols. A currentRune of -1 means no rune is available, and
    /// TryRune then refuses to cast.
    /// </summary>
    private Rune availableRune;
    private int crystalsOnStart;
    private LevelInfo currentLevelInfo;
    private int spentCrystalsOnLevel;
    private int spentManaOnLevel;
    private int spentSecondOnLevel;
    private int stepsOnStart;
    /// <summary>
    /// Update adds frame time here, and EndOfGameEvent truncates it to whole seconds for analytics.
    /// </summary>
    private float timerForAnalytics;
    private int usedSteps;
    #endregion

    #region MonoBehaviour methods
    /// <summary>
    /// Start runs after every Awake, so Instance is already set. It subscribes the UI controller's
    /// handlers to the three events, loads the level info through the field manager, copies the
    /// step count and thresholds, counts the attempt and reports the level start.
    /// </summary>
    private void Start()
    {
        Instance.StartMagicTimeEvent += (ApplicationContainer.Instance.UIController.OnMagicTimeStart);
        Instance.WinGameEvent += (ApplicationContainer.Instance.UIController.OnWinGameStart);
        Instance.LossGameEvent += ApplicationContainer.Instance.UIController.OnLossGameEvent;
        IsLevelWin = false;
        currentLevelInfo = getAdditionalLevelInfo();
        steps = currentLevelInfo.stepsPerLevel;
        mana = PlayerInfoIO.mana;
        // Cleared here so that the next level does not start on its own. Only a first-time win
        // sets it again.
        GameInfoKeeper.RunNext = false;
        scoresRequired[0] = currentLevelInfo.scoresRequired[0];
        scoresRequired[1] = currentLevelInfo.scoresRequired[1];
        scoresRequired[2] = currentLevelInfo.scoresRequired[2];
        if( SoundManager.Instance != null ){
            SoundManager.Instance.PlayLevelStartSoundEvent();
            SoundManager.Instance.PlayGameFieldSoundTrack();
        }
        // The attempt is counted both in GameInfoKeeper and in the saved per-level counter. On a
        // win the saved count is reported and then reset to zero.
        GameInfoKeeper.AttemptPerLevel++;
        
        crystalsOnStart = PlayerInfoIO.coins;
        manaOnStart = mana;
        stepsOnStart = steps;
        spentSecondOnLevel = 0;
        
        PlayerInfoIO.IncrementAttemptsPerLevel(GameInfoKeeper.LevelId);
        
        // The analytics sender is looked up once on the UIManager object. The reference kept here
        // is used for every later report.
        sender = UIManager.Instance.GetComponent<AnalitycsWebRequestSender>();
        sender.SendStartLevel(GameInfoKeeper.LevelId);
        GameFieldUI.Instanse.StopWinAnimation();
    }

    private void Awake()
    {
        // Awake runs before any Start, so setting Instance here lets other objects use it in their
        // own Start.
        Instance = this;
        inputController = GetComponent<InputController>();
        availableRune = new Rune();
    }



    /// <summary>
    /// InputController starts this coroutine once per drag or tap swap. If the swap is allowed but
    /// makes no match, the coroutine waits, plays the fail sound, swaps the symbols back and
    /// unlocks the board. If it makes a match, one step is spent and locked is left set. If the
    /// swap is not allowed, the coroutine unlocks the board after a short pause. The unused
    /// symbolID parameter plays no part in the result.
    /// </summary>
    public IEnumerator SwapSymbols(Vector2 symbolMatrixPosition, Vector2 swapDirection, int symbolID)
    {
        // Starting a swap resets the hint timer, so no hint appears in the middle of a move.
        currentDelay = 0;
        locked = true;

        bool AllowSwap = fieldManager.Swap(symbolMatrixPosition, swapDirection);
        bool isMatchesAvailable = false;
        TutorialManager.Instance.HideMask();

        if (AllowSwap)
        {
            List<MatchInfo> matchList = new List<MatchInfo>();
            isMatchesAvailable = fieldManager.TryMatch(out matchList);
            locked = true;

            if (!isMatchesAvailable)
            {
                yield return new WaitForSeconds(0.15f);
                SoundManager.Instance.PlayMatchFailSoundEvent();
                // The same position and direction name the same two cells, so this exchanges them
                // back to where they were.
                fieldManager.Swap(symbolMatrixPosition, swapDirection);
                locked = false;
            }
            else
            {
                steps--;
                yield return new WaitForSeconds(1);
                // The rune is seeded with the id of the first symbol in the first match found.
                availableRune.InitRune(matchList[0].matchList[0].id);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.15f);
            locked = false;
        }

        // In a tutorial, waits for the board to unlock and fires the tutorial step only when the
        // swapped symbol is the one the tutorial points at and its swap made a match. A coordinate
        // x of -1 means no tutorial element is set.
        if (TutorialManager.Instance != null && TutorialManager.Instance.replaceEvent != null)
        {
            // Waits until the board is idle again, so the tutorial step fires after the match and
            // any follow-on effects have finished.
            while (locked == true)
            {
                yield return null;
            }

            if (TutorialUsableElementCoords.x != -1)
            {
                if (isMatchesAvailable && symbolMatrixPosition == TutorialUsableElementCoords)
                {
                    TutorialManager.Instance.ShowMask();
                    TutorialManager.Instance.replaceEvent();
                }
                
            }
            else
            {
                yield break;
            }

        }
        else
        {
            yield break;
        }
    }
    #endregion

    /// <summary>
    /// An event with no subscribers is null, so each Rise method checks for null before raising.
    /// This matters if Start has not yet subscribed the UI.
    /// </summary>
    public void RiseMagicTimeEvent()
    {
        if (StartMagicTimeEvent != null)
            StartMagicTimeEvent();
    }

    public void RiseWinGameEvent()
    {
        if (WinGameEvent != null)
            WinGameEvent();
    }

    public void RiseLossGameEvent()
    {
        if (LossGameEvent != null)
            LossGameEvent();
    }

    /// <summary>
    /// With activate false, this only reports whether the current rune could be cast now; with
    /// true, it also casts it. The checks are: the tutorial UI is not locked, a rune exists, no
    /// cell pick is pending, the board is unlocked, there is enough mana, and the boost level is at
    /// most one above the player's level. For example, a player at level 4 may use boosts up to
    /// level 5.
    /// </summary>
    public bool TryRune(bool activate)
    {
        if (TutorialManager.Instance.isUILocked)
            return false;
        if (this.availableRune.currentRune == -1)
        {
            return false;
        }
        if (isWaitingForCellToSelect)
        {
            return false;
        }
        if (locked)
        {
            return false;
        }
        var boostInfo = BoostManager.Instance.getBoost(this.availableRune.currentRune);
        if (mana < boostInfo.manaCost)
        {
            return false;
        }
        if (boostInfo.level > (PlayerInfoIO.level + 1))
        {
            return false;
        }
        if (activate)
        {
            this.ActivateBoost(this.availableRune.currentRune, true);
            // Selective boosts are paid in WaitForCell only after a cell is picked, so cancelling
            // the pick costs no mana. Other boost types are paid here at once.
            if (boostInfo.boostType != BoostInfo.BoostType.Selective)
            {
                mana -= boostInfo.manaCost;
                PlayerInfoIO.mana = mana;
                this.availableRune.Clear();
            }
        }
        // This sits outside the activate branch, so the tutorial hook fires whenever the checks
        // pass, even on a check-only call.
        if (TutorialManager.Instance != null && TutorialManager.Instance.activateRuneEvent != null)
        {
            TutorialManager.Instance.ShowMask();
            TutorialManager.Instance.gameObject.SetActive(true);
            TutorialManager.Instance.activateRuneEvent();
        }

        return true;
    }

    public int getCurrentRuneID()
    {
        return availableRune.currentRune;
    }

    public void CombineRune(int symbolId)
    {
        this.availableRune.InitRune(symbolId);
    }

    /// <summary>
    /// Sends a boost to its handling path by type. Selective boosts hand over to the WaitForCell
    /// coroutine. Random and RandomChange boosts act on the board at once and count toward a
    /// useBoost task.
    /// </summary>
    public void ActivateBoost(int boostID, bool isRune)
    {
        if (TutorialManager.Instance.isUILocked)
            return;
        if (locked)
        {
            return;
        }
        BoostInfo boostInfo = BoostManager.Instance.getBoost(boostID);
        switch (boostInfo.boostType)
        {
            case BoostInfo.BoostType.Selective:
                StartCoroutine(WaitForCell(boostInfo, isRune));
                break;
            case BoostInfo.BoostType.Random:
                fieldManager.ActivateRandomBoost(boostInfo);
                ConfirmUseBoostTask(boostID);
                break;
            case BoostInfo.BoostType.RandomChange:
                fieldManager.ActivateRandomChangeBoost(boostInfo);
                ConfirmUseBoostTask(boostID);
                break;
        }
    }

    /// <summary>
    /// Locks the shop and library buttons and fades in the selection mask. It then polls the input
    /// controller until a cell is picked or the UI controller reports a cancel. Boost 6 needs a
    /// second cell and swaps the two; every other boost is applied to the picked symbol. Both paths
    /// then fade out the mask, restore the buttons and the field child's depth, count the boost
    /// task and report the use.
    /// </summary>
    private IEnumerator WaitForCell(BoostInfo boost, bool isRune)
    {
        isWaitingForCellToSelect = true;
        GameFieldUI.Instanse.manaButtonBuy.setLockState(true);
        GameFieldUI.Instanse.buttonLibrary.GetComponent<SpriteButton>().setLockState(true);
        var mask = inputController.transform.GetChild(0).GetComponent<SpriteRenderer>();
        mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, 0);
        fieldManager.SetSelectionGridState(true);
        Vector3 startPosition = fieldManager.transform.GetChild(0).transform.position;
        // Moves the field's first child to a local z of 7 while a target is being picked. Both
        // finishing paths put it back at startPosition.
        fieldManager.transform.GetChild(0).transform.localPosition = new Vector3(startPosition.x, startPosition.y, 7);
        // Alpha rises by 0.05 per frame until it reaches 0.35, which takes about seven frames from
        // zero.
        while (mask.color.a < 0.35f)
        {
            mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, mask.color.a + 0.05f);
            yield return null;
        }
        while (inputController.GetSelectedCell() == null)
        {
            if (ApplicationContainer.Instance.UIController.SpellUsingCanceled)
            {
                isWaitingForCellToSelect = false;
                TutorialManager.Instance.HideMask();
                fieldManager.SetSelectionGridState(false);
                mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, 0);
                ApplicationContainer.Instance.UIController.SpellUsingCanceled = false;
                yield break;
            }
            yield return null;
        }
        // A rune is paid only here, after a valid pick. A cancel that arrives before this point
        // leaves mana untouched.
        if (isRune)
        {
            mana -= boost.manaCost;
            PlayerInfoIO.mana = mana;
            availableRune.Clear();
        }
        // For boost 6 the first pick is kept and isWaitingForCellToSelect is cleared, so the next
        // pick must be a different cell. The swap direction is the difference between the two
        // matrix positions. For example, picks at (2,3) and then (3,3) give a direction of (1,0).
        if (boost.boostId == 6)
        {
            var currentCell = this.inputController.GetSelectedCell();
            this.isWaitingForCellToSelect = false;
            while (this.inputController.GetSelectedCell() == null || this.inputController.GetSelectedCell() == currentCell)
            {
                yield return null;
            }
            Symbol selected = currentCell.GetComponent<Symbol>();
            Symbol reqired = this.inputController.GetSelectedCell().GetComponent<Symbol>();
            var swapDirection = new Vector2(reqired.matrixPositionX - selected.matrixPositionX, reqired.matrixPositionY - selected.matrixPositionY);
            var symbolMatrixPosition = new Vector2(selected.matrixPositionX, selected.matrixPositionY);
            // Waits for the press to end before the swap is played, because the input controller
            // clears its selection on release once the wait flag is off.
            while (this.inputController.GetSelectedCell() != null)
            {
                yield return null;
            }
            StartCoroutine(selected.PlayReplacement());
            StartCoroutine(reqired.PlayReplacement());
            yield return new WaitForSeconds(0.25f);
            fieldManager.SwapByBoost(symbolMatrixPosition, swapDirection, true);
            // After the boost swap, both symbols snap to their new resting positions instead of
            // animating there.
            selected.transform.position = selected.targetPosition;
            reqired.transform.position = reqired.targetPosition;
            this.isWaitingForCellToSelect = false;
            fieldManager.SetSelectionGridState(false);
            while (mask.color.a > 0)
            {
                mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, mask.color.a - 0.05f);
                yield return null;
            }
            GameFieldUI.Instanse.manaButtonBuy.setLockState(false);
            GameFieldUI.Instanse.buttonLibrary.GetComponent<SpriteButton>().setLockState(false);
            fieldManager.transform.GetChild(0).localPosition = startPosition;
            yield return new WaitForSeconds(0.5f);
            // Resolves any matches the forced swap created, after the mask has faded out and the
            // half-second pause has passed.
            this.fieldManager.TryMatch();
            ConfirmUseBoostTask(boost.boostId);
            if (!isRune)
            {
                // A spell, unlike a rune, takes one from inventory slot 5, but only when neither
                // symbol has id -3 and the slot count is not negative.
                if (reqired.id != -3)
                {
                    if (selected.id != -3)
                    {
                        if (PlayerInfoIO.boostCountList[5] >= 0)
                        {
                            PlayerInfoIO.DecrementBoost(5);
                            GameFieldUI.Instanse.RefreshScrollsVizualization();
                        }
                    }
                }
            }
            GameFieldUI.Instanse.RedrawUI();
            ApplicationContainer.Instance.UIController.SpellPressed = false;
            ApplicationContainer.Instance.UIController.IsBoostSelected = false;
            if (isRune)
                sender.SendUsedRune(boost.boostId);
            else
                sender.SendUsedSpell(boost.boostId);
            yield break;
        }
        // This is the general selective path. The boost is applied to the symbol under the picked
        // cell, and the board stays locked while it resolves.
        isWaitingForCellToSelect = false;
        TutorialManager.Instance.HideMask();
        fieldManager.ActivateSelectiveBoost(boost, inputController.GetSelectedCell().GetComponent<Symbol>());

        locked = true;
        fieldManager.SetSelectionGridState(false);

        // Alpha falls by 0.05 per frame until it reaches zero or below.
        while (mask.color.a > 0)
        {
            mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, mask.color.a - 0.05f);
            yield return null;
        }
        GameFieldUI.Instanse.manaButtonBuy.setLockState(false);
        GameFieldUI.Instanse.buttonLibrary.GetComponent<SpriteButton>().setLockState(false);
        fieldManager.transform.GetChild(0).localPosition = startPosition;
        ConfirmUseBoostTask(boost.boostId);
        ApplicationContainer.Instance.UIController.SpellPressed = false;
        ApplicationContainer.Instance.UIController.IsBoostSelected = false;
        // The inventory is zero-based while boost ids start at 1, so boost 3 takes from slot 2.
        // Boost 6 is already counted in its own branch above; a rune is paid with mana.
        if(boost.boostId != 6 && !isRune)
            PlayerInfoIO.DecrementBoost(boost.boostId - 1);
        if (isRune)
            sender.SendUsedRune(boost.boostId);
        else
            sender.SendUsedSpell(boost.boostId);
        if (TutorialManager.Instance != null && TutorialManager.Instance.selectEvent != null)
        {
            TutorialManager.Instance.ShowMask();
            TutorialManager.Instance.selectEvent();
        }
    }

    /// <summary>
    /// Эта ф-я вызывается в ф-и Update, и необходима для считывания всего одной ф-ей всех требований для прохождения уровня
    /// </summary>
    private void Update()
    {
        timerForAnalytics += Time.deltaTime;
        // The combo window runs continuously. Every change to ComboMatchesCount restarts it, so
        // matches that keep coming less than a second apart build one combo.
        _MatchComboTime += Time.deltaTime;

        //Show squering words if reached certain consecutive matches
        if (_MatchComboTime >= _TimeToResetComboCounter)
        {
            // Praise is shown only for more than 3 consecutive matches. For example, four matches
            // each under a second apart show a word once the following second passes with no
            // further match.
            if (_ComboMatchesCount > 3)
            {
                ApplicationContainer.Instance.UIController.ShowLaudatoryWord(_ComboMatchesCount);
            }

            _ComboMatchesCount = 0;
            _MatchComboTime = 0;
        }

        currentDelay += Time.deltaTime;

        // While the board is locked, the hint timer is held at zero and the end-of-level check is
        // skipped. A hint therefore needs delayToShowHint seconds of an idle, unlocked board.
        if (this.locked)
        {
            currentDelay = 0;
            return;
        }
        if (!isEndOfGame)
        {
            bool isAllTasksComplete = true;
            // The tasks count as complete when every task value is zero or less. An empty task
            // list also counts as complete.
            for (int i = 0; i < currentLevelInfo.tasksPrelevel.Count; i++)
            {
                if (currentLevelInfo.tasksPrelevel[i].value > 0)
                {
                    isAllTasksComplete = false;
                    break;
                }
            }
            // An early win needs all tasks done, at least the first threshold score, and at least
            // one task. A level with no tasks ends only when the steps run out. EndOfGameEvent
            // then decides the outcome again.
            if ((isAllTasksComplete && scoresCurrent >= this.scoresRequired[0] && getAdditionalLevelInfo().tasksPrelevel.Count > 0) || steps <= 0)
            {
                if (isAllTasksComplete && scoresCurrent >= this.scoresRequired[0] && getAdditionalLevelInfo().tasksPrelevel.Count > 0)
                {
                    GameFieldUI.Instanse.PlayWinAnimation();
                }
                StartCoroutine(EndOfGameEvent());
            }
        }
        if (currentDelay >= this.delayToShowHint)
        {
            fieldManager.ShowHint();
            currentDelay = 0;
        }
    }
    #region buttons UI functions
    /// <summary>
    /// Zeroes every open task, sets the score to the three-star threshold and the steps to zero.
    /// The next unlocked Update then ends the level as a three-star win with no magic time, since
    /// no steps are left.
    /// </summary>
    public void WinLevelCheat()
    {
        for (int i = 0; i < currentLevelInfo.tasksPrelevel.Count; i++)
        {
            if (currentLevelInfo.tasksPrelevel[i].value > 0)
            {
                currentLevelInfo.tasksPrelevel[i].value = 0;
            }
        }
        scoresCurrent = this.scoresRequired[2];
        steps = 0;
        SoundManager.Instance.PlayExplosion();
    }
    #endregion buttons UI functions

    public int getRating()
    {
        int result = 0;
        return result;
    }

    public void AddScores(int scores)
    {
        scoresCurrent += scores;
    }

    private IEnumerator EndOfGameEvent()
    {
        // The analytics differences are taken before any waiting. For example, 30 starting steps
        // with 4 left give 26 used steps. stepsLeft keeps the count for the level-passed report.
        spentCrystalsOnLevel = crystalsOnStart - PlayerInfoIO.coins;
        spentManaOnLevel = manaOnStart - mana;
        usedSteps = stepsOnStart - steps;
        spentSecondOnLevel = (int)timerForAnalytics;
        var stepsLeft = steps;
        isEndOfGame = true;
        GameInfoKeeper.RunNext = false;
        while (locked)
        {
            yield return null;
        }

        while (locked)
        {
            yield return null;
        }

        // Locks the board for the whole closing sequence, so neither input nor Update can change
        // the result.
        locked = true;
        yield return new WaitForSeconds(0.5f);
        bool isAllTasksComplete = true;
        for (int i = 0; i < currentLevelInfo.tasksPrelevel.Count; i++)
        {
            if (currentLevelInfo.tasksPrelevel[i].value > 0)
            {
                isAllTasksComplete = false;
                break;
            }
        }
        // This is the win rule applied again after the board settles. Unlike the check in Update,
        // it does not require the level to have any tasks.
        if (scoresCurrent >= this.scoresRequired[0] && isAllTasksComplete)
        {
            locked = true;
            IsLevelWin = true;
            // Magic time is raised only when steps remain. EndOfGameDestroyEvent receives those
            // remaining steps, and the coroutine waits until it finishes and the board unlocks.
            if (steps > 0)
            {
                RiseMagicTimeEvent();
            }
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(fieldManager.EndOfGameDestroyEvent(steps));
            while (locked)
            {
                yield return null;
            }
            int attemptsTotal = PlayerInfoIO.GetAttemptsPerLevel(GameInfoKeeper.LevelId);
            sender.SendLevelPassed(GameInfoKeeper.LevelId, stepsLeft);
            
            var LogEventOptions = new Dictionary<string, object>()
            {
                    { "mapName", GameInfoKeeper.LocationName },
                    { "levelIndex", GameInfoKeeper.MapName },
                    { "attemptPerLevel", attemptsTotal },
                    { "spentCrystalsOnLevel", spentCrystalsOnLevel },
                    { "spentManaOnLevel", spentManaOnLevel },
                    { "usedSteps", usedSteps },
                    { "spentSecondOnLevel", spentSecondOnLevel },
                };

            // Zero-pads the map name to three characters, so "7" becomes "007" and "42" becomes
            // "042". Longer names are kept as they are. The result is joined to the location name
            // to form the event name.
            string levelIndexString = GameInfoKeeper.MapName;

            if (GameInfoKeeper.MapName.Length == 1)
                levelIndexString = "00" + levelIndexString;

            if (GameInfoKeeper.MapName.Length == 2)
                levelIndexString = "0" + levelIndexString;

            string FBLogEventName = GameInfoKeeper.LocationName + "_" + levelIndexString;

            // Logs a Facebook SDK app event. The crystals spent are the value to sum, and the
            // other details travel as parameters.
            FB.LogAppEvent(FBLogEventName, spentCrystalsOnLevel, LogEventOptions);

            this.RiseWinGameEvent();
            PlayerInfoIO.lives++;
            SoundManager.Instance.PlayWinSoundEvent();
            // Stored progress only moves forward; replaying an earlier level leaves the player's
            // level unchanged.
            if (GameInfoKeeper.LevelId > PlayerInfoIO.level)
            {
                PlayerInfoIO.level = GameInfoKeeper.LevelId;
            }
            // Only the first clear of a level reports a score and, unless it is the last level of
            // the location, sets the next level to start.
            if (!PlayerInfoIO.IsLevelPassed(GameInfoKeeper.LevelId))
            {
                PlayGamesServiceManager.ReportScore(GameInfoKeeper.LevelId);
                if (!GameInfoKeeper.IsLastLevelOnLocation)
                    GameInfoKeeper.RunNext = true;
            }
            // Rating counts stars. With thresholds {1000, 2000, 3000}, a score of 2500 gives 2
            // stars, and any win below 2000 gives 1.
            var rating = 1;
            if (this.scoresCurrent >= this.scoresRequired[2])
                rating = 3;
            else if (this.scoresCurrent >= this.scoresRequired[1])
                rating = 2;
            PlayerInfoIO.SetPassedLevel(GameInfoKeeper.LevelId, rating);
            PlayerInfoIO.SetAttemptsPerLevel(GameInfoKeeper.LevelId, 0);
            // Facebook scores are sent only when the user is logged in and has publish permission.
            // Otherwise, a publish login is requested instead.
            if (FbHolder.Instance.isLogined)
            {
                if (!FbHolder.Instance.IsHavePublishActions())
                {
                    FbHolder.FBLoginPublish();
                }
                else
                {
                    FbHolder.Instance.SetScores(PlayerInfoIO.scores);
                }
            }
            PlayerInfoIO.mana = this.mana;
        }
        else
        {
            // Reaching this branch means the level was lost, so the out-of-moves popup is shown
            // and no loss event is raised here.
            ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.EndMoves);
        }
    }

    public int[] getRuneCombination()
    {
        return availableRune.symbols;
    }

    public LevelInfo getAdditionalLevelInfo()
    {
        return fieldManager.getAdditionalLevelInfo();
    }

    /// <summary>
    /// Length, in seconds, of the combo window that Update checks.
    /// </summary>
    private float _TimeToResetComboCounter = 1f;

    /// <summary>
    /// Setting the count also restarts the combo window, so each new match extends the current
    /// combo.
    /// </summary>
    public int ComboMatchesCount
    {
        get
        {
            return _ComboMatchesCount;
        }
        set
        {
            _ComboMatchesCount = value;
            _MatchComboTime = 0;
        }
    }

    /// <summary>
    /// The board's symbol size. InputController scales its drag and tap distance thresholds by this
    /// value.
    /// </summary>
    public float symbolVectorSize
    {
        get
        {
            return fieldManager.getSymbolVectorSize();
        }
    }

    /// <summary>
    /// Maps indices 0 to 5 to colour keys and returns the opposite of the level's entry, so true
    /// means that colour's entry is false. Any other index returns false.
    /// </summary>
    public bool isForbiddelSymbolIndex(int index)
    {
        var forbiddenSymbols = fieldManager.getAdditionalLevelInfo().forbiddenSymbols;
        switch (index)
        {
            case 0: return !forbiddenSymbols["green"];
            case 1: return !forbiddenSymbols["yellow"];
            case 2: return !forbiddenSymbols["white"];
            case 3: return !forbiddenSymbols["blue"];
            case 4: return !forbiddenSymbols["violet"];
            case 5: return !forbiddenSymbols["red"];
            default: return false;
        }
    }

    /// <summary>
    /// Chooses the task that this destroyed symbol counts toward. A symbol with lockLevel 1 always
    /// counts toward locked_front. Otherwise, a level-2 colour symbol counts toward its level2 task
    /// and any other colour symbol toward its plain colour task. Brilliant counts toward level3 and
    /// Unique toward unique. Other ids match no task.
    /// </summary>
    public void HandleTaskExecution(Symbol symbol)
    {
        TaskInfo matchingTask = null;
        switch (symbol.id)
        {
            case Symbol.GreenID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {


                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_green);
                    }
                    else
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.green);
                    }
                }
                break;
            case Symbol.YellowID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_yellow);
                    }
                    else
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.yellow);
                    }
                }
                break;
            case Symbol.WhiteID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_white);
                    }
                    else
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.white);
                    }
                }
                break;
            case Symbol.BlueID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_blue);
                    }
                    else
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.blue);
                    }
                }
                break;
            case Symbol.VioletID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_violet);
                    }
                    else
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.violet);
                }
                break;
            case Symbol.RedID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    if (symbol.level == 2)
                    {
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level2_red);
                    }
                    else
                        matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.red);
                }
                break;
            case Symbol.Brilliant:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.level3);
                }
                break;
            case Symbol.UniqueID:
                if (symbol.lockLevel == 1)
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_front);
                }
                else
                {
                    matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.unique);
                }
                break;
        }
        // Lowers the task only while it is above zero, so finished tasks never go negative. The
        // in-game UI is redrawn after each change.
        if (matchingTask != null && matchingTask.value > 0)
        {
            matchingTask.value--;
            InGameUI.Redraw();
        }
    }

    public void HandleTaskExecution(BackgroundCell background)
    {
        // Each cleared background cell counts toward the locked_back task until that task reaches
        // zero.
        TaskInfo matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.locked_back);
        if (matchingTask != null && matchingTask.value > 0)
        {
            matchingTask.value--;
            InGameUI.Redraw();
            return;
        }
    }

    /// <summary>
    /// Counts a boost use only when the level has a useBoost task and the boost id equals the id
    /// the level asks for.
    /// </summary>
    void ConfirmUseBoostTask(int boostId)
    {
        TaskInfo matchingTask = currentLevelInfo.getTask(TaskInfo.TaskType.useBoost);
        if (matchingTask != null)
        {
            if (boostId == currentLevelInfo.useBoostWithId)
            {
                matchingTask.value--;
                InGameUI.Redraw();
            }
        }
    }
}
