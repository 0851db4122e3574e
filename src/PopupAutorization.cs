/*
 * Lays out and wires an authorization popup with a title, two message labels, a Facebook sign-in
 * button and an edit-profile button, in separate portrait and landscape layouts. Awake subscribes
 * the layout to orientation changes, draws once and hides the popup. Every Draw sizes each sprite
 * from backgroundRect, portrait positions mostly scaled by its height and landscape ones by its
 * width, and rebinds the button actions. The close button returns to the screen recorded in
 * calledFrom.
 */
using UnityEngine;

public class PopupAutorization : Popup {
	public SpriteRenderer title;
	public SpriteRenderer labelSignInMassage;
	public SpriteRenderer labelEditForFileMassage;

    public SpriteWidgetController buttonEditProfile;
    public SpriteWidgetController buttonFacebook;

	protected  void Awake () 
	{
		// Subscribed before the first Draw so later orientation changes re-run the layout.
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw();
		gameObject.SetActive(false);
	}

	public override void Draw () 
	{
		Draw(OrientationController.currentOrientation);
	}
	void Update () 
	{
	}

	/// <summary>
	/// The layout is chosen from OrientationController.currentOrientation when the call runs;
	/// base.Draw runs before any rect below is derived from backgroundRect.
	/// </summary>
	protected void Draw(OrientationController.Orientations orientation)
    {
		base.Draw(OrientationController.currentOrientation);

		if(OrientationController.currentOrientation == OrientationController.Orientations.portrait)
		{

			// Example: with backgroundRect height 1000 and xMax 800, the title rect is x 400 - 205
			// = 195, y 100, width 425, height 100.
			Rect rTitle = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
			title.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.Authorization;
			SpriteToRect.Convert(rTitle, 3, title);


			Rect rMassageSignIn = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.14f, backgroundRect.y + backgroundRect.height * 0.25f, backgroundRect.height * 0.298f, backgroundRect.height * 0.09f);
			SpriteToRect.Convert(rMassageSignIn, 3, labelSignInMassage);
			labelSignInMassage.transform.FindChild("label").GetComponent<TextMesh>().text = "" + LanguageManager.clientLanguage.authorizationText;

			Rect rSignInButton =  new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.14f, backgroundRect.y + backgroundRect.height * 0.4115f, backgroundRect.height * 0.298f, backgroundRect.height * 0.09f);
            // When a FbHolder exists and is logged in, the sign-in rect becomes an empty Rect,
            // giving the button zero size; otherwise it keeps its computed place.
            if (FbHolder.Instance != null)
                if (FbHolder.Instance.isLogined)
                {
                    rSignInButton = new Rect();
                }


            buttonFacebook.AllowOverrideData();
            buttonFacebook.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AuthorizationTextSignIn;
            // Clicking the button calls FBLogin only when not logged in, but hides the popup in
            // every case, since the if covers only the login call.
            buttonFacebook.InitButton(buttonFacebook.inactive, buttonFacebook.hover, buttonFacebook.locked, buttonFacebook.active, rSignInButton, 3, () => 
            {
                if(!FbHolder.Instance.isLogined)
                    FbHolder.Instance.FBLogin();
                    gameObject.SetActive(false);
            });



			Rect rMassageEdit = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.14f, backgroundRect.y + backgroundRect.height * 0.5995f, backgroundRect.height * 0.298f, backgroundRect.height * 0.09f);
			// In portrait the edit-profile message is given an empty Rect, so it has zero size
			// although its text is still set.
			SpriteToRect.Convert(new Rect(), 3, labelEditForFileMassage);
			labelEditForFileMassage.transform.FindChild("label").GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AuthorizationEditProfileText;


            Rect rEditProfileButton = new Rect(backgroundRect.xMax / 2 - backgroundRect.height * 0.14f, backgroundRect.y + backgroundRect.height * 0.75f, backgroundRect.height * 0.298f, backgroundRect.height * 0.09f);

            buttonEditProfile.AllowOverrideData();
            buttonEditProfile.transform.FindChild("label").transform.GetComponent<TextMesh>().text = LanguageManager.clientLanguage.AuthorizationEditProfile;
            // In portrait the edit-profile button also gets an empty Rect and a click action that
            // does nothing.
            buttonEditProfile.InitButton(buttonEditProfile.inactive, buttonEditProfile.hover, buttonEditProfile.locked, buttonEditProfile.active, new Rect(), 3, () => {});
            

		}
		 if(OrientationController.currentOrientation == OrientationController.Orientations.landscape)
		{
			// Landscape heights scale with backgroundRect.width, so each element keeps its aspect
			// ratio as the popup widens.
			Rect rTitle = new Rect(backgroundRect.center.x - backgroundRect.width*0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width *0.406f, backgroundRect.width * 0.093f);
			SpriteToRect.Convert(rTitle, 3, title);


			Rect rMassageSignIn = new Rect(backgroundRect.center.x - backgroundRect.width*0.1465f, backgroundRect.y + backgroundRect.height * 0.241f, backgroundRect.width *0.2902f, backgroundRect.width * 0.0806f);
			SpriteToRect.Convert(rMassageSignIn, 3, labelSignInMassage);
			// Landscape texts are fixed English strings rather than values from LanguageManager.
			labelSignInMassage.transform.FindChild("label").GetComponent<TextMesh>().text = "See results of your friends, share your high scores \nand get great bonuses";

			Rect rSignInButton =  new Rect(backgroundRect.center.x - backgroundRect.width*0.1465f, backgroundRect.y + backgroundRect.height * 0.441f, backgroundRect.width *0.2902f, backgroundRect.width * 0.0806f);
            if (FbHolder.Instance != null)
                if (FbHolder.Instance.isLogined)
                {
                    rSignInButton = new Rect();
                }


            buttonFacebook.AllowOverrideData();
            buttonFacebook.InitButton(buttonFacebook.inactive, buttonFacebook.hover, buttonFacebook.locked, buttonFacebook.active, rSignInButton, 3, () => 
            {
                        if (!FbHolder.Instance.isLogined)
                            FbHolder.Instance.FBLogin();
                    gameObject.SetActive(false);
            });



			Rect rMassageEdit = new Rect(backgroundRect.center.x - backgroundRect.width*0.1465f, backgroundRect.y + backgroundRect.height * 0.5995f, backgroundRect.width *0.2902f, backgroundRect.width * 0.0806f);
			SpriteToRect.Convert(rMassageEdit, 3, labelEditForFileMassage);
			// The size tag uses TextMesh rich text to draw the second line smaller.
			labelEditForFileMassage.transform.FindChild("label").GetComponent<TextMesh>().text = "Edit your game profile\n<size=55> (Choose your game highscore nickname and avatar)</size>";


			Rect rEditProfileButton = new Rect(backgroundRect.center.x - backgroundRect.width*0.1465f, backgroundRect.y + backgroundRect.height * 0.7995f, backgroundRect.width *0.2902f, backgroundRect.width * 0.0806f);

            buttonEditProfile.AllowOverrideData();
            buttonEditProfile.InitButton(buttonEditProfile.inactive, buttonEditProfile.hover, buttonEditProfile.locked, buttonEditProfile.active, rEditProfileButton, 3, () => 
            {

				              // In landscape the edit-profile button only shows the
				              // work-in-progress small popup.
				              UIManager.Instance.ShowSmallPopup(UIManager.SmallPopupType.WorkInProgres);
            });
		}
				
		// Set after either orientation branch, so the close action is bound even when neither
		// layout matched.
		buttonClose.SetEvent(() => {

			UIManager.Instance.OpenPrevious( calledFrom, gameObject.name );
		});	

	}


}
