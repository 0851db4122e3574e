/*
 * Lays out and wires the crystal shop window, placing one icon and one buy button for each item
 * that ShopItemKeeper supplies. Awake subscribes Draw to orientation changes, draws once and then
 * deactivates the object, and the subscription stays in place after deactivation. Draw rebuilds
 * the close button, fetches the item list, places the hat and rows for the current orientation,
 * and ends by calling SetEvents to attach purchase handlers. Each buy handler calls Draw again, so
 * the rows are laid out afresh after a purchase request.
 */
using UnityEngine;

public class ShopCoins : ShopWindow 
{
	public TextMesh title;
	/// <summary>
	/// Filled from ShopItemKeeper on each Draw, and HideIcons and the buy handlers index into it.
	/// It stays null until a Draw finds a keeper instance.
	/// </summary>
	ShopItem[] currentItems;
	/// <summary>
	/// Matched to currentItems by index, so button i sells item i. It needs at least as many
	/// entries as the item list, and SetEvents uses indices 0 to 4, so it needs at least five.
	/// </summary>
	public SpriteWidgetController [] buttonsBuy;
	public SpriteRenderer upperHat, upperHatLandscape;
	
	protected void Awake()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
		// Deactivating after the first Draw leaves the window laid out but hidden until it is
		// shown.
		this.gameObject.SetActive(false);
	}
	
	public override void Draw()
	{
		Draw(OrientationController.currentOrientation);
	}
	
	protected void Draw(OrientationController.Orientations orientation)
	{
		base.Draw(OrientationController.currentOrientation);
		
		buttonClose.AllowOverrideData();
		// Closing goes back to the main shop window, then HideIcons fits every item icon to an
		// empty Rect.
		buttonClose.SetEvent(()=>
		{
			UIManager.Instance.ShowWindow(UIManager.WindowType.shopMain);
			HideIcons();
		});
		
		// Without a ShopItemKeeper the method returns before any layout and before SetEvents, so
		// the buy buttons get no new handlers.
		if(ShopItemKeeper.Instance != null)
		{
			currentItems = ShopItemKeeper.Instance.getCoinsList();
		}
		else return;
		
		//portrait
		if(OrientationController.currentOrientation == OrientationController.Orientations.portrait)
		{
			Rect rBorderPortrait = new Rect()
			{
				x = backgroundRect.xMin + backgroundRect.width*0.05f,
				y = backgroundRect.yMin + backgroundRect.height*0.12f,
				width = backgroundRect.width*0.9f,
				height = backgroundRect.height*0.9f
			};

			Rect hatPortrait = new Rect()
			{
				x = 0,
				y = backgroundRect.yMin + backgroundRect.height*0.075f,
				width = backgroundRect.width,
				height = backgroundRect.height*0.18f
			};	
			
			// Only one hat is placed per orientation. Here the landscape hat gets an empty Rect
			// and the portrait hat gets hatPortrait, and the landscape branch swaps the pair.
			SpriteToRect.Convert(new Rect(), 6.4f, upperHatLandscape);
			SpriteToRect.Convert(hatPortrait, 6.4f, upperHat);
			((TextMesh)upperHat.transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.crystalsLabel;	
			
			for(int i=0; i<currentItems.Length; i++)
			{
				// Icons step down by 0.158 of the border height per row and buttons by 0.166. With
				// h as rBorderPortrait.height and i = 2, the icon sits at yMin + 0.411h and the
				// button at yMin + 0.492h.
				float icY = rBorderPortrait.yMin + rBorderPortrait.height*0.095f + rBorderPortrait.height*0.158f*i;
				Rect icRect = new Rect()
				{
					x = rBorderPortrait.xMin - rBorderPortrait.width*0.05f,
					y = icY,
					width = rBorderPortrait.height*0.19f,
					height = rBorderPortrait.height*0.18f
				};
				
				SpriteToRect.Convert(icRect, 6.5f, currentItems[i].icon);
				// The icon's first child holds the amount label, and the item's value is written
				// there as text.
				currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;
				
				float btnY = rBorderPortrait.yMin + rBorderPortrait.height*0.16f + rBorderPortrait.height*0.166f*i;
				Rect buyRect = new Rect()
				{
					x = rBorderPortrait.xMin + rBorderPortrait.width*0.685f,
					y = btnY,
					width = rBorderPortrait.height*0.173f,
					height = rBorderPortrait.height*0.07f
				};
				
				buttonsBuy[i].AllowOverrideData();
				// The click action passed here is empty, and SetEvents attaches the purchase
				// handler after the loop.
				buttonsBuy[i].InitButton(buttonsBuy[i].inactive, buttonsBuy[i].hover, buttonsBuy[i].locked, buttonsBuy[i].active, buyRect, 6.5f, () => {} );
				// Portrait buttons show the price followed by a dollar sign.
				buttonsBuy[i].SetText(""+currentItems[i].price + "$");
			}
		}
		//landscape
		if(OrientationController.currentOrientation == OrientationController.Orientations.landscape)
		{						
			Rect hatLandscape = new Rect()
			{
				x = 0,
				y = backgroundRect.yMin + backgroundRect.height*0.129f,
				width = backgroundRect.width,
				height = backgroundRect.width*0.162f
			};	
			
			SpriteToRect.Convert(new Rect(), 6.4f, upperHat);
			SpriteToRect.Convert(hatLandscape, 6.4f, upperHatLandscape);
			
			for(int i=0; i<currentItems.Length; i++)
			{
				// Landscape uses two columns: even indices go left and odd ones go right. An odd i
				// uses i - 1 for its row offset, so items 0 and 1 share a row, items 2 and 3 share
				// the next, and item 4 starts the third.
				if(i%2 == 0)
				{
					// Icons are squares with a side of 0.27 of the rectLandscapeBorder height.
					// Item 2 sits at yMin + 0.18h + 0.228h = yMin + 0.408h.
					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.18f + rectLandscapeBorder.height*0.114f*i;
					float icDim = rectLandscapeBorder.height*0.27f;
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.010f,
						y = icY,
						width = icDim,
						height = icDim
					};

					SpriteToRect.Convert(icRect, 6.5f, currentItems[i].icon);
					currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;

					float btnY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.28f + rectLandscapeBorder.height*0.1248f*i;
					Rect buyRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.321f,
						y = btnY,
						width = rectLandscapeBorder.height*0.254f,
						height = rectLandscapeBorder.height*0.096f
					};

					buttonsBuy[i].AllowOverrideData();
					buttonsBuy[i].InitButton(buttonsBuy[i].inactive, buttonsBuy[i].hover, buttonsBuy[i].locked, buttonsBuy[i].active, buyRect, 6.5f, () => {} );
					buttonsBuy[i].SetText(""+currentItems[i].value);
				}
				else
				{
					// The right column starts slightly higher, at 0.169 instead of 0.18, while its
					// buttons use the same vertical formula as the left column.
					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.169f + rectLandscapeBorder.height*0.114f*(i-1);
					float icDim = rectLandscapeBorder.height*0.27f;
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.534f,
						y = icY,
						width = icDim,
						height = icDim
					};
					
					SpriteToRect.Convert(icRect, 6.5f, currentItems[i].icon);
					currentItems[i].icon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + currentItems[i].value;
					
					float btnY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.28f + rectLandscapeBorder.height*0.1248f*(i-1);
					Rect buyRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.8459f,
						y = btnY,
						width = rectLandscapeBorder.height*0.254f,
						height = rectLandscapeBorder.height*0.096f
					};
					
					buttonsBuy[i].AllowOverrideData();
					buttonsBuy[i].InitButton(buttonsBuy[i].inactive, buttonsBuy[i].hover, buttonsBuy[i].locked, buttonsBuy[i].active, buyRect, 6.5f, () => {} );
					buttonsBuy[i].SetText(""+currentItems[i].value);
				}
			}
		}
		// Handlers are attached only after every button has been initialised with an empty action.
		SetEvents();
	}
	
	void HideIcons()
	{
		// Walks currentItems, so it depends on an earlier Draw having filled the list. A zero is
		// passed along with the empty Rect.
		for(int i=0; i<currentItems.Length; i++)
			SpriteToRect.Convert(new Rect(), 0, currentItems[i].icon);
	}
	
	void SetEvents()
	{
		// With no PurchaseManager instance, no buy handlers are attached here.
		if(PurchaseManager.Instance != null)
		{
			// Each handler has its index and product id fixed: button k requests item k with its
			// price and value. The callback given to PurchaseConsumable adds that value to
			// PlayerInfoIO.coins, and Draw runs right after the request call, not inside the
			// callback.
			buttonsBuy[0].SetEvent(()=>
			{
				PurchaseManager.Instance.PurchaseConsumable("test.crystals_20", currentItems[0].price, currentItems[0].value, ()=>
					{PlayerInfoIO.coins += currentItems[0].value;});
				Draw(OrientationController.currentOrientation);
			});
			buttonsBuy[1].SetEvent(()=>
			{
				PurchaseManager.Instance.PurchaseConsumable("test.crystals_50", currentItems[1].price, currentItems[1].value, ()=>
					{PlayerInfoIO.coins += currentItems[1].value;});
				Draw(OrientationController.currentOrientation);
			});
			buttonsBuy[2].SetEvent(()=>
			{
				PurchaseManager.Instance.PurchaseConsumable("test.crystals_200", currentItems[2].price, currentItems[2].value, ()=>
					{PlayerInfoIO.coins += currentItems[2].value;});
				Draw(OrientationController.currentOrientation);
			});
			buttonsBuy[3].SetEvent(()=>
			{
				PurchaseManager.Instance.PurchaseConsumable("test.crystals_500", currentItems[3].price, currentItems[3].value, ()=>
					{PlayerInfoIO.coins += currentItems[3].value;});
				Draw(OrientationController.currentOrientation);
			});
			buttonsBuy[4].SetEvent(()=>
			{
				PurchaseManager.Instance.PurchaseConsumable("test.crystals_1000", currentItems[4].price, currentItems[4].value, ()=>
					{PlayerInfoIO.coins += currentItems[4].value;});
				Draw(OrientationController.currentOrientation);
			});
		}
	}
}
