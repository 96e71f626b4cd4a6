/*
 * Pause menu: opening and closing toggle MainVars.GamePaused together with the window and input
 * locks and notify the control callback. WindowExit only hides the panel and starts a fade out.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable()]
public class PauseWindow : MonoBehaviour {
    public FadeControl fadeControl;

    private bool isOpened = false;

    private GameObject windowObject;
    private ICallable controlFunction;

    // Use this for initialization
    public virtual void Start()
    {
        if (MainVars.started)
        {
            windowObject = transform.FindChild("Window").gameObject;
        }
    }

    public virtual void SetControl(ICallable ctrFunction)
    {
        controlFunction = ctrFunction;
    }

    public virtual void WindowOpen()
    {
        if (!isOpened)
        {
            isOpened = true;
            // Time is not frozen; paused state is carried by MainVars.GamePaused.
            Time.timeScale = 1;
            MainVars.WindowLocked = true;
            MainVars.InputLocked = true;
            MainVars.GamePaused = true;
            if (windowObject != null) windowObject.SetActive(true);
            if (controlFunction != null) controlFunction.Call(new object[0]);
        }
    }

    public virtual void WindowClose()
    {
        if (isOpened)
        {
            isOpened = false;
            Time.timeScale = 1;
            MainVars.WindowLocked = false;
            MainVars.InputLocked = false;
            MainVars.GamePaused = false;
            if (windowObject != null) windowObject.SetActive(false);
            if (controlFunction != null) controlFunction.Call(new object[0]);
        }
    }

    public virtual void WindowExit()
    {
        if (isOpened)
        {
            // Unlike WindowClose, the locks and GamePaused stay set and no control callback fires,
            // so input stays blocked during the fade.
            isOpened = false;
            if (windowObject != null) windowObject.SetActive(false);
            fadeControl.fadeOut();
        }
    }

    public virtual void Main () {
	
	}
}
