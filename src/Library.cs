/*
 * Lays out a boost shop as a scrollable set of cards plus a row of selection slots, rebuilding
 * every position from the window's backgroundRect whenever Draw runs on wake or on an orientation
 * change. Draw fills each card from BoostManager and places portrait or landscape geometry. It
 * then empties the slots, refills them in card order with boosts the player has in stock, and
 * publishes the distinct ids to GameInfoKeeper.SelectedBoosts. Buy and info handlers are bound per
 * card and do nothing after a press that scrolled the list; purchases spend PlayerInfoIO.coins and
 * may put the bought boost into a free slot. Update reads the mouse each frame to drag a card's
 * cell toward empty slots or, when no cell is held, to scroll the list with decaying momentum
 * clamped by limits derived from maxHiegth.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gets backgroundRect, buttonClose, calledFrom and the base Draw from Window. SetButtonsEvent
/// reads boosts[0] to boosts[20] by fixed index, so the Inspector must supply at least 21 cards.
/// </summary>
public class Library : Window 
{
	/// <summary>
	/// Cards in display order. Card i shows the boost that BoostManager returns for id i + 1, and
	/// PlayerInfoIO.boostCountList[i] is its stock.
	/// </summary>
	public BoostUIController[] boosts;

	/// <summary>
	/// Range only limits the Inspector slider; code can still assign values outside 0.1 to 0.35.
	/// </summary>
	[Range(0.1f, 0.35f)]
	public float swapDistance = 0.25f;

    /// <summary>
    /// Zero-based card index from the last info button released without a drag. It is static, so
    /// every Library shares it and it can be read without an instance.
    /// </summary>
    public static int currentBoostInfoId;
    
	/// <summary>
	/// When false, Update does nothing: no dragging, no scrolling and no coasting. It is changed
	/// through SetScrollableState.
	/// </summary>
	public bool isScrollable = true;

	/// <summary>
	/// Parent that scrolling moves vertically. Draw resets its local y to 0, so each relayout
	/// starts from the unscrolled position.
	/// </summary>
	public Transform scrollList;

	/// <summary>
	/// Largest card y from the last layout, truncated to int. Update treats it as a screen row when
	/// it computes the scroll clamp.
	/// </summary>
	public int maxHiegth;

    /// <summary>
    /// Portrait header that shows the localized title. The landscape branch gives it an empty Rect.
    /// </summary>
    public SpriteRenderer upperHat;

    /// <summary>
    /// Landscape header. The portrait branch gives it an empty Rect.
    /// </summary>
    public SpriteRenderer upperHatLandscape;

    /// <summary>
    /// Portrait bar under the cards where the selection slots are centred.
    /// </summary>
    public SpriteRenderer bootomBackground;

    /// <summary>
    /// Landscape panel at the right edge where the slots are stacked vertically.
    /// </summary>
    public SpriteRenderer rightBackground;

    /// <summary>
    /// Selection slots, each with a BoostLibraryCell. Their distinct boost ids become
    /// GameInfoKeeper.SelectedBoosts.
    /// </summary>
    public SpriteRenderer[] bottomScrolls;

    /// <summary>
    /// Thin vertical strips placed only in landscape: this one at the left edge, stickRight just
    /// left of the right panel.
    /// </summary>
    public SpriteRenderer stickLeft;

    public SpriteRenderer stickRight;

    /// <summary>
    /// Used only by the landscape branch. The portrait branch declares a local of the same name,
    /// which hides this field.
    /// </summary>
    Rect rectBoostBackground;

    /// <summary>
    /// Transform of the LibraryCell being dragged. It is set on the first cell hit of a press and
    /// cleared on every frame the button is up.
    /// </summary>
    Transform selectedCell;

	/// <summary>
	/// Pointer y from the previous frame of a scroll gesture. A value of 0 means no gesture yet, so
	/// a pointer exactly on row 0 also restarts the delta.
	/// </summary>
	int startMouseScoroll;

	/// <summary>
	/// Cell position minus the hit point taken with z 1. Adding the later hit point keeps the grab
	/// point under the pointer and leaves the cell's z one less than before the drag.
	/// </summary>
	Vector3 startOffset;

	/// <summary>
	/// Vertical pointer movement in pixels over the last frame, computed as previous y minus
	/// current y, so moving the pointer down gives a positive value. After release it decays and
	/// keeps moving the list.
	/// </summary>
	int deltaMousePosition;

	/// <summary>
	/// Raycast result kept in a field and overwritten on each frame that the button is held.
	/// </summary>
	RaycastHit hit;

	/// <summary>
	/// Set once a scroll frame moves past the threshold and cleared only on the next press. Button
	/// handlers that run after the gesture therefore still see it.
	/// </summary>
	bool isDraged;

    /// <summary>
    /// Landscape card origin. The portrait branch uses a local yPosBoostBg instead.
    /// </summary>
    float yPosBoostBg;
    float xPosBoostBg;

    /// <summary>
    /// Column and row of the card being placed in landscape.
    /// </summary>
    float xIndex;
    float yIndex;

    /// <summary>
    /// Landscape grid size as floats, so rowCount keeps a fraction when boosts.Length is not a
    /// multiple of 3.
    /// </summary>
    float columnCount;
    float rowCount;

    /// <summary>
    /// Set in Start. Awake deactivates the object, so Start and this assignment wait until the
    /// library is first activated, and Instance stays null until then.
    /// </summary>
    public static  Library Instance=null;
    void Start()
    { 
        Instance = this;
    }
    /// <summary>
    /// Subscribes Draw to orientation changes, draws once while the object is still active so every
    /// sprite has a layout, then hides the window.
    /// </summary>
    protected void Awake()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Parameterless entry point for code that only knows the Window API; it forwards the current
    /// orientation.
    /// </summary>
    public override void Draw()
    {
        Draw(OrientationController.currentOrientation);
    }

    /// <summary>
    /// Rebuilds everything: card contents, geometry for the current orientation, button handlers,
    /// slot contents and the close action. The orientation parameter is not read; every branch
    /// tests OrientationController.currentOrientation.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {  
        // Reset so the scroll limit reflects only this layout.
        maxHiegth=0;

        base.Draw(OrientationController.currentOrientation);

        // Keeps x and zeroes the local y and z before card positions are measured.
        scrollList.transform.localPosition = new Vector3(scrollList.transform.localPosition.x,0, 0);

        // Card data comes from BoostManager. If it does not exist yet, only the base draw and the
        // scroll reset have happened; the draw is retried by name after one fixed time step and
        // this call returns.
        if(BoostManager.Instance!=null)
        {
            for (int i = 0; i < boosts.Length; i++)
            {
                // Boost ids are 1-based, so card 0 gets id 1.
                boosts[i].boostInfo = BoostManager.Instance.getBoost(i+1);               
            } 
        }
        else
        {
            Invoke("Draw", Time.fixedDeltaTime);
            return;
        }
        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // Card area inside the window: 1.5% side margins, starting 16.5% down and 54% of the
            // window tall.
            Rect localBackground = new Rect(backgroundRect.xMin + backgroundRect.width * 0.015f, backgroundRect.height * 0.165f, backgroundRect.width * 0.97f, backgroundRect.height * 0.54f);
          
        	// Two columns: even indices go on the left, odd ones on the right, and each pair
        	// shares a row.
        	for (int i = 0; i < boosts.Length; i++)
            {
                
				float yPosBoostBg;
				if (i % 2 == 0)
				{
					// Row top for an even card. For a card area 100 tall starting at 0, i = 0
					// gives 9 and i = 2 gives 49, so rows are 40 apart and each 37.2-tall card
					// leaves a gap.
					yPosBoostBg = localBackground.yMin + localBackground.height * 0.09f + localBackground.height * 0.2f * i;
					// The left column spans 2% to 48% of the area width. The odd branch places the
					// right column from 52% to 98%.
					Rect rectBoostBackground = new Rect(localBackground.xMin + localBackground.width * 0.02f, yPosBoostBg, localBackground.width * 0.46f, localBackground.height * 0.372f);
					SpriteToRect.Convert(rectBoostBackground, 6.7f, boosts[i].background);
					// The stock label reads the localized prefix and this card's count from
					// PlayerInfoIO.
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LibraryInstock + " : " + PlayerInfoIO.boostCountList[i];
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.3f;
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 27;

					// Child rects are fractions of the card. Their widths scale with the card
					// height, so the elements keep their shape whatever the card width is.
					Rect rectBoostIcon = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.07f, rectBoostBackground.yMin + rectBoostBackground.height * 0.12f, rectBoostBackground.height * 0.495f, rectBoostBackground.height * 0.38f);
					SpriteToRect.Convert(rectBoostIcon, 6.6f, boosts[i].icon);
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().text = ""+LanguageManager.clientLanguage.boostNameList[i];
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 32;
					boosts[i].icon.transform.FindChild("label").transform.localPosition = new Vector3(3.04f, 1.8f, -0.1f);

					Rect rectBoostInfoButton = new Rect(rectBoostIcon.xMax-rectBoostIcon.width*0.3f, rectBoostIcon.yMin+rectBoostIcon.height*0.09f, rectBoostIcon.height*0.3f, rectBoostIcon.height*0.3f);
					boosts[i].boostInfoButton.AllowOverrideData();
					// The empty callback only fills InitButton's argument. SetButtonsEvent, called
					// later in Draw, assigns the handlers through SetEvent.
					boosts[i].boostInfoButton.InitButton(boosts[i].boostInfoButton.inactive, boosts[i].boostInfoButton.hover, boosts[i].boostInfoButton.locked, boosts[i].boostInfoButton.active, rectBoostInfoButton, 6.59f, () =>
					{

					});

					Rect rectBoostScroll = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.125f, rectBoostBackground.yMin + rectBoostBackground.height * 0.61f, rectBoostBackground.height * 0.36f, rectBoostBackground.height * 0.34f);
					SpriteToRect.Convert(rectBoostScroll, 6.6f, boosts[i].boostScroll);
					// Records the slot's world position after Convert has moved it.
					boosts[i].boostScroll.GetComponent<BoostLibraryCell>().targetPosition = boosts[i].boostScroll.transform.position;



					Rect rectManaCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.5f, rectBoostBackground.yMin + rectBoostBackground.height * 0.375f, rectBoostBackground.height * 0.095f, rectBoostBackground.height * 0.11f);
					SpriteToRect.Convert(rectManaCount, 6.6f, boosts[i].mana);
					// Mana, level and price come from the boostInfo assigned at the top of Draw.
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().text ="" + boosts[i].boostInfo.manaCost;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.33f;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().fontSize =60;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().color = new Color(49.0f / 255.0f, 125.0f / 255.0f, 203.0f / 255.0f, 1);
					boosts[i].mana.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
					boosts[i].mana.transform.FindChild("label").transform.localPosition = new Vector3(1.33f, 0, -0.1f);
					Rect rectLevelCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.735f, rectBoostBackground.yMin + rectBoostBackground.height * 0.38f, rectBoostBackground.height * 0.1f, rectBoostBackground.height * 0.1f);
					SpriteToRect.Convert(rectLevelCount, 6.6f, boosts[i].level);
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().text = ""+ boosts[i].boostInfo.level;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().characterSize =0.33f;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 31;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().color = new Color(182.0f / 255.0f, 67.0f / 255.0f, 68.0f / 255.0f, 1);
					boosts[i].level.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
					boosts[i].level.transform.FindChild("label").transform.localPosition = new Vector3(0.62f, 0f, -0.1f);

					Rect rectBuyButton = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.535f, rectBoostBackground.yMin + rectBoostBackground.height * 0.72f, rectBoostBackground.height * 0.485f, rectBoostBackground.height * 0.22f);
					boosts[i].boostButton.AllowOverrideData();
					boosts[i].boostButton.InitButton(boosts[i].boostButton.inactive, boosts[i].boostButton.hover, boosts[i].boostButton.locked, boosts[i].boostButton.active, rectBuyButton, 6.6f, () =>
					{

					});
					boosts[i].boostButton.SetText(""+boosts[i].boostInfo.price);
					boosts[i].boostButton.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
					boosts[i].boostButton.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 42;
				}
				else
				{
					// An odd card reuses the row of i - 1: i = 3 gets the same y as i = 2.
					yPosBoostBg = localBackground.yMin + localBackground.height * 0.09f + localBackground.height * 0.2f * (i - 1);
					// Right column, starting at 52% of the area width.
					Rect rectBoostBackground = new Rect(localBackground.xMin + localBackground.width * 0.52f, yPosBoostBg, localBackground.width * 0.46f, localBackground.height * 0.372f);
					SpriteToRect.Convert(rectBoostBackground, 6.7f, boosts[i].background);
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LibraryInstock + " : " + PlayerInfoIO.boostCountList[i];
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.3f;
					boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 27;

					Rect rectBoostIcon = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.07f, rectBoostBackground.yMin + rectBoostBackground.height * 0.12f, rectBoostBackground.height * 0.495f, rectBoostBackground.height * 0.38f);
					SpriteToRect.Convert(rectBoostIcon, 6.6f, boosts[i].icon);
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().text = "" + LanguageManager.clientLanguage.boostNameList[i];
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.32f;
					boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 28;
					boosts[i].icon.transform.FindChild("label").transform.localPosition = new Vector3(3.04f, 1.8f, -0.1f);

					Rect rectBoostInfoButton = new Rect(rectBoostIcon.xMax - rectBoostIcon.width * 0.3f, rectBoostIcon.yMin + rectBoostIcon.height * 0.09f, rectBoostIcon.height * 0.3f, rectBoostIcon.height * 0.3f);
					boosts[i].boostInfoButton.AllowOverrideData();
					boosts[i].boostInfoButton.InitButton(boosts[i].boostInfoButton.inactive, boosts[i].boostInfoButton.hover, boosts[i].boostInfoButton.locked, boosts[i].boostInfoButton.active, rectBoostInfoButton, 6.59f, () =>
					{

					});

					Rect rectBoostScroll = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.125f, rectBoostBackground.yMin + rectBoostBackground.height * 0.61F, rectBoostBackground.height * 0.36f, rectBoostBackground.height * 0.34f);
					SpriteToRect.Convert(rectBoostScroll, 6.6f, boosts[i].boostScroll);
                    boosts[i].boostScroll.GetComponent<BoostLibraryCell>().targetPosition = boosts[i].boostScroll.transform.position;

					Rect rectManaCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.5f, rectBoostBackground.yMin + rectBoostBackground.height * 0.375f, rectBoostBackground.height * 0.095f, rectBoostBackground.height * 0.11f);
					SpriteToRect.Convert(rectManaCount, 6.6f, boosts[i].mana);
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boosts[i].boostInfo.manaCost;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.33f;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 60;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
					boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().color = new Color(49.0f / 255.0f, 125.0f / 255.0f, 203.0f / 255.0f, 1);
					boosts[i].mana.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
					boosts[i].mana.transform.FindChild("label").transform.localPosition = new Vector3(1.33f, 0, -0.1f);

					Rect rectLevelCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.735f, rectBoostBackground.yMin + rectBoostBackground.height * 0.38f, rectBoostBackground.height * 0.1f, rectBoostBackground.height * 0.1f);
					SpriteToRect.Convert(rectLevelCount, 6.6f, boosts[i].level);
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().text ="" + boosts[i].boostInfo.level;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.33f;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 31;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().fontStyle = FontStyle.Bold;
					boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().color = new Color(182.0f / 255.0f, 67.0f / 255.0f, 68.0f / 255.0f, 1);
					boosts[i].level.transform.FindChild("label").GetComponent<TextOutline>().Refresh();
					boosts[i].level.transform.FindChild("label").transform.localPosition = new Vector3(0.62f, 0, -0.1f);

					Rect rectBuyButton = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.535f, rectBoostBackground.yMin + rectBoostBackground.height * 0.72f, rectBoostBackground.height * 0.485f, rectBoostBackground.height * 0.22f);
					boosts[i].boostButton.AllowOverrideData();
					boosts[i].boostButton.InitButton(boosts[i].boostButton.inactive, boosts[i].boostButton.hover, boosts[i].boostButton.locked, boosts[i].boostButton.active, rectBuyButton, 6.6f, () =>
					{

					});
					boosts[i].boostButton.SetText("" + boosts[i].boostInfo.price);
					boosts[i].boostButton.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
					boosts[i].boostButton.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 42;
				}

				// The draggable cell is the slot's first child. A zero targetPosition marks a cell
				// that has not been placed yet, so it takes the slot's position; any other cell is
				// moved back to its stored target. Either way it then receives this card's boost
				// data.
				if (boosts[i].boostScroll.transform.childCount > 0)
				{
					BoostLibraryCell cell = boosts[i].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>();
					if (cell != null)
					{
						if (cell.targetPosition == Vector3.zero)
						{
							cell.targetPosition = boosts[i].boostScroll.transform.position;
						}
						else
						{
							cell.transform.position = cell.targetPosition;
						}
						cell.boost = boosts[i].boostInfo;
					}
				}

				// Keeps the largest card y for the scroll clamp; the int cast drops the fraction.
				if(maxHiegth<yPosBoostBg)
				{
					maxHiegth=(int)yPosBoostBg;
				}
                                                              
            }
            // The header spans the full window width, starting 7.5% down.
            Rect rectUpperHat = new Rect(0, backgroundRect.yMin + backgroundRect.height * 0.075f, backgroundRect.width, backgroundRect.height * 0.18f);
            SpriteToRect.Convert(rectUpperHat, 6.4f, upperHat);
			upperHat.transform.FindChild("label").GetComponent<TextMesh>().text =LanguageManager.clientLanguage.LibraryTitle;
            // Pieces used only in landscape get an empty Rect in portrait.
            SpriteToRect.Convert(new Rect(), 6.4f, upperHatLandscape);
		
            // Bottom bar: the last 10.5% of the window height.
            Rect rectBackground = new Rect(0, backgroundRect.yMax - backgroundRect.height * 0.105f, backgroundRect.width, backgroundRect.height * 0.105f);

            SpriteToRect.Convert(new Rect(), 6.42f, rightBackground);
            SpriteToRect.Convert(rectBackground, 6.5f, bootomBackground);
			SpriteToRect.Convert (new Rect (), 6.41f, stickLeft);
			SpriteToRect.Convert (new Rect (), 6.41f, stickRight);

			for (int i = 0; i < bottomScrolls.Length; i++) 
			{
				float posX = rectBackground.xMin + rectBackground.width * 0.035f +   i * rectBackground.width * 0.191f;
				float width = rectBackground.height * 0.85f;
				float spasing = width * 0.2f;
				// Centres up to three slots in the bar. With a bar 600 wide and 100 tall, width 85
				// and spacing 17 give a span of 3 × 102 − 17 = 289, so the first slot starts at
				// 300 − 144.5 = 155.5 and each next one 102 further right. More than three slots
				// still use the three-slot span, so the extra slots run past the centred block.
				float firstXPos =  rectBackground.width / 2- (Mathf.Clamp(bottomScrolls.Length,0,3) * (width+spasing) - spasing)/2;
				float step =firstXPos + (width + spasing) * i;

				posX = step;
				// The slot's x comes from step, and its y starts 22% into the bar.
				Rect rectBoostScroll = new Rect(posX,rectBackground.yMin + rectBackground.height * 0.22f , rectBackground.height * 0.85f, rectBackground.height * 0.65f);
				SpriteToRect.Convert (rectBoostScroll, 6.4f, bottomScrolls [i]);

			}
		}
    
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // Landscape card area: 6.5% down and 53.5% of the window tall.
            Rect localBackground = new Rect(backgroundRect.xMin + backgroundRect.width * 0.015f, backgroundRect.height * 0.065f, backgroundRect.width * 0.97f, backgroundRect.height * 0.535f);
            columnCount = 3;
            // Float division, so 21 cards give 7 rows. If boosts.Length is not a multiple of 3,
            // (int)rowCount drops the partial row, and this branch neither places nor fills those
            // last cards.
            rowCount = boosts.Length/ columnCount;
            // gl walks the cards in row-major order alongside the row and column counters.
            int gl = 0;
            for (int i = 0; i < (int)rowCount; i++)
            {
                for (int k = 0; k < columnCount; k++)
                {
                    // With k below 3 and i below rowCount, both modulos return the index
                    // unchanged, so xIndex is the column and yIndex the row.
                    xIndex = k%columnCount;
                    yIndex = i% (boosts.Length/columnCount);
                    // Columns are 28.5% of the area width apart, and the cards are 26% wide. Rows
                    // start 55% down and are 75% of the area height apart, so for an area 400
                    // tall, row 1 sits 300 below row 0.
                    xPosBoostBg = localBackground.xMin + localBackground.width * 0.02f + (localBackground.width * 0.285f) * xIndex;
                    yPosBoostBg = localBackground.yMin + localBackground.height * 0.55f +(localBackground.height * 0.75f )* yIndex;

                    if (maxHiegth < yPosBoostBg)
                    {
                        maxHiegth = (int)yPosBoostBg;
                    }

                    // Card height is 21% of the area width rather than a share of the area height.
                    rectBoostBackground = new Rect(xPosBoostBg, yPosBoostBg, localBackground.width * 0.26f, localBackground.width * 0.21f);
                            SpriteToRect.Convert(rectBoostBackground, 6.7f, boosts[gl].background);
                            // Here the stock label uses a fixed format string and the name comes
                            // from boostInfo.name. The portrait branch and SetBoostText use
                            // LanguageManager strings instead, so SetBoostText rewrites these
                            // labels after a purchase.
                            boosts[gl].background.transform.FindChild("label").GetComponent<TextMesh>().text = string.Format("In stock : {0}", PlayerInfoIO.boostCountList[gl]);
                            boosts[gl].background.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.3f;
                            boosts[gl].background.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 30;

                            Rect rectBoostIcon = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.07f, rectBoostBackground.yMin + rectBoostBackground.height * 0.09f, rectBoostBackground.height * 0.5f, rectBoostBackground.height * 0.38f);
                            SpriteToRect.Convert(rectBoostIcon, 6.6f, boosts[gl].icon);
                            boosts[gl].icon.transform.FindChild("label").GetComponent<TextMesh>().text = boosts[gl].boostInfo.name;
                            boosts[gl].icon.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                            boosts[gl].icon.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 28;
                            boosts[gl].icon.transform.FindChild("label").transform.localPosition = new Vector3(2.8f, 1.8f, -0.1f);

                            Rect rectBoostInfoButton = new Rect(rectBoostIcon.xMax - rectBoostIcon.height * 0.27f, rectBoostIcon.yMin + rectBoostIcon.height * 0.09f, rectBoostIcon.height * 0.2f, rectBoostIcon.height * 0.2f);
                            boosts[gl].boostInfoButton.AllowOverrideData();
                            boosts[gl].boostInfoButton.InitButton(boosts[gl].boostInfoButton.inactive, boosts[gl].boostInfoButton.hover, boosts[gl].boostInfoButton.locked, boosts[gl].boostInfoButton.active, rectBoostInfoButton, 6.59f, () =>
                            {

                            });

                            Rect rectBoostScroll = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.11f, rectBoostBackground.yMin + rectBoostBackground.height * 0.6f, rectBoostBackground.height * 0.4f, rectBoostBackground.height * 0.34f);
                            SpriteToRect.Convert(rectBoostScroll, 6.6f, boosts[gl].boostScroll);
                            // Same rule as in portrait: a cell that has not been placed takes the
                            // slot position, and a placed one returns to its target.
                            if (boosts[gl].boostScroll.transform.childCount > 0)
                            {
                                BoostLibraryCell cell = boosts[gl].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>();
                                if (cell != null)
                                {
                                    if (cell.targetPosition == Vector3.zero)
                                    {
                                        cell.targetPosition = boosts[gl].boostScroll.transform.position;
                                    }
                                    else
                                    {
                                        cell.transform.position = cell.targetPosition;
                                    }
                                    cell.boost = boosts[gl].boostInfo;
                                }
                            }


                            Rect rectManaCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.49f, rectBoostBackground.yMin + rectBoostBackground.height * 0.35f, rectBoostBackground.height * 0.12f, rectBoostBackground.height * 0.12f);
                            SpriteToRect.Convert(rectManaCount, 6.6f, boosts[gl].mana);
                            boosts[gl].mana.transform.FindChild("label").GetComponent<TextMesh>().text = boosts[gl].boostInfo.manaCost.ToString();
                            boosts[gl].mana.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.33f;
                            boosts[gl].mana.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 60;
                            boosts[gl].mana.transform.FindChild("label").transform.localPosition = new Vector3(1.05f, 0.92f, -0.1f);
                            boosts[gl].mana.transform.FindChild("label").GetComponent<TextOutline>().Refresh();

                            Rect rectLevelCount = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.75f, rectBoostBackground.yMin + rectBoostBackground.height * 0.35f, rectBoostBackground.height * 0.12f, rectBoostBackground.height * 0.12f);
                            SpriteToRect.Convert(rectLevelCount, 6.6f, boosts[gl].level);
                            boosts[gl].level.transform.FindChild("label").GetComponent<TextMesh>().text = boosts[gl].boostInfo.level.ToString();
                            boosts[gl].level.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.33f;
                            boosts[gl].level.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 27;
                            boosts[gl].level.transform.FindChild("label").transform.localPosition = new Vector3(0.59f, 0.41f, -0.1f);
                            boosts[gl].level.transform.FindChild("label").GetComponent<TextOutline>().Refresh();

                            Rect rectBuyButton = new Rect(rectBoostBackground.xMin + rectBoostBackground.width * 0.55f, rectBoostBackground.yMin + rectBoostBackground.height * 0.75f, rectBoostBackground.height * 0.5f, rectBoostBackground.height * 0.2f);
                            boosts[gl].boostButton.AllowOverrideData();
                            boosts[gl].boostButton.InitButton(boosts[gl].boostButton.inactive, boosts[gl].boostButton.hover, boosts[gl].boostButton.locked, boosts[gl].boostButton.active, rectBuyButton, 6.6f, () =>
                            {

                            });
                            boosts[gl].boostButton.SetText("" + boosts[gl].boostInfo.price);
                            boosts[gl].boostButton.transform.FindChild("label").GetComponent<TextMesh>().characterSize = 0.28f;
                            boosts[gl].boostButton.transform.FindChild("label").GetComponent<TextMesh>().fontSize = 42;



                    gl++;
                }

            }
            
            // The landscape header is 87.24% of the window wide, and its height follows the window
            // width.
            Rect rectUpperHat = new Rect(0, backgroundRect.yMin + backgroundRect.height * 0.129f, backgroundRect.width*0.8724f, backgroundRect.width * 0.162f);
            SpriteToRect.Convert(new Rect(), 6.4f, upperHat);
            SpriteToRect.Convert(rectUpperHat, 6.4f, upperHatLandscape);


            // Right panel: the last 12.9% of the window width, starting 39% into the header. Its
            // height comes from Screen.height rather than from the window rect.
            Rect backgroundRight = new Rect(backgroundRect.width - (backgroundRect.width * 0.129f), rectUpperHat.yMin + rectUpperHat.height * 0.39f, (backgroundRect.width*0.128f), Screen.height*0.79f);

            SpriteToRect.Convert(new Rect(),6.42f, bootomBackground);
            SpriteToRect.Convert(backgroundRight,6.42f,rightBackground);
            // The left strip is 0.9% of the window wide at the window's left edge. The right strip
            // has the same size and sits 13.6% in from the right edge.
            Rect leftBackgroundSrick =new Rect(backgroundRect.xMin,rectUpperHat.yMin + rectUpperHat.height * 0.44f,backgroundRect.width*0.009f,Screen.height*0.78f);
           

            SpriteToRect.Convert(leftBackgroundSrick, 6.41f, stickLeft);
            Rect rightBackgroundSrick = new Rect(backgroundRect.width - (backgroundRect.width * 0.136f), rectUpperHat.yMin + rectUpperHat.height * 0.44f, (backgroundRect.width * 0.009f), Screen.height * 0.78f);
            SpriteToRect.Convert(rightBackgroundSrick, 6.41f,stickRight);

            for (int i = 0; i < bottomScrolls.Length; i++)
            {
                // Slots stack down the panel 18.6% of its height apart, with the first 3.2% from
                // its top. For a panel 1000 tall they sit at 32, 218 and 404 relative to its top.
                float posY = backgroundRight.yMin + backgroundRight.height * 0.032f+i*(backgroundRight.height*0.186f);
                Rect rectBoostScroll = new Rect(backgroundRight.xMin + backgroundRight.width * 0.15f, posY, backgroundRight.width * 0.75f, backgroundRight.width * 0.6f);
                SpriteToRect.Convert(rectBoostScroll, 6.4f, bottomScrolls[i]);
            }
        }

        // Runs after layout, so SetEvent is applied after the InitButton calls above.
        SetButtonsEvent();

		// Every slot is emptied before refilling, so slot contents come only from current stock
		// and not from earlier drags.
		for (int i = 0; i < bottomScrolls.Length; i++)
        {
            bottomScrolls[i].GetComponent<BoostLibraryCell>().boost = null;
            bottomScrolls[i].GetComponent<BoostLibraryCell>().previousCell = null;
        }

        // Each card cell goes back to its slot's origin, records that world position as its target
        // and gets its collider enabled again.
        for (int i = 0; i < boosts.Length; i++)
        {

            if (boosts[i].boostScroll.transform.childCount > 0)
            {
                BoostLibraryCell cell = boosts[i].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>();

                cell.transform.localPosition = Vector3.zero;
                cell.targetPosition = cell.transform.position;
                cell.GetComponent<BoxCollider>().enabled = true;

            }
        }
        // Fills slots in card order with each boost that has stock. For counts 0, 2, 0, 5, 1 and
        // three slots, slot 0 gets card 1, slot 1 gets card 3 and slot 2 gets card 4. q is the
        // next free slot. A card with no stock passes through the inner loop without effect, and
        // once q reaches the slot count no more cards are added.
        int q = 0;
        for (int i = 0; i < boosts.Length; i++)
        {
            // Unlike the loop above, this has no childCount check, so every card's boostScroll
            // must have a child at this point.
            BoostLibraryCell cell = boosts[i].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>();
            for (int k = q; k < bottomScrolls.Length; k++)
            {
                if (PlayerInfoIO.boostCountList[i] > 0)
                {
                                bottomScrolls[k].GetComponent<BoostLibraryCell>().DropBoostForced(cell);
                                q++;
                    break;
                }
            }

        }
        // Collects each boost id found in the slots once, in slot order, and publishes the list as
        // the selection.
        List<int> boostIds = new List<int>();
        for (int i = 0; i < bottomScrolls.Length; i++)
        {


            if (bottomScrolls[i].GetComponent<BoostLibraryCell>().boost != null && !boostIds.Contains(bottomScrolls[i].GetComponent<BoostLibraryCell>().boost.boostId))
            {
                boostIds.Add(bottomScrolls[i].GetComponent<BoostLibraryCell>().boost.boostId);
            }

        }
        GameInfoKeeper.SelectedBoosts = boostIds.ToArray();

        InGameUI.Redraw();
        
        // The window to return to is captured at draw time, so it is whatever UIManager held as
        // currentPrevious when the last Draw ran.
        calledFrom = UIManager.Instance.currentPrevious;
        buttonClose.SetEvent(() => {

           
            UIManager.Instance.OpenPrevious(calledFrom,this.gameObject.name);
            // Returns to the previous window, then picks the soundtrack by scene; in the game
            // scene the field UI is also redrawn.
            if (Application.loadedLevelName == "GameScene")
            {
                
                SoundManager.Instance.PlayGameFieldSoundTrack();
                GameFieldUI.Instanse.RedrawUI();
            }
            else
            {
                SoundManager.Instance.PlayLobbySoundTrack();
            }

           
        });
    }

    /// <summary>
    /// Sets onMouseUp on both buttons of every card, then binds buy and info handlers for cards 0
    /// to 20 by fixed index. Each handler does nothing when the current gesture scrolled the list.
    /// </summary>
    void SetButtonsEvent()
    {
        for (int i = 0; i < boosts.Length; i++)
        {
            // Applied to every card in the array, including any beyond index 20 that get no
            // handlers below.
            boosts[i].boostButton.button.onMouseUp = true;
            boosts[i].boostInfoButton.button.onMouseUp = true;
        }

        // Each buy handler passes the card's current price and its 0-based index, then refreshes
        // all card labels whether or not the purchase went through.
        boosts[0].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[0].boostInfo.price,0);
            
            SetBoostText();
        }
        );
        boosts[1].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[1].boostInfo.price, 1);
            SetBoostText();
        }
        );
        boosts[2].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[2].boostInfo.price, 2);
            SetBoostText();
        }
       );

        boosts[3].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[3].boostInfo.price, 3);
            SetBoostText();
        }
        );
        boosts[4].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[4].boostInfo.price, 4);
            SetBoostText();
        }
        );
        boosts[5].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[5].boostInfo.price, 5);
            SetBoostText();
        }
       );

        boosts[6].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[6].boostInfo.price, 6);
            SetBoostText();
        }
        );
        boosts[7].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[7].boostInfo.price, 7);
            SetBoostText();
        }
        );
        boosts[8].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[8].boostInfo.price, 8);
            SetBoostText();
        }
       );
        boosts[9].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[9].boostInfo.price, 9);
            SetBoostText();
        }
        );
        boosts[10].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[10].boostInfo.price, 10);
            SetBoostText();
        }
        );
        boosts[11].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[11].boostInfo.price, 11);
            SetBoostText();
        }
       );

        boosts[12].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[12].boostInfo.price, 12);
            SetBoostText();
        }
        );
        boosts[13].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[13].boostInfo.price, 13);
            SetBoostText();
        }
        );
        boosts[14].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[14].boostInfo.price, 14);
            SetBoostText();
        }
       );

        boosts[15].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[15].boostInfo.price, 15);
            SetBoostText();
        }
        );
        boosts[16].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[16].boostInfo.price, 16);
            SetBoostText();
        }
        );
        boosts[17].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[17].boostInfo.price, 17);
            SetBoostText();
        }
       );
        boosts[18].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[18].boostInfo.price, 18);
            SetBoostText();
        }
        );
        boosts[19].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[19].boostInfo.price, 19);
            SetBoostText();
        }
        );
        boosts[20].boostButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            MakePurchase(boosts[20].boostInfo.price, 20);
            SetBoostText();
        }
       );


        // Info handlers store the 0-based card index, while BoostManager ids are 1-based.
        boosts[0].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 0;
        }
            );
        boosts[1].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 1;
        }
            );
        boosts[2].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 2;
        }
           );


        boosts[3].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 3;
        }
            );
        boosts[4].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 4;
        }
            );
        boosts[5].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 5;
        }
           );


        boosts[6].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 6;
        }
            );
        boosts[7].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 7;
        }
            );
        boosts[8].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 8;
        }
           );
        boosts[9].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 9;
        }
            );
        boosts[10].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 10;
        }
            );
        boosts[11].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 11;
        }
           );


        boosts[12].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 12;
        }
            );
        boosts[13].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 13;
        }
            );
        boosts[14].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 14;
        }
           );


        boosts[15].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 15;
        }
            );
        boosts[16].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 16;
        }
            );
        boosts[17].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 17;
        }
           );
        boosts[18].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId =18 ;
        }
            );
        boosts[19].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 19;
        }
            );
        boosts[20].boostInfoButton.SetEvent(() =>
        {
            if (isDraged)
            {
                return;
            }
            currentBoostInfoId = 20;
        }
           );

        // After a tap has chosen the boost, its info card opens over the library.
        for (int i = 0; i < boosts.Length; i++)
        {
            boosts[i].boostInfoButton.button.action += () =>
            {
                // isDraged is checked again here, so a scroll gesture does not open the popup.
                if (!isDraged)
                {
                    UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.BoostInfo);
                }
            };
        }
    }

    /// <summary>
    /// Buys one unit of card boostId when the coins cover the price: it deducts the coins,
    /// increments that card's stock and, if the boost is not already in a slot, drops the card's
    /// cell into the first empty slot. With 100 coins and a price of 30, the coins become 70; with
    /// 20 coins nothing changes. InGameUI.Redraw runs in both cases.
    /// </summary>
    private void MakePurchase(int price,int boostId)
    {
        if (PlayerInfoIO.coins >= price)
        {
            PlayerInfoIO.coins -= price;

            PlayerInfoIO.IncrementBoost(boostId);
			// Rebuilds the distinct slot ids, so the new boost is only put into a slot when it is
			// absent.
			List<int> boostIds = new List<int> ();
			for (int i = 0; i < bottomScrolls.Length; i++) {
				if (bottomScrolls [i].GetComponent<BoostLibraryCell>().boost!=null &&  !boostIds.Contains(bottomScrolls [i].GetComponent<BoostLibraryCell>().boost.boostId)) {
					boostIds.Add (bottomScrolls [i].GetComponent<BoostLibraryCell>().boost.boostId);
				}
				
			}
			// Slot ids are 1-based, hence boostId + 1. If no slot is empty, no slot changes and
			// the same selection is published again.
			if (!boostIds.Contains(boostId+1)) {

				for(int i=0;i<bottomScrolls.Length;i++)
				{
					if (bottomScrolls[i].GetComponent<BoostLibraryCell>().boost==null) {
						// The id is added before the drop, so the published selection includes it.
						boostIds.Add (boostId + 1);
						bottomScrolls [i].GetComponent<BoostLibraryCell>().DropBoostForced(boosts[boostId].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>());
						break;
				}
			}
        }
			GameInfoKeeper.SelectedBoosts = boostIds.ToArray();
            // The sound is skipped when SoundManager is absent. The analytics call below has no
            // such check and reports the 1-based id.
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.PlayBuySoundEvent();
            }

			UIManager.Instance.gameObject.GetComponent<AnalitycsWebRequestSender>().SendBuySpell(boostId+1);

    }

        InGameUI.Redraw();
    }

    /// <summary>
    /// Rewrites the five text labels on every card from current stock, language strings and
    /// boostInfo. Fonts and positions set in Draw are left as they are.
    /// </summary>
    private void SetBoostText()
    {

        for (int i = 0; i < boosts.Length; i++)
        {
            boosts[i].background.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.LibraryInstock + " : " + PlayerInfoIO.boostCountList[i];
            boosts[i].icon.transform.FindChild("label").GetComponent<TextMesh>().text = "" + LanguageManager.clientLanguage.boostNameList[i];
            boosts[i].mana.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boosts[i].boostInfo.manaCost;
            boosts[i].level.transform.FindChild("label").GetComponent<TextMesh>().text = "" + boosts[i].boostInfo.level;
            boosts[i].boostButton.SetText("" + boosts[i].boostInfo.price);
        }

    }

    /// <summary>
    /// Lets other code switch the library's input handling on or off. Update checks this flag
    /// before reading the mouse.
    /// </summary>
    public void SetScrollableState(bool _state)
    {
        isScrollable = _state;
    }

    /// <summary>
    /// On each frame while scrollable, a held button either drags the selected cell or scrolls the
    /// list. A released button lets the list coast on the last delta.
    /// </summary>
    void Update()
    {
		if (isScrollable)
            {
			// A new press clears isDraged. It then keeps whatever this gesture sets until the next
			// press.
			if (Input.GetKeyDown (KeyCode.Mouse0)) {
				isDraged =false;
			}
                 if (Input.GetKey(KeyCode.Mouse0))
                 {
			          Ray rayt = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // If the ray hits nothing, the frame neither drags nor scrolls.
                    if (Physics.Raycast(rayt, out hit))
                    {
					// Only the first LibraryCell hit in a press is taken. Later hits on other
					// cells are ignored until release clears selectedCell.
					if (hit.transform.tag == "LibraryCell" && selectedCell == null) {
						selectedCell = hit.transform;
						startOffset = hit.transform.position - new Vector3(hit.point.x, hit.point.y, 1);
					}
					if (selectedCell != null) {
						// boostId is 1-based. A cell whose boost has no stock does not move, and
						// no slot is offered it.
						if(PlayerInfoIO.boostCountList[selectedCell.GetComponent<BoostLibraryCell>().boost.boostId-1]>0)
                        {
							List<int> boostIds = new List<int> ();
							Vector3 position = new Vector3 (hit.point.x, hit.point.y, 0);
							// The cell follows the hit point, offset by startOffset.
							selectedCell.transform.position = startOffset + position;
					
							BoostLibraryCell boostToSetCell = null;

							// Every slot whose cellType is Empty is offered the selected cell on
							// each frame, and TryDropBoost decides whether to take it. After each
							// offer the slot ids are collected again.
							for (int i = 0; i < bottomScrolls.Length; i++) {
                            boostToSetCell = bottomScrolls[i].GetComponent<BoostLibraryCell>();
							if (boostToSetCell != null && boostToSetCell.cellType == BoostLibraryCell.CellType.Empty) {

									boostToSetCell.TryDropBoost(selectedCell.GetComponent<BoostLibraryCell> ());
									for (int q = 0; q < bottomScrolls.Length; q++) {
										if (bottomScrolls[q].GetComponent<BoostLibraryCell>().boost!=null && !boostIds.Contains(bottomScrolls [q].GetComponent<BoostLibraryCell>().boost.boostId)) {
											boostIds.Add (bottomScrolls [q].GetComponent<BoostLibraryCell>().boost.boostId);
										}
									}
								}
							}

							// The selection is published again on every frame that a stocked cell
							// is dragged.
							GameInfoKeeper.SelectedBoosts = boostIds.ToArray ();
							InGameUI.Redraw ();
						}
					} else {
						// The first scroll frame of a gesture starts from the current pointer y,
						// so its delta is zero.
						if (startMouseScoroll == 0) {
							startMouseScoroll = (int)Input.mousePosition.y;
						}
						deltaMousePosition = (int)(startMouseScoroll - Input.mousePosition.y);
						startMouseScoroll = (int)Input.mousePosition.y;
						// The gesture counts as a drag once one frame moves more than 0.5% of the
						// shorter screen side. On a 1080 by 1920 screen that is 5.4 pixels, so a
						// 6-pixel move sets isDraged.
						if (Mathf.Abs (deltaMousePosition) > (Screen.width > Screen.height ? Screen.height : Screen.width) * 0.005f) {
							isDraged = true;
						}
						// The screen point delta pixels below the middle row is mapped through the
						// main camera. Only its y is kept, and it is added to the list's position.
						Vector3 newPos = Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height * 0.5f - deltaMousePosition, 0));
						newPos.z = 0;
						newPos.x = 0;
						scrollList.transform.position += newPos;
						// The list's y is clamped between the world y of the screen's middle row
						// and the world y of screen row maxHiegth.
						Vector3 posClamp = new Vector3 (scrollList.transform.position.x, Mathf.Clamp (scrollList.transform.position.y, Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height * 0.5f, 0)).y, Camera.main.ScreenToWorldPoint (new Vector3 (0, maxHiegth, 0)).y), scrollList.transform.position.z);
						scrollList.transform.position = posClamp;


						// Card cells are pinned to their slots' origins while scrolling, so their
						// targets follow the list.
						for (int i = 0; i < boosts.Length; i++) {

							if (boosts [i].boostScroll.transform.childCount > 0) {
								BoostLibraryCell cell = boosts [i].boostScroll.transform.GetChild (0).GetComponent<BoostLibraryCell> ();

								cell.transform.localPosition = Vector3.zero;
								cell.targetPosition = cell.transform.position;
							}
						}

					}
				}

			}
			else
            {
			// Release ends the gesture, so the next press starts its delta from zero movement.
			startMouseScoroll = 0;
					// Coasting: the list keeps moving by the last delta each frame, with the same
					// clamp as while dragging.
					Vector3 newPos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height*0.5f - deltaMousePosition, 0));
			newPos.z = 0;
			newPos.x = 0;
			scrollList.transform.position += newPos;
			Vector3 posClamp = new Vector3(scrollList.transform.position.x, Mathf.Clamp(scrollList.transform.position.y, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, 0)).y,Camera.main.ScreenToWorldPoint(new Vector3(0,maxHiegth,0)).y), scrollList.transform.position.z);
			scrollList.transform.position = posClamp;

					selectedCell = null;
					// Each frame keeps (1 − deltaTime) of the delta and truncates the result to an
					// int. At 60 fps a delta of 20 becomes 19 and a delta of 1 becomes 0, so
					// coasting stops.
					deltaMousePosition = (int)Mathf.Lerp(deltaMousePosition, 0, Time.deltaTime);

					// On release, every cell still under its card's slot returns to that slot's
					// origin and takes it as its target.
					for (int i = 0; i < boosts.Length; i++)
                    {
						if (boosts[i].boostScroll.transform.childCount > 0) 
						{
							BoostLibraryCell cell = boosts[i].boostScroll.transform.GetChild(0).GetComponent<BoostLibraryCell>();

							cell.transform.localPosition = Vector3.zero;
							cell.targetPosition = cell.transform.position;
						}
					}
				}

		}
	}

}
