/*
 * Sizes a background collider to cover the screen and pans it by mouse or first touch, keeping its
 * edges beyond the main camera's view. Draw builds a centered rect and passes it to
 * SpriteToRect.Convert, then rescales; it runs on Awake, Start, OnEnable and every orientation
 * change. Update does nothing while a popup is open, drags the object under the pointer when it is
 * tagged Background, can coast afterwards, and clamps position before and after.
 */
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public Collider background;
    public bool isDraggable;   //  Swipe movement.
    public bool isInnertial;   //  Do you want a movement Innertial?
    private RaycastHit hit;
    public int constantZ = 10;
    /// <summary>
    /// Vector3.zero means no grab offset has been captured for the current drag.
    /// </summary>
    private Vector3 startOffset;
    /// <summary>
    /// Stores the negated screen position, so deltas point opposite to pointer motion.
    /// </summary>
    private Vector2 previousMousePostion = Vector2.zero;
    public Vector2 deltaMousePostion = Vector2.zero;
    /// <summary>
    /// Static, so every instance shares it; cleared on press and set once movement passes the
    /// threshold.
    /// </summary>
    public static bool isDragged = false;
    public bool isSquare = true;
    public Vector3 lerpDirection = Vector3.zero;
    public float scale = 1;
    public float lerpSpeed = 2;
    public float maxScale = 2;
    public float minScale = .5f;

    private void Awake()
    {
        Draw();
    }

    private void Start()
    {
        Draw();
    }

    private void OnEnable()
    {
        OrientationController.OnChangeOrientationEvent += Draw;
        Draw();
    }

    private void Draw()
    {
        // For 1920x1080 in square mode, maxSize is 1920 and the rect is x 0, y -420, 1920 by 1920,
        // overflowing top and bottom equally.
        var maxSize = Screen.width > Screen.height ? Screen.width : Screen.height;
        if (!isSquare)
            maxSize = Screen.width;
        var backgrount = new Rect((Screen.width - maxSize) * .5f, (Screen.height - maxSize) * .5f, maxSize, maxSize);
        SpriteToRect.Convert(backgrount, constantZ, background);
        // The scale left by the conversion becomes the lower bound, and maxScale acts as a
        // multiple of it.
        minScale = background.transform.localScale.x;
        var scaleTmp = background.transform.localScale.x > background.transform.localScale.y
            ? background.transform.localScale.x
            : background.transform.localScale.y;
        background.transform.localScale = new Vector3(scaleTmp * scale, scaleTmp * scale, 1);
        if (!isSquare)
        {
            var scaleVector = background.transform.localScale;
            // Both axes clamp the x scale, keeping the object uniform; minScale 0.8 with maxScale
            // 2 gives 0.8 to 1.6.
            scaleVector = new Vector3(Mathf.Clamp(scaleVector.x, minScale, minScale * maxScale),
                Mathf.Clamp(scaleVector.x, minScale, minScale * maxScale), 1);
            background.transform.localScale = scaleVector;
        }

        ClampPosition();
    }

    void Update()
    {
        if (ApplicationContainer.Instance.UIController.OpenUI != UIPopupTypes.Default)
            return;
        ClampPosition();
        if (!isDraggable)
            return;
        var mouseScreenPosition = Input.touchSupported && Input.touchCount > 0
            ? Input.touches[0].position
            : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (Input.touchSupported && Input.touchCount > 0
            ? Input.touches[0].phase == TouchPhase.Began
            : Input.GetMouseButtonDown(0))
        {
            isDragged = false;
            previousMousePostion = new Vector2(-mouseScreenPosition.x, -mouseScreenPosition.y);
        }

        if (Input.touchSupported && Input.touchCount > 0
            ? Input.touches[0].phase == TouchPhase.Moved
            : Input.GetMouseButton(0))
        {
            var ray = Camera.main.ScreenPointToRay(mouseScreenPosition);
            if (Physics.Raycast(ray, out hit))
            {
                var target = new Vector3(hit.point.x, hit.point.y, 0);
                deltaMousePostion = new Vector2(-mouseScreenPosition.x, -mouseScreenPosition.y) - previousMousePostion;
                previousMousePostion = new Vector2(-mouseScreenPosition.x, -mouseScreenPosition.y);
 
                // Squared pixel length is compared with 5% of the shorter screen side, e.g. 54 for
                // 1080, so a frame move over about 7.3 pixels counts as a drag.
                if (deltaMousePostion.sqrMagnitude > (Screen.width > Screen.height ? (Screen.height * .05f) : (Screen.width * .05f)))
                {
                    isDragged = true;
                }

                // Hits on anything else end the frame here, skipping the final clamp and drag
                // check.
                if (hit.transform.tag != "Background")
                    return;
                if (startOffset == Vector3.zero)
                {
                    // Taken on the first frame of a drag so the object keeps its offset from the
                    // grab point instead of snapping to the pointer.
                    startOffset = hit.transform.position - new Vector3(hit.point.x, hit.point.y, 0);
                }

                background.transform.position = startOffset + target;
            }
        }
        else
        {
            // Any frame without a Moved touch or held button, including a stationary touch, ends
            // the drag.
            startOffset = Vector3.zero;
            if (isInnertial)
            {
                previousMousePostion = Vector3.zero;
                // Time.deltaTime is the interpolation factor, shrinking the delta by about 1.7%
                // per frame at 60 fps.
                deltaMousePostion = Vector2.Lerp(deltaMousePostion, Vector2.zero, Time.deltaTime);

                Vector3 Move = new Vector3((Screen.width * .5f) - deltaMousePostion.x,
                    (Screen.height * .5f) - deltaMousePostion.y, 0);

                Move = Camera.main.ScreenToWorldPoint(Move);
                Move.z = 0;

                background.transform.position += Move;
            }
            else
            {
                deltaMousePostion = Vector2.zero;
            }
        }

        ClampPosition();
        // Lets coasting deltas above the threshold keep isDragged true.
        if (deltaMousePostion.sqrMagnitude > (Screen.width > Screen.height ? (Screen.height * .05f) : (Screen.width * .05f)))
        {
            isDragged = true;
        }
    }


    /// <summary>
    /// Limits x to plus or minus half the background width minus half the view width
    /// (orthographicSize times aspect), y likewise with orthographicSize; width 20, size 5, aspect
    /// 1.6 give -2 to 2.
    /// </summary>
    public void ClampPosition()
    {
        if (background != null)
            background.transform.position = new Vector3(
                Mathf.Clamp(background.transform.position.x,
                    -background.bounds.size.x / 2 + Camera.main.orthographicSize * Camera.main.aspect,
                    (-background.bounds.size.x / 2 + Camera.main.orthographicSize * Camera.main.aspect) * (-1)),
                Mathf.Clamp(background.transform.position.y,
                    -background.bounds.size.y / 2 + Camera.main.orthographicSize,
                    (-background.bounds.size.y / 2 + Camera.main.orthographicSize) * (-1)),
                constantZ);
    }
}
