/*
 * Positions the notification popup's title, tab borders, item sprites and buttons as fractions of
 * backgroundRect, with one layout for portrait and one for landscape. Awake subscribes Draw to the
 * orientation-change event, so the popup is laid out again on every rotation. Each Draw first runs
 * the base Popup draw and only then derives its rects from backgroundRect. The isMail flag picks
 * which tab, notifications or achievements, gets real rects while the other tab's sprites get
 * zero-size Rects. Every tab-border callback flips isMail and calls Draw again, so a click
 * rebuilds the whole layout.
 */
using UnityEngine;

public class PopupNotification : Popup {
	public SpriteRenderer title;
	public SpriteWidgetController borderNotifocation;
	public SpriteRenderer borderNotifocationMask;
	public SpriteWidgetController borderNotifocationLandscape;
	public SpriteRenderer[] notificationsList;
	public SpriteWidgetController borderAchievements;
	public SpriteWidgetController borderAchievementsLandscape;
	public SpriteRenderer[] achievementsList;
	public SpriteWidgetController buttonSelectAll;
	public SpriteWidgetController buttonAccept;
	public NotificationController notification;
	/// <summary>
	/// Starts true, so the first layout shows the notifications tab.
	/// </summary>
	public bool isMail = true;

	/// <summary>
	/// Draws once while the object is still active, then hides it, so the layout is ready before
	/// the popup is first shown.
	/// </summary>
	protected void Awake() {
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
	    gameObject.SetActive(false);
	}

	public override void Draw() {
	    Draw(OrientationController.currentOrientation);
	}

	private void Update() {
	}

	/// <summary>
	/// The branch is chosen by OrientationController.currentOrientation, which is also what is
	/// passed to base.Draw. If neither portrait nor landscape matches, only the base draw and
	/// popupType assignment take effect.
	/// </summary>
	protected void Draw(OrientationController.Orientations orientation) {
        base.Draw(OrientationController.currentOrientation);
		popupType = UIManager.PopupType.Notification;
		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
			// In portrait the landscape borders get a zero Rect, yet they keep callbacks that
			// toggle isMail and redraw.
			borderNotifocationLandscape.AllowOverrideData();
			borderNotifocationLandscape.InitButton(borderNotifocationLandscape.inactive, borderNotifocationLandscape.hover, borderNotifocationLandscape.locked, borderNotifocationLandscape.active, new Rect(0, 0, 0, 0), 2, () => {
				isMail = !isMail;
				Debug.Log("switch");
				Draw();
			});
			borderAchievementsLandscape.AllowOverrideData();
			borderAchievementsLandscape.InitButton(borderAchievementsLandscape.inactive, borderAchievementsLandscape.hover, borderAchievementsLandscape.locked, borderAchievementsLandscape.active, new Rect(0, 0, 0, 0), 2, () => {
				isMail = !isMail;
				Draw();
			});
			// Example: with backgroundRect height 600 and xMax 1000, the title sits at x = 500 -
			// 123 = 377, y = 60, with size 255 by 60.
			var titleRect = new Rect(backgroundRect.xMax/2 - backgroundRect.height*0.205f, backgroundRect.height*0.1f, 
				backgroundRect.height*0.425f, backgroundRect.height*0.1f);
			SpriteToRect.Convert(titleRect, 2, title);
			// Finds the child named "label" and sets its TextMesh to the localized notification
			// label. This is done only in portrait.
			title.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.notificationLabel;
			// In portrait only the isMail case places content. When isMail is false, nothing in
			// this block runs, and the tab sprites keep whatever rects an earlier Draw gave them.
			if (isMail) {
				//achievements
				var tmpRect = new Rect();
				borderAchievements.AllowOverrideData();
				borderAchievements.InitButton(borderAchievements.inactive, borderAchievements.hover, borderAchievements.locked, borderAchievements.active, tmpRect, 2, () => {});
				for (var i = 0; i < achievementsList.Length; i++) {
					// Each achievement sprite gets a zero-size Rect while the mail tab is shown.
					SpriteToRect.Convert(new Rect(), 2, achievementsList[i]);
				}
			    // notifications mail
				var notificationMailOutRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.04f, backgroundRect.height * 0.235f, 
					backgroundRect.width * 0.922f, backgroundRect.height * 0.63f);
				borderNotifocation.AllowOverrideData();
				borderNotifocation.InitButton(borderNotifocation.inactive, borderNotifocation.hover, borderNotifocation.locked, borderNotifocation.active, notificationMailOutRect, 2, () => {});
                // Same size and x as the outer border, but y is 0.065 of the background height
                // higher, so with height 600 the board starts at y = 102 instead of 141.
                var notificationMailInnerRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.04f, backgroundRect.height * 0.17f,
					backgroundRect.width * 0.922f, backgroundRect.height * 0.63f);
                notification.InitBoard(notificationMailInnerRect);
			}
			var selectAllRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.083f, backgroundRect.yMax - backgroundRect.height * 0.122f, 
				backgroundRect.height * 0.22f, backgroundRect.height * 0.075f);
			// In portrait the select-all button is initialized with a zero Rect and an empty
			// callback.
			buttonSelectAll.AllowOverrideData();
			buttonSelectAll.InitButton(buttonSelectAll.inactive, buttonSelectAll.hover, buttonSelectAll.locked, buttonSelectAll.active, new Rect(0, 0, 0, 0), 2, () => {
			});
            // Example: with height 600, the accept button is 120 by 45, starts 48 left of xMax/2
            // and starts 73.2 above yMax.
            var buttonRect = new Rect(backgroundRect.xMax/2 - backgroundRect.height*0.08f, backgroundRect.yMax - backgroundRect.height*0.122f, 
                backgroundRect.height*0.2f, backgroundRect.height*0.075f);
			buttonAccept.AllowOverrideData();
            buttonAccept.SetText(LanguageManager.clientLanguage.notificationAcceptLabel);
			// Accepting is delegated to the NotificationController.
			buttonAccept.InitButton(buttonAccept.inactive, buttonAccept.hover, buttonAccept.locked, buttonAccept.active, buttonRect, 2, () => {
				notification.Accept();
			});
		}
		else if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
			// In landscape it is the portrait borders that get zero Rects, while still toggling
			// the tab on click.
			borderNotifocation.AllowOverrideData();
			borderNotifocation.InitButton(borderNotifocation.inactive, borderNotifocation.hover, borderNotifocation.locked, borderNotifocation.active, new Rect(0, 0, 0, 0), 2, () => {
				isMail = !isMail;
				Debug.Log("switch");
				Draw();
			});
			borderAchievements.AllowOverrideData();
			borderAchievements.InitButton(borderAchievements.inactive, borderAchievements.hover, borderAchievements.locked, borderAchievements.active, new Rect(0, 0, 0, 0), 2, () => {
				isMail = !isMail;
				Debug.Log("switch");
				Draw();
			});

			// Here the title width and height both scale with the background width. 0.204 left of
			// center plus 0.406 wide puts the title almost exactly on the center line.
			var titleRect = new Rect(backgroundRect.center.x - backgroundRect.width*0.204f,
				backgroundRect.y + backgroundRect.height*0.048f, backgroundRect.width*0.406f, backgroundRect.width*0.093f);
			SpriteToRect.Convert(titleRect, 2, title);

			if (isMail) {
				//achievements
				var tmpRect = new Rect();
				borderAchievementsLandscape.AllowOverrideData();
				borderAchievementsLandscape.InitButton(borderAchievementsLandscape.inactive, borderAchievementsLandscape.hover, borderAchievementsLandscape.locked, borderAchievementsLandscape.active, tmpRect, 2, () => {
					isMail = !isMail;
					Debug.Log("switch");
					Draw();
				});
				for (var i = 0; i < achievementsList.Length; i++) {
					// Both parities get the same zero Rect.
					if (i % 2 == 0) {
						SpriteToRect.Convert(new Rect(), 2, achievementsList[i]);
					}
					else {
						SpriteToRect.Convert(new Rect(), 2, achievementsList[i]);
					}
				}

				// Example: with backgroundRect at xMin 0, width 1000 and height 600, the outer
				// rect is x 21.4, y 142.8, width 957.8, height 324.8.
				var notificationMailOutRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.0214f, backgroundRect.height * 0.238f, 
					backgroundRect.width * 0.9578f, backgroundRect.width * 0.3248f);
				borderNotifocationLandscape.AllowOverrideData();
				borderNotifocationLandscape.InitButton(borderNotifocationLandscape.inactive, borderNotifocationLandscape.hover, borderNotifocationLandscape.locked, borderNotifocationLandscape.active, notificationMailOutRect, 2, ()=>{
					isMail = !isMail;
					Debug.Log("switch");
					Draw();
				});
				// Lays the items out in two columns. Even indices go left (x offset 0.0276 of the
				// width) and odd indices go right (x offset 0.5132 of the width). Each odd item
				// shares the row of the even item before it.
				for (var i = 0; i < notificationsList.Length; i++) {
					float yPos;
					if (i % 2 == 0) {
						// The row step multiplies by i rather than i/2, so consecutive rows are 2
						// × 0.1874 of the height apart. With the example rect, items 0 and 1 sit
						// at y ≈ 222.9, and items 2 and 3 sit at y ≈ 222.9 + 121.7 = 344.6.
						yPos = notificationMailOutRect.yMin + notificationMailOutRect.height * 0.2466f + (notificationMailOutRect.height * 0.1874f)*i;
						var tmpNotificationMailOutRect = new Rect(notificationMailOutRect.xMin + notificationMailOutRect.width * 0.0276f, yPos,
							notificationMailOutRect.width * 0.4586f, notificationMailOutRect.width * 0.1164f);
						SpriteToRect.Convert(tmpNotificationMailOutRect, 2, notificationsList[i]);
					}
					else {
						yPos = notificationMailOutRect.yMin + notificationMailOutRect.height * 0.2466f + (notificationMailOutRect.height * 0.1874f)*(i - 1);
						var tmpNotificationMailOutRect = new Rect(notificationMailOutRect.xMin + notificationMailOutRect.width * 0.5132f, yPos,
							notificationMailOutRect.width * 0.4586f, notificationMailOutRect.width * 0.1164f);
						SpriteToRect.Convert(tmpNotificationMailOutRect, 2, notificationsList[i]);
					}
				}
			}
			else {
				// On the achievements tab the notification border and items collapse to zero
				// Rects, and the achievements get the same grid the mail tab uses.
				var tmpRect = new Rect();
				borderNotifocationLandscape.AllowOverrideData();
				borderNotifocationLandscape.InitButton(borderNotifocationLandscape.inactive, borderNotifocationLandscape.hover, borderNotifocationLandscape.locked, borderNotifocationLandscape.active, tmpRect, 2, () => {
					isMail = !isMail;
					Debug.Log("switch");
					Draw();
				});
				for (var i = 0; i < notificationsList.Length; i++) {
					if (i % 2 == 0) {
						SpriteToRect.Convert(new Rect(), 2, notificationsList[i]);
					}
					else {
						SpriteToRect.Convert(new Rect(), 2, notificationsList[i]);
					}
				}

				// The achievements rect uses the same fractions as the mail rect, so switching
				// tabs swaps content in the same place.
				var notificationAchievementsOutRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.0214f, backgroundRect.height * 0.238f, 
					backgroundRect.width * 0.9578f, backgroundRect.width * 0.3248f);
				borderAchievementsLandscape.AllowOverrideData();
				borderAchievementsLandscape.InitButton(borderAchievementsLandscape.inactive, borderAchievementsLandscape.hover, borderAchievementsLandscape.locked, borderAchievementsLandscape.active, notificationAchievementsOutRect, 2, ()=>{
					isMail = !isMail;
					Debug.Log("switch");
					Draw();
				});
				for (var i = 0; i < achievementsList.Length; i++) {
					float yPos;
					if (i % 2 == 0) {
						yPos = notificationAchievementsOutRect.yMin + notificationAchievementsOutRect.height * 0.2466f + (notificationAchievementsOutRect.height * 0.1874f)*i;
						var tmpNotificationAchievementsOutRect = new Rect(notificationAchievementsOutRect.xMin + notificationAchievementsOutRect.width * 0.0276f, yPos,
							notificationAchievementsOutRect.width * 0.4586f, notificationAchievementsOutRect.width * 0.1164f);
						SpriteToRect.Convert(tmpNotificationAchievementsOutRect, 2, achievementsList[i]);
					}
					else {
						yPos = notificationAchievementsOutRect.yMin + notificationAchievementsOutRect.height * 0.2466f + (notificationAchievementsOutRect.height * 0.1874f)*(i - 1);
						var tmpNotificationAchievementsOutRect = new Rect(notificationAchievementsOutRect.xMin + notificationAchievementsOutRect.width * 0.5132f, yPos,
							notificationAchievementsOutRect.width * 0.4586f, notificationAchievementsOutRect.width * 0.1164f);
						SpriteToRect.Convert(tmpNotificationAchievementsOutRect, 2, achievementsList[i]);
					}
				}
			}

			// In landscape both bottom buttons share a y of yMax minus 0.0893 of the width and a
			// height of 0.069 of the width.
			var selectAllRect = new Rect(backgroundRect.xMin + backgroundRect.width * 0.2708f, backgroundRect.yMax - backgroundRect.width * 0.0893f, 
				backgroundRect.width * 0.211f, backgroundRect.width * 0.069f);
			buttonSelectAll.AllowOverrideData();
			buttonSelectAll.InitButton(buttonSelectAll.inactive, buttonSelectAll.hover, buttonSelectAll.locked, buttonSelectAll.active, selectAllRect, 2, () => {
				// Clicking opens the small popup of type WorkInProgres instead of acting on the
				// list.
				UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
			});
			var buttonRect = new Rect(backgroundRect.xMax - backgroundRect.width * 0.4642f, backgroundRect.yMax - backgroundRect.width * 0.0893f, 
				backgroundRect.width * 0.192f, backgroundRect.width * 0.069f);
			buttonAccept.AllowOverrideData();
			// Unlike the portrait accept button, this one shows the small popup rather than
			// calling notification.Accept.
			buttonAccept.InitButton(buttonAccept.inactive, buttonAccept.hover, buttonAccept.locked, buttonAccept.active, buttonRect, 2, () => {
				UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
			});
		}
	}
}
