/*
 * Positions the menu logo and authorization button for portrait screens. Awake subscribes Draw to
 * orientation changes, but the first layout happens only when InitStart is called.
 */
using UnityEngine;

using MagicAcademy.Assets.Content.Scripts.Ui;

public class MenuUIController : MonoBehaviour
{
	public bool loadOnStart;
	public Rect rectBackground;
	
	public SpriteRenderer logo;
	
	public SpriteWidgetController buttonAutorization;
	
	protected void Awake()
	{		
		OrientationController.OnChangeOrientationEvent += Draw;
	}
	
	public void InitStart()
	{
		Draw();
	}

	protected void Draw()
	{
		Draw(OrientationController.currentOrientation);
	}
	
	protected void Draw(OrientationController.Orientations orientation)
	{
		SpriteToRect.ChangeCameraSize(100);
		
		rectBackground = new Rect(0, 0, Screen.width, Screen.height);
		
		// Only portrait has a case; other orientations recompute the background rect but place
		// nothing.
		switch(orientation)
		{
		case OrientationController.Orientations.portrait: // set portrait properties here properties here					
			{
				Rect logoRect = new Rect(rectBackground.width / 2 - Screen.height*(0.24f),
					rectBackground.height*(0.078f),
					Screen.height*(0.485f),
					rectBackground.height*(0.3f));
				SpriteToRect.Convert(logoRect, 9f, logo);
				
				Rect buttonAutorizationRect = new Rect(rectBackground.width/2 - Screen.height*(0.165f),
					rectBackground.height*(0.72f),
					Screen.height*(0.33f),
					rectBackground.height*(0.128f));
				
				// This rect is the one passed to the button; it is centred by subtracting half its
				// 0.35-of-height width from the screen middle, so at 1080x1920 it is 672 px wide,
				// starts at x = 204 and sits at y = 1632.
				Rect buttonAutorizationRect2 = new Rect(rectBackground.width/2 - Screen.height*(0.175f),
					rectBackground.height*(0.85f),
					Screen.height*(0.35f),
					rectBackground.height*(0.062f));

				buttonAutorization.AllowOverrideData();
				// The click handler does nothing.
				buttonAutorization.InitButton(buttonAutorization.inactive, buttonAutorization.hover, buttonAutorization.locked, buttonAutorization.active, buttonAutorizationRect2, 9f, delegate {return;});
			}
			break;
		}		
	}
}
