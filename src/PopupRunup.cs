/*
 * Lays out the popup shown before a level is played, placing every sprite and button as a fraction
 * of the inherited backgroundRect for the current screen orientation. Awake subscribes Draw to
 * orientation changes and draws once, OnEnable redraws whenever the popup is shown, and the public
 * Draw forwards to the layout routine. That routine reads the star count, pre-level tasks and
 * selected boosts from PlayerInfoIO and GameInfoKeeper, then positions stars, task panels, boost
 * slots, the play button, sign-in button and a four-entry leaderboard. The leaderboard mode is
 * held in isGlobalLeaderBoard, which the landscape toggle buttons flip before triggering a full
 * redraw.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine.Analytics;

/// <summary>
/// A Popup whose whole layout is recomputed on every draw; no position is kept between calls except
/// the leaderboard mode and the cached level data.
/// </summary>
public class PopupRunup : Popup
{
    /// <summary>
    /// Rebuilt on every redraw: cleared, drawn with four entries, then each entry's "label" and
    /// "label_score" children are restyled by this class.
    /// </summary>
    public LeaderboardController friendsLeaderboard;

    public SpriteRenderer levelIcon;
    public SpriteRenderer levelNumber;
    public SpriteRenderer starOne;
    public SpriteRenderer starTwo;
    public SpriteRenderer starTop;

    public SpriteRenderer starOneDisabled;
    public SpriteRenderer starTwoDisabled;
    public SpriteRenderer starTopDisabled;

    public SpriteRenderer targetLabel;
    public SpriteRenderer scoreLabel;
    /// <summary>
    /// Task panel slots; slot i shows task i of the level's pre-level tasks and is given an empty
    /// Rect when the level has fewer tasks.
    /// </summary>
    public SpriteRenderer[] target;
    /// <summary>
    /// Indexed with the same i as target, so it must hold at least as many entries as target.
    /// </summary>
    public SpriteRenderer[] targetIcons;

    public SpriteRenderer selectBoostLabel;

    /// <summary>
    /// Boost slots; each is reset to its empty icon on every redraw and only shows a boost when
    /// GameInfoKeeper.SelectedBoosts has an entry at the same index.
    /// </summary>
    public SpriteWidgetController[] buttonScrols;

    public SpriteWidgetController buttonPlay;
   
    //friends
    public SpriteRenderer friendsLineVertical;
    public SpriteRenderer friendsLineHorizontal;

    /// <summary>
    /// Every entry is given an empty Rect in both layouts, so this popup never gives these sprites
    /// a real position.
    /// </summary>
    public SpriteRenderer[] friendsIcons;

    public SpriteWidgetController buttonGame;
    public SpriteWidgetController buttonSocial;
    public SpriteWidgetController buttonSignIn;

    public SpriteWidgetController buttonLevelSetup;

    /// <summary>
    /// Replaced only when GameInfoKeeper.currentlevelInfo is non-null; otherwise it keeps the value
    /// stored by the last redraw that saw one, and the task panels are skipped only while it has
    /// never been set.
    /// </summary>
    private LevelInfo currentLevelInfo;
    /// <summary>
    /// Array copy of currentLevelInfo.tasksPrelevel, taken at the same moment as currentLevelInfo
    /// so both always describe the same level.
    /// </summary>
    private TaskInfo[] currentTask;
    /// <summary>
    /// Stars earned on GameInfoKeeper.LevelId, re-read at the start of every redraw and compared
    /// against 1, 2 and 3 to pick lit or unlit star sprites.
    /// </summary>
    private int scoresAtCurrentLevel = 0;

    /// <summary>
    /// Picks the leaderboard type in both layouts; it starts on friends, and only the landscape
    /// buttonGame and buttonSocial handlers change it. Being a field, the choice survives redraws
    /// caused by rotation or re-showing the popup.
    /// </summary>
    private bool isGlobalLeaderBoard = false;

	/// <summary>
	/// Registers for orientation changes before the first draw so later rotations relayout the
	/// popup, draws once so every element has a position, then hides the popup until something
	/// activates it.
	/// </summary>
	protected void Awake()
	{
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Redraws on each activation, so stars, tasks and boosts reflect game state at the moment the
    /// popup appears rather than when it was first built.
    /// </summary>
    void OnEnable()
    {
        Draw();
    }

    /// <summary>
    /// Parameterless overload that is subscribed to the orientation event; it lays out for
    /// OrientationController.currentOrientation.
    /// </summary>
    public override void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }

	void Start () 
    {
	    
	}

    /// <summary>
    /// Rebuilds the whole popup each call: every sprite gets a new rect and every button is
    /// re-initialised with a new click handler. The branch is chosen from
    /// OrientationController.currentOrientation rather than the parameter; if it is neither
    /// portrait nor landscape, only the base draw, the star read and the close handler run.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        // Every rect below is a fraction of backgroundRect, so the base drawing is done before any
        // of them is computed.
        base.Draw(OrientationController.currentOrientation);
        // All three star thresholds in either branch compare against this single value.
        scoresAtCurrentLevel = PlayerInfoIO.GetPassedLevelStars(GameInfoKeeper.LevelId);

        // Portrait sizes are multiples of backgroundRect.height, and most elements are positioned
        // relative to backgroundRect.xMax / 2.
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            //left
            Rect iconPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.06f, backgroundRect.yMin - backgroundRect.height * 0.018f, backgroundRect.height * 0.125f, backgroundRect.height * 0.12f);
            SpriteToRect.Convert(iconPosition, 3, levelIcon);

            Rect levelNumberPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.057f, backgroundRect.yMin + backgroundRect.height * 0.09f, backgroundRect.height * 0.13f, backgroundRect.height * 0.05f);
            SpriteToRect.Convert(levelNumberPosition, 2, levelNumber);

            levelNumber.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.RunUpLevel + " " + GameInfoKeeper.LevelId;

            // Three star slots on an arc: the middle one sits lower (0.147 of the height against
            // 0.126 for the outer two), and all are squares of 0.09 height.
            Rect star1Position = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.16f, backgroundRect.yMin + backgroundRect.height*0.126f, backgroundRect.height * 0.09f, backgroundRect.height*0.09f);
            Rect star2Position = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.0455f, backgroundRect.yMin + backgroundRect.height * 0.147f, backgroundRect.height * 0.09f, backgroundRect.height*0.09f);
            Rect star3Position = new Rect(backgroundRect.xMax / 2 + backgroundRect.height * 0.065f, backgroundRect.yMin + backgroundRect.height * 0.126f, backgroundRect.height * 0.09f, backgroundRect.height*0.09f);

            // Each slot places exactly one sprite of its lit/unlit pair and sends the other an
            // empty Rect. With 2 stars, for example, starOne and starTwo take the first two slots
            // while starTopDisabled takes the third.
            if (scoresAtCurrentLevel >= 1)
            {
                SpriteToRect.Convert(star1Position, 2, starOne);
                SpriteToRect.Convert(new Rect(), 2, starOneDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starOne);
                SpriteToRect.Convert(star1Position, 2, starOneDisabled);
            }

            if (scoresAtCurrentLevel >= 2)
            {
                SpriteToRect.Convert(star2Position, 2, starTwo);
                SpriteToRect.Convert(new Rect(), 2, starTwoDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starTwo);
                SpriteToRect.Convert(star2Position, 2, starTwoDisabled);
            }

            if (scoresAtCurrentLevel >= 3)
            {
                SpriteToRect.Convert(star3Position, 2, starTop);
                SpriteToRect.Convert(new Rect(), 2, starTopDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starTop);
                SpriteToRect.Convert(star3Position, 2, starTopDisabled);
            }

            // The target label and the points label are stacked under the stars, at 22% and 25% of
            // the height.
            Rect targetPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.118f, backgroundRect.yMin + backgroundRect.height * 0.220f, backgroundRect.height * 0.13f, backgroundRect.height * 0.034f);
            SpriteToRect.Convert(targetPosition, 2, targetLabel);
            targetLabel.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.RunUpTargets;

            // Only a non-null level info replaces the cached fields; the task panel block below
            // tests the cached field, not GameInfoKeeper.
            if (GameInfoKeeper.currentlevelInfo != null)
            {
                currentLevelInfo = GameInfoKeeper.currentlevelInfo;
                currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            }

            Rect scorePosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.118f, backgroundRect.yMin + backgroundRect.height * 0.25f, backgroundRect.height * 0.13f, backgroundRect.height * 0.034f);
            SpriteToRect.Convert(scorePosition, 2, scoreLabel);

            // The points text wraps the localized caption in rich-text size tags and shows only
            // the first entry of scoresRequired, which must therefore hold at least one value.
            if (GameInfoKeeper.currentlevelInfo != null)
            {
                scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().text = "<size=50>" + LanguageManager.clientLanguage.RunUpPoints + "</size> " + currentLevelInfo.scoresRequired[0];
                scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().alignment = TextAlignment.Center;
                scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
                scoreLabel.transform.FindChild("label").transform.localPosition = new Vector3(0.64f, -0.17f, 0f - 0.1f);
            }


            //left task panels
            if (currentLevelInfo != null)
            {
                // Task panels are centred as one row. With height 1000 and width 600, panelSize is
                // 50 and spacing 25, so three tasks span 3 * 75 - 25 = 200, the row starts at 300
                // - 100 = 200, and panels sit at x 200, 275 and 350.
                for (int i = 0; i < target.Length; i++)
                {
                    if (currentTask.Length > i)
                    {
                        float panelSize = backgroundRect.height * 0.05f;
                        float spacingSize = panelSize / 2;
                        float centerWidth = backgroundRect.width / 2;
                        float totalSize = currentTask.Length * (panelSize + spacingSize) - spacingSize;
                        float startPosition = centerWidth - totalSize / 2;
                        // The icon is inset by a tenth of the panel size, 5 units in the example
                        // above, so it lands inside its panel frame.
                        float iconXpos = startPosition + ((panelSize + spacingSize)) * i + panelSize / 10;
                        float panelXpos = startPosition + ((panelSize + spacingSize)) * i;

                        Rect targetXPosition = new Rect(panelXpos, backgroundRect.yMin + backgroundRect.height * 0.365f, backgroundRect.height * 0.064f, backgroundRect.height * 0.067f);
                        SpriteToRect.Convert(targetXPosition, 2, target[i]);
                        target[i].transform.FindChild("label_value").GetComponent<TextMesh>().text = "" + currentTask[i].value;

                        Rect targetIconXPosition = new Rect(iconXpos, backgroundRect.yMin + backgroundRect.height * 0.370f, backgroundRect.height * 0.050f, backgroundRect.height * 0.050f);
                        IconController icon = targetIcons[i].transform.GetComponent<IconController>();
                        // The task type is cast to its integer value to choose the icon, and the
                        // icon is set before the sprite is placed.
                        icon.SetIcon((int)currentTask[i].taskType);
                        SpriteToRect.Convert(targetIconXPosition, 1.9f, targetIcons[i]);
                    }
                    else
                    {
                        // Slots beyond the task count get an empty Rect instead of a row position.
                        SpriteToRect.Convert(new Rect(), 2, target[i]);
                        SpriteToRect.Convert(new Rect(), 1.9f, targetIcons[i]);
                    }
                }
            }

            // The "select boosts" caption sits above the boost row at 45.3% of the height.
            Rect boostsPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.118f, backgroundRect.yMin + backgroundRect.height * 0.453f, backgroundRect.height * 0.05f, backgroundRect.height * 0.05f);
            SpriteToRect.Convert(boostsPosition, 2, selectBoostLabel);
            selectBoostLabel.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.RunUpSelectBoosts;

            //left scroll Boosts
            for (int i = 0; i < buttonScrols.Length; i++)
            {
                // Each slot is first reset to its empty icon and a no-op handler, so a slot whose
                // boost is no longer selected does not keep an icon from an earlier redraw.
                Sprite emptyIcon = buttonScrols[i].transform.GetComponent<IconController>().empty;
                buttonScrols[i].AllowOverrideData();
                buttonScrols[i].InitButton(emptyIcon, emptyIcon, emptyIcon, emptyIcon, () => { });

                float xPosition = backgroundRect.xMax / 2 - backgroundRect.height * 0.255f + i * backgroundRect.height * 0.109f;

                float panelSize = backgroundRect.height * 0.09f;
                float spacingSize = panelSize * 0.25f;
                float centerWidth = backgroundRect.width / 2 + backgroundRect.width * 0.02f;
                // The row is sized for at most three slots via Mathf.Clamp. With height 1000 and
                // width 600, panel 90 and spacing 22.5 give a span of 315, a centre of 312, a
                // start of 154.5, and slots at 154.5, 267 and 379.5; a fourth slot would continue
                // at 492, past the centred span.
                float totalSize = Mathf.Clamp(buttonScrols.Length, 0, 3) * (panelSize + spacingSize) - spacingSize;
                float startPosition = centerWidth - totalSize / 2;
                xPosition = startPosition + ((panelSize + spacingSize)) * i;

                Rect buttonScrollPosition = new Rect(xPosition, backgroundRect.yMin + backgroundRect.height * 0.535f, backgroundRect.height * 0.09f, backgroundRect.height * 0.082f);
                SpriteToRect.Convert(buttonScrollPosition, 0, buttonScrols[i].transform);

                // Default handler for an empty slot: opens the library window, passing this
                // popup's object name, then hides all popups.
                buttonScrols[i].SetEvent(() =>
                {
                    UIManager.Instance.ShowWindow(UIManager.WindowType.library, this.gameObject.name);
                    UIManager.Instance.HideAllPopups();
                });

                buttonScrols[i].AllowOverrideData();

                // A boost is shown in slot i only when SelectedBoosts is non-null and longer than
                // i; otherwise the slot keeps the empty icon and default handler set above.
                if (GameInfoKeeper.SelectedBoosts != null && GameInfoKeeper.SelectedBoosts.Length > i)
                {
                    // The stored boost value is shifted down by one to index the icon set, so a
                    // value of 3 picks icon 2.
                    Sprite selectedIcon = buttonScrols[i].transform.GetComponent<IconController>().getSelectedIcon(GameInfoKeeper.SelectedBoosts[i] - 1);

                    buttonScrols[i].AllowOverrideData();
                    // Rebuilt with the boost icon for all four button states and a handler that
                    // also starts the library soundtrack after opening the library.
                    buttonScrols[i].InitButton(selectedIcon, selectedIcon, selectedIcon, selectedIcon, buttonScrollPosition, 2, () =>
                    {
                        UIManager.Instance.ShowWindow(UIManager.WindowType.library, this.gameObject.name);
                        UIManager.Instance.HideAllPopups();
                        SoundManager.Instance.PlayLibrarySoundTrack();
                    });

                    if (i < GameInfoKeeper.SelectedBoosts.Length)
                        buttonScrols[i].SetText("");
                }
            }

            //left play
            Rect buttonPlayPosition = new Rect(backgroundRect.xMax / 2 - (backgroundRect.height * 0.210f) / 2, backgroundRect.yMin + backgroundRect.height * 0.662f, backgroundRect.height * 0.23f, backgroundRect.height * 0.085f);
            // The label is set before InitButton; the handler clears the per-level time, crystal,
            // mana, step and attempt counters before loading GameScene.
            buttonPlay.AllowOverrideData();
            buttonPlay.SetText(LanguageManager.clientLanguage.RunUpPlay);
            buttonPlay.InitButton(buttonPlay.inactive, buttonPlay.hover, buttonPlay.locked, buttonPlay.active, buttonPlayPosition, 2, () =>
            {
                GameInfoKeeper.timePerLevelSpent = 0f;
                GameInfoKeeper.crystalPerLevelSpent = 0;
                GameInfoKeeper.manaPerLevelSpent = 0;
                GameInfoKeeper.stepsPerLevelSpent = 0;
                GameInfoKeeper.AttemptPerLevel = 0;
                ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
            });


            //------------------------------------------
            //left friends

            Rect horizontalLinePosition = new Rect(backgroundRect.xMin, backgroundRect.yMin + backgroundRect.height * 0.78f, backgroundRect.width, backgroundRect.height * 0.005f);
            // Portrait puts the leaderboard below a full-width divider at 78% of the height, and
            // gives the vertical divider an empty Rect.
            SpriteToRect.Convert(horizontalLinePosition, 2, friendsLineHorizontal);

            SpriteToRect.Convert(new Rect(), 2, friendsLineVertical);
            for (int i = 0; i < friendsIcons.Length; i++)
            {
                SpriteToRect.Convert(new Rect(), 2, friendsIcons[i]);
            }

            // The leaderboard area starts left of centre and is 1.1 times the popup width, so the
            // horizontal row can run past the right edge of backgroundRect.
            Rect friendsLabelPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.24f, backgroundRect.yMin + backgroundRect.height * 0.801f, backgroundRect.width * 1.1f, backgroundRect.height * 0.07f);

            // The list is cleared before each draw so a redraw lays out four entries of the type
            // selected by isGlobalLeaderBoard, in a horizontal row.
            if (isGlobalLeaderBoard)
            {
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(4, LeaderboardController.leaderBoardType.leaderboard, LeaderboardController.arrangementType.horizontal, friendsLabelPosition, backgroundRect.height * 0.08f + backgroundRect.width * 0.095f, backgroundRect.height * 0.08f + backgroundRect.width * 0.020f, backgroundRect.height * 0.08f);
            }
            else
            {
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(4, LeaderboardController.leaderBoardType.friends, LeaderboardController.arrangementType.horizontal, friendsLabelPosition, backgroundRect.height * 0.08f + backgroundRect.width * 0.095f, backgroundRect.height * 0.08f + backgroundRect.width * 0.020f, backgroundRect.height * 0.08f);
            }

            // Entries are restyled only after DrawLeaderboard has built them, so this loop must
            // follow the draw call; the name label sits above the score, both bold and in the same
            // colour, with the score anchored lower-right.
            for (int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++)
            {
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").localPosition = new Vector3(-0.47f, -1.20f, -0.1f);
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.35F;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().fontSize = 15;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().color = new Color(0.266f, 0.113f, 0.039f, 1f);

                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").localPosition = new Vector3(-0.64f, -1.85f, -0.1f);
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().characterSize = 0.35F;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().fontSize = 20;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().anchor = TextAnchor.LowerRight;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().color = new Color(0.266f, 0.113f, 0.039f, 1f);
            }

            float sizeButton = backgroundRect.height * 0.09f;
            // The game and social buttons form a bottom row at 92.8% of the height, indented from
            // the left edge.
            Rect buttonGamePosition = new Rect(backgroundRect.xMin + backgroundRect.height * 0.02f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.095f, backgroundRect.height * 0.06f);
            buttonGame.AllowOverrideData();
            buttonGame.InitButton(buttonGame.inactive, buttonGame.hover, buttonGame.locked, buttonGame.active, buttonGamePosition, 2, () =>
            {
            });


            Rect buttonSocialPosition = new Rect(backgroundRect.xMin + backgroundRect.height * 0.13f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.095f, backgroundRect.height * 0.06f);
            buttonSocial.AllowOverrideData();
            buttonSocial.InitButton(buttonSocial.inactive, buttonSocial.hover, buttonSocial.locked, buttonSocial.active, buttonSocialPosition, 2, () =>
            {
            });


            // The sign-in button is right-aligned, ending 0.022 of the height short of
            // backgroundRect.xMax.
            Rect buttonSignInPosition = new Rect(backgroundRect.xMax - backgroundRect.height * 0.21f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.188f, backgroundRect.height * 0.06f);
            // With no FbHolder instance the sign-in button is not re-initialised on this redraw.
            // Logged-in players get an invite action with a localized message and title, others
            // get a login action.
            if (FbHolder.Instance != null)
                if (FbHolder.Instance.isLogined)
                {
                    buttonSignIn.AllowOverrideData();
                    buttonSignIn.SetText(LanguageManager.clientLanguage.AuthorizationTextInvite);
                    buttonSignIn.InitButton(buttonSignIn.inactive, buttonSignIn.hover, buttonSignIn.locked, buttonSignIn.active, buttonSignInPosition, 2, () =>
                    {
                        FbHolder.Instance.InviteFriends(LanguageManager.clientLanguage.InviteFriendsMessage, LanguageManager.clientLanguage.InviteFriendsTitle);
                    });
                }
                else
                {
                    buttonSignIn.AllowOverrideData();
                    buttonSignIn.SetText(LanguageManager.clientLanguage.RunUpSignIn);
                    buttonSignIn.InitButton(buttonSignIn.inactive, buttonSignIn.hover, buttonSignIn.locked, buttonSignIn.active, buttonSignInPosition, 2, () =>
                    {
                        // Login state is checked again at click time because it can change between
                        // drawing the button and pressing it.
                        if (!FbHolder.Instance.isLogined)
                        {
                            FbHolder.Instance.FBLogin();
                        }
                    });
                }
        }
        else if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // Landscape sizes scale mostly with backgroundRect.width, and the level icon starts
            // about a third of the way across, above the top edge.
            Rect iconPosition = new Rect(backgroundRect.xMin + backgroundRect.width * 0.3274f, backgroundRect.yMin - backgroundRect.height * 0.032f, backgroundRect.width * 0.113f, backgroundRect.width * 0.100f);
            SpriteToRect.Convert(iconPosition, 3, levelIcon);

            // The level number hangs from the icon's bottom edge, overlapping it by 15% of the
            // icon height.
            Rect levelNumberPosition = new Rect(backgroundRect.xMin + backgroundRect.width * 0.3334f, iconPosition.yMax - iconPosition.height * 0.150f, backgroundRect.width * 0.108f, backgroundRect.width * 0.048f);
            SpriteToRect.Convert(levelNumberPosition, 2, levelNumber);

            Rect star1Position = new Rect(backgroundRect.xMin + backgroundRect.width * 0.2489f, backgroundRect.yMin + backgroundRect.height * 0.193f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);
            Rect star2Position = new Rect(backgroundRect.xMin + backgroundRect.width * 0.3478f, backgroundRect.yMin + backgroundRect.height * 0.225f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);
            Rect star3Position = new Rect(backgroundRect.xMin + backgroundRect.width * 0.442f, backgroundRect.yMin + backgroundRect.height * 0.193f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);

            // Same lit/unlit star rule as portrait, applied to the landscape slots.
            if (scoresAtCurrentLevel >= 1)
            {
                SpriteToRect.Convert(star1Position, 2, starOne);
                SpriteToRect.Convert(new Rect(), 2, starOneDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starOne);
                SpriteToRect.Convert(star1Position, 2, starOneDisabled);
            }

            if (scoresAtCurrentLevel >= 2)
            {
                SpriteToRect.Convert(star2Position, 2, starTwo);
                SpriteToRect.Convert(new Rect(), 2, starTwoDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starTwo);
                SpriteToRect.Convert(star2Position, 2, starTwoDisabled);
            }

            if (scoresAtCurrentLevel >= 3)
            {
                SpriteToRect.Convert(star3Position, 2, starTop);
                SpriteToRect.Convert(new Rect(), 2, starTopDisabled);
            }
            else
            {
                SpriteToRect.Convert(new Rect(), 2, starTop);
                SpriteToRect.Convert(star3Position, 2, starTopDisabled);
            }

            Rect targetPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.width * 0.210f, backgroundRect.yMin + backgroundRect.height * 0.322f, backgroundRect.width * 0.113f, backgroundRect.width * 0.030f);
            SpriteToRect.Convert(targetPosition, 2, targetLabel);


            if (GameInfoKeeper.currentlevelInfo != null)
            {
                currentLevelInfo = GameInfoKeeper.currentlevelInfo;
                currentTask = currentLevelInfo.tasksPrelevel.ToArray();
            }

            // Uses the same rect as the target label, so the two labels overlap and the text
            // anchor decides where the points appear.
            Rect scorePosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.width * 0.210f, backgroundRect.yMin + backgroundRect.height * 0.322f, backgroundRect.width * 0.113f, backgroundRect.width * 0.030f);
            SpriteToRect.Convert(scorePosition, 2, scoreLabel);

            if (GameInfoKeeper.currentlevelInfo != null)
            {
                scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().text = "<size=50>Points:</size> " + currentLevelInfo.scoresRequired[0];
                // With tasks present, the points label is right-aligned at x 0.32 so it ends left
                // of the task row; with no tasks it is centred at x 0.65.
                if (currentTask.Length > 0)
                {
                    scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().alignment = TextAlignment.Right;
                    scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().anchor = TextAnchor.UpperRight;
                    scoreLabel.transform.FindChild("label").transform.localPosition = new Vector3(0.320f, -0.56f, 0f - 0.1f);
                }
                else
                {
                    scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().alignment = TextAlignment.Center;
                    scoreLabel.transform.FindChild("label").GetComponent<TextMesh>().anchor = TextAnchor.UpperCenter;
                    scoreLabel.transform.FindChild("label").transform.localPosition = new Vector3(0.650f, -0.56f, 0f - 0.1f);
                }
            }


            //left task panels
            if (currentLevelInfo != null)
            {
                for (int i = 0; i < target.Length; i++)
                {
                    if (currentTask.Length > i)
                    {
                        float panelSize = backgroundRect.width * 0.05f;
                        float spacingSize = panelSize / 2;
                        float centerWidth = backgroundRect.width / 2;
                        float totalSize = currentTask.Length * (panelSize + spacingSize) - spacingSize;
                        // Landscape rows start at the level icon's centre. With width 1000 and two
                        // tasks, panelSize 50 and spacing 25 give a span of 125, so panel 0 sits
                        // at that centre minus 55.4 plus 120, and panel 1 sits 75 further right.
                        float startPosition = iconPosition.center.x;
                        float iconXpos = startPosition + ((panelSize + spacingSize)) * i + panelSize / 10;
                        float panelXpos = startPosition + ((panelSize + spacingSize)) * i;

                        Rect targetXPosition = new Rect(panelXpos - totalSize * 0.443f + backgroundRect.width * 0.120f, backgroundRect.yMin + backgroundRect.height * 0.448f, backgroundRect.height * 0.091f, backgroundRect.height * 0.100f);
                        SpriteToRect.Convert(targetXPosition, 2, target[i]);
                        target[i].transform.FindChild("label_value").GetComponent<TextMesh>().text = "" + currentTask[i].value;


                        // The icon rect is derived from its panel: offset by 10% and 7.5% of
                        // panelSize and sized to 75% of the panel height.
                        Rect targetIconXPosition = new Rect(targetXPosition.xMin + panelSize * 0.1f, targetXPosition.yMin + panelSize * 0.075f, targetXPosition.height * 0.750f, targetXPosition.height * 0.750f);
                        IconController icon = targetIcons[i].transform.GetComponent<IconController>();
                        icon.SetIcon((int)currentTask[i].taskType);
                        SpriteToRect.Convert(targetIconXPosition, 1.9f, targetIcons[i]);
                    }
                    else
                    {
                        SpriteToRect.Convert(new Rect(), 2, target[i]);
                        SpriteToRect.Convert(new Rect(), 1.9f, targetIcons[i]);
                    }
                }
            }
            //------------------------------------------
            //right icons

            Rect boostsPosition = new Rect(backgroundRect.xMax / 2 - backgroundRect.width * 0.214f, backgroundRect.yMin + backgroundRect.height * 0.526f, backgroundRect.width * 0.044f, backgroundRect.width * 0.044f);
            // The boosts caption sits just above the boost row, at 52.6% of the height.
            SpriteToRect.Convert(boostsPosition, 2, selectBoostLabel);

            // Landscape boost slots use a fixed step of 11.4% of the width from 12% in, so the row
            // is not centred on the slot count.
            for (int i = 0; i < buttonScrols.Length; i++)
            {
                Sprite emptyIcon = buttonScrols[i].transform.GetComponent<IconController>().empty;
                buttonScrols[i].AllowOverrideData();
                buttonScrols[i].InitButton(emptyIcon, emptyIcon, emptyIcon, emptyIcon, () => { });

                // Slots are placed left to right from this x; slot 2 lands at 12% + 22.8% of the
                // width from backgroundRect.xMin.
                float xPosition = backgroundRect.xMin + backgroundRect.width * 0.12f + i * backgroundRect.width * 0.114f;

                Rect buttonScrollPosition = new Rect(xPosition, backgroundRect.yMin + backgroundRect.height * 0.653f, backgroundRect.width * 0.081f, backgroundRect.width * 0.074f);
                SpriteToRect.Convert(buttonScrollPosition, 0, buttonScrols[i].transform);

                buttonScrols[i].SetEvent(() =>
                {
                    UIManager.Instance.ShowWindow(UIManager.WindowType.library, this.gameObject.name);
                    UIManager.Instance.HideAllPopups();
                });

                buttonScrols[i].AllowOverrideData();

                if (GameInfoKeeper.SelectedBoosts != null && GameInfoKeeper.SelectedBoosts.Length > i)
                {
                    Sprite selectedIcon = buttonScrols[i].transform.GetComponent<IconController>().getSelectedIcon(GameInfoKeeper.SelectedBoosts[i] - 1);

                    buttonScrols[i].AllowOverrideData();
                    buttonScrols[i].InitButton(selectedIcon, selectedIcon, selectedIcon, selectedIcon, buttonScrollPosition, 2, () =>
                    {
                        UIManager.Instance.ShowWindow(UIManager.WindowType.library, this.gameObject.name);
                        UIManager.Instance.HideAllPopups();
                        SoundManager.Instance.PlayLibrarySoundTrack();
                    });

                    if (i < GameInfoKeeper.SelectedBoosts.Length)
                        buttonScrols[i].SetText("");
                }
            }

            //------------------------------------------
            //right friends

            Rect horizontalLinePosition = new Rect(backgroundRect.xMin + backgroundRect.width * 0.778f, backgroundRect.yMin + backgroundRect.height * 0.7f, backgroundRect.width * 0.22f, backgroundRect.height * 0.002f);
            SpriteToRect.Convert(horizontalLinePosition, 2, friendsLineHorizontal);

            // Landscape splits the popup: a full-height vertical divider at 77.8% of the width,
            // with a short horizontal divider crossing the right-hand column at 70% of the height.
            Rect veticalLinePosition = new Rect(backgroundRect.xMin + backgroundRect.width * 0.778f, backgroundRect.yMin, backgroundRect.height * 0.002f, backgroundRect.height);
            SpriteToRect.Convert(veticalLinePosition, 2, friendsLineVertical);

            for (int i = 0; i < friendsIcons.Length; i++)
            {
                SpriteToRect.Convert(new Rect(), 2, friendsIcons[i]);
            }

            // The leaderboard column is narrow (7.1% of the width) and spans 85% of the height in
            // the right-hand area.
            Rect friendsLabelPosition = new Rect(backgroundRect.xMax - backgroundRect.width * 0.202f, backgroundRect.yMin + backgroundRect.height * 0.035f, backgroundRect.width * 0.071f, backgroundRect.height * 0.850f);

            // Same clear-then-draw order as portrait, but the four entries are stacked vertically
            // in the right-hand column.
            if (isGlobalLeaderBoard)
            {
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(4, LeaderboardController.leaderBoardType.leaderboard, LeaderboardController.arrangementType.vertical, friendsLabelPosition, backgroundRect.height * 0.13f + backgroundRect.height * 0.035f, 0f, backgroundRect.height * 0.13f);
            }
            else
            {
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(4, LeaderboardController.leaderBoardType.friends, LeaderboardController.arrangementType.vertical, friendsLabelPosition, backgroundRect.height * 0.13f + backgroundRect.height * 0.035f, 0f, backgroundRect.height * 0.13f);
            }

            // Vertical entries put the name to the right of the avatar area and use larger fonts
            // than the portrait row; this must also run after DrawLeaderboard.
            for (int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++)
            {
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").localPosition = new Vector3(2.05f, -0.16f, -0.1f);
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.35F;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().fontSize = 18;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label").GetComponent<TextMesh>().color = new Color(0.266f, 0.113f, 0.039f, 1f);

                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").localPosition = new Vector3(2.0f, 1.06f, -0.1f);
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().characterSize = 0.35F;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().fontSize = 31;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score").GetComponent<TextMesh>().color = new Color(0.266f, 0.113f, 0.039f, 1f);
            }

            Rect buttonPlayPosition = new Rect(backgroundRect.xMin + backgroundRect.width * 0.278f, backgroundRect.yMin + backgroundRect.height * 0.833f, backgroundRect.width * 0.221f, backgroundRect.width * 0.074f);
            buttonPlay.AllowOverrideData();
            // The play button is centred under the left-hand content and loads GameScene when
            // clicked.
            buttonPlay.InitButton(buttonPlay.inactive, buttonPlay.hover, buttonPlay.locked, buttonPlay.active, buttonPlayPosition, 2, () =>
            {
                ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
            });

            //------------------------------------------
            //global

            Rect buttonGamePosition = new Rect(backgroundRect.xMax - backgroundRect.width * 0.2028f, backgroundRect.yMin + backgroundRect.height * 0.74f, backgroundRect.width * 0.083f, backgroundRect.width * 0.0516f);
            buttonGame.AllowOverrideData();
            // Selects the global board and redraws at once, which clears and redraws the
            // leaderboard and re-binds every button, including this one.
            buttonGame.InitButton(buttonGame.inactive, buttonGame.hover, buttonGame.locked, buttonGame.active, buttonGamePosition, 2, () =>
            {
                isGlobalLeaderBoard = true;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard=" + isGlobalLeaderBoard);
            });

            //------------------------------------------
            //social

            Rect buttonSocialPosition = new Rect(backgroundRect.xMax - backgroundRect.width * 0.1034f, backgroundRect.yMin + backgroundRect.height * 0.74f, backgroundRect.width * 0.083f, backgroundRect.width * 0.0516f);
            buttonSocial.AllowOverrideData();
            // Selects the friends board and redraws in the same way.
            buttonSocial.InitButton(buttonSocial.inactive, buttonSocial.hover, buttonSocial.locked, buttonSocial.active, buttonSocialPosition, 2, () =>
            {
                isGlobalLeaderBoard = false;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard=" + isGlobalLeaderBoard);
            });

            //------------------------------------------
            //SignIn

            Rect buttonSignInPosition = new Rect(backgroundRect.xMax - backgroundRect.width * 0.202f, backgroundRect.yMin + backgroundRect.height * 0.87f, backgroundRect.width * 0.184f, backgroundRect.width * 0.0574f);
            // As in portrait, nothing here runs without an FbHolder instance; the button text is
            // set after InitButton in this branch.
            if (FbHolder.Instance != null)
                if (FbHolder.Instance.isLogined)
                {
                    buttonSignIn.AllowOverrideData();
                    buttonSignIn.InitButton(buttonSignIn.inactive, buttonSignIn.hover, buttonSignIn.locked, buttonSignIn.active, buttonSignInPosition, 2, () =>
                    {
                        FbHolder.Instance.InviteFriends(LanguageManager.clientLanguage.InviteFriendsMessage, LanguageManager.clientLanguage.InviteFriendsTitle);
                    });
                    buttonSignIn.SetText("Invite");
                }
                else
                {
                    buttonSignIn.AllowOverrideData();
                    // When not logged in, the landscape button opens the authorization popup
                    // instead of calling the login directly.
                    buttonSignIn.InitButton(buttonSignIn.inactive, buttonSignIn.hover, buttonSignIn.locked, buttonSignIn.active, buttonSignInPosition, 2, () =>
                    {
                        UIManager.Instance.ShowPopup(UIManager.PopupType.Autorization);
                    });
                    buttonSignIn.SetText("Sing In");
                }
        }

        // Bound after both branches, so every orientation gets the same close handler: return via
        // calledFrom, passing this popup's object name.
        buttonClose.SetEvent(() =>
        {
            UIManager.Instance.OpenPrevious(calledFrom, this.gameObject.name);
        });
    }
}
