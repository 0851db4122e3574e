/*
 * Builds the end-of-level popup and sizes every sprite and button from backgroundRect. There is
 * one full layout for portrait and another for landscape. Awake hooks the orientation event, so
 * the whole popup is rebuilt on each rotation. Each pass reads the win flag, the current score
 * against three thresholds, the level's task list, the leaderboard mode and the social login
 * state. Button callbacks set up here change player lives and mana, load scenes or open other
 * popups, and the landscape leaderboard buttons call Draw again, so Draw must stay safe to rerun.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Apart from inspector-assigned renderers and buttons, its only runtime state is the win flag, the
/// cached level tasks and the leaderboard mode.
/// </summary>
public class PopupEndOfGame : Popup {
    /// <summary>
    /// Selects the win or fail layout on every Draw. The close callback reads it at click time
    /// rather than at draw time, so changing it after a draw changes what close does.
    /// </summary>
    public bool isWin = true;
    public SpriteRenderer levelIcon;
    public SpriteRenderer levelNumber;

    /// <summary>
    /// Lit stars, each paired with a disabled renderer below. For any star that is drawn, one of
    /// the pair gets the star's rect and the other gets an empty Rect.
    /// </summary>
    public SpriteRenderer starOne;
    public SpriteRenderer starTwo;
    public SpriteRenderer starTop;

    public SpriteRenderer starOneDisabled;
    public SpriteRenderer starTwoDisabled;
    public SpriteRenderer starTopDisabled;

    /// <summary>
    /// Receives the current score as text on both win and fail draws, whenever a GameManager
    /// instance exists.
    /// </summary>
    public TextMesh scores;
    public SpriteRenderer successScore;
    public SpriteRenderer success;

    /// <summary>
    /// Needs children named magic_win and magic_lose, because Draw toggles them by name and
    /// FindChild returns null for a missing child.
    /// </summary>
    public SpriteRenderer animatedHero;

    public SpriteRenderer failed;

    /// <summary>
    /// Indexed in step with failedTargetsBG, so it needs at least as many entries, and each entry
    /// needs an IconController component.
    /// </summary>
    public SpriteRenderer[] failedTargetsIcon;
    public SpriteRenderer[] failedTargetsBG;

    public SpriteWidgetController buttonReplay;
    public SpriteWidgetController buttonContinue;

    public SpriteWidgetController buttonClosePopup;

    public SpriteRenderer friendsLineHorizontal;
    public SpriteRenderer friendsLineVertical;

    /// <summary>
    /// The length of friendsIcon drives the heart-button loops, and buttonFriendsHeart is indexed
    /// with the same i, so it must be at least as long.
    /// </summary>
    public SpriteRenderer[] friendsIcon;
    public SpriteWidgetController[] buttonFriendsHeart;

    public SpriteWidgetController buttonGame;
    public SpriteWidgetController buttonSocial;

    public SpriteWidgetController buttonShare;

    /// <summary>
    /// Assigned only on fail draws, and only when GameInfoKeeper.currentlevelInfo is non-null;
    /// otherwise the value from an earlier draw stays.
    /// </summary>
    LevelInfo currentLevelInfo;
    /// <summary>
    /// Array copy of the level's tasksPrelevel; its length decides how many failed-task slots get a
    /// rect.
    /// </summary>
    TaskInfo[] currentTask;

	public LeaderboardController friendsLeaderboard;
	/// <summary>
	/// Chooses the global leaderboard type or the friends type for DrawLeaderboard. Only the
	/// landscape game and social buttons change it.
	/// </summary>
	bool isGlobalLeaderBoard = false;

    /// <summary>
    /// The subscription comes before the first draw so that later orientation changes rebuild the
    /// layout. Drawing once prepares every element, and deactivating afterwards leaves the popup
    /// hidden. Deactivation also stops any star-sound coroutines this first draw started, since
    /// Unity halts coroutines on inactive objects.
    /// </summary>
    protected void Awake() {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Parameterless entry point used by callers and by the leaderboard buttons; it forwards the
    /// current orientation.
    /// </summary>
    public override void Draw() {
        Draw(OrientationController.currentOrientation);
    }

    /// <summary>
    /// Rebuilds the whole popup in one pass. Both the base call and the layout branch read
    /// OrientationController.currentOrientation, so the parameter does not pick the branch. An
    /// orientation that is neither portrait nor landscape leaves everything after the close button
    /// untouched.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation) {
        // Runs before any layout here, because every rect below is derived from backgroundRect.
        base.Draw(OrientationController.currentOrientation);

        // Close behaves the same in both orientations, so it is wired before the orientation
        // branch.
        buttonClose.AllowOverrideData();
        // On a win the click goes straight back to the location scene. On a loss it first copies
        // GameManager's mana into PlayerInfoIO.
        buttonClose.SetEvent(()=> {
            if(isWin)
                ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
            else {
                PlayerInfoIO.mana = GameManager.Instance.mana;
                ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
            }
        });

        // Portrait anchors horizontally on backgroundRect.xMax / 2 and scales offsets and sizes by
        // backgroundRect.height, so the layout grows with the popup's height.
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
            Rect levelIconRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.06f, backgroundRect.yMin - backgroundRect.height * 0.018f, backgroundRect.height * 0.125f, backgroundRect.height * 0.12f);
            SpriteToRect.Convert(levelIconRect, 3, levelIcon);

            Rect levelNumberRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.057f, backgroundRect.yMin + backgroundRect.height * 0.09f, backgroundRect.height * 0.13f, backgroundRect.height * 0.05f);
            SpriteToRect.Convert(levelNumberRect, 2, levelNumber);
            // levelNumber needs a child named label. Its text joins the localized caption and
            // GameInfoKeeper.LevelId with a single space.
            levelNumber.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LevelComplete + " " + GameInfoKeeper.LevelId;

            // Stars are placed only on a win and only when a GameManager exists. With no
            // GameManager, the star renderers keep whatever rects an earlier draw gave them.
            if (isWin) {
                if (GameManager.Instance != null) {
                    // scoresRequired needs at least three entries. Each star is tested on its own
                    // with >=, so a score equal to a threshold earns that star. Example:
                    // thresholds 1000, 2000 and 3000 with a score of 2000 light stars one and two,
                    // show the disabled third star, and start sounds at 0.1 s and 0.5 s.
                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[0]) {
                        Rect starOneRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.16f, backgroundRect.yMin + backgroundRect.height * 0.126f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(starOneRect, 2, starOne);
                        SpriteToRect.Convert(new Rect (), 2, starOneDisabled);
                        // The delays 0.1, 0.5 and 0.9 s stagger the sounds. Each coroutine is
                        // independent, so a missed star leaves a silent gap rather than moving the
                        // next sound earlier. Every Draw that reaches this point starts it again,
                        // including redraws caused by rotation.
                        StartCoroutine(PlayStarSound(0.1f));
                    }
                    else {
                        Rect starOneDisabledRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.16f, backgroundRect.yMin + backgroundRect.height * 0.126f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(new Rect(), 2, starOne);
                        SpriteToRect.Convert(starOneDisabledRect, 2, starOneDisabled);
                    }

                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[1]) {
                        Rect starTwoRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.0455f, backgroundRect.yMin + backgroundRect.height * 0.147f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(starTwoRect, 2, starTwo);
                        SpriteToRect.Convert(new Rect(), 2, starTwoDisabled);
                        StartCoroutine(PlayStarSound(0.5f));
                    }
                    else {
                        Rect starTwoDisabledRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.0455f, backgroundRect.yMin + backgroundRect.height * 0.147f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(new Rect(), 2, starTwo);
                        SpriteToRect.Convert(starTwoDisabledRect, 2, starTwoDisabled);
                    }

                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[2]) {
                        Rect starTopRect = new Rect(backgroundRect.xMax / 2f + backgroundRect.height * 0.065f, backgroundRect.yMin + backgroundRect.height * 0.126f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(starTopRect, 2, starTop);
                        SpriteToRect.Convert(new Rect(), 2, starTopDisabled);
                        StartCoroutine(PlayStarSound(0.9f));
                    }
                    else {
                        Rect starTopDisabledRect = new Rect(backgroundRect.xMax / 2f + backgroundRect.height * 0.065f, backgroundRect.yMin + backgroundRect.height * 0.126f, backgroundRect.height * 0.09f, backgroundRect.height * 0.09f);
                        SpriteToRect.Convert(new Rect(), 2, starTop);
                        SpriteToRect.Convert(starTopDisabledRect, 2, starTopDisabled);
                    }
                }
            }
            else {
                // On a loss all six star renderers, lit and disabled, are given an empty Rect.
                SpriteToRect.Convert(new Rect(), 2, starOne);
                SpriteToRect.Convert(new Rect(), 2, starTwo);
                SpriteToRect.Convert(new Rect(), 2, starTop);

                SpriteToRect.Convert(new Rect(), 2, starTopDisabled);
                SpriteToRect.Convert(new Rect(), 2, starTwoDisabled);
                SpriteToRect.Convert(new Rect(), 2, starOneDisabled);
            }

            // The score block's vertical position depends on the outcome: 0.23 of height on a win,
            // 0.135 on a loss, where the task slots sit at 0.235.
            if (isWin) {
                Rect successScoreRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.12f, backgroundRect.yMin + backgroundRect.height * 0.23f, backgroundRect.height * 0.28f, backgroundRect.height * 0.068f);
                SpriteToRect.Convert(successScoreRect, 2, successScore);
                if (GameManager.Instance != null) {
                    // Concatenating with an empty string turns the integer score into text.
                    scores.text = "" + GameManager.Instance.scoresCurrent;
                }

                // The success banner is 0.461 of height wide and is centred by starting 0.229 of
                // height left of the anchor.
                Rect successRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.229f, backgroundRect.yMin + backgroundRect.height * 0.248f, backgroundRect.height * 0.461f, backgroundRect.height * 0.237f);
                SpriteToRect.Convert(successRect, 2, success);
                // success needs a child named label; the banner text is set from the localized
                // success string on every win draw.
                success.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LevelCompleteSuccess;
            }
            else {
                // The task list is refreshed on every fail draw so that the task slots follow the
                // level currently recorded in GameInfoKeeper.
                if (GameInfoKeeper.currentlevelInfo != null) {
                    currentLevelInfo = GameInfoKeeper.currentlevelInfo;
                    currentTask = currentLevelInfo.tasksPrelevel.ToArray();
                }
                Rect successScoreRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.13f, backgroundRect.yMin + backgroundRect.height * 0.135f, backgroundRect.height * 0.28f, backgroundRect.height * 0.068f);
                SpriteToRect.Convert(successScoreRect, 2, successScore);
                if (GameManager.Instance != null) {
                    scores.text = "" + GameManager.Instance.scoresCurrent;
                }

                // The failed banner takes the same vertical band as the success banner, but is
                // narrower (0.39 against 0.461 of height) and is centred to match.
                Rect failedRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.195f, backgroundRect.yMin + backgroundRect.height * 0.248f, backgroundRect.height * 0.39f, backgroundRect.height * 0.237f);
                SpriteToRect.Convert(failedRect, 2, failed);
                failed.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LevelFailed;

                // Slots with i below currentTask.Length get a background and an icon. Slots beyond
                // that get empty rects, so the row holds only as many slots as there are tasks.
                if (currentLevelInfo != null) {
                    for (int i = 0; i < failedTargetsBG.Length; ++i) {
                        if (currentTask.Length > i) {
                            // The slots are centred. size is 0.065 of height, gaps are half a
                            // slot, range is the span of n slots plus n-1 gaps, and startPos
                            // centres that span on half the width. Example: height 100, width 80
                            // and three tasks give size 6.5, offset 3.25, range 3*9.75-3.25 = 26
                            // and startPos 40-13 = 27, so x = 27, 36.75 and 46.5. These x values
                            // are measured from zero, not from xMin.
                            float size = backgroundRect.height * 0.065f;
                            float offset = size / 2f;
                            float half = backgroundRect.width / 2f;
                            float range = currentTask.Length * (size + offset)-offset;
                            float startPos = half - range / 2f;
                            float yourPos = startPos + (size + offset) * i;


                            float picStart = backgroundRect.xMin + backgroundRect.width * 0.195f + i * backgroundRect.width * 0.166f;
                            Rect failedTargetBGrect = new Rect(yourPos, backgroundRect.yMin + backgroundRect.height * 0.235f, backgroundRect.height * 0.065f, backgroundRect.height * 0.07f);
                            SpriteToRect.Convert(failedTargetBGrect, 2, failedTargetsBG[i]);

                            float iconPicStart = backgroundRect.xMin + backgroundRect.width * 0.195f + i * backgroundRect.width * 0.166f;
                            // The icon is inset from its background by 7.5% of the background's
                            // width. It is 0.055 of height square, slightly smaller than the
                            // 0.065-wide background.
                            Rect failedTargetRect = new Rect(failedTargetBGrect.xMin +failedTargetBGrect.width * 0.075f, backgroundRect.yMin + backgroundRect.height * 0.238f, backgroundRect.height * 0.055f, backgroundRect.height * 0.055f);
                            IconController currentIcon = failedTargetsIcon[i].transform.GetComponent<IconController>();
							// The integer value of the task's taskType enum is the icon index
							// handed to IconController.
							currentIcon.SetIcon((int)currentTask[i].taskType);
                            SpriteToRect.Convert(failedTargetRect, 1.9f, failedTargetsIcon[i]);
                        }
                        else {
                            SpriteToRect.Convert(new Rect(), 2, failedTargetsBG[i]);
                            SpriteToRect.Convert(new Rect(), 2, failedTargetsIcon[i]);
                        }
                    }
                }
            }

            // Win and loss use the same hero rect. Only the active child differs: magic_win on a
            // win, magic_lose on a loss.
            if (isWin) {
                Rect animatedHeroRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.106f, backgroundRect.yMin + backgroundRect.height * 0.396f, backgroundRect.height * 0.245f, backgroundRect.height * 0.26f);

                animatedHero.transform.FindChild("magic_win").gameObject.SetActive(true);
                animatedHero.transform.FindChild("magic_lose").gameObject.SetActive(false);
                SpriteToRect.Convert(animatedHeroRect, 1f, animatedHero);
            }
            else {
                Rect animatedHeroRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.106f, backgroundRect.yMin + backgroundRect.height * 0.396f, backgroundRect.height * 0.245f, backgroundRect.height * 0.26f);

                animatedHero.transform.FindChild("magic_win").gameObject.SetActive(false);
                animatedHero.transform.FindChild("magic_lose").gameObject.SetActive(true);
                SpriteToRect.Convert(animatedHeroRect, 1f, animatedHero);
            }

            // Replay sits left of centre at 0.675 of height and shares its row and size with the
            // continue and close buttons.
            Rect replayRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.25f, backgroundRect.yMin + backgroundRect.height * 0.675f, backgroundRect.height * 0.23f, backgroundRect.height * 0.077f);
            buttonReplay.AllowOverrideData();
            buttonReplay.SetText(LanguageManager.clientLanguage.LevelCompleteReplay);
            buttonReplay.InitButton(buttonReplay.inactive, buttonReplay.hover, buttonReplay.locked, buttonReplay.active, replayRect, 2, () => {
                // With lives left, a replay spends one life, copies the mana and reloads
                // GameScene. At zero lives it opens the LifeRequest popup and leaves lives
                // unchanged.
                if (PlayerInfoIO.lives > 0) {
                    PlayerInfoIO.lives--;
                    PlayerInfoIO.mana = GameManager.Instance.mana;
                    ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
                }
                else {
                    UIManager.Instance.ShowPopup(UIManager.PopupType.LifeRequest);
                    return;
                }
            });

            // On a win, buttonContinue is laid out in the right-hand slot. On a loss,
            // buttonClosePopup takes that same rect instead, and the other of the two is not
            // touched in this pass.
            if (isWin) {
                Rect continueRect = new Rect(backgroundRect.xMax / 2f + backgroundRect.height * 0.035f, backgroundRect.yMin + backgroundRect.height * 0.675f, backgroundRect.height * 0.23f, backgroundRect.height * 0.077f);
                buttonContinue.AllowOverrideData();
                buttonContinue.SetText(LanguageManager.clientLanguage.LevelCompleteContinue);
                buttonContinue.InitButton(buttonContinue.inactive, buttonContinue.hover, buttonContinue.locked, buttonContinue.active, continueRect, 2, () => {
                    // The last level on a location returns to the Lobby scene; any other level
                    // returns to the location scene named by lastLocationName.
                    if(GameInfoKeeper.IsLastLevelOnLocation) {
                        ApplicationContainer.Instance.SceneManager.LoadScene("Lobby");
                    }
                    else {
                        ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                    }
                });
                // The green arrow is shown only when LevelId is 1 and PlayerInfoIO does not yet
                // report level 1 as passed; the ternary just passes that boolean through.
                buttonContinue.transform.FindChild("arrowGreen").gameObject.SetActive(GameInfoKeeper.LevelId == 1 && PlayerInfoIO.IsLevelPassed(1)==false? true : false);
            }
            else {
                Rect continueRect = new Rect(backgroundRect.xMax / 2f + backgroundRect.height * 0.035f, backgroundRect.yMin + backgroundRect.height * 0.675f, backgroundRect.height * 0.23f, backgroundRect.height * 0.077f);
                buttonClosePopup.AllowOverrideData();
                buttonClosePopup.SetText(LanguageManager.clientLanguage.LevelFailedClose);
                buttonClosePopup.InitButton(buttonClosePopup.inactive, buttonClosePopup.hover, buttonClosePopup.locked, buttonClosePopup.active, continueRect, 2, () => {
                    // After a loss, closing always decrements lives, copies the mana and returns
                    // to the location scene.
                    PlayerInfoIO.lives--;
                    PlayerInfoIO.mana = GameManager.Instance.mana;
                    ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                });
            }

            // A full-width divider at 0.78 of height sits above the leaderboard row. The vertical
            // divider is used only in landscape, so here it gets an empty Rect.
            Rect lineHorizontalRect = new Rect(backgroundRect.xMin, backgroundRect.yMin + backgroundRect.height * 0.78f, backgroundRect.width, backgroundRect.height * 0.002f);
            SpriteToRect.Convert(lineHorizontalRect, 2, friendsLineHorizontal);
 
            SpriteToRect.Convert(new Rect(),2,friendsLineVertical);

            // The leaderboard row starts 0.255 of height left of the xMax / 2 anchor, at 0.801 of
            // height.
            Rect leadersRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.255f, backgroundRect.yMin + backgroundRect.height * 0.801f, backgroundRect.width*1.1f, backgroundRect.height * 0.07f);

			// Both modes clear the list first, then request three entries arranged horizontally
			// with a spacing of height*0.08 + width*0.19. Only the leaderboard type differs
			// between them.
			if (isGlobalLeaderBoard) {
				friendsLeaderboard.ClearLeaderBoardList ();
				friendsLeaderboard.DrawLeaderboard (3,LeaderboardController.leaderBoardType.leaderboard, LeaderboardController.arrangementType.horizontal, leadersRect, backgroundRect.height * 0.08f + backgroundRect.width * 0.19f, backgroundRect.height * 0.08f + backgroundRect.width * 0.02f, backgroundRect.height * 0.08f);
				
			} else {
				friendsLeaderboard.ClearLeaderBoardList ();
				friendsLeaderboard.DrawLeaderboard (3, LeaderboardController.leaderBoardType.friends, LeaderboardController.arrangementType.horizontal, leadersRect, backgroundRect.height * 0.08f + backgroundRect.width * 0.19f, backgroundRect.height * 0.08f + backgroundRect.width * 0.02f, backgroundRect.height * 0.08f);
			}


			// Restyles the label and label_score children of each item in leaderboardItems. It has
			// to follow DrawLeaderboard, since it styles the items present at that point, and
			// every item needs both children.
			for (int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++) {
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").localPosition = new Vector3 (-0.05f, -1.49f, -0.1f);
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().characterSize = 0.35f;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().fontSize = 15;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().fontStyle = FontStyle.Bold;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().color = new Color (0.266f, 0.113f, 0.039f);
				
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").localPosition = new Vector3 (-1.0f, -1.36f, -0.1f);
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().characterSize = 0.35f;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().fontSize = 20;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().fontStyle = FontStyle.Bold;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().color = new Color (0.266f, 0.113f, 0.039f);
			}

            // Heart buttons line up with the leaderboard entries, because heartPicStart steps by
            // the same height*0.08 + width*0.19 spacing passed to DrawLeaderboard. Example: with
            // height 100 and width 80, the hearts start 16 left of the anchor and step by 23.2.
            for (int i = 0; i < friendsIcon.Length; i++) {
                if (i<friendsLeaderboard.leaderboardItems.Count) {
                    float picStart = backgroundRect.xMin + backgroundRect.width * 0.033f + i * backgroundRect.width * 0.33f;
                    Rect friendsIconRect = new Rect(picStart, backgroundRect.yMin + backgroundRect.height * 0.8f, backgroundRect.height * 0.083f, backgroundRect.height * 0.09f);
                    // friendsIcon renderers get an empty Rect in both branches of this loop.
                    SpriteToRect.Convert(new Rect(), 2, friendsIcon[i]);

                    float heartPicStart = backgroundRect.xMax / 2f - backgroundRect.height * 0.16f + i * (backgroundRect.height * 0.08f + backgroundRect.width * 0.19f);
                    Rect heartRect = new Rect(heartPicStart, backgroundRect.yMin + backgroundRect.height * 0.801f, backgroundRect.height * 0.07f, backgroundRect.height * 0.065f);
                    buttonFriendsHeart[i].AllowOverrideData();

                    // In portrait, each heart sends a life request through FbHolder with the
                    // localized message and title.
                    buttonFriendsHeart[i].InitButton(buttonFriendsHeart[i].inactive, buttonFriendsHeart[i].hover, buttonFriendsHeart[i].locked, buttonFriendsHeart[i].active, heartRect, 2, () => {
                        FbHolder.Instance.AskForLife(LanguageManager.clientLanguage.AskLifeMessage, "YOUR_OG_OBJECT_ID", "data", LanguageManager.clientLanguage.AskLifeTitle);
                        });
                }
                else {
                    SpriteToRect.Convert(new Rect(), 2, friendsIcon[i]);

                    buttonFriendsHeart[i].AllowOverrideData();
                    // Slots past leaderboardItems.Count still get a button with the same callback,
                    // but with an empty Rect.
                    buttonFriendsHeart[i].InitButton(buttonFriendsHeart[i].inactive, buttonFriendsHeart[i].hover, buttonFriendsHeart[i].locked, buttonFriendsHeart[i].active, new Rect(), 2, () => {
                        FbHolder.Instance.AskForLife(LanguageManager.clientLanguage.AskLifeMessage, "YOUR_OG_OBJECT_ID", "data", LanguageManager.clientLanguage.AskLifeTitle);
                        });
                }
            }

            // In portrait the game and social buttons are laid out, but their callbacks return at
            // once, so the leaderboard mode cannot be switched from this orientation.
            Rect gameRect = new Rect(backgroundRect.xMin + backgroundRect.height * 0.02f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.095f, backgroundRect.height * 0.06f);
            buttonGame.AllowOverrideData();
            buttonGame.InitButton(buttonGame.inactive, buttonGame.hover, buttonGame.locked, buttonGame.active, gameRect, 2, () => {
                return;
            });
            Rect socialRect = new Rect(backgroundRect.xMin + backgroundRect.height * 0.13f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.095f, backgroundRect.height * 0.06f);
            buttonSocial.AllowOverrideData();
            buttonSocial.InitButton(buttonSocial.inactive, buttonSocial.hover, buttonSocial.locked, buttonSocial.active, socialRect, 2, () => {
                return;
            });        

            Rect shareRect = new Rect(backgroundRect.xMax - backgroundRect.height * 0.21f, backgroundRect.yMin + backgroundRect.height * 0.928f, backgroundRect.height * 0.188f, backgroundRect.height * 0.06f);
			// The share button is set up only when FbHolder has an instance, and both login states
			// show the same localized caption.
			if (FbHolder.Instance != null) {
				if (FbHolder.Instance.isLogined) {			
					buttonShare.AllowOverrideData ();
					// When already logged in, the click opens the friend-invite dialog with
					// localized text.
					buttonShare.InitButton (buttonShare.inactive, buttonShare.hover, buttonShare.locked, buttonShare.active, shareRect, 2, () => {
						FbHolder.Instance.InviteFriends (LanguageManager.clientLanguage.InviteFriendsMessage, LanguageManager.clientLanguage.InviteFriendsTitle);
					});
					buttonShare.SetText (LanguageManager.clientLanguage.LevelCompleteInviteFriends);
				} else {			
					buttonShare.AllowOverrideData ();
					buttonShare.InitButton (buttonShare.inactive, buttonShare.hover, buttonShare.locked, buttonShare.active, shareRect, 2, () => {
						// isLogined is checked again at click time, so a login completed after
						// this draw skips FBLogin.
						if (!FbHolder.Instance.isLogined) {
							FbHolder.Instance.FBLogin ();
						}
					});
					buttonShare.SetText (LanguageManager.clientLanguage.LevelCompleteInviteFriends);
				}
			}
        }
        else if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
            // Landscape measures from xMin in fractions of width. The right-hand 22% of the width,
            // past the vertical divider at 0.778, holds the leaderboard column.
            Rect levelIconRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.357f, backgroundRect.yMin - backgroundRect.height * 0.032f, backgroundRect.width * 0.113f, backgroundRect.width * 0.1f);
            SpriteToRect.Convert(levelIconRect, 2, levelIcon);

            // The level number hangs from the icon: its y is levelIconRect.yMax minus 15% of the
            // icon's height.
            Rect levelNumberRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.363f, levelIconRect.yMax - levelIconRect.height * 0.15f, backgroundRect.width * 0.108f, backgroundRect.width * 0.048f);
            SpriteToRect.Convert(levelNumberRect, 3, levelNumber);

            if (isWin) {
                if (GameManager.Instance != null) {
                    // Each star rect is computed once and goes to either the lit or the disabled
                    // renderer. The thresholds work as in portrait, but the sound delays are 0.5,
                    // 1 and 1.5 s.
                    Rect starOneRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.2785f, backgroundRect.yMin + backgroundRect.height * 0.193f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);
                    Rect starTwoRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.3774f, backgroundRect.yMin + backgroundRect.height * 0.225f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);
                    Rect starTopRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.4716f, backgroundRect.yMin + backgroundRect.height * 0.193f, backgroundRect.width * 0.077f, backgroundRect.width * 0.077f);
            
                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[0]) {
                        SpriteToRect.Convert(starOneRect, 2, starOne);
                        SpriteToRect.Convert(new Rect(), 2, starOneDisabled);
                        StartCoroutine(PlayStarSound(0.5f));
                    }
                    else {
                        SpriteToRect.Convert(new Rect(), 2, starOne);
                        SpriteToRect.Convert(starOneRect, 2, starOneDisabled);
                    }

                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[1]) {
                        SpriteToRect.Convert(starTwoRect, 2, starTwo);
                        SpriteToRect.Convert(new Rect(), 2, starTwoDisabled);
                        StartCoroutine(PlayStarSound(1f));
                    }
                    else {
                        SpriteToRect.Convert(new Rect(), 2, starTwo);
                        SpriteToRect.Convert(starTwoRect, 2, starTwoDisabled);
                    }

                    if (GameManager.Instance.scoresCurrent >= GameManager.Instance.scoresRequired[2]) {
                        SpriteToRect.Convert(starTopRect, 2, starTop);
                        SpriteToRect.Convert(new Rect(), 2, starTopDisabled);
                        StartCoroutine(PlayStarSound(1.5f));
                    }
                    else {
                        SpriteToRect.Convert(new Rect(), 2, starTop);
                        SpriteToRect.Convert(starTopRect, 2, starTopDisabled);
                    }
                }
            }
            else {
                SpriteToRect.Convert(new Rect(), 2, starOne);
                SpriteToRect.Convert(new Rect(), 2, starTwo);
                SpriteToRect.Convert(new Rect(), 2, starTop);
            }

            if (isWin) {
                // Only y changes between outcomes: the score block sits at 0.415 of height on a
                // win and at 0.25 on a loss.
                Rect successScoreRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.28f, backgroundRect.yMin + backgroundRect.height * 0.415f, backgroundRect.height * 0.49f, backgroundRect.height * 0.115f);
                SpriteToRect.Convert(successScoreRect, 2, successScore);
                if (GameManager.Instance != null) {
                    scores.text = "" + GameManager.Instance.scoresCurrent;
                }

                Rect successRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.2325f, backgroundRect.yMin + backgroundRect.height * 0.448f, backgroundRect.width * 0.368f, backgroundRect.width * 0.226f);
                SpriteToRect.Convert(successRect, 2, success);
            }
            else {
                // As in portrait, the tasks are reloaded only when GameInfoKeeper has level info.
                if (GameInfoKeeper.currentlevelInfo != null) {
                    currentLevelInfo = GameInfoKeeper.currentlevelInfo;
                    currentTask = currentLevelInfo.tasksPrelevel.ToArray();
                }

                Rect successScoreRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.28f, backgroundRect.yMin + backgroundRect.height * 0.25f, backgroundRect.height * 0.49f, backgroundRect.height * 0.115f);
                SpriteToRect.Convert(successScoreRect, 2, successScore);
                if (GameManager.Instance != null) {
                    scores.text = "" + GameManager.Instance.scoresCurrent;
                }

                Rect failedRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.2325f, backgroundRect.yMin + backgroundRect.height * 0.442f, backgroundRect.width * 0.368f, backgroundRect.width * 0.226f);
                SpriteToRect.Convert(failedRect, 2, failed);


                if (currentLevelInfo != null) {
                    for (int i = 0; i < failedTargetsBG.Length; ++i) {
                        if (currentTask.Length > i) {
                            // Same centring as portrait, but the slot size is 0.055 of width, and
                            // the x used below is shifted left by a quarter of range. Example:
                            // width 200 and two tasks give size 11, offset 5.5, range 2*16.5-5.5 =
                            // 27.5 and startPos 100-13.75 = 86.25, so yourPos is 86.25 and 102.75,
                            // and the rects start at 79.375 and 95.875.
                            float size = backgroundRect.width * 0.055f;
                            float offset = size / 2f;
                            float half = backgroundRect.width / 2f;
                            float range = currentTask.Length * (size + offset) - offset;
                            float startPos = half - range / 2f;
                            float yourPos = startPos + (size + offset) * i;

                            float picStart = backgroundRect.xMin + backgroundRect.width * 0.252f + i * backgroundRect.width * 0.091f;
                            Rect failedTargetBGrect = new Rect(yourPos-range*0.25f, backgroundRect.yMin + backgroundRect.height * 0.414f, backgroundRect.width * 0.055f, backgroundRect.width * 0.060f);
                            SpriteToRect.Convert(failedTargetBGrect, 2, failedTargetsBG[i]);

                            float iconPicStart = backgroundRect.xMin + backgroundRect.width * 0.195f + i * backgroundRect.width * 0.166f;
                            // The icon is inset by 13% of the background's width and 7.5% of its
                            // height, and is 0.042 of width square.
                            Rect failedTargetRect = new Rect(failedTargetBGrect.xMin + failedTargetBGrect.width * 0.13f, failedTargetBGrect.yMin + failedTargetBGrect.height * 0.075f, backgroundRect.width * 0.042f, backgroundRect.width * 0.042f);
                            IconController currentIcon = failedTargetsIcon[i].transform.GetComponent<IconController>();
							currentIcon.SetIcon((int)currentTask[i].taskType);
                            SpriteToRect.Convert(failedTargetRect, 1.9f, failedTargetsIcon[i]);
                        }
                        else {
                            SpriteToRect.Convert(new Rect(), 2, failedTargetsBG[i]);
                            SpriteToRect.Convert(new Rect(), 2, failedTargetsIcon[i]);
                        }
                    }
                }
            }

            if (isWin) {
                // Win and loss share this rect on the left side, and the magic_win or magic_lose
                // child is toggled as in portrait.
                Rect animatedHeroRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.05f, backgroundRect.yMin + backgroundRect.height * 0.345f, backgroundRect.width * 0.198f, backgroundRect.width * 0.211f);

                animatedHero.transform.FindChild("magic_win").gameObject.SetActive(true);
                animatedHero.transform.FindChild("magic_lose").gameObject.SetActive(false);
                SpriteToRect.Convert(animatedHeroRect, 1f, animatedHero);
            }
            else {
                Rect animatedHeroRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.05f, backgroundRect.yMin + backgroundRect.height * 0.345f, backgroundRect.width * 0.198f, backgroundRect.width * 0.211f);

                animatedHero.transform.FindChild("magic_win").gameObject.SetActive(false);
                animatedHero.transform.FindChild("magic_lose").gameObject.SetActive(true);
                SpriteToRect.Convert(animatedHeroRect, 1f, animatedHero);
            }

            // Replay and the continue or close button share a row at 0.831 of height, each 0.2196
            // of width wide.
            Rect replayRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.174f, backgroundRect.yMin + backgroundRect.height * 0.831f, backgroundRect.width * 0.220960f, backgroundRect.width * 0.0727f);
            buttonReplay.AllowOverrideData();
            // Unlike portrait, this callback does not branch on the lives count: every click
            // decrements lives, copies the mana and reloads GameScene.
            buttonReplay.InitButton(buttonReplay.inactive, buttonReplay.hover, buttonReplay.locked, buttonReplay.active, replayRect, 2, () => {
                PlayerInfoIO.lives--;
                PlayerInfoIO.mana = GameManager.Instance.mana;
                ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
            });

            if (isWin) {
                Rect continueRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.4439f, backgroundRect.yMin + backgroundRect.height * 0.831f, backgroundRect.width * 0.2196f, backgroundRect.width * 0.0727f);
                buttonContinue.AllowOverrideData();
                // Landscape Continue always loads the location scene named by lastLocationName;
                // there is no Lobby branch.
                buttonContinue.InitButton(buttonContinue.inactive, buttonContinue.hover, buttonContinue.locked, buttonContinue.active, continueRect, 2, () => {
                    ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                });
            }
            else {
                Rect continueRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.4439f, backgroundRect.yMin + backgroundRect.height * 0.831f, backgroundRect.width * 0.2196f, backgroundRect.width * 0.0727f);
                buttonClosePopup.AllowOverrideData();
                buttonClosePopup.InitButton(buttonClosePopup.inactive, buttonClosePopup.hover, buttonClosePopup.locked, buttonClosePopup.active, continueRect, 2, () => {
                    PlayerInfoIO.lives--;
                    PlayerInfoIO.mana = GameManager.Instance.mana;
                    ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
                });
            }
            // The horizontal divider spans only the leaderboard column, at 0.7 of height. The
            // vertical divider runs the full popup height at 0.778 of width.
            Rect lineHorizontalRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.778f, backgroundRect.yMin + backgroundRect.height * 0.7f, backgroundRect.width * 0.22f, backgroundRect.height * 0.002f);
            SpriteToRect.Convert(lineHorizontalRect, 2, friendsLineHorizontal);

            Rect lineVerticalRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.778f, backgroundRect.yMin, backgroundRect.height * 0.002f, backgroundRect.height);
            SpriteToRect.Convert(lineVerticalRect, 2, friendsLineVertical);

            // This loop gives every friendsIcon slot a heart button, stepping down 0.225 of height
            // per slot from 0.032. The loop after the leaderboard is drawn sets the buttons up
            // again, and that later setup is the last one applied.
            for (int i = 0; i < friendsIcon.Length; i++) {
                float picStart = backgroundRect.yMin + backgroundRect.height * 0.032f + i * backgroundRect.height * 0.225f;
                Rect friendsIconRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.204f, picStart, backgroundRect.width * 0.0724f, backgroundRect.width * 0.079f);
                SpriteToRect.Convert(new Rect(), 2, friendsIcon[i]);
                
                float heartPicStart = backgroundRect.yMin + backgroundRect.height * 0.032f + i * backgroundRect.height * 0.225f;
                Rect heartRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.1194f, heartPicStart, backgroundRect.width * 0.0654f, backgroundRect.width * 0.0639f);
                buttonFriendsHeart[i].AllowOverrideData();                
                buttonFriendsHeart[i].InitButton(buttonFriendsHeart[i].inactive, buttonFriendsHeart[i].hover, buttonFriendsHeart[i].locked, buttonFriendsHeart[i].active, heartRect, 2, () => {
                    UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
                });
            }

            // The column is 0.071 of width wide and 0.85 of height tall. Entries are spaced by
            // height*0.13 + height*0.092, which is 0.222 of height, and the next spacing argument
            // is zero.
            Rect leadersRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.202f, backgroundRect.yMin + backgroundRect.height * 0.035f, backgroundRect.width * 0.071f, backgroundRect.height * 0.85f);

					if (isGlobalLeaderBoard) {
						friendsLeaderboard.ClearLeaderBoardList ();
						friendsLeaderboard.DrawLeaderboard (3,LeaderboardController.leaderBoardType.leaderboard, LeaderboardController.arrangementType.vertical, leadersRect, backgroundRect.height * 0.13f + backgroundRect.height * 0.092f, 0, backgroundRect.width*0.07f);
						
					} else {
						friendsLeaderboard.ClearLeaderBoardList ();
						friendsLeaderboard.DrawLeaderboard (3,LeaderboardController.leaderBoardType.friends, LeaderboardController.arrangementType.vertical, leadersRect, backgroundRect.height * 0.13f + backgroundRect.height * 0.092f, 0, backgroundRect.width*0.07f);
					}

			// Same restyling as portrait but with larger fonts (17 and 31) and label positions
			// adjusted for the vertical column.
			for (int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++) {
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").localPosition = new Vector3 (0.14f, -1.53f, -0.1f);
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().characterSize = 0.35f;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().fontSize = 17;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().fontStyle = FontStyle.Bold;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label").GetComponent<TextMesh> ().color = new Color (0.266f, 0.113f, 0.039f);

				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").localPosition = new Vector3 (-1.35f, -1.42f, -0.1f);
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().characterSize = 0.35f;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().fontSize = 31;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().fontStyle = FontStyle.Bold;
				friendsLeaderboard.leaderboardItems [i].transform.FindChild ("label_score").GetComponent<TextMesh> ().color = new Color (0.266f, 0.113f, 0.039f);
			}

            // The hearts are set up a second time, now against the drawn leaderboard. Slots past
            // leaderboardItems.Count keep a button but get an empty Rect.
            for (int i = 0; i < friendsIcon.Length; i++) {
                if (i < friendsLeaderboard.leaderboardItems.Count) {
                    float picStart = backgroundRect.yMin + backgroundRect.height * 0.032f + i * backgroundRect.height * 0.225f;
                    Rect friendsIconRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.204f, picStart, backgroundRect.width * 0.0724f, backgroundRect.width * 0.079f);
                    SpriteToRect.Convert(new Rect(), 2, friendsIcon[i]);

                    float heartPicStart = backgroundRect.yMin + backgroundRect.height * 0.032f + i * backgroundRect.height * 0.225f;
                    Rect heartRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.1194f, heartPicStart, backgroundRect.width * 0.0654f, backgroundRect.width * 0.0639f);
                    buttonFriendsHeart[i].AllowOverrideData();
                    // In landscape, a heart click only opens the WorkInProgres small popup.
                    buttonFriendsHeart[i].InitButton(buttonFriendsHeart[i].inactive, buttonFriendsHeart[i].hover, buttonFriendsHeart[i].locked, buttonFriendsHeart[i].active, heartRect, 2, () => {
                        UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
                    });
                }
                else {
                    SpriteToRect.Convert(new Rect(), 2, friendsIcon[i]);
                    
                    buttonFriendsHeart[i].AllowOverrideData();
                    buttonFriendsHeart[i].InitButton(buttonFriendsHeart[i].inactive, buttonFriendsHeart[i].hover, buttonFriendsHeart[i].locked, buttonFriendsHeart[i].active, new Rect(), 2, () => {
                        UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
                    });
                }
            }

            // Here the game and social buttons set isGlobalLeaderBoard and call Draw again. That
            // rebuilds the entire popup, so earned-star sounds restart and the leaderboard is
            // reloaded in the new mode.
            Rect gameRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.2028f, backgroundRect.yMin + backgroundRect.height * 0.740f, backgroundRect.width * 0.0830f, backgroundRect.width * 0.0516f);
            buttonGame.AllowOverrideData();
			buttonGame.InitButton(buttonGame.inactive, buttonGame.hover, buttonGame.locked, buttonGame.active, gameRect, 2, () => {
				isGlobalLeaderBoard = true;
				Draw(OrientationController.currentOrientation);
				Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
			});
            Rect socialRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.1034f, backgroundRect.yMin + backgroundRect.height * 0.740f, backgroundRect.width * 0.0830f, backgroundRect.width * 0.0516f);
            buttonSocial.AllowOverrideData();
			buttonSocial.InitButton(buttonSocial.inactive, buttonSocial.hover, buttonSocial.locked, buttonSocial.active, socialRect, 2, () => {
				isGlobalLeaderBoard = false;
				Draw(OrientationController.currentOrientation);
				Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
			});	        

            // The share button is set up only when FbHolder has an instance. When logged in, it
            // invites friends under the caption "Invite". Otherwise it opens the Autorization
            // popup rather than calling FBLogin directly.
            Rect shareRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.202f, backgroundRect.yMin + backgroundRect.height * 0.870f, backgroundRect.width * 0.184f, backgroundRect.width * 0.0574f);
            if (FbHolder.Instance != null) {
                if (FbHolder.Instance.isLogined) {
                    buttonShare.AllowOverrideData();
                    buttonShare.InitButton(buttonShare.inactive, buttonShare.hover, buttonShare.locked, buttonShare.active, shareRect, 2, () => {
                        FbHolder.Instance.InviteFriends(LanguageManager.clientLanguage.InviteFriendsMessage, LanguageManager.clientLanguage.InviteFriendsTitle);
                    });
                    buttonShare.SetText("Invite");
                }
                else {
                    buttonShare.AllowOverrideData();
                    buttonShare.InitButton(buttonShare.inactive, buttonShare.hover, buttonShare.locked, buttonShare.active, shareRect, 2, () => {
                        UIManager.Instance.ShowPopup(UIManager.PopupType.Autorization);
                    });
                    buttonShare.SetText("Sing In");
                }
            }
        }
    }

    /// <summary>
    /// Waits the given number of seconds of scaled game time, so a zero time scale holds the sound
    /// back. It runs only while this object stays active, because deactivation stops its
    /// coroutines.
    /// </summary>
    IEnumerator PlayStarSound(float delay) {
        yield return new WaitForSeconds(delay);
        SoundManager.Instance.PlayStarsLevelEndSoundEvent();
    }
}
