/*
 * Coin purchase window. WindowOpen shows how much money is missing, CoinPurchase credits the
 * chosen coin pack and then closes and runs the purchase callback, and CoinCancel closes and runs
 * the cancel callback unless exitLocked blocks it. ExitLock sets that flag and CoinFail clears it,
 * so cancels between the two calls are ignored.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityEngine.UI;

[Serializable()]
public class PurchaseWindow : MonoBehaviour {
    public Text neededText;

    private bool isOpened = false;
    /// <summary>
    /// While true, CoinCancel does nothing; CoinPurchase and CoinFail clear it.
    /// </summary>
    private bool exitLocked = false;

    private GameObject windowObject;
    private ICallable controlFunction;
    private ICallable purchaseFunction;
    private ICallable cancelFunction;

    // Use this for initialization
    public virtual void Start()
    {
        if (MainVars.started)
        {
            windowObject = transform.FindChild("Window").gameObject;
        }
    }

    public virtual void SetControl(ICallable ctrFunction, ICallable purchaseFunc, ICallable cancelFunc)
    {
        controlFunction = ctrFunction;
        purchaseFunction = purchaseFunc;
        cancelFunction = cancelFunc;
    }

	public virtual bool isOpen ()
    {
		return isOpened;
	}

    public virtual void WindowOpen (float needed)
    {
        if (!isOpened)
        {
            isOpened = true;
            // needed is the caller's shortfall, e.g. 200 shows the prompt followed by 200; zero or
            // less clears the text.
            if (needed > 0)
                neededText.text = MainVars.correctString("YOU NEED $", "VOCÊ PRECISA DE $", "NECESITAS DE $") + needed.ToString("0");
            else
                neededText.text = string.Empty;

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

    public virtual void CoinPurchase(int coinIndex)
    {
		// Indexes 0 to 7 map to packs from 1000 up to 100000 coins; any other index credits
		// nothing but still closes and runs the callback.
		switch (coinIndex) {
		case 0:
			StoreManager.giveItem ("currency_coins", 1000);
			break;
		case 1:
			StoreManager.giveItem ("currency_coins", 2000);
			break;
		case 2:
			StoreManager.giveItem ("currency_coins", 5000);
			break;
		case 3:
			StoreManager.giveItem ("currency_coins", 10000);
			break;
        case 4:
			StoreManager.giveItem ("currency_coins", 15000);
			break;
		case 5:
			StoreManager.giveItem ("currency_coins", 25000);
			break;
		case 6:
			StoreManager.giveItem ("currency_coins", 50000);
			break;
		case 7:
			StoreManager.giveItem ("currency_coins", 100000);
			break;
		}

        // Clearing the lock before closing lets a later cancel work again.
        exitLocked = false;
        WindowClose();
        if (purchaseFunction != null) purchaseFunction.Call(new object[0]);
    }

    public virtual void ExitLock ()
    {
        exitLocked = true;
    }

    public virtual void CoinFail()
    {
        exitLocked = false;
    }

    public virtual void CoinCancel ()
    {
        // Skipped while exitLocked is set, so neither close nor the cancel callback runs then.
        if (!exitLocked)
        {
            WindowClose();
            if (cancelFunction != null) cancelFunction.Call(new object[0]);
        }
    }

    public virtual void Main () {
	
	}
}
