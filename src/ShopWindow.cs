/*
 * Provides the base layout for the shop windows. After Window's Draw, it places the border and the
 * shelf sprites for the current orientation and gives the other orientation's border a zero-size
 * rect. The derived shops call this Draw first and then lay their items on top; the mana shop
 * reads rectLandscapeBorder in landscape.
 */
using UnityEngine;

public class ShopWindow : Window {

	public SpriteRenderer borderLandscape;
	public SpriteRenderer borderportrait;
	public SpriteRenderer[] shelfs;

	/// <summary>
	/// Set only in the landscape branch, so in portrait it keeps its last landscape value.
	/// </summary>
	public Rect rectLandscapeBorder;

	private void Awake()
	{
		OrientationController.OnChangeOrientationEvent += Draw;
		Draw ();
		gameObject.SetActive (false);
	}

	public override void Draw()
	{
		Draw(OrientationController.currentOrientation);
	}

	protected void Draw(OrientationController.Orientations orientation)
	{
		base.Draw(OrientationController.currentOrientation);

		if (OrientationController.currentOrientation == OrientationController.Orientations.portrait) {

			Rect rectBorder = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.05f, 
                backgroundRect.yMin + backgroundRect.height * 0.12f,
				backgroundRect.width * 0.9f, 
                backgroundRect.height * 0.9f);

			SpriteToRect.Convert(rectBorder, 6.7f, borderportrait);
			SpriteToRect.Convert(new Rect(0,0,0,0), 6.7f, borderLandscape);

			for (int i = 0; i < shelfs.Length; i++) {
				// Shelves span the whole background width. For i = 1 the top is yMin + 0.203h +
				// 0.167h = yMin + 0.37h, where h is the border height.
				float yPosition = rectBorder.yMin + rectBorder.height * 0.203f + rectBorder.height * 0.167f * i;
				
				Rect rectShelf = new Rect(
                    backgroundRect.xMin,
					yPosition,
					backgroundRect.width,
					rectBorder.height * 0.07f);
				
				SpriteToRect.Convert(rectShelf, 6.6f, shelfs[i]);
			}
		}

		if (OrientationController.currentOrientation == OrientationController.Orientations.landscape) {

			rectLandscapeBorder = new Rect(
                backgroundRect.xMin + backgroundRect.width * 0.025f, 
                backgroundRect.yMin + backgroundRect.height * 0.188f, 
                backgroundRect.width * 0.95f, 
                backgroundRect.height * 0.85f);

			SpriteToRect.Convert(rectLandscapeBorder, 6.7f, borderLandscape);
			SpriteToRect.Convert(new Rect(0,0,0,0), 6.7f, borderportrait);

			for (int i = 0; i < shelfs.Length; i++) {
				// Landscape shelves start at 0.35h and step 0.25h, so i = 1 sits at yMin + 0.60h;
				// their height follows the border width.
				float yPosition = rectLandscapeBorder.yMin + rectLandscapeBorder.height * 0.35f + rectLandscapeBorder.height * 0.25f * i;

				Rect rectShelf = new Rect(
                    backgroundRect.xMin,
					yPosition,
					backgroundRect.width,
					rectLandscapeBorder.width * 0.0438f);

				SpriteToRect.Convert(rectShelf, 6.6f, shelfs[i]);
			}
		}
	}
}
