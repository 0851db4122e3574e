/*
 * Lays out a high-score popup over the base Popup background, sizing everything as fractions of
 * backgroundRect. The popup holds a title, a block with the player's own score, two buttons that
 * switch between a global and a friends ranking, and a bordered ranking list. Awake hooks Draw to
 * orientation changes and hides the object, and OnEnable draws it again each time it is shown.
 * isGlobalLeaderBoard is the shared state: the button callbacks set it and redraw, and Draw reads
 * it to choose which list to build. Portrait passes the list to leaderBoardOutput, while landscape
 * builds it through friendsLeaderboard and then styles and places each row itself.
 */
using UnityEngine;
using System;
using ShadowCore.AssetManagement;


public class PopupHighScore : Popup
{
    /// <summary>
    /// This is used only in landscape, which clears and builds it on every Draw and then restyles
    /// its leaderboardItems.
    /// </summary>
    public LeaderboardController friendsLeaderboard;
    /// <summary>
    /// This is used only in portrait, where InitBoard receives the list Rect and the list kind
    /// chosen by isGlobalLeaderBoard.
    /// </summary>
    public LeadersBoardController leaderBoardOutput;
    public SpriteRenderer title;
    public SpriteRenderer score;
    public SpriteWidgetController buttonGlobalRating;
    public SpriteWidgetController buttonFriendsRating;
    public SpriteRenderer userBorderPortrait;
    public SpriteRenderer userBorderPortraitArea;
    public SpriteRenderer userBorderLandscape;
    /// <summary>
    /// These three arrays are indexed by landscape row number, so each needs at least as many
    /// entries as friendsLeaderboard.leaderboardItems.
    /// </summary>
    public SpriteRenderer[] usersBackground;
    public SpriteRenderer[] usersBackgroundNumber;
    public SpriteRenderer[] usersIcons;

    /// <summary>
    /// The two rating callbacks set this and Draw reads it: true builds the global list and false
    /// builds the friends list.
    /// </summary>
    public bool isGlobalLeaderBoard;
    public Rect rect;

    /// <summary>
    /// Awake only subscribes and hides the object. The first layout happens in OnEnable when the
    /// popup is activated.
    /// </summary>
    protected void Awake()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Redrawing on every activation keeps the score text and the chosen list current whenever the
    /// popup opens.
    /// </summary>
    void OnEnable()
    {
        Draw();
    }
    override public void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }
    /// <summary>
    /// Draw is reached from OnEnable, the orientation event and all four rating callbacks. The
    /// orientation argument is not read; currentOrientation selects the branch.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {
        // draw base
        base.Draw(OrientationController.currentOrientation);
        // Unlike the FAQ popup, popupType is assigned here after base.Draw has already run.
        popupType = UIManager.PopupType.HighScore;

        // draw features
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // The title uses the same formula as the FAQ popup: half of xMax minus 0.205 of the
            // height, and 0.425 of the height wide.
            Rect backTitleRect = new Rect(backgroundRect.xMax / 2f - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
            SpriteToRect.Convert(backTitleRect, 2f, title);
            (title.transform.FindChild("label").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HighScoreLeaderboard;

            // The score block starts 0.15 of the height left of the horizontal midpoint and is
            // 0.331 of the height wide. It is not exactly centered: with height 1000 it spans 150
            // left and 181 right of the midpoint.
            Rect rectScore = new Rect(
                backgroundRect.width / 2f - backgroundRect.height * 0.15f, backgroundRect.height * 0.175f,
                backgroundRect.height * 0.331f , backgroundRect.height * 0.18f
                );
            SpriteToRect.Convert(rectScore, 2, score);

            // render atributes score
            (score.transform.FindChild("label_name")).localPosition = new Vector3(0f, 2.09f, -0.1f);
            (score.transform.FindChild("label_name")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_name")).GetComponent<TextMesh>().fontSize = 30;
            (score.transform.FindChild("label_name").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HighScoreYour;
                
            (score.transform.FindChild("label_scores")).localPosition = new Vector3(0f, 0.6f, -0.1f);
            (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().fontSize = 66;
            // The score label is filled only when FbHolder.Instance tests true; otherwise it keeps
            // its previous text. Concatenating with string.Empty turns the scores value into text.
            if (FbHolder.Instance)
            {
                UserInfo tempValue = FbHolder.Instance.getUserProfileData();
                (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().text = string.Empty + tempValue.scores;
            }
                

            (score.transform.FindChild("label_place")).localPosition = new Vector3(0f, -2.13f, -0.1f);
            (score.transform.FindChild("label_place")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_place")).GetComponent<TextMesh>().fontSize = 26;
            (score.transform.FindChild("label_place").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HighScoreResult;

            
            // In portrait both rating buttons get an empty Rect and so are set up with zero size.
            // Their callbacks still set isGlobalLeaderBoard and redraw.
            Rect globalRatingRect = new Rect();
            buttonGlobalRating.AllowOverrideData();
            (buttonGlobalRating.transform.FindChild("label").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HighScoreGlobalRating;
            buttonGlobalRating.InitButton(buttonGlobalRating.inactive, buttonGlobalRating.hover, buttonGlobalRating.locked, buttonGlobalRating.active, globalRatingRect, 2f, () => {
                isGlobalLeaderBoard = true;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
            });
            Rect friendsRatingRect = new Rect();
            buttonFriendsRating.AllowOverrideData();
            (buttonFriendsRating.transform.FindChild("label").transform).GetComponent<TextMesh>().text = LanguageManager.clientLanguage.HighScoreFriendsRating;
            buttonFriendsRating.InitButton(buttonFriendsRating.inactive, buttonFriendsRating.hover, buttonFriendsRating.locked, buttonFriendsRating.active, friendsRatingRect, 2f, () => {
                isGlobalLeaderBoard = false;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
            });

            // Portrait collapses the landscape border to an empty Rect, and landscape does the
            // same to the portrait border, so only the current orientation's border has size.
            Rect rectUserBorderLandscape = new Rect();
            SpriteToRect.Convert(rectUserBorderLandscape, 2, userBorderLandscape);

            Rect borderRatingPortrait = new Rect(
                backgroundRect.xMin + backgroundRect.width*0.04f, backgroundRect.height * 0.41f,
                backgroundRect.width * 0.92f , backgroundRect.height * 0.62f
                );
            SpriteToRect.Convert(borderRatingPortrait, 2, userBorderPortrait);
                
            // The list area shares the border's x, y and width but is 0.54 of the height instead
            // of 0.62.
            Rect rectLeaderBoard = new Rect(
                backgroundRect.xMin + backgroundRect.width*0.04f, backgroundRect.height * 0.41f,
                backgroundRect.width*0.92f, backgroundRect.height * 0.54f
                );
            leaderBoardOutput.InitBoard(rectLeaderBoard, isGlobalLeaderBoard ? LeadersBoardController.FacebookUserLists.LeaderBoardList : LeadersBoardController.FacebookUserLists.Friends);
        }
        // Landscape sizes mostly from the width. It leaves the title, score-name and place texts
        // as they are and builds the list through friendsLeaderboard instead of leaderBoardOutput.
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // init title 
            Rect backTitleRect = new Rect(backgroundRect.center.x - backgroundRect.width * 0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width * 0.406f, backgroundRect.width * 0.093f);
            SpriteToRect.Convert(backTitleRect, 2f, title);

            Rect rectScore = new Rect(
                backgroundRect.width / 2f - backgroundRect.width * 0.123f, backgroundRect.height * 0.212f,
                backgroundRect.width * 0.275f , backgroundRect.width * 0.158f
                );
            SpriteToRect.Convert(rectScore, 2, score);

            // render atributes score
            (score.transform.FindChild("label_name")).localPosition = new Vector3(0f, 2.09f, -0.1f);
            (score.transform.FindChild("label_name")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_name")).GetComponent<TextMesh>().fontSize = 30;
                
            (score.transform.FindChild("label_scores")).localPosition = new Vector3(0f, 0.6f, -0.1f);
            (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().fontSize = 66;
            if (FbHolder.Instance)
            {
                UserInfo tempValue = FbHolder.Instance.getUserProfileData();
                // Landscape also checks the profile for null and leaves the score text unchanged
                // when no profile is returned.
                if (tempValue != null)
                {
                    (score.transform.FindChild("label_scores")).GetComponent<TextMesh>().text = string.Empty + tempValue.scores;
                }
            }
               

            (score.transform.FindChild("label_place")).localPosition = new Vector3(0f, -2.13f, -0.1f);
            (score.transform.FindChild("label_place")).GetComponent<TextMesh>().characterSize = 0.32f;
            (score.transform.FindChild("label_place")).GetComponent<TextMesh>().fontSize = 26;

            // Both rating buttons share yMin plus 0.25 of the height and the same size. The global
            // one starts 0.1855 of the width from xMin; the friends one starts 0.2858 of the width
            // in from xMax.
            Rect globalRatingRect = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.1855f, backgroundRect.yMin + backgroundRect.height * 0.25f,
                backgroundRect.width * 0.096f , backgroundRect.width * 0.06f
                );
            buttonGlobalRating.AllowOverrideData();
            buttonGlobalRating.InitButton(buttonGlobalRating.inactive, buttonGlobalRating.hover, buttonGlobalRating.locked, buttonGlobalRating.active, globalRatingRect, 2f, () => {
                isGlobalLeaderBoard = true;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
            });

            Rect friendRatinfRect = new Rect(
                backgroundRect.xMax - backgroundRect.width * 0.2858f, backgroundRect.yMin + backgroundRect.height * 0.25f,
                backgroundRect.width * 0.096f , backgroundRect.width * 0.06f
                );
            buttonFriendsRating.AllowOverrideData();
            buttonFriendsRating.InitButton(buttonFriendsRating.inactive, buttonFriendsRating.hover, buttonFriendsRating.locked, buttonFriendsRating.active, friendRatinfRect, 2f, () => {
                isGlobalLeaderBoard = false;
                Draw(OrientationController.currentOrientation);
                Debug.Log("isGlobalLeaderBoard="+isGlobalLeaderBoard);
            });

           
            Rect rectUserBorderPortrait = new Rect();
            SpriteToRect.Convert(rectUserBorderPortrait, 2, userBorderPortrait);
               
            Rect borderRatingLandscape = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.021f, backgroundRect.height * 0.518f,
                backgroundRect.width * 0.958f , backgroundRect.height * 0.532f
                );
            SpriteToRect.Convert(borderRatingLandscape, 2, userBorderLandscape);

            // The list Rect is inset 0.135 of the width from xMin and placed at 0.566 of the
            // height, yet it keeps the border's full 0.958 width.
            Rect rectLeaderBoard = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.135f, backgroundRect.height * 0.566f,
                backgroundRect.width*0.958f, backgroundRect.height * 0.532f
                );

            // call creating leaderboard
            if (isGlobalLeaderBoard)
            {
                // Both branches clear the list and then build it with the same arguments except
                // the list type. Those arguments are a count of 5, a two-column arrangement, the
                // list Rect, 0.0765 of the height, and 0.47 and 0.052 of the width.
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(5, LeaderboardController.leaderBoardType.leaderboard, 
                    LeaderboardController.arrangementType.horizontalInTwoColumn, rectLeaderBoard, backgroundRect.height * 0.0765f, backgroundRect.width * 0.47f, backgroundRect.width * 0.052f);    
            }
            else
            {
                friendsLeaderboard.ClearLeaderBoardList();
                friendsLeaderboard.DrawLeaderboard(5, LeaderboardController.leaderBoardType.friends,  
                    LeaderboardController.arrangementType.horizontalInTwoColumn, rectLeaderBoard, backgroundRect.height * 0.0765f, backgroundRect.width * 0.47f, backgroundRect.width * 0.052f);
            }
                
            // Restyles every row that DrawLeaderboard produced. The name label and the score label
            // get fixed local positions, character sizes, font sizes, bold style and colours. The
            // score label is also right-aligned with an upper-right anchor so numbers line up on
            // their right edge.
            for(int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++)
            {
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label")).localPosition= new Vector3(2.38f, 0.82f, -0.1f);
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label")).GetComponent<TextMesh>().characterSize = 0.45f;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label")).GetComponent<TextMesh>().fontSize = 34;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label")).GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label")).GetComponent<TextMesh>().color = new Color(0.402f, 0.253f, 0.140f, 1f);

                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).localPosition= new Vector3(15.75f, 1f, -0.1f);
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().characterSize = 0.5f;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().fontSize = 35;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().color = new Color(0.562f, 0.43f, 0.039f, 1f);
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().alignment = TextAlignment.Right;
                (friendsLeaderboard.leaderboardItems[i].transform.FindChild("label_score")).GetComponent<TextMesh>().anchor = TextAnchor.UpperRight;
            }
            // Rows alternate between columns: even i goes in the left column at 0.0172 of the
            // border width, odd i in the right column at 0.508. Each row is 0.476 of the border
            // width wide, so the columns end at 0.4932 and 0.984. The row height is 0.0825 of the
            // border width.
            for(int i = 0; i < friendsLeaderboard.leaderboardItems.Count; i++)
            {
                    
                float positionY;
                float positionY1;
                float positionY2;
                // An even item and the odd item after it share a row, because the odd branch uses
                // i - 1. With a border height of 100, items 0 and 1 sit at yMin + 5.8, items 2 and
                // 3 at 34.8, and items 4 and 5 at 63.8, a step of 29 per pair.
                if (i % 2 == 0)
                {
                    positionY = borderRatingLandscape.yMin + borderRatingLandscape.height * 0.058f + borderRatingLandscape.height * 0.145f * (i);
                    Rect rectUsersBackground = new Rect(
                        borderRatingLandscape.xMin+borderRatingLandscape.width * 0.0172f, positionY,
                        borderRatingLandscape.width * 0.476f, borderRatingLandscape.width * 0.0825f
                        );
                    SpriteToRect.Convert(rectUsersBackground, 2, usersBackground[i]);

                    // The number badge is a square 0.6 of the row height, starting 0.2 of it past
                    // the row's yMin, which leaves 0.2 on each side. The 0.0001 times i term adds
                    // a very small per-item shift.
                    positionY1 = rectUsersBackground.yMin + rectUsersBackground.height * 0.2f + borderRatingLandscape.height * 0.0001f*i;
                    Rect rectUsersNumBackground = new Rect(
                        rectUsersBackground.xMin+rectUsersBackground.width * 0.04f, positionY1,
                        rectUsersBackground.height * 0.6f, rectUsersBackground.height * 0.6f
                        );
                    SpriteToRect.Convert(rectUsersNumBackground, 1, usersBackgroundNumber[i]);

                    // The icon is 0.73 by 0.72 of the row height. It starts 0.215 of the row width
                    // in from the row's left edge and 0.125 of the row height past its yMin.
                    positionY2 = rectUsersBackground.yMin + rectUsersBackground.height * 0.125f + borderRatingLandscape.height * 0.0001f*i;
                    Rect rectUsersIcon = new Rect(
                        rectUsersBackground.xMin+rectUsersBackground.width * 0.215f, positionY2,
                        rectUsersBackground.height * 0.73f, rectUsersBackground.height * 0.72f
                        );
                    SpriteToRect.Convert(rectUsersIcon, 1, usersIcons[i]);
                }
                else
                {
                    // The right column takes the y of the even item before it and starts at 0.508
                    // of the border width. Its badge and icon use the same offsets as the left
                    // column.
                    positionY = borderRatingLandscape.yMin + borderRatingLandscape.height * 0.058f + borderRatingLandscape.height * 0.145f * (i - 1);
                    Rect rectUsersBackground = new Rect(
                        borderRatingLandscape.xMin+borderRatingLandscape.width * 0.508f, positionY,
                        borderRatingLandscape.width * 0.476f, borderRatingLandscape.width * 0.0825f
                        );
                    SpriteToRect.Convert(rectUsersBackground, 2, usersBackground[i]);

                    positionY1 = rectUsersBackground.yMin + rectUsersBackground.height * 0.2f + borderRatingLandscape.height * 0.0001f*i;
                    Rect rectUsersNumBackground = new Rect(
                        rectUsersBackground.xMin + rectUsersBackground.width * 0.04f, positionY1,
                        rectUsersBackground.height * 0.6f, rectUsersBackground.height * 0.6f
                        );
                    SpriteToRect.Convert(rectUsersNumBackground, 1, usersBackgroundNumber[i]);

                    positionY2 = rectUsersBackground.yMin + rectUsersBackground.height * 0.125f + borderRatingLandscape.height * 0.0001f*i;
                    Rect rectUsersIcon = new Rect(
                        rectUsersBackground.xMin + rectUsersBackground.width * 0.215f, positionY2,
                        rectUsersBackground.height * 0.73f, rectUsersBackground.height * 0.72f
                        );
                    SpriteToRect.Convert(rectUsersIcon, 1, usersIcons[i]);
                }
            }
        }
    }
}
