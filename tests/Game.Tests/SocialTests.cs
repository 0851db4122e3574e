// Job 11: Facebook sign-in, asking a friend for a life, the requests inbox and the friends' leaderboard through the
// popups UIManager shows, on the local Facebook (stubs/Plugins/Facebook.cs); a passed level's analytics (AnalyticsServer,
// reached through GAME_HOSTS) and its Google Play achievement.
using System;
using System.Linq;
using Facebook.Unity;
using GooglePlayGames;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;
using Xunit;

public class SocialTests : EngineTest
{
	/// <summary>
	/// The UIController is read from ApplicationContainer on each use, so a rebuilt container is
	/// picked up.
	/// </summary>
	static UIController UI { get { return ApplicationContainer.Instance.UIController; } }

	/// <summary>
	/// The true argument includes inactive popups; the first match is taken, and an empty result
	/// throws.
	/// </summary>
	static T Popup<T>() where T : Popup { return UIManager.Instance.GetComponentsInChildren<T>(true)[0]; }

	static void SignIn()
	{
		Assert.True(Player.Click(UI.locationPanel.transform.Find("SettingsButton").gameObject));
		Player.Run(1);
		Assert.True(Player.Click(UI.optionsPanel.transform.Find("AuthorizationButton").gameObject));
		// Five frames let the sign-in through the settings' AuthorizationButton finish.
		Player.Run(5);
	}

	static void Show(UIManager.PopupType popup)
	{
		UIManager.Instance.ShowPopup(popup);
		Player.Run(5);
	}

	// A tap on a sprite button, as its SpriteButton takes the press.
	static void Tap(Component button)
	{
		// The SpriteButton's action is called directly, not through mouse input, then three frames
		// run.
		button.GetComponent<SpriteButton>().action();
		Player.Run(3);
	}

	static string Label(Transform row, string path) { return row.Find(path).GetComponent<TextMesh>().text; }

	static string[] Friends()
	{
		// Distinct drops names repeated across the life request rows.
		return Popup<PopupLifeRequest>().lifeRequestController.currentPrefubList.Select(row => Label(row, "Notification/label")).Distinct().ToArray();
	}

	static string[] Inbox()
	{
		// Inbox keeps every row in order, duplicates included.
		return Popup<PopupNotification>().notification.currentPrefubList.Select(row => Label(row, "bg/Notification/label")).ToArray();
	}

	static void Accept(string from)
	{
		var inbox = Popup<PopupNotification>();
		// The first row whose label contains the text is selected through its Notification child,
		// then Accept is pressed; First throws if no row matches.
		Tap(inbox.notification.currentPrefubList.First(row => Label(row, "bg/Notification/label").Contains(from)).Find("bg/Notification"));
		Tap(inbox.buttonAccept);
	}

	[Fact]
	public void SignedInThePlayerAsksAFriendForALifeTakesAGiftAndSeesTheFriendsLeaderboard()
	{
		Boot();
		SignIn();
		PlayerInfoIO.lives = 3;

		Show(UIManager.PopupType.LifeRequest);
		Assert.Equal(new[] { "Anna", "Boris", "Clara" }, Friends());
		Tap(Popup<PopupLifeRequest>().lifeRequestController.currentPrefubList.First(row => Label(row, "Notification/label") == "Boris").Find("Notification"));
		// Asking a friend records an askfor request from the player to id 102.
		Assert.Contains(LocalFacebook.Requests, r => r.fromId == LocalFacebook.UserId && r.toId == "102" && r.actionType == "askfor");

		Show(UIManager.PopupType.Notification);
		Assert.Equal(new[] { "Anna Lee \nsent you a life", "Your friend\nBoris Petrov asks for a life" }, Inbox());
		Accept("Anna");
		// The first Accept of the gift only obtains publish permission, as the permission test
		// shows, so a second Accept is needed before lives go from 3 to 4.
		Accept("Anna");
		Assert.Equal(4, PlayerInfoIO.lives);
		Assert.Equal(new[] { "Your friend\nBoris Petrov asks for a life" }, Inbox());
		Accept("Boris");
		// Accepting the ask sends a life back to id 102 as a send request.
		Assert.Contains(LocalFacebook.Requests, r => r.fromId == LocalFacebook.UserId && r.toId == "102" && r.actionType == "send");
		Assert.Empty(Inbox());

		Player.SetScreen(1280, 720);
		Player.Run(1);
		Show(UIManager.PopupType.HighScore);
		// Each row is its name label and its score label, ordered by score from 1200 down to 0.
		Assert.Equal(new[] { "Anna 1200", "Boris 800", "Clara 0" },
			Popup<PopupHighScore>().friendsLeaderboard.leaderboardItems.Select(row => Label(row, "label") + " " + Label(row, "label_score")));
	}

	[Fact]
	public void APassedLevelIsReportedToAnalyticsFacebookAndItsAchievement()
	{
		int port = FreePort();
		string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS");
		// GAME_HOSTS points the analytics host at a local server on a free port; the old value is
		// saved and put back in the finally even if the test fails.
		Environment.SetEnvironmentVariable("GAME_HOSTS", "analytics.example=127.0.0.1:" + port);
		try
		{
			using (var analytics = AnalyticsServer.Start(port))
			{
				Boot();
				GameInfoKeeper.LevelId = 5;
				GameInfoKeeper.LocationName = "Location_Academy";
				GameInfoKeeper.MapName = "5";
				// These fields are set as the level selection sets them, with level 5 of the
				// Academy read from Resources.
				GameInfoKeeper.MapInput = Resources.Load<TextAsset>("Levels/Location_Academy/5").text;
				UI.ShowLevelUI = true;
				ApplicationContainer.Instance.SceneManager.LoadScene("GameScene");
				for (int i = 0; i < 300 && (UI.levelPanel == null || !UI.levelPanel.activeSelf); i++) Player.Run(1);
				// The cheat ends the level as won, and five seconds let its reports go out.
				GameManager.Instance.WinLevelCheat();
				Player.RunSeconds(5);

				// Exactly these two events in this order; the finished event carries the level id
				// 5 followed by 0.
				Assert.Equal(new[] { "levelStarted=5", "levelFinishedSuccessful=5,0" }, analytics.Events.Select(e => e.ToString()));
				// The app event joins the location name and the level id padded to three digits,
				// so 5 becomes 005.
				Assert.Contains("Location_Academy_005", LocalFacebook.AppEvents);
				// The achievement is set to 100 and its display shown once.
				Assert.Equal(100, LocalPlayGames.Achievements["ACHIEVEMENT_ID_01"]);
				Assert.Equal(1, LocalPlayGames.AchievementsShown);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_HOSTS", hosts);
		}
	}

	[Fact]
	public void NotSignedInTheSocialPopupsStayEmptyUntilTheAuthorizationPopupSignsIn()
	{
		Boot();
		Show(UIManager.PopupType.LifeRequest);
		// Without a sign-in the life request list and the inbox have no rows.
		Assert.Empty(Friends());
		Show(UIManager.PopupType.Notification);
		Assert.Empty(Inbox());

		Show(UIManager.PopupType.Autorization);
		Tap(Popup<PopupAutorization>().buttonFacebook);
		// The popup's Facebook button signs in and closes the authorization popup.
		Assert.False(Popup<PopupAutorization>().gameObject.activeSelf);
		Show(UIManager.PopupType.LifeRequest);
		Assert.Equal(new[] { "Anna", "Boris", "Clara" }, Friends());
	}

	[Fact]
	public void WithoutPublishPermissionAcceptAsksForItAndTakesNoLife()
	{
		Boot();
		SignIn();
		PlayerInfoIO.lives = 3;
		Show(UIManager.PopupType.Notification);

		Accept("Anna");
		Assert.Equal(3, PlayerInfoIO.lives);
		Assert.Equal(2, Inbox().Length);
		// Lives stay at 3 and both rows stay, but publish permission is held afterwards.
		Assert.True(FbHolder.Instance.IsHavePublishActions());
	}

	[Fact]
	public void AScorePostRefusedForWantOfPublishPermissionLeavesTheShownScore()
	{
		Boot();
		SignIn();
		Player.Press(KeyCode.P);
		Player.Run(1);
		Player.Release(KeyCode.P);
		// P is held for one frame, which posts a score; with the post refused, the shown score
		// stays 0.
		Player.Run(5);

		Show(UIManager.PopupType.HighScore);
		Assert.Equal("0", Label(Popup<PopupHighScore>().score.transform, "label_scores"));
	}
}
