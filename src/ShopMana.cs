/*
 * Builds and runs the mana shop. Each Draw fetches the mana items from ShopItemKeeper, places one
 * icon and one buy button per buttonsBuy entry for the current orientation, and then attaches
 * purchase handlers through SetEvents. ShopWindow's Draw runs first and refreshes the border, the
 * shelves and rectLandscapeBorder, which the landscape layout uses. A purchase charges
 * PlayerInfoIO.coins, adds mana to GameManager in GameScene or to PlayerInfoIO elsewhere, and then
 * redraws.
 */
using UnityEngine;

public class ShopMana : ShopWindow {
	public TextMesh title;
	/// <summary>
	/// Index i pairs with buttonsBuy[i], so the fetched list needs at least buttonsBuy.Length
	/// entries.
	/// </summary>
	private ShopItem[] currentItems;
	public SpriteWidgetController[] buttonsBuy;
	public SpriteRenderer upperHat;
	public SpriteRenderer upperHatLandscape;

	/// <summary>
	/// Draws once while the object is still active, then deactivates it so the window starts
	/// hidden.
	/// </summary>
	protected void Awake() {
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw ();
		gameObject.SetActive (false);
	}

	public override void Draw()
	{
		Draw(OrientationController.currentOrientation);
	}
	
	protected void Draw(OrientationController.Orientations orientation)
	{
		// This must run first, because the landscape branch places items inside
		// rectLandscapeBorder as this call refreshes it.
		base.Draw(OrientationController.currentOrientation);
		
		buttonClose.AllowOverrideData();
		
		// In GameScene, closing only deactivates this object; elsewhere it shows the main shop
		// window and gives each item icon a zero-size rect through HideIcons.
		buttonClose.SetEvent(() => {
			 
			if (Application.loadedLevelName == "GameScene") {
				gameObject.SetActive(false);
			} else {
				UIManager.Instance.ShowWindow(UIManager.WindowType.shopMain);
				HideIcons();
			}
		});
		
		// Without ShopItemKeeper the layout and SetEvents are skipped, but the close button is
		// already wired.
		if (ShopItemKeeper.Instance != null) {
			currentItems = ShopItemKeeper.Instance.getManaList();
		} else {
			return;
		}

		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
			Rect rectBorder = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.05f, 
                backgroundRect.yMin + backgroundRect.height * 0.12f, 
                backgroundRect.width * 0.9f, 
                backgroundRect.height * 0.9f);

			Rect rectHat = new Rect (
				0,
                backgroundRect.yMin + backgroundRect.height * 0.075f,
				backgroundRect.width,
				backgroundRect.height * 0.18f);

			// Portrait gives the landscape hat a zero-size rect and puts the portrait hat in
			// rectHat; landscape does the reverse.
			SpriteToRect.Convert(new Rect(0,0,0,0), 6.4f, upperHatLandscape);
			SpriteToRect.Convert(rectHat, 6.4f, upperHat);

			upperHat.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.manaLabel;

			for (int i= 0; i < buttonsBuy.Length; i++) {

				// Rows step down by shares of the border height h. For i = 2 the icon top is yMin
				// + 0.092h + 0.314h = yMin + 0.406h, and the button top is yMin + 0.16h + 0.332h =
				// yMin + 0.492h.
				float iconPosition = rectBorder.yMin + rectBorder.height * 0.092f + rectBorder.height * 0.157f * i;
				Rect rectIcon = new Rect (rectBorder.xMin - rectBorder.width * 0.04f, iconPosition,
			                         rectBorder.height * 0.19f, rectBorder.height * 0.18f);

				SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
				currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;

				float buttonPosition = rectBorder.yMin + rectBorder.height * 0.16f + rectBorder.height * 0.166f * i;
				Rect rectButton = new Rect (rectBorder.xMin + rectBorder.width * 0.685f, buttonPosition,
				                              rectBorder.height * 0.173f, rectBorder.height * 0.07f);
				
				buttonsBuy[i].AllowOverrideData();
				// The click action given here is empty; SetEvents at the end of Draw attaches the
				// purchase.
				buttonsBuy[i].InitButton(
					buttonsBuy[i].inactive,
					buttonsBuy[i].hover,
					buttonsBuy[i].locked,
					buttonsBuy[i].active,
					rectButton,
					6.5f,
					() => {
				});
				buttonsBuy[i].SetText("" + currentItems[i].price);
			}
		}

		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {

			Rect rectBorder = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.025f, 
                backgroundRect.yMin + backgroundRect.height * 0.188f, 
                backgroundRect.width * 0.95f, 
                backgroundRect.height * 0.85f);

			Rect rectHat = new Rect (
				0,
                backgroundRect.yMin + backgroundRect.height * 0.129f,
				backgroundRect.width,
				backgroundRect.width * 0.162f);
			
			SpriteToRect.Convert(new Rect(0,0,0,0), 6.4f, upperHat);
			SpriteToRect.Convert(rectHat, 6.4f, upperHatLandscape);
			
			for (int i= 0; i < buttonsBuy.Length; i++) {

				float iconPosition;

				float defaultSpecialOfferHeight = rectLandscapeBorder.height * 0.27f;
				// Even indices form the left column and odd ones the right, sharing the row of i -
				// 1. For i = 2 the icon sits at yMin + 0.40h and for i = 3 at yMin + 0.39h of
				// rectLandscapeBorder, with both buttons at yMin + 0.5296h.
				if (i % 2 == 0) {
					iconPosition = rectLandscapeBorder.yMin + rectLandscapeBorder.height * 0.180f + rectLandscapeBorder.height * 0.11f * i;
				Rect rectIcon = new Rect (rectLandscapeBorder.xMin + rectLandscapeBorder.width * 0.043f, iconPosition,
				                                defaultSpecialOfferHeight, defaultSpecialOfferHeight);
					
					SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
					currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;
					
					float buttonPosition = rectLandscapeBorder.yMin + rectLandscapeBorder.height * 0.28f + rectLandscapeBorder.height * 0.1248f * i;
					Rect rectButton = new Rect (rectLandscapeBorder.xMin + rectLandscapeBorder.width * 0.321f, buttonPosition,
					                                  rectLandscapeBorder.height * 0.254f, rectLandscapeBorder.height * 0.096f);

					buttonsBuy[i].AllowOverrideData();
					buttonsBuy[i].InitButton(
						buttonsBuy[i].inactive,
						buttonsBuy[i].hover,
						buttonsBuy[i].locked,
						buttonsBuy[i].active,
						rectButton,
						6.5f,
						() => {
					});
					buttonsBuy[i].SetText("" + currentItems[i].price);
				} else {
					iconPosition = rectLandscapeBorder.yMin + rectLandscapeBorder.height * 0.170f + rectLandscapeBorder.height * 0.11f * (i - 1);
					Rect rectIcon = new Rect (rectLandscapeBorder.xMin + rectLandscapeBorder.width * 0.572f, iconPosition,
				                                defaultSpecialOfferHeight, defaultSpecialOfferHeight);
					
					SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
					currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;
					
					float buttonPosition = rectLandscapeBorder.yMin + rectLandscapeBorder.height * 0.28f + rectLandscapeBorder.height * 0.1248f * (i - 1);					
					Rect rectButton = new Rect (rectLandscapeBorder.xMin + rectLandscapeBorder.width * 0.8459f, buttonPosition,
					                                  rectLandscapeBorder.height * 0.254f, rectLandscapeBorder.height * 0.096f);
					
					buttonsBuy[i].AllowOverrideData();
					buttonsBuy[i].InitButton(
						buttonsBuy[i].inactive,
						buttonsBuy[i].hover,
						buttonsBuy[i].locked,
						buttonsBuy[i].active,
						rectButton,
						6.5f,
						() => {
					});
					buttonsBuy[i].SetText("" + currentItems[i].price);
				}
			}
		}
		SetEvents ();
	}
	
	private void HideIcons() {
		for (int i = 0; i < buttonsBuy.Length; i++) {
			SpriteToRect.Convert(new Rect(0, 0, 0, 0), 0, currentItems[i].icon);
		} 
	}



	/// <summary>
	/// Wires exactly the first three buttons. Each lambda reads the currentItems field at click
	/// time, so it uses the list from the latest Draw, and then redraws.
	/// </summary>
	private void SetEvents () {
		buttonsBuy[0].SetEvent(() => {
			MakePurchase((int)currentItems[0].price, currentItems[0].value);
			Draw(OrientationController.currentOrientation);
		});
		
		buttonsBuy[1].SetEvent(() => {
			MakePurchase((int)currentItems[1].price, currentItems[1].value);
			Draw(OrientationController.currentOrientation);
		});
		
		buttonsBuy[2].SetEvent(() => {
			MakePurchase((int)currentItems[2].price, currentItems[2].value);
			Draw(OrientationController.currentOrientation);
		});
	}

	/// <summary>
	/// Coins equal to the price are enough. In GameScene, coins are taken only if GameManager
	/// exists, and its mana is capped at 99, so 95 + 10 gives 99. Elsewhere PlayerInfoIO.mana grows
	/// with no cap.
	/// </summary>
	private void MakePurchase(int price, int value) {
		if (PlayerInfoIO.coins >= price) {
			if (Application.loadedLevelName == "GameScene") {
				if (GameManager.Instance != null) {
					PlayerInfoIO.coins -= price;
					GameManager.Instance.mana += value;
					
					if (GameManager.Instance.mana > 99) {
						GameManager.Instance.mana = 99;
					}
				}
			} else {
				PlayerInfoIO.coins -= price;
				PlayerInfoIO.mana += value;
			}

			// Keeps a live GameManager in step with PlayerInfoIO.mana after a purchase outside
			// GameScene.
			if (Application.loadedLevelName != "GameScene" && GameManager.Instance) {
				GameManager.Instance.mana = PlayerInfoIO.mana;	
			}

			if (SoundManager.Instance != null) {
				SoundManager.Instance.PlayBuySoundEvent ();	
			}
		} else {
			// Too few coins change nothing and show the NoMoney popup.
			UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.NoMoney);
		}
	}
}
