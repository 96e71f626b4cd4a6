/*
 * Lets the player pick a gate. WindowOpen sets the title, raises the global window and input locks
 * and shows the panel, and setGate switches which status icon is visible for one gate. GateSelect
 * closes the window before passing the chosen index to the callback from SetControl. The control
 * callback fires on every open and close.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityEngine.UI;

[Serializable()]
public class GateWindow : MonoBehaviour {
    public Text titleText;
    /// <summary>
    /// Each entry needs children named Locked, Disabled, Filled and Free; setGate indexes this
    /// array by gate number.
    /// </summary>
    public GameObject[] menuIcons;

    private bool isOpened = false;
    private GameObject windowObject;
    private ICallable controlFunction;
    private ICallable wndFunction;

    // Use this for initialization
    public virtual void Start()
    {
        if (MainVars.started)
        {
            windowObject = transform.FindChild("Window").gameObject;
        }
    }

    public virtual void SetControl(ICallable ctrFunction, ICallable newFunc)
    {
        controlFunction = ctrFunction;
        wndFunction = newFunc;
    }

	public virtual bool isOpen ()
    {
		return isOpened;
	}

	public virtual void WindowOpen (string sTitle)
    {
        if (!isOpened)
        {
            isOpened = true;
            titleText.text = sTitle;
            MainVars.WindowLocked = true;
            MainVars.InputLocked = true;
            if (windowObject != null) windowObject.SetActive(true);
            if (controlFunction != null) controlFunction.Call(new object[0]);
        }
    }

    public virtual void WindowClose()
    {
        if (isOpened)
        {
            isOpened = false;
            MainVars.WindowLocked = false;
            MainVars.InputLocked = false;
            if (windowObject != null) windowObject.SetActive(false);
            if (controlFunction != null) controlFunction.Call(new object[0]);
        }
    }

    public virtual void GateSelect(int gateIndex)
    {
        // Runs even if the window is already closed; the callback still receives gateIndex.
        WindowClose();
        if (wndFunction != null) wndFunction.Call(new object[] { gateIndex });
    }

    /// <summary>
    /// gateStatus picks which single icon shows: 0 Locked, 1 Disabled, 2 Filled, 3 Free; any other
    /// value leaves all four as they were.
    /// </summary>
    public virtual void setGate(int gateNum, int gateStatus)
    {
        // An out-of-range gateNum throws here before any icon changes, and a missing child name
        // makes the gameObject access throw.
        GameObject buyIcon = menuIcons[gateNum].transform.FindChild("Locked").gameObject;
        GameObject disIcon = menuIcons[gateNum].transform.FindChild("Disabled").gameObject;
        GameObject itemIcon = menuIcons[gateNum].transform.FindChild("Filled").gameObject;
        GameObject freeIcon = menuIcons[gateNum].transform.FindChild("Free").gameObject;
        switch (gateStatus)
        {
            case 0:
                buyIcon.SetActive(true);
                disIcon.SetActive(false);
                itemIcon.SetActive(false);
                freeIcon.SetActive(false);
                break;
            case 1:
                buyIcon.SetActive(false);
                disIcon.SetActive(true);
                itemIcon.SetActive(false);
                freeIcon.SetActive(false);
                break;
            case 2:
                buyIcon.SetActive(false);
                disIcon.SetActive(false);
                itemIcon.SetActive(true);
                freeIcon.SetActive(false);
                break;
            case 3:
                buyIcon.SetActive(false);
                disIcon.SetActive(false);
                itemIcon.SetActive(false);
                freeIcon.SetActive(true);
                break;
        }
    }

    public virtual void Main () {
	
	}
}
