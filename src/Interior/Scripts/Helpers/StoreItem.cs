/*
 * Registers a store item and seeds its saved state under UATC.store. plus the ID when no value
 * exists yet.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class StoreItem : object
{
    public string itemID;
    public float itemPrice;

    public StoreItem(string tID, float tPrice)
    {
        itemID = string.Empty;
        itemID = tID;
        itemPrice = tPrice;

        if (!ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
        {
            // A new non-coin item starts owned only if it is free; currency_coins starts as a
            // float balance of 0.
            if (itemID != "currency_coins")
                ZPlayerPrefs.SetBool(RuntimeServices.op_Addition("UATC.store.", itemID), itemPrice == 0);
            else
                ZPlayerPrefs.SetFloat(RuntimeServices.op_Addition("UATC.store.", itemID), 0);
        }

        // Free non-coin items are set owned on every construction, overriding a saved false.
        if (itemID != "currency_coins" && tPrice == 0)
            ZPlayerPrefs.SetBool(RuntimeServices.op_Addition("UATC.store.", itemID), true);
    }
}
