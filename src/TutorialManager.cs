/*
 * Builds and runs scripted tutorials for numbered levels on a grid of gems. Init fills
 * scenariosList with one Scenario per level number. Each Scenario is a chain of TutorialStage
 * objects. A stage lists active grid cells, one usable cell, an allowed move direction and a
 * successEvent delegate that mostly advances its Scenario with RunNextStage. Start waits for the
 * field and the preloader, calls Init, then calls RunScenario for GameInfoKeeper.LevelId when
 * GameInfoKeeper.RunTutorial is set; StopScenario tears the tutorial down. Public fields hold the
 * state shared with the Scenario and field code: the replace, select and rune callbacks, the cell
 * data and the UI lock flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GameObject needs a SpriteMask and a direct child named "black" that carries TutorialUI. Both
/// are fetched at run time with GetComponent and FindChild, so the prefab must keep them.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Init fills this with one Scenario per level number. RunScenario matches on SceneNumber, not
    /// on list position. If Init ran twice, every scenario would be added again, and RunScenario's
    /// break would run the first copy found.
    /// </summary>
    public List<Scenario> scenariosList = new List<Scenario>();

    /// <summary>
    /// Set in Awake. If more than one TutorialManager is alive, the one whose Awake ran last is
    /// kept.
    /// </summary>
    public static TutorialManager Instance;
    /// <summary>
    /// Start sets this true for its 1.8 second wait, while all gems are locked and the pause button
    /// is hidden, and false again afterwards.
    /// </summary>
    public bool NeedWaitTutorial;
    public bool IsLevelTutorialEnded = true;
    /// <summary>
    /// Set to null by the Select stages' success handlers and by StopScenario.
    /// </summary>
    public Action activateRuneEvent;
    /// <summary>
    /// Cached in Awake from lockMask. Levels 5, 8 and 18 give its SpriteWidgetController a tap
    /// handler that advances their scenario.
    /// </summary>
    public GameObject buttonTapToContinue;
    /// <summary>
    /// RunScenario sets this only after a matching scenario has started, and StopScenario clears
    /// it. It stays unchanged when RunScenario finds no scenario for the level.
    /// </summary>
    public bool isRunningTutorialScenario;
    /// <summary>
    /// Stage handlers clear this right after an ActivateRune stage is started and set it again once
    /// that stage succeeds. StopScenario clears it.
    /// </summary>
    public bool isUILocked;
    /// <summary>
    /// Holds the SceneNumber of the last scenario started, not its position in scenariosList. It
    /// defaults to 0, the number StopScenario checks for the zero-scene tutorial.
    /// </summary>
    private int currentScenatioIndex;

    /// <summary>
    /// Nothing in this class adds to this list; ClearTutorialElementsData empties it.
    /// </summary>
    public List<Vector2> TutorialActiveElements = new List<Vector2>();
    /// <summary>
    /// Starts as (0,0), not the (-1,-1) marker. Until ClearTutorialElementsData or other code sets
    /// the marker, the parameterless UnlockElementAsUsable would act on cell (0,0).
    /// </summary>
    public Vector2 TutorialUsableElement = new Vector2();
    /// <summary>
    /// The parameterless UnlockElementAsUsable passes this direction along with
    /// TutorialUsableElement. It defaults to (0,0).
    /// </summary>
    public Vector2 TutorialAllowedReplacementDirection = new Vector2(0, 0);
    /// <summary>
    /// The child "black" found in Awake. It stays inactive until RunScenario starts a scenario, and
    /// it is re-initialised with Init after field locks and unlocks.
    /// </summary>
    public TutorialUI lockMask;
    /// <summary>
    /// Many success handlers set this to null before or around RunNextStage, and StopScenario
    /// clears it too.
    /// </summary>
    public Action replaceEvent;
    /// <summary>
    /// In this class only StopScenario clears it.
    /// </summary>
    public Action selectEvent;
    private GameObject skipButton;

    /// <summary>
    /// Cells passed to the field manager's special arrow and bucket calls. InitTestLevel8 sets both
    /// arrays, and its second stage replaces them. Show and Hide each read the current array, so a
    /// reassignment between the two makes Hide act on the new cells. Both arrays are null until
    /// InitTestLevel8 runs.
    /// </summary>
    private Vector2[] _specialArrow;
    private Vector2[] _specialBucket;

    /// <summary>
    /// Unity calls Awake before Start, so lockMask, skipButton and buttonTapToContinue are ready
    /// before Init builds scenarios that use buttonTapToContinue. FindChild looks only at direct
    /// children; if "black" is missing, GetComponent is called on null and throws.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        lockMask = transform.FindChild("black").GetComponent<TutorialUI>();
        // Hidden here and shown again by RunScenario only when a matching scenario starts.
        lockMask.gameObject.SetActive(false);
        skipButton = lockMask.buttonSkip.gameObject;
        buttonTapToContinue = lockMask.buttonTapToContinue.gameObject;
    }

    /// <summary>
    /// Runs as a coroutine. The two early checks each wait a single frame rather than looping until
    /// their condition changes. The while loop further down is what blocks until the preloader
    /// animation has ended.
    /// </summary>
    private IEnumerator Start()
    {
        // When the preloader has already finished, this gives up one frame before going on.
        if (Preloader.PreloaderAnimationEnd)
        {
            yield return null;
        }
        // Gives the field one more frame while _gameField is still null, then continues without
        // checking again.
        if (GameManager.Instance.fieldManager._gameField == null)
        {
            yield return null;
        }
        // The pause button is hidden and every gem is locked for the fixed 1.8 second window
        // below.
        Singleton<ApplicationContainer>.Instance.UIController.SetPauseButtonVisibility(false);
        GameManager.Instance.fieldManager.LockAllGems();
        {
            NeedWaitTutorial = true;
            // This delay ends before the preloader wait below, so gems can be unlocked again
            // before Init and RunScenario have run.
            yield return new WaitForSeconds(1.8f);
            GameManager.Instance.fieldManager.UnlockAllGems();
            Singleton<ApplicationContainer>.Instance.UIController.SetPauseButtonVisibility(true);
            NeedWaitTutorial = false;
        }
        // Init must run before RunScenario, because RunScenario only searches scenariosList and
        // silently does nothing on an empty list. Both wait for the level UI that the preloader
        // opens at its end, with the tutorial panel.
        while (!Preloader.PreloaderAnimationEnd)
            yield return null;
        Init();
        // Without RunTutorial, scenarios are still built but none starts, and lockMask stays
        // hidden as Awake left it.
        if(GameInfoKeeper.RunTutorial)
            RunScenario(GameInfoKeeper.LevelId);
    }

    /// <summary>
    /// Adds ten scenarios, for level numbers 0, 1, 2, 3, 4, 5, 8, 11, 14 and 18, in that order.
    /// Building them changes the shared tutorial panel whatever level will run: several builders
    /// hide the skip button and arrow, and InitTestLevel8 sets the panel's description.
    /// InitTestLevel5 also binds the tap-to-continue handler here, not when level 5 starts.
    /// </summary>
    public void Init()
    {
        InitZeroSceneTutorial();
        
        InitTestLevel1();
        InitTestLevel2();
        InitTestLevel3();
        InitTestLevel4();
        InitTestLevel5();
        InitTestLevel8();
        InitTestLevel11();
        InitTestLevel14();
        InitTestLevel18();
    }

    /// <summary>
    /// Four Replace stages, each naming a few active cells, one usable cell and one allowed
    /// direction. A closing stage of type none follows, with only a description and no
    /// successEvent. The fourth handler adds ScoreMask to the SpriteMask, unlocks the UI and shows
    /// the skip button and arrow.
    /// </summary>
    private void InitZeroSceneTutorial() {
        var scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 0;

        TutorialStage stage;

        stage = new TutorialStage();
        // Entries 0 to 4 of TutorialZeroDescriptionList are read while Init runs, so a shorter
        // list makes the indexing throw during Init.
        stage.description = LanguageManager.clientLanguage.TutorialZeroDescriptionList[0];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        stage.activeElements = new List<Vector2>();
        // Cells are (x, y) grid coordinates. Here the active set is the column x=2 from y=1 to
        // y=3, plus the usable cell (3,2) beside it.
        stage.activeElements.Add(new Vector2(2, 1));
        stage.activeElements.Add(new Vector2(2, 2));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(3, 2));
        stage.usableElement = new Vector2(3, 2);
        // The delegate captures this method's scenario, not stage. Reassigning the stage variable
        // for later stages does not change which scenario it advances.
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialZeroDescriptionList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(0, 5));
        stage.activeElements.Add(new Vector2(1, 5));
        stage.activeElements.Add(new Vector2(2, 5));
        stage.activeElements.Add(new Vector2(3, 5));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.usableElement = new Vector2(2, 4);
        stage.successEvent = delegate
        {
            replaceEvent = null;
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialZeroDescriptionList[2];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(2, 6));
        stage.activeElements.Add(new Vector2(3, 6));
        stage.activeElements.Add(new Vector2(4, 6));
        stage.activeElements.Add(new Vector2(2, 5));
        stage.usableElement = new Vector2(2, 5);
        stage.successEvent = delegate
        {
            replaceEvent = null;
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialZeroDescriptionList[3];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(5, 4));
        stage.activeElements.Add(new Vector2(5, 5));
        stage.usableElement = new Vector2(5, 4);
        stage.successEvent = delegate
        {
            // ScoreMask is added to the SpriteMask's list and the mask is refreshed before
            // ScoreMask itself is activated.
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ScoreMask);
            GetComponent<SpriteMask>().update();
            UIManager.Instance.ScoreMask.gameObject.SetActive(true);
            replaceEvent = null;
            scenario.RunNextStage();
            // isUILocked is cleared after RunNextStage returns, so the final stage starts while
            // the UI is still locked.
            isUILocked = false;
            // Init hides the skip button and arrow, so in the zero scene they reappear here, just
            // before the final stage.
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialZeroDescriptionList[4];
        // A none stage with no successEvent ends this chain. No handler here calls RunNextStage
        // after it.
        stage.stageType = TutorialStage.StageType.none;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Two Replace stages and a closing none stage. The stage 2 handler activates TargetsMask, adds
    /// it to the SpriteMask and shows the skip button and arrow again.
    /// </summary>
    private void InitTestLevel1()
    {
        var scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 1;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialOneDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        // These two calls run while Init builds level 1, not when its scenario starts. They act on
        // the panel that every level shares.
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(false);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(2, 2));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.activeElements.Add(new Vector2(3, 3));
        stage.usableElement = new Vector2(3, 3);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(false);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialOneDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.right;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(4, 4));
        stage.activeElements.Add(new Vector2(4, 5));
        stage.activeElements.Add(new Vector2(4, 6));
        stage.activeElements.Add(new Vector2(3, 5));
        stage.usableElement = new Vector2(3, 5);
        stage.successEvent = delegate
        {
            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();
            replaceEvent = null;
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialOneDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.none;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Same shape as level 1. The first stage has five active cells, the column x=2 from y=2 to y=5
    /// plus the usable cell (3,3). After stage 1 the skip button is hidden again, but the arrow is
    /// left as it was.
    /// </summary>
    private void InitTestLevel2()
    {
        var scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 2;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialTwoDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(false);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(2, 2));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.activeElements.Add(new Vector2(2, 5));
        stage.activeElements.Add(new Vector2(3, 3));
        stage.usableElement = new Vector2(3, 3);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialTwoDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(1, 4));
        stage.activeElements.Add(new Vector2(1, 5));
        stage.activeElements.Add(new Vector2(1, 6));
        stage.activeElements.Add(new Vector2(2, 5));
        stage.usableElement = new Vector2(2, 5);
        stage.successEvent = delegate
        {
            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();
            replaceEvent = null;
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().TutorialArrow.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialTwoDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.none;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Same shape as level 2. The first stage's six active cells include (0,2) and (1,3) beside the
    /// x=2 column. During build only the skip button is hidden. The stage 2 handler shows skip
    /// again but leaves the arrow alone.
    /// </summary>
    private void InitTestLevel3()
    {
        var scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 3;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialThreeDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(0, 2));
        stage.activeElements.Add(new Vector2(1, 3));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(3, 3));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.activeElements.Add(new Vector2(2, 5));
        stage.usableElement = new Vector2(3, 3);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialThreeDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(2, 5));
        stage.activeElements.Add(new Vector2(3, 5));
        stage.usableElement = new Vector2(3, 5);
        stage.successEvent = delegate
        {
            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();
            replaceEvent = null;
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialThreeDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.none;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Three Replace stages, with directions down, up and right, then a none stage. Stage 2's
    /// active cells, (3,3) and (3,4), include stage 1's usable cell (3,3). RunScenario also turns
    /// off the level panel's ReloadTargetCheker for level 4 before running it.
    /// </summary>
    private void InitTestLevel4()
    {
        var scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 4;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(1, 4));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.activeElements.Add(new Vector2(3, 4));
        stage.activeElements.Add(new Vector2(4, 4));
        stage.activeElements.Add(new Vector2(5, 4));
        stage.activeElements.Add(new Vector2(3, 3));
        stage.usableElement = new Vector2(3, 3);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
            Debug.Log("STAGE 1 START");
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.up;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(3, 3));
        stage.activeElements.Add(new Vector2(3, 4));
        stage.usableElement = new Vector2(3, 4);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Debug.Log("STAGE 2 START");
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.right;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(4, 5));
        stage.activeElements.Add(new Vector2(5, 5));
        stage.usableElement = new Vector2(4, 5);
        stage.successEvent = delegate
        {
            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();
            replaceEvent = null;
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Debug.Log("STAGE 3 START");
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourDescriptionsList[3];
        stage.stageType = TutorialStage.StageType.none;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Mixes stage types: a none stage ended by tap-to-continue, two Replace stages, an
    /// ActivateRune stage, a Select stage on (3,3) and a closing none stage. The OnRunScenarioEvent
    /// delegate sets the panel's ScenarioID to 5 and Option to 0, shows the continue button and
    /// exposes ButtonMask with its arrow.
    /// </summary>
    private void InitTestLevel5()
    {
        Scenario scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 5;
        scenario.OnRunScenarioEvent = () =>
        {
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ScenarioID = 5;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().Option = 0;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(true);

            UIManager.Instance.ButtonMask.gameObject.SetActive(true);
            // The "arrow" object is looked up as a direct child of ButtonMask's parent. If it is
            // missing, FindChild gives null and the SetActive call throws.
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ButtonMask);
            GetComponent<SpriteMask>().update();
        };

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.none;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.usableElement = new Vector2(-1, -1);
        // Binds the tap handler while Init runs, not when level 5 starts. It stays bound until
        // another SetEvent call, such as the ones in the level 8 and level 18 run delegates. Its
        // body repeats the stage 1 successEvent.
        buttonTapToContinue.GetComponent<SpriteWidgetController>().SetEvent(delegate
        {
            replaceEvent = null;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(false);
            scenario.RunNextStage();
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
        });
        stage.successEvent = delegate
        {
            replaceEvent = null;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(false);
            scenario.RunNextStage();
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
        };
        scenario.scenationStages.Add(stage);


        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(1, 3));
        stage.activeElements.Add(new Vector2(1, 4));
        stage.activeElements.Add(new Vector2(1, 5));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.usableElement = new Vector2(2, 4);
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(4, 5));
        stage.activeElements.Add(new Vector2(5, 5));
        stage.activeElements.Add(new Vector2(6, 5));
        stage.activeElements.Add(new Vector2(5, 4));
        stage.usableElement = new Vector2(5, 4);
        stage.successEvent = delegate
        {
            UIManager.Instance.ButtonMask.gameObject.SetActive(true);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);

            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ButtonMask);
            GetComponent<SpriteMask>().update();

            // lockMask is re-initialised after ButtonMask has been added and refreshed, and before
            // RunNextStage starts the rune stage.
            lockMask.Init();
            scenario.RunNextStage();
            isUILocked = false;
        };
        scenario.scenationStages.Add(stage);

        //activate rune from panel
        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[3];
        // The usable cell is the (-1,-1) marker and no activeElements list is assigned. The
        // success handler swaps ButtonMask for ScoreMask, hides the arrows and sets isUILocked
        // again.
        stage.stageType = TutorialStage.StageType.ActivateRune;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.usableElement = new Vector2(-1, -1);
        stage.successEvent = delegate
        {
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ScoreMask);
            GetComponent<SpriteMask>().update();
            UIManager.Instance.ScoreMask.gameObject.SetActive(true);
            replaceEvent = null;
            scenario.RunNextStage();
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(false);
            isUILocked = true;
        };
        scenario.scenationStages.Add(stage);

        //select element
        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[4];
        // A Select stage on the single cell (3,3).
        stage.stageType = TutorialStage.StageType.Select;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(3, 3));
        stage.usableElement = new Vector2(3, 3);
        stage.successEvent = delegate
        {
            // Clears both the replace and rune callbacks and keeps the UI locked. It then shows
            // skip and TargetsMask before starting the closing none stage.
            replaceEvent = null;
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            activateRuneEvent = null;
            isUILocked = true;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);

            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();

            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFiveDescriptionsList[5];
        stage.stageType = TutorialStage.StageType.none;
        stage.allowedReplacementDirection = Vector2.zero;
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);

        // After one Init on an empty list, Count here is 6: levels 0, 1, 2, 3, 4 and 5.
        Debug.Log(string.Format("[{0}][InitTestLevel5]scenariosList.Count={1}", GetType().Name, scenariosList.Count));
    }

    /// <summary>
    /// Three stages: an intro none stage shown with special arrows and buckets, a Replace stage,
    /// and a none stage with a second set of arrows. The run delegate shows arrows and buckets, and
    /// either the tap handler or stage 1's success hides them. Stage 2's handler swaps
    /// _specialArrow for (1,2) and (5,2) before showing them, so stage 3's handler hides those two
    /// cells.
    /// </summary>
    private void InitTestLevel8()
    {
        Scenario scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 8;

        // These values are set during Init. Any ShowSpecialArrows or HideSpecialArrows call reads
        // them until stage 2 of this scenario replaces them. The bucket set is row y=6 from x=0 to
        // x=6, seven cells.
        _specialArrow = new Vector2[] { new Vector2(3, 3) };
        _specialBucket = new Vector2[]
        {
            new Vector2(0, 6),
            new Vector2(1, 6), new Vector2(2, 6), new Vector2(3, 6), new Vector2(4, 6), new Vector2(5, 6),
            new Vector2(6, 6)
        };

        // Resets the stage index while scenationStages is still empty.
        scenario.ResetCurrentStageIndex();

        scenario.OnRunScenarioEvent = () =>
        {
            Debug.Log(string.Format("[{0}][InitTestLevel8]Option = 1", GetType().Name));
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ScenarioID = 6;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().Option = 1;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(true);

            ShowSpecialArrows();
            ShowSpecialBuckets();

            // A new tap handler is bound each time this delegate runs. Like stage 1's successEvent
            // it advances the scenario and hides arrows and buckets, but it leaves buttonContinue
            // shown.
            buttonTapToContinue.GetComponent<SpriteWidgetController>().SetEvent(delegate
            {
                replaceEvent = null;
                scenario.RunNextStage();
                HideSpecialArrows();
                HideSpecialBuckets();
            });
        };

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialEightDescriptionsList[0];
        stage.allowedReplacementDirection = Vector2.zero;
        stage.stageType = TutorialStage.StageType.none;
        stage.usableElement = new Vector2(-1, -1);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(3, 3));
        // Runs during Init, hiding the shared panel's skip button whatever level is about to play.
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(false);
        stage.successEvent = delegate
        {
            replaceEvent = null;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(false);
            scenario.RunNextStage();
            HideSpecialArrows();
            HideSpecialBuckets();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialEightDescriptionsList[1];
        // Also runs during Init, so the panel receives this text while scenarios are still being
        // built.
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().SetDescription(stage.description);
        stage.allowedReplacementDirection = Vector2.left;
        stage.stageType = TutorialStage.StageType.Replace;
        // The usable cell (4,5) is listed among the active cells together with the column x=3 from
        // y=3 to y=6.
        stage.usableElement = new Vector2(4, 5);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(3, 3));
        stage.activeElements.Add(new Vector2(3, 4));
        stage.activeElements.Add(new Vector2(3, 5));
        stage.activeElements.Add(new Vector2(3, 6));
        stage.activeElements.Add(new Vector2(4, 5));

        stage.successEvent = delegate
        {
            scenario.RunNextStage();

            // These arrays are replaced only after RunNextStage has started stage 3, and then
            // shown. Stage 3's handler hides the same cells because Hide reads the fields when it
            // is called.
            _specialArrow = new Vector2[] { new Vector2(1, 2), new Vector2(5, 2) };
            _specialBucket = new Vector2[]
            {
                new Vector2(0, 6), new Vector2(1, 6), new Vector2(2, 6), new Vector2(3, 6), new Vector2(4, 6),
                new Vector2(5, 6), new Vector2(6, 6)
            };

            ShowSpecialArrows();
            ShowSpecialBuckets();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialEightDescriptionsList[2];
        stage.allowedReplacementDirection = Vector2.zero;
        stage.stageType = TutorialStage.StageType.none;
        stage.usableElement = new Vector2(-1, -1);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(1, 2));
        stage.activeElements.Add(new Vector2(5, 2));
        stage.successEvent = delegate
        {
            replaceEvent = null;
            scenario.RunNextStage();
            HideSpecialArrows();
            HideSpecialBuckets();
        };
        scenario.scenationStages.Add(stage);
        
        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Two Replace stages, both allowing Vector2.up, with no closing none stage. The first uses
    /// usable cell (5,4). The second uses the (-1,-1) marker, which the parameterless
    /// UnlockElementAsUsable skips. The stage 1 handler shows the tutorial arrow and the skip
    /// button.
    /// </summary>
    private void InitTestLevel11()
    {
        Scenario scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 11;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialElevenDescriptionsList[0];
        stage.allowedReplacementDirection = Vector2.up;
        stage.stageType = TutorialStage.StageType.Replace;
        stage.usableElement = new Vector2(5, 4);
        stage.activeElements = new List<Vector2>();

        stage.activeElements.Add(new Vector2(4, 3));
        stage.activeElements.Add(new Vector2(5, 2));
        stage.activeElements.Add(new Vector2(6, 3));
        stage.activeElements.Add(new Vector2(5, 3));
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialElevenDescriptionsList[1];
        stage.allowedReplacementDirection = Vector2.up;
        stage.stageType = TutorialStage.StageType.Replace;
        stage.usableElement = new Vector2(-1, -1);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(0, 3));
        stage.activeElements.Add(new Vector2(1, 2));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(3, 3));

        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Same two-stage layout as level 11. Stage 1 allows right, with usable cell (5,4) beside the
    /// column x=6 from y=2 to y=4. Stage 2 allows up on row y=3 from x=0 to x=5 and uses the
    /// (-1,-1) marker.
    /// </summary>
    private void InitTestLevel14()
    {
        Scenario scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 14;

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourteenDescriptionsList[0];
        stage.allowedReplacementDirection = Vector2.right;
        stage.stageType = TutorialStage.StageType.Replace;
        stage.usableElement = new Vector2(5, 4);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(6, 2));
        stage.activeElements.Add(new Vector2(6, 3));
        stage.activeElements.Add(new Vector2(6, 4));
        stage.activeElements.Add(new Vector2(5, 4));
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialFourteenDescriptionsList[1];
        stage.allowedReplacementDirection = Vector2.up;
        stage.stageType = TutorialStage.StageType.Replace;
        stage.usableElement = new Vector2(-1, -1);
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(0, 3));
        stage.activeElements.Add(new Vector2(1, 3));
        stage.activeElements.Add(new Vector2(2, 3));
        stage.activeElements.Add(new Vector2(3, 3));
        stage.activeElements.Add(new Vector2(4, 3));
        stage.activeElements.Add(new Vector2(5, 3));
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Six stages: a none intro, two Replace stages, an ActivateRune stage, a Select stage on (6,0)
    /// and a closing none stage. The run delegate writes ScenarioID 9 and Option 2, shows the
    /// continue button, the arrow and TargetsMask, and binds a tap handler. Descriptions come from
    /// TutorialNineteenDescriptionsList, entries 0 to 5.
    /// </summary>
    private void InitTestLevel18()
    {
        Scenario scenario = new Scenario();
        scenario.tutorialManager = this;
        scenario.scenationStages = new List<TutorialStage>();
        scenario.SceneNumber = 18;
        scenario.OnRunScenarioEvent = delegate
        {
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ScenarioID = 9;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().Option = 2;

            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);

            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();

            buttonTapToContinue.GetComponent<SpriteWidgetController>().SetEvent(delegate
            {
                replaceEvent = null;
                Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(false);
                Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);
                UIManager.Instance.TargetsMask.gameObject.SetActive(false);
                scenario.RunNextStage();
            });
        };

        TutorialStage stage;

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[0];
        stage.stageType = TutorialStage.StageType.none;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.usableElement = new Vector2(-1, -1);
        // Same body as the tap handler bound in the run delegate, so the intro ends the same way
        // whether by tap or by stage success.
        stage.successEvent = delegate
        {
            replaceEvent = null;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonContinue.SetActive(false);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);
            UIManager.Instance.TargetsMask.gameObject.SetActive(false);
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);


        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[1];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.left;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(1, 3));
        stage.activeElements.Add(new Vector2(1, 4));
        stage.activeElements.Add(new Vector2(1, 5));
        stage.activeElements.Add(new Vector2(2, 4));
        stage.usableElement = new Vector2(2, 4);

        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[2];
        stage.stageType = TutorialStage.StageType.Replace;
        stage.allowedReplacementDirection = Vector2.down;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(4, 5));
        stage.activeElements.Add(new Vector2(5, 5));
        stage.activeElements.Add(new Vector2(6, 5));
        stage.activeElements.Add(new Vector2(5, 4));
        stage.usableElement = new Vector2(5, 4);
        stage.successEvent = delegate
        {
            UIManager.Instance.ButtonMask.gameObject.SetActive(true);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);

            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ButtonMask);
            GetComponent<SpriteMask>().update();


            // lockMask is re-initialised and mana is written before RunNextStage, so the rune
            // stage starts with both in place.
            lockMask.Init();
            GameManager.Instance.mana = 99;
            scenario.RunNextStage();
            isUILocked = false;
        };
        scenario.scenationStages.Add(stage);

        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[3];
        stage.stageType = TutorialStage.StageType.ActivateRune;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.usableElement = new Vector2(-1, -1);
        stage.successEvent = delegate
        {
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.ScoreMask);
            GetComponent<SpriteMask>().update();
            UIManager.Instance.ScoreMask.gameObject.SetActive(true);
            replaceEvent = null;
            scenario.RunNextStage();
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(false);
            isUILocked = true;
        };
        scenario.scenationStages.Add(stage);

        //select element
        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[4];
        stage.stageType = TutorialStage.StageType.Select;
        stage.allowedReplacementDirection = Vector2.zero;
        stage.activeElements = new List<Vector2>();
        stage.activeElements.Add(new Vector2(6, 0));
        stage.usableElement = new Vector2(6, 0);
        // Same as level 5's select handler, except that it also shows the tutorial arrow again.
        stage.successEvent = delegate
        {
            replaceEvent = null;
            UIManager.Instance.ButtonMask.gameObject.SetActive(false);
            activateRuneEvent = null;
            isUILocked = true;
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().buttonSkip.SetActive(true);
            Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().ActivateTutorialArrow(true);

            UIManager.Instance.TargetsMask.gameObject.SetActive(true);
            GetComponent<SpriteMask>().maskedObjects.Add(UIManager.Instance.TargetsMask);
            GetComponent<SpriteMask>().update();

            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);


        stage = new TutorialStage();
        stage.description = LanguageManager.clientLanguage.TutorialNineteenDescriptionsList[5];
        stage.stageType = TutorialStage.StageType.none;
        stage.allowedReplacementDirection = Vector2.zero;
        // This closing stage has a successEvent, and that handler calls RunNextStage.
        stage.successEvent = delegate
        {
            scenario.RunNextStage();
        };
        scenario.scenationStages.Add(stage);

        scenariosList.Add(scenario);
    }

    /// <summary>
    /// Hides lockMask first and shows it again only when a scenario with SceneNumber equal to index
    /// is found. An unknown level therefore leaves the mask hidden and both running fields
    /// unchanged. For a match, the tutorial popup opens, level 4 turns off ReloadTargetCheker, and
    /// Run is called. For example, RunScenario(8) finds list position 6 and stores 8 in
    /// currentScenatioIndex.
    /// </summary>
    public void RunScenario(int index)
    {
        lockMask.gameObject.SetActive(false);
        for (int i = 0; i < scenariosList.Count; i++)
        {
            if (scenariosList[i].SceneNumber == index)
            {
                Singleton<ApplicationContainer>.Instance.UIController.ShowPopUp(UIPopupTypes.Tutorial);
                if (index == 4)
                {
                    Singleton<ApplicationContainer>.Instance.UIController.levelPanel.GetComponent<UILevelPanelController>().ReloadTargetCheker = false;
                }
                scenariosList[i].Run();

                // lockMask is activated only after Run returns, so anything Run does with it
                // happens while it is still inactive.
                lockMask.gameObject.SetActive(true);
                currentScenatioIndex = scenariosList[i].SceneNumber;
                isRunningTutorialScenario = true;
                break;
            }
        }
    }

    /// <summary>
    /// (-1,-1) is the marker that the parameterless UnlockElementAsUsable checks before acting.
    /// </summary>
    private void ClearTutorialElementsData()
    {
        TutorialActiveElements.Clear();
        TutorialUsableElement = new Vector2(-1, -1);
    }

    /// <summary>
    /// Clears the cell data and all three callbacks, unlocks the UI, and hides lockMask and the
    /// three UIManager masks. The field manager then leaves tutorial mode, and the SpriteMask and
    /// lockMask are refreshed. The SpriteMask's maskedObjects list is left as it is; HideMask is
    /// the method that empties it.
    /// </summary>
    public void StopScenario()
    {
        ClearTutorialElementsData();
        replaceEvent = null;
        selectEvent = null;
        activateRuneEvent = null;
        isUILocked = false;
        lockMask.gameObject.SetActive(false);
        UIManager.Instance.ButtonMask.gameObject.SetActive(false);
        UIManager.Instance.ScoreMask.gameObject.SetActive(false);
        UIManager.Instance.TargetsMask.gameObject.SetActive(false);
        GameManager.Instance.fieldManager.StopTutorialScenario();
        GetComponent<SpriteMask>().update();
        lockMask.Init();

        // Records the zero-scene tutorial as passed. currentScenatioIndex is also 0 before any
        // scenario has run, so a StopScenario call at that point records it too.
        if (currentScenatioIndex == 0)
        {
            PlayerInfoIO.SetPassedLevel(currentScenatioIndex, 1);
        }
        UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
        isRunningTutorialScenario = false;
    }


    /// <summary>
    /// Empties the SpriteMask's maskedObjects list, dropping every mask the stage handlers added.
    /// It turns off lockMask's renderer but leaves its GameObject active, and it does not call
    /// update on the SpriteMask.
    /// </summary>
    public void HideMask()
    {

        UIManager.Instance.ButtonMask.parent.FindChild("arrow").gameObject.SetActive(false);
        GetComponent<SpriteMask>().maskedObjects.Clear();
        lockMask.GetComponent<SpriteRenderer>().enabled = false;
    }

    /// <summary>
    /// Turns back on only the renderer that HideMask disabled, then plays the fade. Masks that
    /// HideMask removed are not restored.
    /// </summary>
    public void ShowMask()
    {
        lockMask.GetComponent<SpriteRenderer>().enabled = true;
        lockMask.PlayFadeAnimation();
    }

    /// <summary>
    /// The field is locked first, then the SpriteMask is updated and lockMask re-initialised, so
    /// both are rebuilt after the change.
    /// </summary>
    public void LockMatrix()
    {
        GameManager.Instance.fieldManager.LockTutorialMatrix();
        GetComponent<SpriteMask>().update();
        lockMask.Init();
    }

    /// <summary>
    /// Same order as LockMatrix: field change, SpriteMask update, lockMask Init. elements are grid
    /// coordinates like the activeElements lists above.
    /// </summary>
    public void UnlockActiveElements(Vector2[] elements)
    {
        GameManager.Instance.fieldManager.UnlockActiveTutorialElements(elements);
        GetComponent<SpriteMask>().update();
        lockMask.Init();
    }

    /// <summary>
    /// Stores the coordinates on GameManager before the field unlocks the cell. Unlike the
    /// parameterless overload, it does not check for the (-1,-1) marker.
    /// </summary>
    public void UnlockElementAsUsable(Vector2 element, Vector2 allowedReplacementDirection)
    {
        GameManager.Instance.TutorialUsableElementCoords = element;
        GameManager.Instance.fieldManager.UnlockElementAsUsable(element, allowedReplacementDirection);
    }

    /// <summary>
    /// Vector2.one * -1 is (-1,-1), so a cleared element returns before GameManager or the field is
    /// touched. Unity's Vector2 == compares within a tiny tolerance, which matches whole-number
    /// cells exactly.
    /// </summary>
    public void UnlockElementAsUsable()
    {
        if (TutorialUsableElement == Vector2.one * -1)
        {
            return;
        }
        GameManager.Instance.TutorialUsableElementCoords = TutorialUsableElement;
        GameManager.Instance.fieldManager.UnlockElementAsUsable(TutorialUsableElement, TutorialAllowedReplacementDirection);
    }

    /// <summary>
    /// Forwards the text to the tutorial panel's controller, looked up with GetComponent on each
    /// call.
    /// </summary>
    public void SetDescription(string description)
    {
        Singleton<ApplicationContainer>.Instance.UIController.tutorialPanel.GetComponent<UITutorialPanelController>().SetDescription(description);
    }

    /// <summary>
    /// These four methods pass the current _specialArrow or _specialBucket array, which stays null
    /// until InitTestLevel8 has run.
    /// </summary>
    public void ShowSpecialArrows()
    {
        GameManager.Instance.fieldManager.ShowSpecialArrows(_specialArrow);
    }

    public void HideSpecialArrows()
    {
        GameManager.Instance.fieldManager.HideSpecialArrows(_specialArrow);
    }

    public void ShowSpecialBuckets()
    {
        GameManager.Instance.fieldManager.ShowSpecialBuckets(_specialBucket);
    }

    public void HideSpecialBuckets()
    {
        GameManager.Instance.fieldManager.HideSpecialBuckets(_specialBucket);
    }

}
