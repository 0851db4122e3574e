/*
 * Lays out the special-offers shop. Each Draw fetches the offers from ShopItemKeeper and places
 * one icon and one buy button per offer for the current orientation, after ShopWindow's Draw has
 * placed the border and shelves. Buttons are labelled with each offer's value. The handlers
 * attached by SetEvents only write a debug log, so no coins or items change. Orientation changes
 * trigger a redraw through the subscription made in Awake.
 */
using UnityEngine;

public class ShopSpesialOffers : ShopWindow {
	public TextMesh title;
	/// <summary>
	/// The loops run over currentItems.Length and index buttonsBuy[i], so there must be at least as
	/// many buttons as offers.
	/// </summary>
	private ExtendetShopItem[] currentItems;
	public SpriteWidgetController[] buttonsBuy;
	public SpriteRenderer upperHat;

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
		base.Draw(OrientationController.currentOrientation);
		
		buttonClose.AllowOverrideData();
		
		// Closing always returns to the main shop window and gives the offer icons zero-size rects
		// through HideIcons.
		buttonClose.SetEvent(() => {
			UIManager.Instance.ShowWindow(UIManager.WindowType.shopMain);
			Debug.Log("Shop_SO_butt_change_event");
			HideIcons();
		});
		
		// Without ShopItemKeeper the layout and SetEvents are skipped.
		if (ShopItemKeeper.Instance != null) {
			currentItems = ShopItemKeeper.Instance.getSpecialOffersList();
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
			
			// Only the portrait branch places upperHat.
			SpriteToRect.Convert(rectHat, 6.4f, upperHat);
			
			for (int i= 0; i < currentItems.Length; i++) {
				// Each row sits 0.174 of the border height h lower than the one before. For i = 1
				// the icon top is yMin + 0.299h and the button top is yMin + 0.324h; icons are
				// squares of side 0.085h.
				float iconPosition = rectBorder.yMin + rectBorder.height * 0.125f + rectBorder.height * 0.174f * i;
				Rect rectIcon = new Rect (rectBorder.xMin + rectBorder.width * 0.1f, iconPosition,
			                         rectBorder.height * 0.085f, rectBorder.height * 0.085f);
				
				SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
				
				float buttonPosition = rectBorder.yMin + rectBorder.height * 0.15f + rectBorder.height * 0.174f * i;
				Rect rectButton = new Rect (rectBorder.xMin + rectBorder.width * 0.66f, buttonPosition,
				                              rectBorder.height * 0.15f, rectBorder.height * 0.06f);
				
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
				buttonsBuy[i].SetText("" + currentItems[i].value);
			}
		}
		
		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
			// Uses the same proportions as ShopWindow's rectLandscapeBorder, computed here
			// locally.
			Rect rectBorder = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.025f, 
                backgroundRect.yMin + backgroundRect.height * 0.188f, 
                backgroundRect.width * 0.95f, 
                backgroundRect.height * 0.85f);
			
			for (int i= 0; i < currentItems.Length; i++) {

				float iconPosition;
				// The icon side follows the border width, while the button sizes follow its
				// height.
				float rectIconSize = rectBorder.width * 0.07f;
				// Even indices fill the left column and odd ones the right, on the row of i - 1.
				// Both i = 2 and i = 3 get icon tops at yMin + 0.2h + 0.26h = yMin + 0.46h and
				// button tops at yMin + 0.50h.
				if (i % 2 == 0) {
					iconPosition = rectBorder.yMin + rectBorder.height * 0.2f + rectBorder.height * 0.13f * i;
					Rect rectIcon = new Rect (rectBorder.xMin + rectBorder.width * 0.03f, iconPosition,
					                          rectIconSize, rectIconSize);
					
					SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
					
					float buttonPosition = rectBorder.yMin + rectBorder.height * 0.24f + rectBorder.height * 0.13f * i;
					Rect rectButton = new Rect (rectBorder.xMin + rectBorder.width * 0.3f, buttonPosition,
					                            rectBorder.height * 0.28f, rectBorder.height * 0.11f);
					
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
					buttonsBuy[i].SetText("" + currentItems[i].value);
				} else {
					iconPosition = rectBorder.yMin + rectBorder.height * 0.2f + rectBorder.height * 0.13f * (i - 1);
					Rect rectIcon = new Rect (rectBorder.xMin + rectBorder.width * 0.506f, iconPosition,
					                          rectIconSize, rectIconSize);
					
					SpriteToRect.Convert(rectIcon, 6.5f, currentItems[i].icon);
					
					float buttonPosition = rectBorder.yMin + rectBorder.height * 0.24f + rectBorder.height * 0.13f * (i - 1);
					Rect rectButton = new Rect (rectBorder.xMin + rectBorder.width * 0.82f, buttonPosition,
					                            rectBorder.height * 0.28f, rectBorder.height * 0.11f);
					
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
					buttonsBuy[i].SetText("" + currentItems[i].value);
				}
			}
		}
		// Runs after each layout pass so the buttons get their handlers again.
		SetEvents();
	}
	
	/// <summary>
	/// HideIcons needs a list fetched by an earlier Draw.
	/// </summary>
	private void HideIcons() {
		for (int i = 0; i < currentItems.Length; i++) {
			SpriteToRect.Convert(new Rect(0, 0, 0, 0), 0, currentItems[i].icon);
		} 
	}
	
	/// <summary>
	/// Wires exactly five buttons to the first five offers, so both arrays need at least five
	/// entries; each lambda reads currentItems at click time.
	/// </summary>
	private void SetEvents () {
		buttonsBuy[0].SetEvent(() => {
			Debug.Log ("Buy special offer with value" + currentItems[0].value + " of type: " + currentItems[0].currentType);
		});
		
		buttonsBuy[1].SetEvent(() => {
			Debug.Log ("Buy special offer with value" + currentItems[1].value + " of type: " + currentItems[1].currentType);
		});
		
		buttonsBuy[2].SetEvent(() => {
			Debug.Log ("Buy special offer with value" + currentItems[2].value + " of type: " + currentItems[2].currentType);
		});
		
		buttonsBuy[3].SetEvent(() => {
			Debug.Log ("Buy special offer with value" + currentItems[3].value + " of type: " + currentItems[3].currentType);
		});
		
		buttonsBuy[4].SetEvent(() => {
			Debug.Log ("Buy special offer with value" + currentItems[4].value + " of type: " + currentItems[4].currentType);
		});
	}
}
