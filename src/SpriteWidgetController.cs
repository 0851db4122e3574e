using UnityEngine;
using System;

/// <summary>
/// Wraps a SpriteButton with its state sprites, a child "label" text and an optional click sound.
/// </summary>
public class SpriteWidgetController : MonoBehaviour
{
    //Buttons sprites
    public Sprite active;
    public Sprite hover;
    public Sprite inactive;
    public Sprite locked;

    public SpriteButton button;

    bool isInitialized;

    TextMesh label;
    TextOutline labelOutline;

    public Color labelOutlineColor = Color.black;

    public bool mute;

    /// <summary>
    /// Start runs after Awake and clears mute, so a mute value set in the inspector does not
    /// survive to runtime.
    /// </summary>
    void Start()
    {
        mute = false;
    }

    void Awake()
    {
        //components
        label = transform.FindChild("label").GetComponent<TextMesh>();
        // The outline's starting colour is saved so it can be restored after a locked look.
        labelOutline = label.gameObject.GetComponent<TextOutline>();

        if (labelOutline != null)
        {
            labelOutlineColor = labelOutline.outlineColor;
        }
    }

    /// <summary>
    /// Inits the button sprites and click event
    /// </summary>
    /// <param name="_normal">Normal state of button sprite</param>
    /// <param name="_hover">Hover state of the button</param>
    /// <param name="_locked">Locked state of the button</param>
    /// <param name="_pressed">Pressed state of the button</param>
    /// <param name="_buttonEvent"> Figure out button event </param>
    public void InitButton(Sprite _normal, Sprite _hover, Sprite _locked, Sprite _pressed, Action _buttonEvent)
    {
        //Init sprite
        button.normal = _normal;
        button.hover = _hover;
        button.pressed = _pressed;
        button.locked = _locked;

        button.GetComponent<SpriteRenderer>().sprite = _normal;

        //Button click event
        SetEvent(_buttonEvent);

        //components
        label = transform.FindChild("label").GetComponent<TextMesh>();


        // Passing the same sprite for the normal and locked states marks the button as locked,
        // which greys the outline.
        if (labelOutline != null)
        {
            if (_normal == _locked)
            {
                labelOutline.outlineColor = new Color(0.2f, 0.2f, 0.2f);
            }
            else
            {
                labelOutline.outlineColor = labelOutlineColor;
            }
        }
    }


    /// <summary>
    /// Inits the button sprites, position and click event
    /// </summary>
    /// <param name="_normal">Normal state of button sprite</param>
    /// <param name="_hover">Hover state of the button</param>
    /// <param name="_locked">Locked state of the button</param>
    /// <param name="_pressed">Pressed state of the button</param>
    /// <param name="buttonPosition">Convert position to rect</param>
    /// <param name="_delph">delph</param>
    /// <param name="_buttonEvent"> Figure out button event </param>
    public void InitButton(Sprite _normal, Sprite _hover, Sprite _locked, Sprite _pressed, Rect buttonPosition, float _delph, Action _buttonEvent)
    {
        //Init sprite
        button.normal = _normal;
        button.hover = _hover;
        button.pressed = _pressed;
        button.locked = _locked;

        button.GetComponent<SpriteRenderer>().sprite = _normal;

        //Button click event
        SetEvent(_buttonEvent);

        // Sizing and placing happen only once until AllowOverrideData is called. Later calls just
        // swap the sprites and the event.
        if (!isInitialized)
        {
            SpriteToRect.Convert(buttonPosition, _delph, button.transform);

            label = transform.FindChild("label").GetComponent<TextMesh>();
            // The label's y scale is set equal to its x scale, with z fixed at 1.
            label.transform.localScale = new Vector3(
                    label.transform.localScale.x,
                    label.transform.localScale.x,
                    1.0f
                    );
            label.transform.parent = this.transform;
        }

        isInitialized = true;
    }




    public void InitButton(Sprite _normal, Sprite _hover, Sprite _locked, Sprite _pressed, Rect buttonPosition, float _delph)
    {
        //Init sprite
        button.normal = _normal;
        button.hover = _hover;
        button.pressed = _pressed;
        button.locked = _locked;

        button.GetComponent<SpriteRenderer>().sprite = _normal;


        if (!isInitialized)
        {
            SpriteToRect.Convert(buttonPosition, _delph, button.transform);
            
            label = transform.FindChild("label").GetComponent<TextMesh>();
            // The label is detached first so its scale is set in world terms, then it is
            // reattached.
            label.transform.parent = null;
            label.transform.localScale = new Vector3(
                    label.transform.localScale.x,
                    label.transform.localScale.x,
                    1.0f
                    );
            label.transform.parent = this.transform;
        }

        isInitialized = true;
    }

    public void AllowOverrideData()
    {
        isInitialized = false;
    }

    public void SetEvent(Action _buttonEvent)
    {
        if (mute)
        {
            button.action = _buttonEvent;
        }
        else
        {
            // When SoundManager is missing and the button is not muted, the action is left
            // unchanged rather than set without sound.
            if (SoundManager.Instance != null)
                button.action = _buttonEvent + new Action(SoundManager.Instance.PlayButtonSoundEvent);
        }
    }

    public void SetText(string txt)
    {
        button.transform.FindChild("label").GetComponent<TextMesh>().text = "" + txt;
    }

}
