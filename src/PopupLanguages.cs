/*
 * Lays out a language-selection popup for the current screen orientation and wires its six
 * language buttons. Awake subscribes Draw to the orientation-change event, draws once and then
 * hides the popup. Draw calls base.Draw first and derives every rectangle from backgroundRect,
 * then places the title and buttons through SpriteToRect.Convert and InitButton. In portrait the
 * buttons form one centred column with localized labels; in landscape they form two columns of
 * three, and each button opens a work-in-progress small popup.
 */
using UnityEngine;

public class PopupLanguages : Popup
{
	/// <summary>
	/// Title sprite; its child named "label" must carry a TextMesh, which the portrait layout fills
	/// with the localized heading.
	/// </summary>
	public SpriteRenderer title;
	/// <summary>
	/// Needs at least six entries, indexed 0 English, 1 German, 2 French, 3 Italic, 4 Russian, 5
	/// Spanish; a shorter array throws IndexOutOfRangeException in Draw. In portrait each entry
	/// also needs a child "label" with a TextMesh.
	/// </summary>
	public SpriteWidgetController[] buttonsLanguage;

	/// <summary>
	/// Draw runs before SetActive(false), so the layout and labels are already in place when the
	/// popup is first shown.
	/// </summary>
	protected void Awake ()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw ();
		gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Parameterless entry point used by Awake, by the orientation event and by the language
	/// callbacks; it forwards the current orientation.
	/// </summary>
	public override void Draw ()
	{
		Draw (OrientationController.currentOrientation);
	}
	
	/// <summary>
	/// base.Draw must run first because every rectangle below is derived from backgroundRect. Both
	/// branches read OrientationController.currentOrientation; if it is neither portrait nor
	/// landscape, only the base layout runs.
	/// </summary>
	protected void Draw (OrientationController.Orientations orientation)
	{
		base.Draw (OrientationController.currentOrientation);
		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {
			
			// The title is sized from the background height only, at 0.425 h by 0.1 h; with a
			// background 1000 tall it is 425 by 100 at y 100.
			Rect titleRect = new Rect (backgroundRect.xMax / 2f - backgroundRect.height * 0.205f, backgroundRect.height * 0.1f, backgroundRect.height * 0.425f, backgroundRect.height * 0.1f);
			
			SpriteToRect.Convert (titleRect, 2f, title);
			
			title.transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsLanguages;
			
			Rect languageRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.052f, backgroundRect.height * 0.23f, backgroundRect.width * 0.91f, backgroundRect.height * 0.535f);
			
			// In portrait, partHeightLanguage is a fraction of languageRect.height, so row k
			// starts at yMin + 0.02 h + 0.244 h k. For a background 1000 tall, languageRect is 535
			// tall from y 230. Row 0 is then at 240.7 and row 1 at 371.24, and each button is
			// 446.7 wide and 93.6 tall.
			float partHeightLanguage = 0.244f;
			
			float languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 0;
			
			Rect languageEnglishRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			// The label text is written before InitButton. Each button is passed its own inactive,
			// hover, locked and active sprites back, so only the rect and the callback differ
			// between buttons.
			buttonsLanguage [0].AllowOverrideData ();
			buttonsLanguage [0].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsEnglish;
			buttonsLanguage [0].InitButton (buttonsLanguage [0].inactive, buttonsLanguage [0].hover, buttonsLanguage [0].locked, buttonsLanguage [0].active, languageEnglishRect, 2f,
				delegate {
					// Setting PlayerInfoIO.language alone does not change any text.
					// LanguageManager.Init must run next so clientLanguage reflects the choice,
					// and only then does Draw rewrite every label from it.
					PlayerInfoIO.language = "english";
					LanguageManager.Init ();
					Draw ();
			}
			);
			
			// Row 1 uses the same formula with multiplier 1, so it sits one 0.244 h step below
			// English.
			languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 1;
			
			Rect languageGermanRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			buttonsLanguage [1].AllowOverrideData ();
			buttonsLanguage [1].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsGerman;
			buttonsLanguage [1].InitButton (buttonsLanguage [1].inactive, buttonsLanguage [1].hover, buttonsLanguage [1].locked, buttonsLanguage [1].active, languageGermanRect, 2f,
				delegate {
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 2;
			
			Rect languageFrenchRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			buttonsLanguage [2].AllowOverrideData ();
			buttonsLanguage [2].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsFrench;
			buttonsLanguage [2].InitButton (buttonsLanguage [2].inactive, buttonsLanguage [2].hover, buttonsLanguage [2].locked, buttonsLanguage [2].active, languageFrenchRect, 2f,
				delegate {
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 3;
			
			Rect languageItalicRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			buttonsLanguage [3].AllowOverrideData ();
			buttonsLanguage [3].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsItalic;
			buttonsLanguage [3].InitButton (buttonsLanguage [3].inactive, buttonsLanguage [3].hover, buttonsLanguage [3].locked, buttonsLanguage [3].active, languageItalicRect, 2f,
				delegate {
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 4;
			
			Rect languageRussianRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			buttonsLanguage [4].AllowOverrideData ();
			buttonsLanguage [4].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsRussian;
			buttonsLanguage [4].InitButton (buttonsLanguage [4].inactive, buttonsLanguage [4].hover, buttonsLanguage [4].locked, buttonsLanguage [4].active, languageRussianRect, 2f,
				delegate {
					// Same sequence as English: store the language, reinitialise LanguageManager,
					// then redraw so the labels pick up the new strings.
					PlayerInfoIO.language = "russian";
					LanguageManager.Init ();
					Draw ();
			}
			);
			
			// Row 5 begins at 0.02 h + 1.22 h, so the lower rows extend past languageRect's own
			// height. In the 535-tall example this row starts at y 893.4.
			languageRectY = languageRect.yMin + languageRect.height * 0.02f + languageRect.height * partHeightLanguage * 5;
			
			Rect languageSpanishRect = new Rect (languageRect.xMax / 2f - languageRect.height * 0.38f, languageRectY, languageRect.height * 0.835f, languageRect.height * 0.175f);
			
			buttonsLanguage [5].AllowOverrideData ();
			buttonsLanguage [5].transform.FindChild ("label").transform.GetComponent <TextMesh> ().text = LanguageManager.clientLanguage.SettingsSpanish;
			buttonsLanguage [5].InitButton (buttonsLanguage [5].inactive, buttonsLanguage [5].hover, buttonsLanguage [5].locked, buttonsLanguage [5].active, languageSpanishRect, 2f,
				delegate {
				}
			);
		}
		
		// The landscape branch assigns no label texts, so the title and button texts keep whatever
		// they last held.
		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {
			
			// In landscape the title is sized from the background width (0.406 w by 0.093 w) and
			// centred on backgroundRect.center.x.
			Rect titleRect = new Rect (backgroundRect.center.x - backgroundRect.width * 0.204f, backgroundRect.y + backgroundRect.height * 0.048f, backgroundRect.width * 0.406f, backgroundRect.width * 0.093f);
			
			SpriteToRect.Convert (titleRect, 2f, title);
			
			Rect languageRect = new Rect (backgroundRect.xMin + backgroundRect.width * 0.0263f, backgroundRect.height * 0.315f, backgroundRect.width * 0.9199f, backgroundRect.height * 0.6f);
			
			// Here partHeightLanguage is an absolute length, 0.18 of languageRect.height, not a
			// fraction as in portrait. The rows use multipliers 0, 2 and 4, giving offsets of 0.09
			// h, 0.45 h and 0.81 h. For a languageRect 600 tall that is 54, 270 and 486 below
			// yMin.
			float partHeightLanguage = languageRect.height * 0.18f;
			
			float languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 0;

			// The left column starts at 0.02 of languageRect.width and holds buttons 0, 2 and 4.
			// Each button is 0.465 w by 0.092 w, so its size follows the width only.
			Rect languageEnglishRect = new Rect (languageRect.xMin + languageRect.width * 0.02f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [0].AllowOverrideData ();
			buttonsLanguage [0].InitButton (buttonsLanguage [0].inactive, buttonsLanguage [0].hover, buttonsLanguage [0].locked, buttonsLanguage [0].active, languageEnglishRect, 2f,
				delegate {
					// In landscape every button logs its GameObject name and opens the
					// WorkInProgres small popup; none of them changes the language.
					Debug.Log (buttonsLanguage [0].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 2;
			
			Rect languageFrenchRect = new Rect (languageRect.xMin + languageRect.width * 0.02f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [2].AllowOverrideData ();
			buttonsLanguage [2].InitButton (buttonsLanguage [2].inactive, buttonsLanguage [2].hover, buttonsLanguage [2].locked, buttonsLanguage [2].active, languageFrenchRect, 2f,
				delegate {
					Debug.Log (buttonsLanguage [2].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 4;
			
			Rect languageRussianRect = new Rect (languageRect.xMin + languageRect.width * 0.02f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [4].AllowOverrideData ();
			buttonsLanguage [4].InitButton (buttonsLanguage [4].inactive, buttonsLanguage [4].hover, buttonsLanguage [4].locked, buttonsLanguage [4].active, languageRussianRect, 2f,
				delegate {
					Debug.Log (buttonsLanguage [4].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
			
			// The right column at 0.542 w holds buttons 1, 3 and 5 and reuses the same three row
			// offsets. Each therefore shares a row with its left neighbour: 0 with 1, 2 with 3 and
			// 4 with 5.
			languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 0;
			
			Rect languageGermanRect = new Rect (languageRect.xMin + languageRect.width * 0.542f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [1].AllowOverrideData ();
			buttonsLanguage [1].InitButton (buttonsLanguage [1].inactive, buttonsLanguage [1].hover, buttonsLanguage [1].locked, buttonsLanguage [1].active, languageGermanRect, 2f,
				delegate {
					Debug.Log (buttonsLanguage [1].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 2;
			
			Rect languageItalicRect = new Rect (languageRect.xMin + languageRect.width * 0.542f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [3].AllowOverrideData ();
			buttonsLanguage [3].InitButton (buttonsLanguage [3].inactive, buttonsLanguage [3].hover, buttonsLanguage [3].locked, buttonsLanguage [3].active, languageItalicRect, 2f,
				delegate {
					Debug.Log (buttonsLanguage [3].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
			
			languageRectY = languageRect.yMin + languageRect.height * 0.09f + partHeightLanguage * 4;
			
			Rect languageSpanishRect = new Rect (languageRect.xMin + languageRect.width * 0.542f, languageRectY, languageRect.width * 0.465f, languageRect.width * 0.092f);
			
			buttonsLanguage [5].AllowOverrideData ();
			buttonsLanguage [5].InitButton (buttonsLanguage [5].inactive, buttonsLanguage [5].hover, buttonsLanguage [5].locked, buttonsLanguage [5].active, languageSpanishRect, 2f,
				delegate {
					Debug.Log (buttonsLanguage [5].transform.gameObject.name);
					UIManager.Instance.ShowSmallPopup (UIManager.SmallPopupType.WorkInProgres);
				}
			);
		}
	}
}
