/*
 * Sizes the background collider's transform to cover the screen, redraws it when
 * OrientationController raises its orientation event, and each frame turns input into zoom or
 * movement. Awake subscribes Draw and Start draws once, so the first layout does not wait for a
 * rotation. Update handles a two-finger pinch, a raycast drag that records a smoothed velocity,
 * and the decaying inertia after release. Every path ends in ClampPosition. The static isDragged
 * flag is true while inertia is still large.
 */
using System;
using UnityEngine;

public class LobbyBackgroundController : MonoBehaviour {

	public Collider background;
	public static bool isDragged = false;
	RaycastHit hit;
	public bool isDraggable;

	Vector3 startOffset;
	public int constantZ = 10;

	public Vector3 lerpDirection = Vector3.zero;
	public float lerpSpeed = 2f;
	Vector3 previousMousePostion = Vector3.zero;
	public Vector3 rawLerpDirection = Vector3.zero;
    public float scale = 1f;

	// Use this for initialization
	void Awake () {
		OrientationController.OnChangeOrientationEvent += Draw;
	}
	void Start ()
	{
		Draw ();
	}
	void Draw ()
	{
		// r is the longer screen side, so a 1920x1080 screen gives a centred square rect (0, -420,
		// 1920, 1920).
		float r = Screen.width > Screen.height ? Screen.width : Screen.height;

		Rect convertRect = new Rect ((Screen.width - r) * 0.5f, (Screen.height - r) * 0.5f, r, r);
		SpriteToRect.Convert (convertRect, constantZ, background.transform);
        // The larger axis scale is used for both axes to keep the picture uniform. This local
        // shadows the field, hence this.scale.
        float scale = background.transform.localScale.x > background.transform.localScale.y ? background.transform.localScale.x : background.transform.localScale.y;
        background.transform.localScale = new Vector3(scale * this.scale, scale * this.scale, 1);
    }
	// Update is called once per frame
	void Update () {
		if (!isDraggable) {
			return;
		}

		if (Input.touchCount == 2) {
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);
			
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            
			// If the fingers spread by 50 px, deltaMagnitudeDiff is -50, which adds 0.5 to the
			// scale.
			Vector3 scalePos = background.transform.localScale + new Vector3(1, 1, 0) * (float)deltaMagnitudeDiff * -0.01f;
            // Both axes use the clamped x value, which keeps the scale uniform within 0.7 to 1.4.
            scalePos = new Vector3(Mathf.Clamp(scalePos.x, 0.7f, 1.4f), Mathf.Clamp(scalePos.x, 0.7f, 1.4f), 1);
            background.transform.localScale = scalePos;

            ClampPosition ();
		}
		else if (Input.GetKey (KeyCode.Mouse0 )) {
				Ray ray = Camera.main.ScreenPointToRay (Input.touchSupported && Input.touchCount > 0 ? new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0) : Input.mousePosition);

				if (Physics.Raycast (ray, out hit)) {
					if (hit.transform.tag != "Background") {
						return;
					}
					// A zero startOffset marks a new drag. Storing the grab offset keeps the
					// picture from jumping under the finger.
					if (startOffset == Vector3.zero) {
						startOffset =  hit.transform.position - new Vector3 (hit.point.x, hit.point.y, 0);
					}
					Vector3 currentMousePosition = new Vector3 (hit.point.x, hit.point.y, 0);
					// Each frame the velocity moves halfway toward previous-minus-current times
					// lerpSpeed.
					rawLerpDirection = Vector3.Lerp (rawLerpDirection, (previousMousePostion - currentMousePosition) * lerpSpeed, 0.5f);
					previousMousePostion = currentMousePosition;
					background.transform.position = startOffset + currentMousePosition;
				} 

				// Inertia is zeroed while the picture is held, so it does not fight the finger.
				lerpDirection = Vector3.zero;
		} else {
			startOffset = Vector3.zero;
			previousMousePostion = Vector3.zero;
			// On release, the last smoothed velocity becomes the inertia.
			if (rawLerpDirection != Vector3.zero) {
				lerpDirection = rawLerpDirection;
				rawLerpDirection = Vector3.zero;
			}
		}

		//Drag blend
		lerpDirection = Vector3.Lerp (lerpDirection, Vector3.zero, 0.01f);
		// Each frame the Lerp removes 1% of the inertia. It is subtracted because the stored
		// direction points from the current point back to the previous one.
		background.transform.position -= lerpDirection;
		if (lerpDirection.magnitude > 0.5f) {
			isDragged = true;
		} else {
			isDragged = false;
		}

        
		ClampPosition ();
	}

	void ClampPosition ()
	{
		// The allowed centre range is half the bounds minus the camera's half view. For example, a
		// width of 20 with orthographicSize 5 and aspect 1.6 gives x in [-2, 2].
		background.transform.position = new Vector3 (Mathf.Clamp (background.transform.position.x, (-background.bounds.size.x / 2) + Camera.main.orthographicSize * Camera.main.aspect, ((-background.bounds.size.x / 2) + Camera.main.orthographicSize * Camera.main.aspect) * -1),
			Mathf.Clamp (background.transform.position.y, -background.bounds.size.y / 2 + Camera.main.orthographicSize, (-background.bounds.size.y / 2 + Camera.main.orthographicSize) * -1),
			constantZ
		);
	}
}
