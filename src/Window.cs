/*
 * Lays out a menu window from the current screen size: a full-screen background, a close button
 * and a top bar with coin, lives and mana counters, with separate proportions for portrait and
 * landscape. Awake subscribes Draw to the orientation change event, so every rotation rebuilds the
 * whole layout, and Init draws once for the current orientation. FixedUpdate watches the coin
 * count and refreshes the counters when it changes. Mana is read from GameManager in the game
 * scene and from saved player data elsewhere. Closing only deactivates the window's GameObject.
 */
using UnityEngine;

public class Window : MonoBehaviour 
{	
	public SpriteRenderer backgroundGeneral;
	public SpriteRenderer backgroundInfoMenu;

	public SpriteWidgetController buttonClose;

    public SpriteRenderer coinsIcon;
    public SpriteRenderer livesIcon;
    public SpriteRenderer manaIcon;

	public Rect backgroundRect;
	
	public Rect rectInfoBackground;

	public UIManager.WindowType windowType;

	public string calledFrom;

	/// <summary>
	/// Last coin count written to the labels. It starts at zero, so the first FixedUpdate refreshes
	/// them unless the player has exactly zero coins.
	/// </summary>
	private int currentCoins = 0;

	//---------------------------------------------------------------------
	void Awake()
	{
		//Init redraw event
		InitRedrawEvent();
	}

	//---------------------------------------------------------------------
	void OnEnable()
	{
		// Captured on every enable, so it holds whichever screen was previous when this window was
		// last shown.
		calledFrom = UIManager.Instance.currentPrevious;
	}

	//---------------------------------------------------------------------
	public void InitRedrawEvent()
	{
		// Subscribed on Awake. The parameterless Draw re-reads the current orientation, so each
		// orientation change redraws everything.
		OrientationController.OnChangeOrientationEvent += new System.Action(Draw);
	}

	//---------------------------------------------------------------------
    private void FixedUpdate()
    {
        // Only a change in coins is detected here. Lives and mana are rewritten along with coins
        // but do not trigger a refresh on their own.
        if (currentCoins != PlayerInfoIO.coins)
        {
            UpdateStatsLabel();
            currentCoins = PlayerInfoIO.coins;
        }

        if (Application.loadedLevelName == "GameScene")
        {
        }
    }

	//---------------------------------------------------------------------
	public void Init()
	{
		// Lays the window out right away, without waiting for an orientation change.
		Draw(OrientationController.currentOrientation);
	}

	//---------------------------------------------------------------------
	public virtual void Draw()
	{
		Draw(OrientationController.currentOrientation);
	}


	//---------------------------------------------------------------------
	public void Draw(OrientationController.Orientations orientation)
	{
		SpriteToRect.ChangeCameraSize(100);
		
		// Each orientation has its own proportions; an orientation value other than these two
		// draws nothing.
		if (orientation == OrientationController.Orientations.portrait)
		{
            // General background
			backgroundRect = new Rect(0f, 0f, 
			                          Screen.width, Screen.height);
			
			SpriteToRect.Convert(backgroundRect,
			                     7f, 
			                     backgroundGeneral);
			
			// Close button
			Rect rectCloseButton = new Rect(backgroundRect.xMax - (backgroundRect.width * 0.14f),
			                                backgroundRect.yMin + (backgroundRect.height * 0.02f),
			                                backgroundRect.height * 0.055f,
			                                backgroundRect.height * 0.055f);
			
			// The close button is a square sized from the screen height and placed from the right
			// edge. On a 1080×1920 screen it sits at x = 1080 − 151.2 = 928.8, y = 38.4, with
			// sides of 105.6. It is re-initialised on every redraw, and its click handler only
			// deactivates this GameObject.
			buttonClose.AllowOverrideData();
			buttonClose.InitButton(buttonClose.inactive,
			                       buttonClose.hover,
			                       buttonClose.active,
			                       buttonClose.active,
			                       rectCloseButton,
			                       6f,
			                       delegate()
			                       {
			                        	//Close menu
							            gameObject.SetActive(false);
						            });


            // Background info menu
            rectInfoBackground = new Rect(0f, 0f,
                              Screen.width, backgroundRect.height * 0.16f);

            // The top bar spans the full width and 16% of the height, 307.2 on a 1920-high screen.
            // The counters are placed from the bar's width but sized from its height, so they keep
            // their shape on any width.
            SpriteToRect.Convert(rectInfoBackground,
                                 6.5f,
                                 backgroundInfoMenu);

            // On that 1080-wide bar the coin icon starts at x 43.2, y 46.1, with a side of about
            // 79.9.
            Rect coinsRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.04f,
                                            rectInfoBackground.yMin + rectInfoBackground.height * 0.15f,
                                            rectInfoBackground.height * 0.26f,
                                            rectInfoBackground.height * 0.26f);

            SpriteToRect.Convert(coinsRect,
                                 6.4f,
                                 coinsIcon);

            // Each icon must have a TextMesh on its first child, and the counter text is written
            // there.
            coinsIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.coins;


            Rect livesRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.385f,
                                            rectInfoBackground.yMin + rectInfoBackground.height * 0.158f,
                                            rectInfoBackground.height * 0.26f,
                                            rectInfoBackground.height * 0.25f);

            SpriteToRect.Convert(livesRect,
                                 6.4f,
                                 livesIcon);

            livesIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.lives;

            Rect manaRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.615f,
                                           rectInfoBackground.yMin + rectInfoBackground.height * 0.15f,

                                           rectInfoBackground.height * 0.22f,
                                           rectInfoBackground.height * 0.27f);

            SpriteToRect.Convert(manaRect,
                                 6.4f,
                                 manaIcon);

            // In the game scene, mana comes from the running GameManager, and the label is left
            // unchanged if there is none. In other scenes it comes from saved player data.
            if (Application.loadedLevelName == "GameScene")
            {
                if (GameManager.Instance != null)
                {
                    manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + GameManager.Instance.mana;
                }
            }
            else
            {
                manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.mana;
            }
		}
		else if (orientation == OrientationController.Orientations.landscape)
		{
			// General background
			backgroundRect = new Rect(0f, 0f, 
			                          Screen.width, Screen.height);

			SpriteToRect.Convert(backgroundRect,
			                     7f, 
			                     backgroundGeneral);

			// Close button
			Rect rectCloseButton = new Rect(backgroundRect.xMax - (backgroundRect.width * 0.08193f),
			                                backgroundRect.yMin + (backgroundRect.height * 0.03100f),
			                                backgroundRect.width * 0.06020f,
			                                backgroundRect.width * 0.06020f);
         
			// Landscape sizes the close button from the width instead of the height. On 1920×1080
			// it sits at about x 1762.7, y 33.5, with sides of about 115.6.
			buttonClose.AllowOverrideData();
			buttonClose.InitButton(buttonClose.inactive,
			                       buttonClose.hover,
			                       buttonClose.active,
			                       buttonClose.active,
			                       rectCloseButton,
			                       6f,
			                       delegate()
			                       {
							            //Close menu
							        	gameObject.SetActive(false);
								   });
         

			// Background info menu
			Rect rectInfoBackground = new Rect(0f, 0f, 
			                              Screen.width, backgroundRect.height * 0.25f);

			// The landscape bar takes 25% of the height, 270 on a 1080-high screen, and its icons
			// sit further left than in portrait.
			SpriteToRect.Convert(rectInfoBackground,
			                     6.5f, 
			                     backgroundInfoMenu);

			Rect coinsRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.023f, 
			                          			rectInfoBackground.yMin + rectInfoBackground.height * 0.125f,
			                                   rectInfoBackground.height * 0.28f, 
			                                   rectInfoBackground.height * 0.29f);

			SpriteToRect.Convert(coinsRect,
			                     6.4f, 
			                     coinsIcon);

			coinsIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.coins;


			Rect livesRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.239f,
			                          			rectInfoBackground.yMin + rectInfoBackground.height * 0.128f,
			                                   rectInfoBackground.height * 0.29f, 
			                                   rectInfoBackground.height * 0.282f);

			SpriteToRect.Convert(livesRect,
			                     6.4f, 
			                     livesIcon);

			livesIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.lives;

			Rect manaRect = new Rect(rectInfoBackground.xMin + rectInfoBackground.width * 0.3915f, 
			                         			rectInfoBackground.yMin + rectInfoBackground.height * 0.125f,
			                                   rectInfoBackground.height * 0.252f, 
			                                   rectInfoBackground.height * 0.317f);
			
			SpriteToRect.Convert(manaRect,
			                     6.4f, 
			                     manaIcon);

			if (Application.loadedLevelName == "GameScene")
			{
				if (GameManager.Instance != null)
				{
					manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + GameManager.Instance.mana;
				}
			}
			else
			{
				manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.mana;
			}
		}
	}

	/// <summary>
	/// Updates the status label.
	/// </summary>
	public void UpdateStatsLabel()
	{
		// Rewrites all three counters without changing the layout. FixedUpdate calls this when the
		// coin count changes.
		coinsIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.coins;
		livesIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.lives;

		if (Application.loadedLevelName == "GameScene")
		{
			if (GameManager.Instance != null)
			{
				manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + GameManager.Instance.mana;
			}
		}
		else
		{
			manaIcon.transform.GetChild(0).GetComponent<TextMesh>().text = "" + PlayerInfoIO.mana;
		}
	}
}
