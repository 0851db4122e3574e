/*
 * Sprite-based button driven by Unity's mouse events on the required collider. It swaps the
 * renderer's sprite among normal, hover, pressed and locked states and runs action on press or
 * release; toggle buttons keep the pressed sprite while isPressed is set. Locking blocks hover and
 * clicks, and dontOverrideButtonState keeps the mouse handlers and setLockState from changing the
 * sprite while the action still fires.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class SpriteButton : MonoBehaviour
{
    #region Properties

    public Action action;

    public bool dontOverrideButtonState;

    public Sprite hover;

    [SerializeField]
    private bool isLocked;

    public bool isPressed;

    public Sprite locked;

    public float mipMapBias = -0.5f;

    public Sprite normal;

    public bool onMouseUp;

    public Sprite pressed;

    public bool resetOnAwake;

    public bool toggle;

    private SpriteRenderer spriteRenderer;

    #endregion

    #region Methods

    /// <summary>
    /// mipMapBias is set on each assigned sprite's texture, so it applies wherever that texture is
    /// drawn. The renderer is cached here and starts on the normal sprite.
    /// </summary>
    private void Awake()
    {
        if (this.normal != null)
        {
            this.normal.texture.mipMapBias = this.mipMapBias;
        }
        if (this.hover != null)
        {
            this.hover.texture.mipMapBias = this.mipMapBias;
        }
        if (this.pressed != null)
        {
            this.pressed.texture.mipMapBias = this.mipMapBias;
        }
        if (this.locked != null)
        {
            this.locked.texture.mipMapBias = this.mipMapBias;
        }

        this.spriteRenderer = GetComponent<SpriteRenderer>();
        this.spriteRenderer.sprite = this.normal;
    }


    /// <summary>
    /// With resetOnAwake set, every enable returns the button to its normal sprite.
    /// </summary>
    private void OnEnable()
    {
        if (this.resetOnAwake != false)
        {
            this.spriteRenderer = GetComponent<SpriteRenderer>();
            this.spriteRenderer.sprite = this.normal;
        }
    }


    protected void OnMouseExit()
    {
        if (this.isLocked)
        {
            return;
        }

        if (this.normal != null && this.dontOverrideButtonState == false)
        {
            this.spriteRenderer.sprite = this.normal;
        }

        // A pressed toggle keeps its pressed look after the pointer leaves.
        if (this.toggle && this.isPressed && this.dontOverrideButtonState == false)
        {
            this.spriteRenderer.sprite = this.pressed;
        }
    }


    /// <summary>
    /// Runs every frame the pointer is over the collider: hover first, then pressed while the left
    /// button is held, so the later assignment wins.
    /// </summary>
    protected void OnMouseOver()
    {
        if (this.isLocked)
        {
            return;
        }

        if (this.hover != null && this.dontOverrideButtonState == false)
        {
            this.spriteRenderer.sprite = this.hover;
        }

        if (Input.GetKey(KeyCode.Mouse0) && this.pressed != null && this.dontOverrideButtonState == false)
        {
            this.spriteRenderer.sprite = this.pressed;
        }

        // onMouseUp chooses release instead of press; isPressed flips only when an action is set.
        if (this.onMouseUp ? Input.GetKeyUp(KeyCode.Mouse0) : Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (this.action != null)
            {
                this.action();
                this.isPressed = !this.isPressed;
            }
            else
            {
                Debug.Log(this.action);
            }
        }

        if (this.toggle && this.isPressed && this.dontOverrideButtonState == false)
        {
            this.spriteRenderer.sprite = this.pressed;
        }
    }


    public void setLockState(bool isLocked)
    {
        this.isLocked = isLocked;

        // Fetched if not yet cached, so this works before Awake has run.
        if (this.spriteRenderer == null)
        {
            this.spriteRenderer = GetComponent<SpriteRenderer>();
        }

        if (isLocked)
        {
            if (this.dontOverrideButtonState == false)
            {
                this.spriteRenderer.sprite = this.locked;
            }
        }
        else
        {
            if (this.dontOverrideButtonState == false)
            {
                this.spriteRenderer.sprite = this.normal;
            }
        }
    }

    public bool getLockState()
    {
        return this.isLocked;
    }

    /// <summary>
    /// Changes the sprite only for toggle buttons, and does not check dontOverrideButtonState.
    /// </summary>
    public void setPressedState(bool _presed)
    {
        this.isPressed = _presed;
        if (this.toggle)
        {
            if (this.isPressed)
            {
                this.spriteRenderer.sprite = this.pressed;
            }
            else
            {
                this.spriteRenderer.sprite = this.normal;
            }
        }
    }

    #endregion
}
