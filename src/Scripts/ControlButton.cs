/*
 * Drives one menu button built around a child named Button. Start loads normal and selected
 * sprites whose paths include MainVars.lngCode, then applies the initial state. Callers later
 * change the public flags and call buttonSet, which compares each flag with a private copy and
 * touches only what changed. When blinked is set, a selected button swaps between its two sprites
 * from Update. Clicks run the callback given to SetControl, and presses play the attached
 * AudioSource.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[Serializable]
public class ControlButton : MonoBehaviour
{
    public string buttonName = string.Empty;
    public Sprite buttonNormal;
    public Sprite buttonSelect;
    public Text buttonText;
    public bool buttonSelected;
    public bool buttonEnabled = true;
    public bool buttonActive = true;
    public bool buttonInteractable = true;
    public bool blinked;
    private bool isStarted;
    /// <summary>
    /// These are copies of the public flags as last applied; buttonSet acts only where a public
    /// flag differs from its copy.
    /// </summary>
    private bool isSelected;
    private bool isEnabled = true;
    private bool isInteractable = true;
    private bool isActive = true;
    private GameObject buttonObject;
    private Button buttonControl;
    private EventTrigger buttonEvent;
    private bool blinking;
    private bool lastBlinking;
    /// <summary>
    /// Seconds between sprite swaps while a selected button blinks.
    /// </summary>
    private float blinkTime = 0.2f;
    private float blinkTimer;
    private ICallable clickFunction;
    private bool clickEnabled = true;
    private AudioSource clickSnd;

    public void Start()
    {
        if (MainVars.started)
        {
            buttonObject = transform.FindChild("Button").gameObject;
            buttonControl = buttonObject.GetComponent<Button>();
            buttonEvent = buttonObject.GetComponent<EventTrigger>();
            clickSnd = transform.GetComponent<AudioSource>();
            if (buttonName != string.Empty)
            {
                // For example, with buttonName "Play" and a lngCode that formats as 2, the paths
                // end in "Play21" (normal) and "Play22" (selected).
                Texture2D nTexture = ResourceData.texture2DLoad("Menus/GameMenu/" + buttonName + MainVars.lngCode.ToString("0") + "1");
                Texture2D sTexture = ResourceData.texture2DLoad("Menus/GameMenu/" + buttonName + MainVars.lngCode.ToString("0") + "2");
                buttonNormal = Sprite.Create(nTexture, new Rect(0, 0, nTexture.width, nTexture.height), new Vector2(0.5f, 0.5f), 100);
                buttonSelect = Sprite.Create(sTexture, new Rect(0, 0, sTexture.width, sTexture.height), new Vector2(0.5f, 0.5f), 100);
                buttonObject.GetComponent<Image>().sprite = buttonNormal;
            }
            // On this first call, the isStarted branch forces every setting to be applied.
            buttonSet();
        }
    }

    public void Update()
    {
        // Only a selected blinking button cycles: blinking flips every blinkTime seconds and
        // buttonSet swaps the sprite to match.
        if (blinked && buttonSelected)
        {
            blinkTimer -= Time.deltaTime;
            if (!(blinkTimer > 0))
            {
                blinkTimer = blinkTime;
                blinking = !blinking;
                buttonSet();
            }
        }
    }

    public void SetControl(ICallable tFunc)
    {
        clickFunction = tFunc;
    }

    public void buttonSet()
    {
        if (!isStarted)
        {
            isStarted = true;
            // Inverting each copy makes every comparison below differ on the first call, so all
            // settings are applied once.
            isActive = !buttonActive;
            isSelected = !buttonSelected;
            isEnabled = !buttonEnabled;
            isInteractable = !buttonInteractable;
        }
        if (buttonControl != null)
        {
            if (blinked)
            {
                // On becoming selected, blinking starts on the select sprite with a full interval;
                // on deselection, blinking is cleared, which restores the normal sprite below.
                if (buttonSelected != isSelected)
                {
                    if (buttonSelected)
                    {
                        blinking = true;
                        blinkTimer = blinkTime;
                    }
                    else
                    {
                        blinking = false;
                    }
                }
                // Sprites swap only when blinking changed since the last call and both sprites
                // exist.
                if (lastBlinking != blinking && buttonSelect != null && buttonNormal != null)
                {
                    if (blinking)
                        buttonObject.GetComponent<Image>().sprite = buttonSelect;
                    else
                        buttonObject.GetComponent<Image>().sprite = buttonNormal;
                }
            }
            else
            {
                if (buttonSelected != isSelected && buttonSelect != null && buttonNormal != null)
                {
                    if (buttonSelected)
                        buttonObject.GetComponent<Image>().sprite = buttonSelect;
                    else
                        buttonObject.GetComponent<Image>().sprite = buttonNormal;
                }
            }
            if (buttonEnabled != isEnabled)
                buttonObject.SetActive(buttonEnabled);
            if (buttonInteractable != isInteractable)
            {
                buttonControl.interactable = buttonInteractable;
                // The EventTrigger runs only when the button is both interactable and active. A
                // non-interactable Button component stays enabled; an interactable one is enabled
                // only while active.
                if (buttonEvent != null)
                    buttonEvent.enabled = buttonInteractable && buttonActive;
                if (buttonInteractable)
                    buttonControl.enabled = buttonActive;
                else
                    buttonControl.enabled = true;
            }
            // The same rules are reapplied when only the active flag changed.
            if (buttonActive != isActive)
            {
                if (buttonEvent != null)
                    buttonEvent.enabled = buttonInteractable && buttonActive;
                if (buttonInteractable)
                    buttonControl.enabled = buttonActive;
                else
                    buttonControl.enabled = true;
            }
            // Recording what was applied lets the next call see only new changes.
            lastBlinking = blinking;
            isActive = buttonActive;
            isSelected = buttonSelected;
            isEnabled = buttonEnabled;
            isInteractable = buttonInteractable;
        }
    }

    public void setText(string sText)
    {
        if (buttonText != null)
            buttonText.text = sText;
    }

    public void buttonClick()
    {
        // clickEnabled blocks re-entry while the callback runs, so a click raised from inside it
        // is ignored.
        if (clickEnabled && !(clickFunction == null))
        {
            clickEnabled = false;
            clickFunction.Call(new object[0]);
            clickEnabled = true;
        }
    }

    public void buttonDown()
    {
        if (clickSnd != null)
            clickSnd.Play();
    }
}
