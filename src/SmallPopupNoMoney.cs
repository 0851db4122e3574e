/*
 * Lays out the not-enough-money popup, made of a title plate, a frame and a buy button placed
 * around the horizontal middle of the background for each orientation. Awake hooks Draw to
 * orientation changes, draws once and hides the object. In both orientations the buy button opens
 * the work-in-progress popup.
 */
using UnityEngine;
using System;

public class SmallPopupNoMoney : SmallPopup
{
	public SpriteRenderer title;
	public SpriteRenderer frame;
	public SpriteRenderer icon;
	public SpriteWidgetController buttonBuy;
	
	protected void Awake()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
		this.gameObject.SetActive(false);
	}
	
	public override void Draw()
	{
		Draw (OrientationController.currentOrientation);
	}
	
	protected void Draw(OrientationController.Orientations orientation)
	{
		base.Draw(OrientationController.currentOrientation);
		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
		{
			// Portrait sizes scale with the background height. The frame is a square with a side
			// of 0.375h whose left edge is 0.12h left of xMax/2, so its centre lies 0.0675h right
			// of that point.
			Rect rectFrame = new Rect()
			{
				x = backgroundRect.xMax/2 - backgroundRect.height*0.12f,
				y = backgroundRect.yMin + backgroundRect.height*0.36f,
				width = backgroundRect.height*0.375f,
				height = backgroundRect.height*0.375f
			};
			SpriteToRect.Convert(rectFrame, -1.19f, frame);
			
			Rect rectTitle = new Rect()
			{
				x = backgroundRect.xMax/2 - backgroundRect.height*0.24f,
				y = backgroundRect.yMin + backgroundRect.height*0.12f,
				width = backgroundRect.height*0.62f,
				height = backgroundRect.height*0.13f
			};
			SpriteToRect.Convert(rectTitle, -1.2f, title);
			
			((TextMesh)title.transform.FindChild("label").transform.GetComponent<TextMesh>()).text = LanguageManager.clientLanguage.NotEnoughMoneyCrystals;
			
			// The buy button sits 0.8h below the top and starts 0.08h left of xMax/2.
			Rect rectBtnBuy = new Rect()
			{
				x = backgroundRect.xMax/2 - backgroundRect.height*0.08f,
				y = backgroundRect.yMin + backgroundRect.height*0.8f,
				width = backgroundRect.height*0.30f,
				height = backgroundRect.height*0.125f
			};
			
			buttonBuy.AllowOverrideData();
			buttonBuy.InitButton(buttonBuy.inactive, buttonBuy.hover, buttonBuy.locked, buttonBuy.active, rectBtnBuy, -1.2f, () =>
				{
					UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
				}
			);
			buttonBuy.SetText(LanguageManager.clientLanguage.NotEnoughMoneyBuy);
		}
		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
		{
			// Landscape sizes the frame and title from the background width instead. With a width
			// of 1000, the frame is a 440-unit square starting 148 units right of xMax/2.
			Rect rectFrame = new Rect()
			{
				x = backgroundRect.xMax/2 + backgroundRect.width*0.148f,
				y = backgroundRect.yMin + backgroundRect.height*0.37f,
				width = backgroundRect.width*0.44f,
				height = backgroundRect.width*0.44f
			};
			SpriteToRect.Convert(rectFrame, -1.2f, frame);
			
			Rect rectTitle = new Rect()
			{
				x = backgroundRect.xMax/2 - backgroundRect.width*0.01f,
				y = backgroundRect.yMin + backgroundRect.height*0.12f,
				width = backgroundRect.width*0.72f,
				height = backgroundRect.width*0.15f
			};
			SpriteToRect.Convert(rectTitle, -1.2f, title);
			
			// The landscape button still scales with the background height, like the portrait one,
			// but its left edge is 0.1597h right of the middle.
			Rect rectBtnBuy = new Rect()
			{
				x = backgroundRect.xMax/2 + backgroundRect.height*0.1597f,
				y = backgroundRect.yMin + backgroundRect.height*0.8f,
				width = backgroundRect.height*0.30f,
				height = backgroundRect.height*0.125f
			};
			
			buttonBuy.AllowOverrideData();
			buttonBuy.InitButton(buttonBuy.inactive, buttonBuy.hover, buttonBuy.locked, buttonBuy.active, rectBtnBuy, -1.2f, () =>
				{
					UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
				}
			);
		}
	}
}
