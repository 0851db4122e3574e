/*
 * Lays out and runs the popup that asks friends for lives, in either orientation. Awake and
 * OnEnable subscribe Draw to the orientation-change event and draw at once. Draw lays out sprites
 * from backgroundRect, wires the buy button to open the lives shop and rebinds the close button.
 * FixedUpdate refreshes the clock label from TimeManager's time to full lives restore. Portrait
 * passes the friends list to lifeRequestController.InitBoard, while landscape instead places the
 * usersBackground tiles in two columns.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;

public class PopupLifeRequest : Popup
{

	public LeaderboardController friendsLeaderboard; 
	public LifeRequesController lifeRequestController;
	/// <summary>
	/// Draw shows titleL only in landscape and titleP only in portrait, toggling both on every
	/// call.
	/// </summary>
	public SpriteRenderer  titleL;
	public SpriteRenderer  titleP;
	public SpriteRenderer  hero;
	/// <summary>
	/// The clock's child "label" TextMesh is rewritten in every FixedUpdate with the remaining
	/// time.
	/// </summary>
	public SpriteRenderer  clock;
	public SpriteRenderer  timeForNextLifeMassage;
	public SpriteWidgetController  buttonBuy;
	public SpriteRenderer  userBorder;
	public SpriteRenderer  userBorderMask;
	/// <summary>
	/// Laid out only in landscape, into left and right columns by index parity.
	/// </summary>
	public SpriteRenderer[]  usersBackground;
	public SpriteWidgetController[] friendsGetLifeButtons;
	
	/// <summary>
	/// Draws and then hides, so the popup has a layout before it is first shown.
	/// </summary>
	protected void Awake ()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Redraws on each activation so the layout matches the orientation at that moment.
	/// </summary>
	protected void OnEnable ()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw ();
	}
	
	/// <summary>
	/// Lays out for the current orientation, then rebinds the close button on every draw.
	/// </summary>
	public override void Draw ()
	{
		Draw (OrientationController.currentOrientation);
		buttonClose.AllowOverrideData ();
		buttonClose.SetEvent (
			delegate {
				// Inside GameScene, closing loads the scene named by
				// GameInfoKeeper.lastLocationName; anywhere else the popup only deactivates
				// itself.
				if (Application.loadedLevelName == "GameScene")
					ApplicationContainer.Instance.SceneManager.LoadScene (GameInfoKeeper.lastLocationName);
				else
					gameObject.SetActive (false);
			
			}
		);
	}
	
	/// <summary>
	/// Does nothing until TimeManager.Instance exists. Zero minutes with zero seconds clears the
	/// label. Otherwise it shows minutes, " : " and seconds padded to two digits, so 4 min 7 s
	/// gives "4 : 07" and 4 min 12 s gives "4 : 12". Only Minutes and Seconds are read.
	/// </summary>
	void FixedUpdate ()
	{
		if (TimeManager.Instance) {
			if (TimeManager.Instance.getTimeToFullLivesRestore ().Minutes == 0 && TimeManager.Instance.getTimeToFullLivesRestore ().Seconds == 0) 
				clock.transform.FindChild ("label").GetComponent<TextMesh> ().text = string.Empty;
			else {
				// A value of 10 seconds or more prints as is, while 0 to 9 get a leading "0".
				if (TimeManager.Instance.getTimeToFullLivesRestore ().Seconds > 9)
					clock.transform.FindChild ("label").GetComponent<TextMesh> ().text = string.Empty + TimeManager.Instance.getTimeToFullLivesRestore ().Minutes + " : " + TimeManager.Instance.getTimeToFullLivesRestore ().Seconds;
				else
					clock.transform.FindChild ("label").GetComponent<TextMesh> ().text = string.Empty + TimeManager.Instance.getTimeToFullLivesRestore ().Minutes + " : 0" + TimeManager.Instance.getTimeToFullLivesRestore ().Seconds;
			}
		}
	}

	/// <summary>
	/// Reads OrientationController.currentOrientation, and base.Draw must run first because every
	/// rect comes from backgroundRect.
	/// </summary>
	protected void Draw (OrientationController.Orientations orientation)
	{
		
		base.Draw (OrientationController.currentOrientation);
		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
			titleP.gameObject.SetActive (true);
			titleL.gameObject.SetActive (false);
			
			// The portrait title is 0.425 h by 0.1 h of the background height, and titleP's child
			// "label" receives the localized heading.
			Rect titleRect = new Rect (backgroundRect.xMax / 2f - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
			
			SpriteToRect.Convert (titleRect, 2f, titleP);
			
			titleP.transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.AskForLifeAskFriends;
			
			// Hero and clock take x from the background width but their size from its height, so
			// they keep their aspect when the width changes.
			Rect heroRect = new Rect (backgroundRect.width * 0.18f, backgroundRect.height * 0.23f, backgroundRect.height * 0.2f, backgroundRect.height * 0.215f);
			
			SpriteToRect.Convert (heroRect, 2f, hero);
			
			Rect clockRect = new Rect (backgroundRect.width * 0.57f, backgroundRect.height * 0.245f, backgroundRect.height * 0.12f, backgroundRect.height * 0.135f);
			
			SpriteToRect.Convert (clockRect, 2f, clock);
			
			// The message sits 0.1 h below the clock and has the same size.
			Rect timeForNextLifeMassageRect = new Rect (backgroundRect.width * 0.57f, backgroundRect.height * 0.345f, backgroundRect.height * 0.12f, backgroundRect.height * 0.135f);
			
			SpriteToRect.Convert (timeForNextLifeMassageRect, 2f, timeForNextLifeMassage);
			
			timeForNextLifeMassage.transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.AskForLifeTimeForNextLife;
			
			Rect buttonBuyRect = new Rect (backgroundRect.width * 0.3f, backgroundRect.height * 0.48f, backgroundRect.height * 0.265f, backgroundRect.height * 0.075f);
			buttonBuy.AllowOverrideData ();
			buttonBuy.SetText (LanguageManager.clientLanguage.AskForLifeGetLife);
			buttonBuy.InitButton (buttonBuy.inactive, buttonBuy.hover, buttonBuy.locked, buttonBuy.active, buttonBuyRect, 2f,
				delegate {
					UIManager.Instance.ShowWindow (UIManager.WindowType.shopLives);
					UIManager.Instance.HideAllPopups ();
				}
			);

			Rect leaderboardRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.04f, backgroundRect.height * 0.565f, backgroundRect.width * 0.92f, backgroundRect.height * 0.472f);

			Rect userBorderMaskRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.04f, backgroundRect.height * 0.565f, backgroundRect.width * 0.92f, backgroundRect.height * 0.472f);
			
			SpriteToRect.Convert (userBorderMaskRect, -9.5f, userBorderMask);

			// The board rect is shifted from the mask area (x from 0.04 w to 0.02 w, y from 0.565
			// h to 0.59 h) and is filled with the Friends list.
			Rect leaderboardMascRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.02f, backgroundRect.height * 0.59f, backgroundRect.width * 0.92f, backgroundRect.height * 0.472f);
			lifeRequestController.InitBoard (leaderboardMascRect, LifeRequesController.FacebookUserLists.Friends);
		}
		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
			titleP.gameObject.SetActive (false);
			titleL.gameObject.SetActive (true);
			
			// Landscape sizes the title, hero, clock and buy button from the background width
			// rather than its height.
			Rect titleRect = new Rect (backgroundRect.center.x - backgroundRect.width * 0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width * 0.406f, backgroundRect.width * 0.093f);
			
			SpriteToRect.Convert (titleRect, 2f, titleL);
			
			Rect heroRect = new Rect (backgroundRect.width * 0.0474f, backgroundRect.height * 0.364f, backgroundRect.width * 0.2f, backgroundRect.width * 0.213f);
			
			SpriteToRect.Convert (heroRect, 2f, hero);
			
			Rect clockRect = new Rect (backgroundRect.width * 0.268f, backgroundRect.height * 0.397f, backgroundRect.width * 0.119f, backgroundRect.width * 0.1346f);
			
			SpriteToRect.Convert (clockRect, 2f, clock);
			
			Rect timeForNextLifeMassageRect = new Rect (backgroundRect.width * 0.268f, backgroundRect.height * 0.575f, backgroundRect.width * 0.119f, backgroundRect.width * 0.1346f);
			
			SpriteToRect.Convert (timeForNextLifeMassageRect, 2f, timeForNextLifeMassage);
			
			// Landscape does not call SetText on the buy button, so the button keeps its previous
			// text.
			Rect buttonBuyRect = new Rect (backgroundRect.width * 0.12f, backgroundRect.height * 0.85f, backgroundRect.width * 0.254f, backgroundRect.width * 0.0676f);
			buttonBuy.AllowOverrideData ();
			buttonBuy.InitButton (buttonBuy.inactive, buttonBuy.hover, buttonBuy.locked, buttonBuy.active, buttonBuyRect, 2f,
				delegate {
					UIManager.Instance.ShowWindow (UIManager.WindowType.shopLives);
					UIManager.Instance.HideAllPopups ();
				}
			);
	
			var backgroundUserRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.456f, backgroundRect.height * 0.304f, backgroundRect.width * 0.508f, backgroundRect.height * 0.748f);
			
			// Even indices go in the left column and odd ones in the right. Using i - 1 puts each
			// odd tile on the same row as the even tile before it, so rows advance 0.2004 of
			// backgroundUserRect.height per pair. For a 748-tall area, tiles 0 and 1 sit at yMin +
			// 110.7 and tiles 2 and 3 at yMin + 260.6.
			for (var i = 0; i < usersBackground.Length; i++) {
				if (i % 2 == 0) {
					var yBackgroundUserRect = backgroundUserRect.yMin + backgroundUserRect.height * 0.148f + backgroundUserRect.height * 0.1002f * i;
					// Tiles are 0.46 w wide and 0.152 w tall, with the left column at 0.0256 w and
					// the right column at 0.5142 w of backgroundUserRect.
					var backgroundUserRectOdd = new Rect (backgroundUserRect.xMin + backgroundUserRect.width * 0.0256f, yBackgroundUserRect, backgroundUserRect.width * 0.46f, backgroundUserRect.width * 0.152f);
					
					SpriteToRect.Convert (backgroundUserRectOdd, 2f, usersBackground [i]);
				} else {
					var yBackgroundUserRect = backgroundUserRect.yMin + backgroundUserRect.height * 0.148f + backgroundUserRect.height * 0.1002f * (i - 1);
					var backgroundUserRectEven = new Rect (backgroundUserRect.xMin + backgroundUserRect.width * 0.5142f, yBackgroundUserRect, backgroundUserRect.width * 0.46f, backgroundUserRect.width * 0.152f);
					
					SpriteToRect.Convert (backgroundUserRectEven, 2f, usersBackground [i]);
				}
			}
		}
	}
}
