/*
 * Shows a small panel with a number; unlike the other windows it sets no global lock flags and has
 * no callbacks.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable()]
public class MoreGatesWindow : MonoBehaviour {
    public MenuLabel numberText;

    private GameObject windowObject;
    private bool opened = false;

    // Use this for initialization
    public virtual void Start()
    {
        if (MainVars.started)
        {
            windowObject = transform.FindChild("Window").gameObject;
            // The panel starts hidden until WindowOpen.
            windowObject.SetActive(false);
        }
    }

    public virtual void WindowOpen(int tNum)
    {
        if (!opened)
        {
            opened = true;
            if (windowObject != null) windowObject.SetActive(true);
            // The number is formatted with no decimals.
            numberText.setText(tNum.ToString("0"));
        }
    }

    public virtual void WindowClose()
    {
        if (opened)
        {
            opened = false;
            if (windowObject != null) windowObject.SetActive(false);
        }
    }

    public virtual bool isOpened()
    {
        return opened;
    }

    public virtual void Main () {
	
	}
}
