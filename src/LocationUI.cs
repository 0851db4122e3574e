/*
 * Lays out and refreshes the HUD of a location screen: player stat icons, their value labels, and
 * the settings, chest, sale, shop, map, notifications and social buttons. Start plays the lobby
 * soundtrack, caches the chest icon children outside the Lobby and GameScene scenes, draws once
 * and subscribes Draw to orientation changes so positions are recomputed from the current screen
 * size. Draw places each widget as fractions of the screen rectangle, with a portrait layout that
 * sets the stats in a row and a landscape layout that stacks them in a column at the left edge.
 * FixedUpdate then rewrites the stat labels, the chest countdown and the sale timer on every
 * physics step.
 */
using UnityEngine;
using System;

using MagicAcademy.Assets.Content.Scripts.Ui;

public class LocationUI : MonoBehaviour
{
	/// <summary>
	/// Reset to the full screen in pixels at the start of each orientation case; every widget rect
	/// in Draw is derived from it.
	/// </summary>
	public Rect backgroundRect;
	/// <summary>
	/// Gates the stat icons and most buttons in both layouts; only the portrait settings button is
	/// placed regardless of it.
	/// </summary>
	public bool isLobby;
	
	public SpriteRenderer StatsLivesIcon;
	/// <summary>
	/// Drawn pairwise by index with playerStatsInfoBg, so that array needs at least as many entries
	/// as this one; FixedUpdate also reads indices 0 to 2 of playerStatsInfoBg whenever it is
	/// non-empty.
	/// </summary>
	public SpriteRenderer[] playerStatsIcons;
	public SpriteRenderer[] playerStatsInfoBg;
	
	public SpriteWidgetController saleButton;
	public SpriteWidgetController chestButton;
	public SpriteWidgetController buttonsSettings;
	public SpriteWidgetController buttonShop;
	public SpriteWidgetController buttonMap;
	public SpriteWidgetController buttonNitifications;
	public SpriteWidgetController buttonSocialNetwork;
	
	public SpriteWidgetController[] buttonBuy;
	
	/// <summary>
	/// Children of chestButton looked up in Start, only in scenes other than Lobby and GameScene;
	/// in those two scenes they stay null.
	/// </summary>
	GameObject chestIcon;
	GameObject chestIconAnimated;
	
	// Use this for initialization
	protected void Start ()
	{			
		SoundManager.Instance.PlayLobbySoundTrack();
		
		if(Application.loadedLevelName != "Lobby" && Application.loadedLevelName != "GameScene")
		{
			chestIcon = chestButton.transform.FindChild("chest_icon").gameObject;
			chestIconAnimated = chestButton.transform.FindChild("chest_icon_animated").gameObject;
		}
		
		Draw();
		// Later orientation changes re-run the layout with the new screen size.
		OrientationController.OnChangeOrientationEvent += Draw;
	}
	
	void FixedUpdate()
	{	
		// An empty array stands for a screen without stat labels, and the whole refresh, chest and
		// sale buttons included, is skipped.
		if(playerStatsInfoBg.Length == 0)
			return;
		
		if(TimeManager.Instance.getTimeToFullLivesRestore().Minutes != 0 || TimeManager.Instance.getTimeToFullLivesRestore().Seconds != 0)
		{
			playerStatsInfoBg[0].transform.FindChild("label_time").GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			playerStatsInfoBg[0].transform.FindChild("label_time").GetComponent<TextMesh>().text = string.Empty;
		}
			
		if(PlayerInfoIO.lives == 0)
		{
			int nearMinutes = TimeManager.Instance.getTimeToNearestLivesRestore().Minutes;
			int nearSeconds = TimeManager.Instance.getTimeToNearestLivesRestore().Seconds;
			
			playerStatsInfoBg[0].transform.FindChild("label_time").GetComponent<TextMesh>().text = string.Empty;
		}
		else
		{
			playerStatsInfoBg[0].transform.FindChild("label_time").GetComponent<TextMesh>().text = string.Empty;
		}
		
		// Labels 0, 1 and 2 show lives, coins and mana; prefixing string.Empty turns each number
		// into text, so 3 lives becomes "3".
		playerStatsInfoBg[0].transform.FindChild("label").GetComponent<TextMesh>().text = string.Empty + TimeManager.Instance.GetCurrentLives();
		playerStatsInfoBg[1].transform.FindChild("label").GetComponent<TextMesh>().text = string.Empty + PlayerInfoIO.coins;
		playerStatsInfoBg[2].transform.FindChild("label").GetComponent<TextMesh>().text = string.Empty + PlayerInfoIO.mana;
			
		if(TimeManager.Instance != null)
		{
			// Remaining time until the daily bonus; anything under one second counts as ready.
			TimeSpan timetobonus = TimeManager.Instance.GetTimeToDailyBonus();
			if(timetobonus.TotalSeconds < 1 && Application.loadedLevelName != "Lobby" && Application.loadedLevelName != "GameScene")
			{
				// Ready state: the button shows the localized open text and swaps to the animated
				// chest icon; the active checks keep SetActive from being called when the icon
				// already has the wanted state.
				chestButton.SetText(LanguageManager.clientLanguage.ChestOpen);
				// The click handler opens the DailyBonus popup only while no other popup is open
				// (OpenUI is Default); it is reassigned on every step with the same behaviour in
				// both branches.
				chestButton.SetEvent(delegate {if(MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default) {MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.DailyBonus);}});
				if(chestIcon.active)
					chestIcon.SetActive(false);
				if(!chestIconAnimated.active)
					chestIconAnimated.SetActive(true);
			}
			else
			{
				// Zero-pads the Minutes and Seconds components to mm:ss, so 5 min 7 s gives
				// "05:07" and 12 min 30 s gives "12:30"; hours are not part of the string, since
				// TimeSpan.Minutes only runs from 0 to 59.
				chestButton.SetText((timetobonus.Minutes >= 10 ? string.Empty + timetobonus.Minutes : "0" + timetobonus.Minutes) + ":" + (timetobonus.Seconds >= 10 ? string.Empty + timetobonus.Seconds : "0" + timetobonus.Seconds));
				chestButton.SetEvent(delegate {if(MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default) {MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.DailyBonus);}});
				if(!chestIcon.active)
					chestIcon.SetActive(true);
				if(chestIconAnimated.active)
					chestIconAnimated.SetActive(false);
			}
		}
		
		// The sale button text comes from the DecorativeTimer component on the UIManager object
		// and is refreshed each step.
		saleButton.SetText(UIManager.Instance.GetComponent<DecorativeTimer>().GetTimerString());
	}
	
	protected void Draw()
	{
		// Parameterless form used at startup and on orientation changes; it reads the orientation
		// OrientationController currently holds.
		Draw(OrientationController.currentOrientation);
	}
	
	/// <summary>
	/// Two independent switches each act only for their own orientation, so one call applies either
	/// the portrait or the landscape layout; any other orientation value places nothing after the
	/// camera size call.
	/// </summary>
	protected void Draw(OrientationController.Orientations orientation)
	{
		SpriteToRect.ChangeCameraSize(100);
		switch(orientation)
		{
		case OrientationController.Orientations.portrait: // set portrait properties here properties here					
			{
				// Portrait sizes are mostly fractions of the height, so buttons stay square and
				// scale with the screen height.
				backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
				
				// Square near the right edge: on a 1080x1920 screen, x = 1080 - 1920*0.075 = 936,
				// y = 1920*0.021 ≈ 40, side 1920*0.055 ≈ 106.
				Rect buttonSettingsRect = new Rect(backgroundRect.xMax - (backgroundRect.height*(0.075f)),
				                           backgroundRect.yMin + backgroundRect.height*0.021f,
				                           backgroundRect.height*0.055f,
				                           backgroundRect.height*0.055f);
		
				// Each button is set up by AllowOverrideData followed by InitButton, which passes
				// back its own four state sprites together with the new rect and a click handler.
				buttonsSettings.AllowOverrideData();
				// Clicking sets the lobby soundtrack volume to 0, but only when a UIManager
				// instance exists.
				buttonsSettings.InitButton(buttonsSettings.inactive, buttonsSettings.hover, buttonsSettings.locked, buttonsSettings.active, buttonSettingsRect, 9f, delegate{ if(UIManager.Instance)SoundManager.Instance.lobbySoundTrack.volume = 0;});
					
				if(isLobby)
				{
					// Stat columns are spaced 0.166 of the height apart: at height 1920, icons
					// start at x ≈ 34.6, 353.3 and 672.0, each 211.2 px square, with the value
					// background at y ≈ 209.3.
					for(int i=0; i < playerStatsIcons.Length;i++)
					{
						float x = backgroundRect.xMin + (backgroundRect.height*(0.018f)) +((backgroundRect.height*0.166f)*i);
						
						Rect imageRect = new Rect(x,
						                        backgroundRect.yMin + (backgroundRect.height*(0.016f)),
						                        backgroundRect.height*0.110f,
						                        backgroundRect.height*0.110f);
						SpriteToRect.Convert(imageRect, 9f, playerStatsIcons[i]);
						
						
						float xx = backgroundRect.xMin + (backgroundRect.height*(0.015f)) +((backgroundRect.height*0.166f)*i);
						
						Rect infoBgRect = new Rect(xx,
						                        backgroundRect.yMin + (backgroundRect.height*(0.109f)),
						                        backgroundRect.height*0.120f,
						                        backgroundRect.height*0.045f
						                        );
						SpriteToRect.Convert(infoBgRect, 9.1f, playerStatsInfoBg[i]);
		
						
						float xxx = backgroundRect.xMin + (backgroundRect.height*(0.095f)) +((backgroundRect.height*0.166f)*i);
						
						Rect buttonBuyRect = new Rect(xxx,
						                           backgroundRect.yMin + (backgroundRect.height*(0.109f)),
						backgroundRect.height*0.045f,
						backgroundRect.height*0.045f);
					}
					
					
					// At level 0 the optional zeroLevelMessage child of the first stat icon is
					// shown with its localized text; at other levels it is left as it is.
					if(PlayerInfoIO.level == 0) 
					{
						Transform zeroMessage = playerStatsIcons[0].transform.FindChild("zeroLevelMessage");
						if(zeroMessage != null)
						{
							zeroMessage.gameObject.SetActive(true);
							zeroMessage.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AcademyLocationZeroLevelMessage;
						}
					}
					
					// Small lives badge placed over the first stat's value background.
					Rect rectImageLive = new Rect(backgroundRect.xMin + (backgroundRect.height*0.046f),
					                            backgroundRect.yMin + (backgroundRect.height*0.126f),
					                            backgroundRect.height*0.018f,
					                            backgroundRect.height*0.0166f);
					SpriteToRect.Convert(rectImageLive, 7.1f, StatsLivesIcon);
					
					
					// The chest sits at 80% of the width; its y term is 0.8 of the background
					// height minus 0.2 of the screen height, which is 0.6 of the height when the
					// two match, e.g. 1152 at height 1920.
					Rect chestRect = new Rect(backgroundRect.xMin + (backgroundRect.width *(0.80f)),
						                      backgroundRect.yMin + (backgroundRect.height*(0.80f)) - Screen.height * 0.2f,
											backgroundRect.height*0.094f,
											backgroundRect.height*0.047f);
					chestButton.AllowOverrideData();
					// Empty handler here; FixedUpdate assigns the popup handler later through
					// SetEvent.
					chestButton.InitButton(chestButton.inactive, chestButton.hover, chestButton.locked, chestButton.active, chestRect, 8f, delegate{});
					
					
					Rect buttonSaleRect = new Rect(backgroundRect.xMin + (backgroundRect.width*(0.78f)),
					                                      backgroundRect.yMin + (backgroundRect.height*(0.23f)),
					                                      backgroundRect.height*(0.11f),
					                                      backgroundRect.height*(0.138f));
					
					saleButton.AllowOverrideData();
					// Opens the Sale popup, again only when no other popup is open.
					saleButton.InitButton(saleButton.inactive, saleButton.hover, saleButton.locked, saleButton.active, buttonSaleRect, 8f, 
					      			delegate{if(MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.OpenUI == UIPopupTypes.Default){MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.UIController.ShowPopUp(UIPopupTypes.Sale);}});
					
					// Unity's object truth test skips the shop button when it is unassigned or
					// destroyed; the notifications button below uses the same guard.
					if(buttonShop)
					{
						Rect buttonShopRect = new Rect(	backgroundRect.xMin + (backgroundRect.width *(0.03f)),
						                              	backgroundRect.yMin + (backgroundRect.height*(0.875f)),
						                              	backgroundRect.height*0.098f,
						                              	backgroundRect.height*0.1f);
						
						buttonShop.AllowOverrideData();
						// Plays the store sound when a SoundManager exists.
						buttonShop.InitButton(buttonShop.inactive, buttonShop.hover, buttonShop.locked, buttonShop.active, buttonShopRect, 9f, delegate{if(SoundManager.Instance != null){SoundManager.Instance.PlayStoreSoundEvent();}});
					}
				}
				
				// Shop, map, notifications and social buttons share a row at 0.875 of the height
				// and sit at 0.03, 0.285, 0.54 and 0.795 of the width.
				if(isLobby)
				{
					Rect buttonMapRect = new Rect(	backgroundRect.xMin + (backgroundRect.width *(0.285f)),
					                              	backgroundRect.yMin + (backgroundRect.height*(0.875f)),
					                              	backgroundRect.height*0.098f,
					                              	backgroundRect.height*0.1f);
					
					buttonMap.AllowOverrideData();
					// In portrait the map button logs the request and then loads the Lobby scene.
					buttonMap.InitButton(buttonMap.inactive, buttonMap.hover, buttonMap.locked, buttonMap.active, buttonMapRect, 9f, 
						delegate{	Debug.Log(string.Format("[{0}][Draw]LoadScene(\"Lobby\")", this.GetType ().Name));
						MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.SceneManager.LoadScene("Lobby");});
				}
				
				// The social network button is nested under this check, so it is placed only when
				// the notifications button is assigned.
				if(buttonNitifications)
				{
					Rect buttonNitificationsRect = new Rect(backgroundRect.xMin + (backgroundRect.width*(0.54f)),
					                               			backgroundRect.yMin + (backgroundRect.height*(0.875f)),
					                               			backgroundRect.height*0.098f,
					                               			backgroundRect.height*0.1f);
					
					buttonNitifications.AllowOverrideData();
					// Both social buttons call FbHolder.FBLogin when isLogined is false; this one
					// also checks that the holder instance exists.
					buttonNitifications.InitButton(buttonNitifications.inactive, buttonNitifications.hover, buttonNitifications.locked, buttonNitifications.active, buttonNitificationsRect, 9f, delegate{if(FbHolder.Instance != null) {if(!FbHolder.Instance.isLogined){FbHolder.Instance.FBLogin();}}});
					
					Rect buttonSocialNetworkRect = new Rect(backgroundRect.xMin + (backgroundRect.width*(0.795f)),
					                                        backgroundRect.yMin + (backgroundRect.height*(0.875f)),
					                                        backgroundRect.height*0.098f,
					                                        backgroundRect.height*0.1f);
					
					buttonSocialNetwork.AllowOverrideData();
					buttonSocialNetwork.InitButton(buttonSocialNetwork.inactive, buttonSocialNetwork.hover, buttonSocialNetwork.locked, buttonSocialNetwork.active, buttonSocialNetworkRect, 9f, delegate{if(!FbHolder.Instance.isLogined)FbHolder.Instance.FBLogin();});
				}
			}
			break;
		}		
		
		#region Landacape part
		
		switch(orientation)
		{
		case OrientationController.Orientations.landscape:
			{
				// Landscape sizes are mostly fractions of the width, so icons keep their
				// proportion on a wide screen.
				backgroundRect = new Rect(0, 0, Screen.width, Screen.height);
				
				if(isLobby)
				{
					for(int i=0; i < playerStatsIcons.Length;i++)
					{
						// Stats stack in a column at 0.34 of the height per row: at 1920x1080,
						// rows start at y ≈ 36.7, 403.9 and 771.1, icons 211.2 wide by 201.6 tall.
						float y = (backgroundRect.yMin + (backgroundRect.height*(0.034f))) +((backgroundRect.height*0.34f)*i);
						
						Rect imageRect = new Rect(backgroundRect.xMin + (backgroundRect.width*(0.023f)),
						                        y,
						                        backgroundRect.width*0.11f,
						                        backgroundRect.width*0.105f);
						SpriteToRect.Convert(imageRect, 9f, playerStatsIcons[i]);
						
						
						// The value background overlaps the last 12% of its icon and shifts by
						// 0.001 of the height per row; row 0 at 1920x1080 gives y ≈ 36.7 + 177.4 =
						// 214.1.
						float yy = imageRect.yMin + (imageRect.height*0.88f) + (i * backgroundRect.height * 0.001f);
						Rect infoBgRect = new Rect(	backgroundRect.xMin + (backgroundRect.width*(0.023f)),
						                        yy,
						                        backgroundRect.width*0.12f,
						                        backgroundRect.width*0.04f);
						
						SpriteToRect.Convert(infoBgRect, 9.1f, playerStatsInfoBg[i]);
						
						// Only the first row, which shows lives, gets the lives badge, placed
						// relative to that row's value background: x = 44.16 + 0.26*230.4 ≈ 104.1
						// at width 1920.
						if(i == 0)
						{
							Rect rectImageLive = new Rect(	infoBgRect.xMin + (infoBgRect.width*0.26f),
							                            	infoBgRect.yMin + (infoBgRect.height*0.38f),
							                            	backgroundRect.width*0.017f,
							                            	backgroundRect.width*0.0153f);
							SpriteToRect.Convert(rectImageLive, 7.1f, StatsLivesIcon);
						}
		
						float yyy = imageRect.yMin + (imageRect.height*0.88f) + (i * backgroundRect.height * 0.001f);
						
						Rect buttonBuyRect = new Rect(	backgroundRect.xMin + (backgroundRect.width*(0.1f)),
						                              	yyy,
						                              	backgroundRect.width*0.042f,
						                              	backgroundRect.width*0.042f);
					}
					
					// In landscape the settings button is placed only in the lobby and gets an
					// empty click handler, unlike in portrait.
					Rect buttonSettingsRect = new Rect(backgroundRect.xMax - (backgroundRect.width*(0.07f)),
				                           backgroundRect.yMin + (backgroundRect.height*(0.048f)),
				                           backgroundRect.height*(0.09f),
				                           backgroundRect.height*(0.09f));
		
					buttonsSettings.AllowOverrideData();
					buttonsSettings.InitButton(buttonsSettings.inactive, buttonsSettings.hover, buttonsSettings.locked, buttonsSettings.active, buttonSettingsRect, 9f, delegate{});
				}
				
				#region Botton Menu
				// Shop, map, notifications and social buttons share a column at 0.885 of the width
				// and step 0.205 of the height apart, from 0.175 to 0.79.
				if(isLobby)
				{
					Rect buttonShopRect = new Rect(	backgroundRect.xMax - (backgroundRect.width *(0.115f)),
					                              	backgroundRect.yMin + (backgroundRect.height*(0.175f)),
					                              	backgroundRect.width*0.098f,
					                              	backgroundRect.width*0.098f);
					
					buttonShop.AllowOverrideData();
					// Apart from the map button, the buttons in this column get empty handlers in
					// this layout.
					buttonShop.InitButton(buttonShop.inactive, buttonShop.hover, buttonShop.locked, buttonShop.active, buttonShopRect, 9f, delegate{});
					
					Rect buttonMapRect = new Rect(	backgroundRect.xMax - (backgroundRect.width *(0.115f)),
					                              	backgroundRect.yMin + (backgroundRect.height*(0.38f)),
					                              	backgroundRect.width*0.098f,
					                              	backgroundRect.width*0.098f);
					
					buttonMap.AllowOverrideData();
					// In landscape the map button loads the Location_Academy scene rather than
					// Lobby.
					buttonMap.InitButton(buttonMap.inactive, buttonMap.hover, buttonMap.locked, buttonMap.active, buttonMapRect, 9f, delegate{MagicAcademy.Assets.Content.Scripts.System.ApplicationContainer.Instance.SceneManager.LoadScene("Location_Academy");});
					
					Rect buttonNitificationsRect = new Rect(	backgroundRect.xMax - (backgroundRect.width *(0.115f)),
					                                        backgroundRect.yMin + (backgroundRect.height*(0.585f)),
					                                        backgroundRect.width*0.098f,
					                                        backgroundRect.width*0.098f);
					
					buttonNitifications.AllowOverrideData();
					buttonNitifications.InitButton(buttonNitifications.inactive, buttonNitifications.hover, buttonNitifications.locked, buttonNitifications.active, buttonNitificationsRect, 9f, delegate{});
					
					Rect buttonSocialNetworkRect = new Rect(	backgroundRect.xMax - (backgroundRect.width *(0.115f)),
					                                        backgroundRect.yMin + (backgroundRect.height*(0.79f)),
					                                        backgroundRect.width*0.098f,
					                                        backgroundRect.width*0.098f);
					
					buttonSocialNetwork.AllowOverrideData();
					buttonSocialNetwork.InitButton(buttonSocialNetwork.inactive, buttonSocialNetwork.hover, buttonSocialNetwork.locked, buttonSocialNetwork.active, buttonSocialNetworkRect, 9f, delegate{});
				}
				#endregion
				
			}
			break;
		}
		
		#endregion
	}
}
