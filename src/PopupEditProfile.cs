/*
 * Lays out an edit-profile popup with title, avatar scroll strip and border, a name input field
 * with a message under it, and a save button. Portrait and landscape use different sprites for the
 * title, scroll strip and border; each layout gives the other orientation's sprites an empty Rect
 * so they take no space, while the input field, message and save button are shared and only moved.
 * Awake subscribes the layout to orientation changes, draws once and hides the popup. Save shows
 * only a work-in-progress popup in both layouts.
 */
using UnityEngine;

public class PopupEditProfile : Popup {

	public SpriteRenderer title;
	public SpriteRenderer titleLandscape;

	public SpriteRenderer scrollAvatars;
	public SpriteRenderer scrollAvatarsLandscape;
	public SpriteRenderer scrollAvatarsBorderPortrait;
	public SpriteRenderer scrollAvatarsBorderLandscape;
	public SpriteRenderer inputField;
	public SpriteRenderer inputFieldMassage;

    public SpriteWidgetController buttonSave;
	
	protected  void Awake () 
	{
		
		// Subscribed before the first Draw so each orientation change re-runs the layout.
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
		gameObject.SetActive(false);
	}
	
	public override void Draw () 
	{
        Draw(OrientationController.currentOrientation);
	}
	


    /// <summary>
    /// Reads OrientationController.currentOrientation at call time; base.Draw runs before the rects
    /// are derived from backgroundRect.
    /// </summary>
    protected void Draw(OrientationController.Orientations orientation)
    {

    
        base.Draw(OrientationController.currentOrientation);

        if (OrientationController.currentOrientation == OrientationController.Orientations.portrait)
        {
            // Landscape-only sprites get an empty Rect so they take no space in portrait.
            SpriteToRect.Convert(new Rect(), 2, titleLandscape);
            SpriteToRect.Convert(new Rect(), 2, scrollAvatarsLandscape);


           
            Rect rTitle = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
            SpriteToRect.Convert(rTitle, 2, title);
            title.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AuthorizationEditProfile;




            SpriteToRect.Convert(new Rect(), 2, scrollAvatarsBorderLandscape);

            // The border spans the full background width from 19% down and is 38% of its height
            // tall; the scroll strip below sits inside it from 32% down.
            Rect rScrollAvatarsBorderPortrait = new Rect(backgroundRect.xMin, backgroundRect.height * 0.19f, backgroundRect.width, backgroundRect.height * 0.38f);
            SpriteToRect.Convert(rScrollAvatarsBorderPortrait, 2, scrollAvatarsBorderPortrait);


            Rect rScrollAvatars = new Rect(backgroundRect.xMin, backgroundRect.height * 0.32f, backgroundRect.width, backgroundRect.height * 0.125f);
            SpriteToRect.Convert(rScrollAvatars, 2, scrollAvatars);


            // Example: with backgroundRect width 800 and height 1000, the input field is x 400 -
            // 200 = 200, y 542, width 435, height 77, and the message below it starts at y 610.
            Rect rInputField = new Rect(backgroundRect.width / 2 - backgroundRect.height * 0.2f, backgroundRect.height * 0.542f, backgroundRect.height * 0.435f, backgroundRect.height * 0.077f);
            SpriteToRect.Convert(rInputField, 2, inputField);


            Rect rInputFieldMassage = new Rect(backgroundRect.width / 2 - backgroundRect.height * 0.2f, backgroundRect.height * 0.61f, backgroundRect.height * 0.435f, backgroundRect.height * 0.077f);
            SpriteToRect.Convert(rInputFieldMassage, 2, inputFieldMassage);

            // Only the portrait layout sets this message text; landscape keeps whatever text the
            // label already has.
            inputFieldMassage.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AuthorizationEditProfileAlert;


            Rect rButtonSave = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.14f, backgroundRect.y + backgroundRect.height * 0.720f, backgroundRect.height * 0.298f, backgroundRect.height * 0.09f);

            buttonSave.AllowOverrideData();
            buttonSave.SetText( LanguageManager.clientLanguage.AuthorizationEditProfileSave );
            buttonSave.InitButton(buttonSave.inactive, buttonSave.hover, buttonSave.locked, buttonSave.active, rButtonSave, 2, () => {	

				UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);

			});

        }
        if (OrientationController.currentOrientation == OrientationController.Orientations.landscape)
        {
            // Portrait-only sprites get an empty Rect so they take no space in landscape.
            SpriteToRect.Convert(new Rect(), 2, title);
            SpriteToRect.Convert(new Rect(), 2, scrollAvatars);
            SpriteToRect.Convert(new Rect(), 2, scrollAvatarsBorderPortrait);

            Rect rTitle = new Rect(backgroundRect.center.x - backgroundRect.width * 0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width * 0.406f, backgroundRect.width * 0.093f);
            SpriteToRect.Convert(rTitle, 2, titleLandscape);


            SpriteToRect.Convert(new Rect(), 2, scrollAvatarsBorderPortrait);

            Rect rBorder = new Rect(backgroundRect.width / 2 - backgroundRect.width * 0.384f, backgroundRect.height * 0.208f, backgroundRect.width * 0.804f, backgroundRect.width * 0.280f);
            SpriteToRect.Convert(rBorder, 2, scrollAvatarsBorderLandscape);

            // The scroll strip is placed from the border rect, one third of the way down it.
            // Example: backgroundRect at x 0, y 0, width 1000, height 600 gives a border at y
            // 124.8 and height 280, so the strip starts at y 124.8 + 92.4 = 217.2 with height 100.
            Rect rScrollAvatars = new Rect(backgroundRect.center.x - backgroundRect.width * 0.3936f, rBorder.yMin + rBorder.height*0.33f, backgroundRect.width * 0.783f, backgroundRect.width * 0.1f);
            SpriteToRect.Convert(rScrollAvatars, 2, scrollAvatarsLandscape);



            // Landscape heights scale with backgroundRect.width, keeping each element's aspect
            // ratio as the popup widens.
            Rect rInputField = new Rect(backgroundRect.width / 2 - backgroundRect.width * 0.1571f, backgroundRect.height * 0.68f, backgroundRect.width * 0.3476f, backgroundRect.width * 0.06f);
            SpriteToRect.Convert(rInputField, 2, inputField);


            Rect rInputFieldMassage = new Rect(backgroundRect.width / 2 - backgroundRect.width * 0.1571f, backgroundRect.height * 0.78f, backgroundRect.width * 0.3476f, backgroundRect.width * 0.06f);
            SpriteToRect.Convert(rInputFieldMassage, 2, inputFieldMassage);





            Rect rButtonSave = new Rect(backgroundRect.width / 2 - backgroundRect.width * 0.103f, backgroundRect.height * 0.884f, backgroundRect.width * 0.24f, backgroundRect.width * 0.068f);
            buttonSave.AllowOverrideData();             
            buttonSave.InitButton(buttonSave.inactive, buttonSave.hover, buttonSave.locked, buttonSave.active, rButtonSave, 2, () => {

				UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);

            });


        }

        // Bound after both branches, so closing returns to the screen in calledFrom whatever the
        // orientation.
        buttonClose.SetEvent(() => {			

			UIManager.Instance.OpenPrevious(calledFrom, gameObject.name);
		});	
    }
	

}
