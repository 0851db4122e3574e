/*
 * Reads the mouse on each Draw call and turns a horizontal press-and-drag over the bar's screen x
 * span into a value, starting from the press point and following the drag.
 */
using UnityEngine;

public class SpriteProgressbar : SpriteWidgetController
{
    #region Properties

    public Sprite center;
    public Sprite centerLocked;
    public Transform centerTransform;

    public float lastCoord;


    public Sprite left;
    public Sprite leftLocked;

    public Transform leftTransform;

    public float offset;

    #endregion

    #region Methods

    private void Awake()
    {
        this.offset = 0;
        this.lastCoord = 0;
    }


    public float Draw(float start, float end)
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // A press sets the offset to the pointer's distance from start; while the button is
            // held, each call adds the pointer's horizontal movement.
            this.offset = Input.mousePosition.x - start;
            this.lastCoord = Input.mousePosition.x;
        }

        if (Input.GetKey(KeyCode.Mouse0))
        {
            if (this.lastCoord == 0)
            {
                this.lastCoord = start;
            }

            if (this.offset > 0)
            {
                this.offset += Input.mousePosition.x - this.lastCoord;
                this.lastCoord = Input.mousePosition.x;
            }
        }

        var minOffset = 0.01f;

        // The offset never goes below 0.01 and has no upper bound, so the result can pass 1. With
        // start 100 and end 500, a press at 300 gives 200/400 + 0.01 = 0.51, and dragging to 340
        // gives 0.61.
        this.offset = Mathf.Clamp(this.offset, minOffset, float.MaxValue);

        return this.offset/(end - start) + minOffset;
    }

    #endregion
}
