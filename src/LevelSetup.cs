/*
 * A level-constructor window that copies the ConstructorFieldManager's level info into editable
 * strings and draws them as IMGUI text fields and toggles, only in portrait orientation. Many
 * controls add HideOffsetX to their x position, so they sit 2000 px off-screen until Show sets the
 * offset to zero; Hide moves them back. Draw is subscribed to orientation changes and reloads
 * every string from the level info. ApplyChanges parses the strings back into that same level info
 * object and then reloads them. CheckTargets counts the stone targets set above zero.
 */
using System.Collections.Generic;

using UnityEngine;

public class LevelSetup: Window
{
    /// <summary>
    /// Level info
    /// </summary>
    LevelInfo levelInfo;

    /// <summary>
    /// Steps number (GUI)
    /// </summary>
    string moves = string.Empty;

    /// <summary>
    /// Score for star I (GUI)
    /// </summary>
    string starI = "I";

    /// <summary>
    /// Score for star II (GUI)
    /// </summary>
    string starII = "II";

    /// <summary>
    /// Score for star III (GUI)
    /// </summary>
    string starIII = "III";

    /// <summary>
    /// Green stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneGreenI = "g";

    /// <summary>
    /// Yellow stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneYellowI = "y";

    /// <summary>
    /// White stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneWhiteI = "w";

    /// <summary>
    /// Blue stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneBlueI = "b";

    /// <summary>
    /// Violet stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneVioletI = "v";

    /// <summary>
    /// Red stones amount to break ( 1 lvl ) (GUI)
    /// </summary>
    string stoneRedI = "r";

    /// <summary>
    /// Green stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneGreenII = "g";

    /// <summary>
    /// Yellow stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneYellowII = "y";

    /// <summary>
    /// White stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneWhiteII = "w";

    /// <summary>
    /// Blue stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneBlueII = "b";

    /// <summary>
    /// Violet stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneVioletII = "v";

    /// <summary>
    /// Red stones amount to break ( 2 lvl ) (GUI)
    /// </summary>
    string stoneRedII = "r";

    /// <summary>
    /// Stones amount to break ( 3 lvl ) (GUI)
    /// </summary>
    string stoneIII = string.Empty;

    /// <summary>
    /// "Ingridients" stones amount to break (GUI)
    /// </summary>
    string unique = "234234234234";

    /// <summary>
    /// Frozen stones (front) amount (GUI) 
    /// </summary>
    string frontLocked = string.Empty;

    /// <summary>
    /// Frozen stones (back) amount (GUI) 
    /// </summary>
    string backLocked = string.Empty;

    /// <summary>
    /// Boost count to use taks (GUI)
    /// </summary>
    string useBoostCount = string.Empty;

    /// <summary>
    /// Boost id to use taks (GUI)
    /// </summary>
    string useBoostWithId = "0";

    bool randomizeMatrix;

    /// <summary>
    /// Dictionary contains colors that should not be spawned (GUI)
    /// </summary>
    private Dictionary<string, bool> spawnStonesColor;

    /// <summary>
    /// The object deactivates itself here, so Unity runs Start (and its InitValues) only when Show
    /// first activates it.
    /// </summary>
    protected void Awake()
    {
        // The overload that takes an orientation is the one bound, so every orientation change
        // reloads values and redraws.
        OrientationController.OnChangeOrientationEvent += Draw;
        gameObject.SetActive(false);
    }

    void Start()
    {
        // Fills the strings before the first OnGUI frame after activation; if this succeeds,
        // spawnStonesColor exists for the toggles.
        InitValues();
    }

    void InitValues()
    {
        // With no field manager, the strings keep their placeholder defaults and spawnStonesColor
        // stays null. OnGUI's toggles and ApplyChanges both rely on what is set up past this
        // check.
        if (ConstructorFieldManager.Instance == null)
        {
            return;
        }

        // The level info is kept by reference, so ApplyChanges later writes straight into the
        // object the field manager handed out.
        levelInfo = ConstructorFieldManager.Instance.getAdditionalLevelInfo();

        // Concatenating with string.Empty gives the decimal text of the number, e.g. 25 becomes
        // "25".
        moves = string.Empty + levelInfo.stepsPerLevel;

        // scoresRequired must hold at least three entries, one score per star, or indexing throws.
        starI = string.Empty + levelInfo.scoresRequired[0];
        starII = string.Empty + levelInfo.scoresRequired[1];
        starIII = string.Empty + levelInfo.scoresRequired[2];

        // One string per task type: six colours at level 1, six at level 2, then level 3, unique,
        // front and back locked, and boost use.
        stoneGreenI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.green);
        stoneYellowI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.yellow);
        stoneWhiteI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.white);
        stoneBlueI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.blue);
        stoneVioletI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.violet);
        stoneRedI = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.red);

        stoneGreenII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_green);
        stoneYellowII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_yellow);
        stoneWhiteII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_white);
        stoneBlueII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_blue);
        stoneVioletII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_violet);
        stoneRedII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level2_red);

        stoneIII = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.level3);

        unique = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.unique);

        frontLocked = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.locked_front);
        backLocked = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.locked_back);

        useBoostCount = string.Empty + levelInfo.getTaskValue(TaskInfo.TaskType.useBoost);
        // The boost id is stored directly on the level info, not as a task, and ApplyChanges
        // clamps it.
        useBoostWithId = string.Empty + levelInfo.useBoostWithId;

        // A new dictionary is built on every call, holding copies of the six bool flags.
        // forbiddenSymbols must contain all six colour keys, or the indexer throws
        // KeyNotFoundException.
        spawnStonesColor = new Dictionary<string, bool>();
        spawnStonesColor.Add("green", levelInfo.forbiddenSymbols["green"]);
        spawnStonesColor.Add("yellow", levelInfo.forbiddenSymbols["yellow"]);
        spawnStonesColor.Add("white", levelInfo.forbiddenSymbols["white"]);
        spawnStonesColor.Add("blue", levelInfo.forbiddenSymbols["blue"]);
        spawnStonesColor.Add("violet", levelInfo.forbiddenSymbols["violet"]);
        spawnStonesColor.Add("red", levelInfo.forbiddenSymbols["red"]);
    }

    /// <summary>
    /// Determinate hidded offset
    /// </summary>
    private float HideOffsetX = 2000.0f;

    // general draw method
    public override void Draw()
    {
        // Forwards the current orientation to the overload that also serves as the
        // orientation-change handler.
        Draw(OrientationController.currentOrientation);
    }

    // using orientation
    protected void Draw(OrientationController.Orientations orientation)
    {
        // Reloading here throws away any edits in the text fields that were not yet applied with
        // ApplyChanges.
        InitValues();
        // The upper bar sprites are collapsed on every draw, whatever the orientation.
        HideUpperInfo();

        // The static current orientation is tested, not the orientation argument.
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            ReDrawBackground();
        }
    }

    /// <summary>
    /// Places the bottom strip: y starts at 81.44% of screen height and the strip is 18.6% tall. At
    /// 1920 px height that is y ≈ 1563.6 and height ≈ 357.1, shifted right by HideOffsetX.
    /// </summary>
    private void ReDrawBackground()
    {
        // _backInfo
        Rect _backInfoOrientedRectPixel = new Rect(0 + HideOffsetX, (Screen.height * 0.8144f), Screen.width, (Screen.height * 0.186f));
        SpriteToRect.Convert(_backInfoOrientedRectPixel, 7, backgroundGeneral);
    }

    /// <summary>
    /// Draws only in portrait. Each frame the text field and toggle results are written back into
    /// the strings and the dictionary, so edits live there until ApplyChanges.
    /// </summary>
    private void OnGUI()
    {
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // Font sizes scale with screen height using integer division; at 1920 px, labels get
            // 38 and text fields get 32.
            GUI.skin.label.fontSize = Screen.height / 50;
            GUI.skin.textField.fontSize = Screen.height / 60;

            GUI.color = Color.gray;
            // The gray label has empty text and only uses space in the hidden offset area.
            GUI.Label(new Rect(Screen.width * 0.05f + HideOffsetX, Screen.height * 0.05f, Screen.width * 0.3f, Screen.height * 0.2f), string.Empty);

            // The smaller label size, 24 at 1920 px, applies to all the captions that follow.
            GUI.skin.label.fontSize = Screen.height / 80;

            // The Moves, Stars, Unique, Front and Back captions and their fields have no
            // HideOffsetX. Hide leaves the object active, so these stay on screen in portrait
            // while the offset rows move away.
            GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.834f, Screen.width * 0.3f, Screen.height * 0.3f), "Moves :");
            GUI.Label(new Rect(Screen.width * 0.67f, Screen.height * 0.834f, Screen.width * 0.3f, Screen.height * 0.3f), "Stars:");

            // The lvl 1, 2 and 3 row captions line up with the text field rows at 0.904, 0.934 and
            // 0.964 of the height.
            GUI.Label(new Rect(Screen.width * 0.02f + HideOffsetX, Screen.height * 0.910f, Screen.width * 0.16f, Screen.height * 0.1f), "lvl 1 :");
            GUI.Label(new Rect(Screen.width * 0.02f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.16f, Screen.height * 0.1f), "lvl 2 :");
            GUI.Label(new Rect(Screen.width * 0.02f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.16f, Screen.height * 0.1f), "lvl 3 :");

            GUI.Label(new Rect(Screen.width * 0.82f, Screen.height * 0.864f, Screen.width * 0.3f, Screen.height * 0.3f), "Unique :");
            GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.864f, Screen.width * 0.3f, Screen.height * 0.3f), "Front :");
            GUI.Label(new Rect(Screen.width * 0.67f, Screen.height * 0.864f, Screen.width * 0.3f, Screen.height * 0.3f), "Back :");

            GUI.Label(new Rect(Screen.width * 0.5f + HideOffsetX, Screen.height * 0.894f, Screen.width * 0.3f, Screen.height * 0.3f), "Boost #:");
            GUI.Label(new Rect(Screen.width * 0.655f + HideOffsetX, Screen.height * 0.894f, Screen.width * 0.3f, Screen.height * 0.3f), " must be used");
            GUI.Label(new Rect(Screen.width * 0.880f + HideOffsetX, Screen.height * 0.894f, Screen.width * 0.3f, Screen.height * 0.3f), " times");

            // One row height of 2.6% of the screen height, about 49.9 px at 1920, shared by
            // fields, letters and toggles.
            float h = Screen.height * 0.026f;

            // The coloured letters label the level 1 and level 2 colour columns; each letter sits
            // 0.02 of the width to the right of its field's x.
            GUI.color = Color.green;
            GUI.Label(new Rect(Screen.width * 0.1f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "G");
            GUI.color = Color.yellow;
            GUI.Label(new Rect(Screen.width * 0.16f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "Y");
            GUI.color = Color.grey;
            GUI.Label(new Rect(Screen.width * 0.22f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "W");
            GUI.color = Color.blue;
            GUI.Label(new Rect(Screen.width * 0.28f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "B");
            GUI.color = new Color(255, 0, 255);
            GUI.Label(new Rect(Screen.width * 0.34f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "V");
            GUI.color = Color.red;
            GUI.Label(new Rect(Screen.width * 0.40f + HideOffsetX, Screen.height * 0.88f, Screen.width * 0.065f, h), "R");
            // The colour is reset so the text fields below draw untinted.
            GUI.color = Color.white;

            // The maxLength of 3 limits moves to three characters, at most "999"; the star scores
            // allow 10 characters.
            moves = GUI.TextField(new Rect(Screen.width * 0.58f, Screen.height * 0.83f, Screen.width * 0.07f, h), moves, 3);

            starI = GUI.TextField(new Rect(Screen.width * 0.74f, Screen.height * 0.83f, Screen.width * 0.07f, h), starI, 10);
            starII = GUI.TextField(new Rect(Screen.width * 0.82f, Screen.height * 0.83f, Screen.width * 0.07f, h), starII, 10);
            starIII = GUI.TextField(new Rect(Screen.width * 0.90f, Screen.height * 0.83f, Screen.width * 0.07f, h), starIII, 10);

            // Level 1 colour fields sit 0.06 of the width apart, starting at 0.08, in the same
            // order as the letters above.
            stoneGreenI = GUI.TextField(new Rect(Screen.width * 0.08f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneGreenI, 3);
            stoneYellowI = GUI.TextField(new Rect(Screen.width * 0.14f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneYellowI, 3);
            stoneWhiteI = GUI.TextField(new Rect(Screen.width * 0.20f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneWhiteI, 3);
            stoneBlueI = GUI.TextField(new Rect(Screen.width * 0.26f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneBlueI, 3);
            stoneVioletI = GUI.TextField(new Rect(Screen.width * 0.32f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneVioletI, 3);
            stoneRedI = GUI.TextField(new Rect(Screen.width * 0.38f + HideOffsetX, Screen.height * 0.904f, Screen.width * 0.05f, h), stoneRedI, 3);

            stoneGreenII = GUI.TextField(new Rect(Screen.width * 0.08f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneGreenII, 3);
            stoneYellowII = GUI.TextField(new Rect(Screen.width * 0.14f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneYellowII, 3);
            stoneWhiteII = GUI.TextField(new Rect(Screen.width * 0.20f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneWhiteII, 3);
            stoneBlueII = GUI.TextField(new Rect(Screen.width * 0.26f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneBlueII, 3);
            stoneVioletII = GUI.TextField(new Rect(Screen.width * 0.32f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneVioletII, 3);
            stoneRedII = GUI.TextField(new Rect(Screen.width * 0.38f + HideOffsetX, Screen.height * 0.934f, Screen.width * 0.05f, h), stoneRedII, 3);

            // Level 3 has a single combined stone count rather than one per colour.
            stoneIII = GUI.TextField(new Rect(Screen.width * 0.08f + HideOffsetX, Screen.height * 0.964f, Screen.width * 0.05f, h), stoneIII, 3);

            // Unique, front and back sit on the 0.86 row next to the captions drawn at 0.864.
            unique = GUI.TextField(new Rect(Screen.width * 0.90f, Screen.height * 0.860f, Screen.width * 0.07f, h), unique, 3);

            frontLocked = GUI.TextField(new Rect(Screen.width * 0.58f, Screen.height * 0.860f, Screen.width * 0.07f, h), frontLocked, 3);
            backLocked = GUI.TextField(new Rect(Screen.width * 0.74f, Screen.height * 0.860f, Screen.width * 0.07f, h), backLocked, 3);

            // The boost id and count fields are offset with HideOffsetX, so they are visible only
            // after Show.
            useBoostWithId = GUI.TextField(new Rect(Screen.width * 0.58f + HideOffsetX, Screen.height * 0.894f, Screen.width * 0.07f, h), useBoostWithId, 3);

            useBoostCount = GUI.TextField(new Rect(Screen.width * 0.80f + HideOffsetX, Screen.height * 0.894f, Screen.width * 0.07f, h), useBoostCount, 3);

            // A second row of colour letters heads the spawn toggles below it.
            GUI.color = Color.green;
            GUI.Label(new Rect(Screen.width * 0.6f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "G");
            GUI.color = Color.yellow;
            GUI.Label(new Rect(Screen.width * 0.66f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "Y");
            GUI.color = Color.grey;
            GUI.Label(new Rect(Screen.width * 0.72f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "W");
            GUI.color = Color.blue;
            GUI.Label(new Rect(Screen.width * 0.78f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "B");
            GUI.color = new Color(255, 0, 255);
            GUI.Label(new Rect(Screen.width * 0.84f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "V");
            GUI.color = Color.red;
            GUI.Label(new Rect(Screen.width * 0.90f + HideOffsetX, Screen.height * 0.940f, Screen.width * 0.065f, h), "R");

            GUI.color = Color.white;

            // Each toggle's result is written back under the same key, so the dictionary must hold
            // all six colours; it is only built by a successful InitValues.
            spawnStonesColor["green"] = GUI.Toggle(new Rect(Screen.width * 0.590f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["green"], string.Empty);
            spawnStonesColor["yellow"] = GUI.Toggle(new Rect(Screen.width * 0.650f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["yellow"], string.Empty);
            spawnStonesColor["white"] = GUI.Toggle(new Rect(Screen.width * 0.710f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["white"], string.Empty);
            spawnStonesColor["blue"] = GUI.Toggle(new Rect(Screen.width * 0.770f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["blue"], string.Empty);
            spawnStonesColor["violet"] = GUI.Toggle(new Rect(Screen.width * 0.830f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["violet"], string.Empty);
            spawnStonesColor["red"] = GUI.Toggle(new Rect(Screen.width * 0.890f + HideOffsetX, Screen.height * 0.970f, Screen.width * 0.065f, h), spawnStonesColor["red"], string.Empty);

            GUI.color = Color.grey;
            // The two-line caption uses a newline and twice the row height.
            GUI.Label(new Rect(Screen.width * 0.5f + HideOffsetX, Screen.height * 0.94f, Screen.width * 0.07f, h * 2f), "Spawn stones\ncolor");

            // No buttons are drawn in this method, so this size only affects later GUI calls in
            // the same frame.
            GUI.skin.button.fontSize = Screen.height / 40;

            GUI.color = Color.white;
        }
    }

    /// <summary>
    /// Draws fail targets message on given window parameters and shows it
    /// </summary>
    public void ShowFailTargetsMessage()
    {
        // Both child objects, "messageFailTargets" and "buttonCloseFailTargets", must exist under
        // this transform, since the result of each lookup is used directly.
        SpriteRenderer _failTargetsBG = transform.FindChild("messageFailTargets").GetComponent<SpriteRenderer>();

        // The message box starts at 45% of the width and half the height, and is half the screen
        // wide and 20% of it tall.
        Rect _failTargetsBGOrientedRectPixel = new Rect(Screen.width * 0.45f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.2f);
        SpriteToRect.Convert(_failTargetsBGOrientedRectPixel, -5, _failTargetsBG);

        SpriteRenderer _buttonClose = transform.FindChild("buttonCloseFailTargets").GetComponent<SpriteRenderer>();

        // The close button is a square sized by 10% of the screen height and aligned to the right
        // edge; on 1080×1920 the side is 192 and x = 1080 − 192 = 888.
        Rect _buttonCloseOrientedRectPixel = new Rect(Screen.width - Screen.height * 0.1f, Screen.height * 0.45f, Screen.height * 0.1f, Screen.height * 0.1f);
        SpriteToRect.Convert(_buttonCloseOrientedRectPixel, -5, _buttonClose);

        // Closing passes an empty, zero-sized rect for both sprites, in the same way HideUpperInfo
        // collapses the upper bar.
        _buttonClose.GetComponent<SpriteButton>().action = delegate ()
        {
            Rect _nullOrientedRectPixel = new Rect();
            SpriteToRect.Convert(_nullOrientedRectPixel, -5, _failTargetsBG);
            SpriteToRect.Convert(_nullOrientedRectPixel, -5, _buttonClose);
        };
    }


    /// <summary>
    /// Hides window
    /// </summary>
    public void Hide()
    {
        // Only the offset changes and the object stays active, so OnGUI keeps drawing the controls
        // that have no offset.
        HideOffsetX = 2000.0f;
        ReDrawBackground();
    }

    /// <summary>
    /// Shows window
    /// </summary>
    public void Show()
    {
        // The object is activated before the offset is cleared, so a first Show also triggers
        // Start and InitValues before the next frame.
        gameObject.SetActive(true);
        HideOffsetX = 0.0f;
        ReDrawBackground();
    }

    /// <summary>
    /// Sets all target fields in GUI to "0"
    /// </summary>
    public void SetZeroTargets()
    {
        // useBoostWithId is not reset. The level info changes only when ApplyChanges is called
        // afterwards.
        moves = "0";
        starI = "0";
        starII = "0";
        starIII = "0";
        stoneGreenI = "0";
        stoneYellowI = "0";
        stoneWhiteI = "0";
        stoneBlueI = "0";
        stoneVioletI = "0";
        stoneRedI = "0";
        stoneGreenII = "0";
        stoneYellowII = "0";
        stoneWhiteII = "0";
        stoneBlueII = "0";
        stoneVioletII = "0";
        stoneRedII = "0";
        stoneIII = "0";
        unique = "0";
        frontLocked = "0";
        backLocked = "0";
        useBoostCount = "0";
    }

    /// <summary>
    /// Setup current level info dependence of GUI text fields
    /// </summary>
    public void ApplyChanges()
    {
        // int.TryParse sets its out value to 0 when parsing fails, so a blank, non-numeric or
        // overflowing field becomes 0; e.g. "" for moves stores 0 steps. levelInfo must already be
        // set by InitValues.
        int temp = 0;
        int.TryParse(moves, out temp);
        levelInfo.stepsPerLevel = temp;

        // A new array replaces scoresRequired instead of editing the old one in place.
        int[] stars = new int[3];
        int.TryParse(starI, out stars[0]);
        int.TryParse(starII, out stars[1]);
        int.TryParse(starIII, out stars[2]);
        levelInfo.scoresRequired = stars;

        // Reusing one variable is fine because TryParse always assigns its out value.
        int tempTask;

        int.TryParse(stoneGreenI, out tempTask);
        // AddTask is called for every task type, including those parsed as 0.
        levelInfo.AddTask(TaskInfo.TaskType.green, tempTask);

        int.TryParse(stoneYellowI, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.yellow, tempTask);

        int.TryParse(stoneWhiteI, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.white, tempTask);

        int.TryParse(stoneBlueI, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.blue, tempTask);

        int.TryParse(stoneVioletI, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.violet, tempTask);

        int.TryParse(stoneRedI, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.red, tempTask);

        int.TryParse(stoneGreenII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_green, tempTask);

        int.TryParse(stoneYellowII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_yellow, tempTask);

        int.TryParse(stoneWhiteII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_white, tempTask);

        int.TryParse(stoneBlueII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_blue, tempTask);

        int.TryParse(stoneVioletII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_violet, tempTask);

        int.TryParse(stoneRedII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level2_red, tempTask);

        int.TryParse(stoneIII, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.level3, tempTask);

        int.TryParse(unique, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.unique, tempTask);

        int.TryParse(frontLocked, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.locked_front, tempTask);

        int.TryParse(backLocked, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.locked_back, tempTask);

        int.TryParse(useBoostCount, out tempTask);
        levelInfo.AddTask(TaskInfo.TaskType.useBoost, tempTask);

        int.TryParse(useBoostWithId, out tempTask);
        // The id is clamped to 1..21, so "0" or unparseable text gives 1 and "50" gives 21.
        levelInfo.useBoostWithId = Mathf.Clamp(tempTask, 1, 21);

        // The dictionary instance itself is handed over, and the InitValues call below then builds
        // a fresh one for the GUI, so the two no longer share state.
        levelInfo.forbiddenSymbols = spawnStonesColor;

        // Reloading makes the fields show what the level info now holds; for example, a field that
        // read "abc" comes back as the text of the stored value.
        InitValues();
    }

    /// <summary>
    /// Hide all parameters in upper golden bar
    /// </summary>
    protected void HideUpperInfo()
    {
        // level value
        Rect _levelObjOrientedRectPixel = new Rect();
        // A default Rect has zero position and size. The same empty rect is passed with 20 for the
        // four upper bar sprites, which are not declared in this class.
        SpriteToRect.Convert(_levelObjOrientedRectPixel, 20, backgroundInfoMenu);

        // mana object
        SpriteToRect.Convert(_levelObjOrientedRectPixel, 20, manaIcon);

        // lives
        SpriteToRect.Convert(_levelObjOrientedRectPixel, 20, livesIcon);

        // coins value
        SpriteToRect.Convert(_levelObjOrientedRectPixel, 20, coinsIcon);
    }

    /// <summary>
    /// Check targets fieled not null
    /// </summary>
    /// <returns>Number of fields, that contains >0 value</returns>
    public int CheckTargets()
    {
        // Counts only the sixteen stone and locked targets; moves, star scores and the boost
        // fields are not checked. For example, green "5", red "abc" and level 3 "2" give 2.
        int number = 0;

        int tempTask;

        int.TryParse(stoneGreenI, out tempTask);
        // Only values strictly above zero count, so "-3" parses but is not counted.
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneYellowI, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneWhiteI, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneBlueI, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneVioletI, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneRedI, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneGreenII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneYellowII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneWhiteII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneBlueII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneVioletII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneRedII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(stoneIII, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(unique, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(frontLocked, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        tempTask = 0;
        int.TryParse(backLocked, out tempTask);
        if (tempTask > 0)
        {
            number++;
        }

        // A return of 0 means no stone or locked target is set above zero.
        return number;
    }
}
