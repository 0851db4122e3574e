/*
 * Lays out the main shop menu of category buttons, each with a localized description plate beside
 * it, and wires each button to a sub-shop, a popup or the library. As in the other shop windows,
 * Awake subscribes Draw to orientation changes, draws once and hides the object. Draw places the
 * hat and rows for the current orientation, then attaches click handlers in a block outside both
 * branches, so they are set for either orientation. buttonsShop and IconDescriptions are matched
 * by index.
 */
using UnityEngine;

public class ShopMain : ShopWindow 
{
    public TextMesh title;
	public SpriteRenderer upperHat, upperHatLandscape;
	public SpriteWidgetController [] buttonsShop;
	/// <summary>
	/// One description plate per shop button. In portrait, indices 0 to 4 each get a localized
	/// label text.
	/// </summary>
	public SpriteRenderer [] IconDescriptions;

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
			
			// Portrait shows the labelled portrait hat and fits the landscape hat to an empty
			// Rect.
			SpriteToRect.Convert(hatPortrait, 6.4f, upperHat);
			((TextMesh)upperHat.transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.shopLabel;	

			SpriteToRect.Convert(new Rect(), 6.4f, upperHatLandscape);
			
			// The portrait loop is bounded by the inherited shelfs array, so buttonsShop and
			// IconDescriptions need at least shelfs.Length entries. Buttons step by 0.165 of the
			// border height and plates by 0.167. For i = 3 the button is at yMin + 0.585h and the
			// plate at yMin + 0.616h.
			for(int i=0; i<shelfs.Length; i++)
			{
				//Button
				float btnY = rBorderPortrait.yMin + rBorderPortrait.height*0.09f + rBorderPortrait.height*0.165f * i;
				Rect rectButton = new Rect()
				{
					x = rBorderPortrait.xMin + rBorderPortrait.width*0.06f,
					y = btnY,
					width = rBorderPortrait.height*0.18f,
					height = rBorderPortrait.height*0.17f
				};

				buttonsShop[i].AllowOverrideData();
				// An empty action is passed here, and the real handlers are attached in the common
				// block at the end of Draw.
				buttonsShop[i].InitButton(buttonsShop[i].inactive, buttonsShop[i].hover, buttonsShop[i].locked, buttonsShop[i].active, rectButton, 6.5f, () => {});

				//Description
				float icY = rBorderPortrait.yMin + rBorderPortrait.height*0.115f + rBorderPortrait.height*0.167f * i;
				Rect icRect = new Rect()
				{
					x = rBorderPortrait.xMin + rBorderPortrait.width*0.54f,
					y = icY,
					width = rBorderPortrait.height*0.18f,
					height = rBorderPortrait.height*0.125f
				};
				
				SpriteToRect.Convert(icRect, 6.5f, IconDescriptions[i]);
			}
			((TextMesh)IconDescriptions[0].transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.StoreSale;		
			((TextMesh)IconDescriptions[1].transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.StoreCrystals;		
			((TextMesh)IconDescriptions[2].transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.StoreLife;		
			((TextMesh)IconDescriptions[3].transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.StoreMana;		
			((TextMesh)IconDescriptions[4].transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.StoreSpells;		
		}
		//landscape
		if(OrientationController.currentOrientation == OrientationController.Orientations.landscape)
		{			
			// rBorder sets only the x position of right-column buttons, and every other landscape
			// position comes from rectLandscapeBorder.
			Rect rBorder = new Rect()
			{
				x = backgroundRect.xMin + backgroundRect.width*0.01f,
				y = backgroundRect.yMin + backgroundRect.height*0.188f,
				width = backgroundRect.width*0.98f,
				height = backgroundRect.height*0.7f
			};	
	
			Rect hatLandscape = new Rect()
			{
				x = 0,
				y = backgroundRect.yMin + backgroundRect.height*0.129f,
				width = backgroundRect.width,
				height = backgroundRect.width*0.162f
			};	
			
			SpriteToRect.Convert(hatLandscape, 6.4f, upperHatLandscape);
			SpriteToRect.Convert(new Rect(), 6.4f, upperHat);
			
			for(int i=0; i<buttonsShop.Length; i++)
			{
				// Uses two columns: even i goes on the left, and odd i goes on the right with row
				// i - 1, so buttons 0 and 1 share the top row. Buttons are squares with a side of
				// 0.28 of the rectLandscapeBorder height.
				if(i%2 == 0)
				{
					float btnY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.155f + rectLandscapeBorder.height*0.124f*i;
					float btnDim = rectLandscapeBorder.height*0.28f;
					Rect rectButton = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.076f,
						y = btnY,
						width = btnDim,
						height = btnDim
					};

					buttonsShop[i].AllowOverrideData();
					buttonsShop[i].InitButton(buttonsShop[i].inactive, buttonsShop[i].hover, buttonsShop[i].locked, buttonsShop[i].active, rectButton, 6.5f, () => {});

					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.212f + rectLandscapeBorder.height*0.1248f*i;
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.2782f,
						y = icY,
						width = rectLandscapeBorder.height*0.274f,
						height = rectLandscapeBorder.height*0.18f
					};
					
					SpriteToRect.Convert(icRect, 6.5f, IconDescriptions[i]);
				}
				else
				{					
					// Right-column buttons start at 0.136 with a 0.132 step, against 0.155 and
					// 0.124 on the left. Button 3 lands at yMin + 0.4h and button 2 at yMin +
					// 0.403h.
					float btnY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.136f + rectLandscapeBorder.height*0.132f*(i-1);
					float btnDim = rectLandscapeBorder.height*0.28f;
					Rect rectButton = new Rect()
					{
						x = rBorder.xMin + rBorder.width*0.567f,
						y = btnY,
						width = btnDim,
						height = btnDim
					};
					
					buttonsShop[i].AllowOverrideData();
					buttonsShop[i].InitButton(buttonsShop[i].inactive, buttonsShop[i].hover, buttonsShop[i].locked, buttonsShop[i].active, rectButton, 6.5f, () => {});
					
					float icY = rectLandscapeBorder.yMin + rectLandscapeBorder.height*0.212f + rectLandscapeBorder.height*0.1248f*(i-1);
					Rect icRect = new Rect()
					{
						x = rectLandscapeBorder.xMin + rectLandscapeBorder.width*0.7752f,
						y = icY,
						width = rectLandscapeBorder.height*0.274f,
						height = rectLandscapeBorder.height*0.18f
					};
					
					SpriteToRect.Convert(icRect, 6.5f, IconDescriptions[i]);
				}
			}
		}
		
		//common for portrait and landscape
		{
			// Handlers are set after layout so they apply in either orientation, and buttonsShop
			// needs at least five entries. Index 0 opens a work-in-progress popup, and indices 1
			// to 3 open the crystal, lives and mana shops.
			buttonsShop[0].SetEvent(()=>
				{
					UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
				}
			);
		
			buttonsShop[1].SetEvent(()=>
				{
					UIManager.Instance.ShowWindow(UIManager.WindowType.shopCoins);
				}
			);
		
			buttonsShop[2].SetEvent(()=>
				{
					UIManager.Instance.ShowWindow(UIManager.WindowType.shopLives);
				}
			);
		
			buttonsShop[3].SetEvent(()=>
				{
					UIManager.Instance.ShowWindow(UIManager.WindowType.shopMana);
				}
			);
		
			buttonsShop[4].SetEvent(()=>
				{
					// The library button switches windows first. It then starts the library sound
					// event and sound track, but only when a SoundManager exists.
					UIManager.Instance.ShowWindow(UIManager.WindowType.library);
					if(SoundManager.Instance != null)
					{
						SoundManager.Instance.PlayLibrarySoundEvent();
						SoundManager.Instance.PlayLibrarySoundTrack();
					}
				}
			);
		}
	}
}
