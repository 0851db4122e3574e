/*
 * Lays out and wires the lives shop, where lives are bought with the crystals held in
 * PlayerInfoIO.coins instead of through PurchaseManager. Awake hooks Draw to orientation changes,
 * draws once and deactivates the object. Draw rebuilds the close button, reads the lives list from
 * ShopItemKeeper, places the hat and item rows for the current orientation, and then calls
 * SetEvents. Each buy handler runs MakePurchase and then redraws. The loops are bounded by
 * buttonsBuy, so currentItems must hold at least as many entries as there are buttons.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;

public class ShopLives : ShopWindow 
{
	public TextMesh title;
	ShopItem[] currentItems;
	/// <summary>
	/// Bounds every loop here, and SetEvents uses indices 0 to 2, so it needs at least three
	/// entries.
	/// </summary>
	public SpriteWidgetController [] buttonsBuy;
	public SpriteRenderer upperHat, upperHatLandscape;
	
	protected void Awake()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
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
		buttonClose.SetEvent(()=>
		{
			// Inside GameScene, closing hides this window while the player still has lives, and
			// reloads the last location when none are left. Elsewhere it returns to the main shop
			// and hides the icons.
			if(Application.loadedLevelName == "GameScene")
			{
				if(PlayerInfoIO.lives>0)
				{
					this.gameObject.SetActive(false);
				}
				else
				{
					ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
				}
			}
			else
			{
				UIManager.Instance.ShowWindow(UIManager.WindowType.shopMain);
				HideIcons();
			}

		});
		
		// A missing ShopItemKeeper makes the method return before any layout and before SetEvents.
		if(ShopItemKeeper.Instance != null)
		{
			currentItems = ShopItemKeeper.Instance.getLivesList();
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
			
			SpriteToRect.Convert(new Rect(), 6.4f, upperHatLandscape);
			SpriteToRect.Convert(hatPortrait, 6.4f, upperHat);
			((TextMesh)upperHat.transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.lifeLabel;	

			for(int i=0; i<buttonsBuy.Length; i++)
			{
				// Icons step by 0.157 of the border height and buttons by 0.166. For i = 1 the
				// icon is at yMin + 0.249h and the button at yMin + 0.326h.
				float icY = rBorderPortrait.yMin + rBorderPortrait.height*0.092f + rBorderPortrait.height*0.157f*i;
				Rect icRect = new Rect()
				{
					x = rBorderPortrait.xMin - rBorderPortrait.width*0.04f,
					y = icY,
					width = rBorderPortrait.height*0.19f,
					height = rBorderPortrait.height*0.18f
				};

				SpriteToRect.Convert(icRect, 6.5f, currentItems[i].icon);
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
				buttonsBuy[i].InitButton(buttonsBuy[i].inactive, buttonsBuy[i].hover, buttonsBuy[i].locked, buttonsBuy[i].active, buyRect, 6.5f, () => {} );
				// Portrait buttons show the bare price, which is the number of coins MakePurchase
				// deducts.
				buttonsBuy[i].SetText(""+currentItems[i].price);
			}
		}
		//landscape
		if(OrientationController.currentOrientation == OrientationController.Orientations.landscape)
		{			
			// rBorder sets only the icon size in this branch. Icons are squares with a side of
			// 0.13 of its width, which is 0.95 × 0.13 ≈ 0.1235 of the background width.
			Rect rBorder = new Rect()
			{
				x = backgroundRect.xMin + backgroundRect.width*0.025f,
				y = backgroundRect.yMin + backgroundRect.height*0.188f,
				width = backgroundRect.width*0.95f,
				height = backgroundRect.height*0.85f
			};	
			
			Rect hatLandscape = new Rect()
			{
				x = 0,
				y = backgroundRect.yMin + backgroundRect.height*0.129f,
				width = backgroundRect.width,
				height = backgroundRect.width*0.162f
			};	
			
			SpriteToRect.Convert(new Rect(), 6.4f, upperHat);
			SpriteToRect.Convert(hatLandscape, 6.4f, upperHatLandscape);
			
			for(int i=0; i<buttonsBuy.Length; i++)
			{
				// Uses the same two-column scheme: even i goes on the left, and odd i goes on the
				// right with row i - 1, so items 0 and 1 share the top row.
				if(i%2 == 0)
				{
					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.18f + rectLandscapeBorder.height*0.113f*i;
					float icDim = rBorder.width*0.130f;
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.044f,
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
					// The right column uses a 0.11 row step and a 0.17 start, against 0.113 and
					// 0.18 on the left. Item 3 therefore sits at yMin + 0.39h while item 2 sits at
					// yMin + 0.406h.
					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.17f + rectLandscapeBorder.height*0.11f*(i-1);
					float icDim = rBorder.width*0.130f;
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.572f,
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
		SetEvents();
	}
	
	void HideIcons()
	{
		// Runs over buttonsBuy but indexes currentItems, so it relies on the list from the last
		// Draw.
		for(int i=0; i<buttonsBuy.Length; i++)
			SpriteToRect.Convert(new Rect(), 0, currentItems[i].icon);
	}
	
	void SetEvents()
	{
		// Each handler casts the price to int for MakePurchase, then redraws so the window is laid
		// out again after the purchase attempt.
		buttonsBuy[0].SetEvent(()=>
		{
			MakePurchase((int)currentItems[0].price, currentItems[0].value);
			Draw(OrientationController.currentOrientation);
		});
		buttonsBuy[1].SetEvent(()=>
		{
			MakePurchase((int)currentItems[1].price, currentItems[1].value);
			Draw(OrientationController.currentOrientation);
		});
		buttonsBuy[2].SetEvent(()=>
		{
			MakePurchase((int)currentItems[2].price, currentItems[2].value);
			Draw(OrientationController.currentOrientation);
		});
	}
	
	/// <summary>
	/// Spends crystals only when the balance covers the price. With 30 coins and a price of 25, the
	/// player ends with 5 coins and gains value lives. With 20 coins nothing changes and the
	/// no-money popup opens.
	/// </summary>
	void MakePurchase(int price, int value)
	{
		if(PlayerInfoIO.coins>=price)
		{
			PlayerInfoIO.coins -= price;
			PlayerInfoIO.lives += value;
			// The sound is skipped when there is no SoundManager, and the coin and life changes
			// still stand.
			if(SoundManager.Instance != null)
				SoundManager.Instance.PlayBuySoundEvent(); // make buy sound
		}
		else
		{
			UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.NoMoney);
		}

	}
}
