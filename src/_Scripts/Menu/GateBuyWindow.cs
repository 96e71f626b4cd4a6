/*
 * Asks the player to confirm a gate purchase. WindowOpen fills the title from a localized prompt
 * plus the gate name, takes the price from StoreManager, raises the global locks and shows the
 * panel. WindowPurchase closes the window and then runs the callback from SetControl, which is
 * left to do the actual purchase.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityEngine.UI;

[Serializable()]
public class GateBuyWindow : MonoBehaviour {
    public Text titleText;
    public Text priceText;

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

    public virtual void WindowOpen (string gateID,string gateName)
    {
        if (!isOpened)
        {
            isOpened = true;
            // Time scale is reset to 1 on both open and close.
            Time.timeScale = 1;
            MainVars.WindowLocked = true;
            MainVars.InputLocked = true;
            // correctString picks one of the three language texts using MainVars.
            titleText.text = MainVars.correctString("PURCHASE GATE","COMPRAR PORTÃO","COMPRAR PARKING") + " " + gateName;
            // Price is rounded to whole dollars, e.g. 249.6 shows as $250.
            priceText.text = "$" + StoreManager.getItemPrice(gateID).ToString("0");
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
            if (windowObject != null) windowObject.SetActive(false);
            if (controlFunction != null) controlFunction.Call(new object[0]);
        }
    }

    public virtual void WindowPurchase()
    {
        // Ignored while closed, so a press after closing cannot fire the callback.
        if (isOpened)
        {
            WindowClose();
            if (wndFunction != null) wndFunction.Call(new object[0]);
        }
    }

    public virtual void Main () {
	
	}
}
