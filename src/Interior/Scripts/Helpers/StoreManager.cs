/*
 * Keeps a static catalogue of store items and reads and writes ownership flags and quantities
 * through ZPlayerPrefs under UATC.store. keys. storeOpen rebuilds the catalogue, and each
 * StoreItem it creates seeds its own saved default. Prices and getProducts depend on that list.
 * Ownership is stored as a bool and quantities such as the coin balance as a float under the same
 * key scheme. buyProduct ties them together by charging coins and then marking the item owned.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Shared across all instances and filled only by storeOpen; lookups scan it in order, so the
    /// first matching ID wins.
    /// </summary>
    [System.NonSerialized] private static List<StoreItem> storeItem = new List<StoreItem>();

    public StoreManager()
    {
    }

    //STORE ITEMS
    public static void storeOpen()
    {
        // Clearing prevents duplicate entries when the store opens again; saved values persist
        // because StoreItem seeds only missing keys.
        storeItem.Clear();
        //DELIVERIES
        addAircraft("b737", 6, 38);
        addAircraft("b747", 20, 19);
        addAircraft("b747f", 30, 12);
        addAircraft("b757", 8, 12);
        addAircraft("b757er", 8, 9);
        addAircraft("b757f", 12, 7);
        addAircraft("b757fer", 12, 4);
        addAircraft("b767", 10, 16);
        addAircraft("b767f", 20, 0);
        addAircraft("b777", 15, 21);
        addAircraft("b777f", 30, 9);
        addAircraft("b787", 25, 18);
        addAircraft("a320", 6, 42);
        addAircraft("a330", 10, 26);
        addAircraft("a340", 15, 16);
        addAircraft("a350", 25, 15);
        addAircraft("a340f", 30, 0);
        addAircraft("a380", 20, 15);
        // Registered directly so its key is seeded as a float balance instead of an ownership
        // flag.
        storeItem.Add(new StoreItem("currency_coins", 0));
        addAircraft("a380f", 40, 0);
        //EXPRESS
        addAircraft("md80", 5, 8);
        addAircraft("atr42", 4, 14);
        addAircraft("f100", 5, 12);
        addAircraft("e145", 5, 0);
        //CARGO
        addAircraft("dc10", 15, 0);
        addAircraft("dc10f", 20, 0);
        addAircraft("md11", 15, 9);
        addAircraft("md11f", 20, 9);
        //HELICOPTERS
        addAircraft("md500", 3, 6);
        addAircraft("b206", 3, 7);
        //AIRPORTS
        addAirports(10);
    }

    public static float getCash()
    {
        return getItemQty("currency_coins");
    }

    /// <summary>
    /// Returns false when no key exists, and reads the value as a bool, so it applies to ownership
    /// keys rather than the coin balance.
    /// </summary>
    public static bool isOwn(string itemID)
    {
        var tmpData = false;

        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            tmpData = ZPlayerPrefs.GetBool(RuntimeServices.op_Addition("UATC.store.", itemID));

        return tmpData;
    }

    /// <summary>
    /// Adds to a float quantity, starting from 0 when no key exists, and saves at once.
    /// </summary>
    public static void giveItem(string itemID, float tQty)
    {
        float qtyNow = 0;

        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            qtyNow = ZPlayerPrefs.GetFloat(RuntimeServices.op_Addition("UATC.store.", itemID));

        qtyNow += tQty;
        ZPlayerPrefs.SetFloat(RuntimeServices.op_Addition("UATC.store.", itemID), qtyNow);
        ZPlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike giveItem this does not call Save; buyProduct saves afterwards.
    /// </summary>
    public static void giveItemEnabled(string itemID)
    {
        ZPlayerPrefs.SetBool(RuntimeServices.op_Addition("UATC.store.", itemID), true);
    }

    /// <summary>
    /// Both setters change only keys that already exist, so neither can create an item.
    /// </summary>
    public static void setItemEnabled(string itemID, bool itemEnabled)
    {
        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            ZPlayerPrefs.SetBool(RuntimeServices.op_Addition("UATC.store.", itemID), itemEnabled);
    }

    public static void setItemQty(string itemID, float tQty)
    {
        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            ZPlayerPrefs.SetFloat(RuntimeServices.op_Addition("UATC.store.", itemID), tQty);
    }

    /// <summary>
    /// The quantity floors at 0, so taking 10 from 4 stores 0; the result is saved at once.
    /// </summary>
    public static void takeItem(string itemID, float tQty)
    {
        float qtyNow = 0;

        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            qtyNow = ZPlayerPrefs.GetFloat(RuntimeServices.op_Addition("UATC.store.", itemID));

        var tmpQty = qtyNow - tQty;

        if (tmpQty < 0)
            tmpQty = 0;

        qtyNow = tmpQty;
        ZPlayerPrefs.SetFloat(RuntimeServices.op_Addition("UATC.store.", itemID), qtyNow);
        ZPlayerPrefs.Save();
    }

    /// <summary>
    /// Owned items return false without charging. Prices come scaled by 100, so an item listed at 6
    /// costs 600 coins; with enough coins it deducts them, marks the item owned and saves.
    /// </summary>
    public static bool buyProduct(string tID)
    {
        var tmpBought = false;

        if (!isOwn(tID))
        {
            var tmpPrice = getItemPrice(tID);
            var cash = getCash();

            if (cash >= tmpPrice)
            {
                takeItem("currency_coins", tmpPrice);
                giveItemEnabled(tID);
                ZPlayerPrefs.Save();
                tmpBought = true;
            }
        }

        return tmpBought;
    }

    public static float getItemQty(string itemID)
    {
        float tmpData = 0;

        if (ZPlayerPrefs.HasKey(RuntimeServices.op_Addition("UATC.store.", itemID)))
            tmpData = ZPlayerPrefs.GetFloat(RuntimeServices.op_Addition("UATC.store.", itemID));

        return tmpData;
    }

    /// <summary>
    /// Returns 0 for owned items and for IDs missing from the catalogue, and buyProduct then grants
    /// a non-owned item for 0 coins.
    /// </summary>
    public static float getItemPrice(string tID)
    {
        var tmpData = 0;

        if (!isOwn(tID))
        {
            var findID = findItem(tID);

            if (findID >= 0)
            {
                // Scaled by 100 and truncated to int, so a gate listed at 24 costs 2400.
                tmpData = (int) (storeItem[findID].itemPrice * 100);
            }
            else
            {
                Debug.Log(RuntimeServices.op_Addition("Item not found: ", tID));
            }
        }

        // Logs the full key whenever the result is 0, including free and already-owned items.
        if (tmpData == 0)
            Debug.Log(RuntimeServices.op_Addition("UATC.store.", tID));

        return tmpData;
    }

    /// <summary>
    /// Linear search by exact ID, returning -1 when the ID is absent.
    /// </summary>
    private static int findItem(string tID)
    {
        var tmpData = -1;

        for (int i = 0; i < storeItem.Count; i++)
        {
            if (storeItem[i].itemID == tID)
            {
                tmpData = i;
                break;
            }
        }

        return tmpData;
    }

    /// <summary>
    /// Builds "count;id;id;" from owned items priced above 0, skipping coins and any ID ending in
    /// _0. For example, owning b737_1 and airport_2 gives "2;b737_1;airport_2;".
    /// </summary>
    public static string getProducts()
    {
        string tStr = string.Empty;
        int itemCount = 0;

        for (int i = 0; i < storeItem.Count; i++)
        {
            if (storeItem[i].itemID != "currency_coins" && isOwn(storeItem[i].itemID) &&
                storeItem[i].itemID.Substring(storeItem[i].itemID.Length - 2).CompareTo("_0") != 0 &&
                storeItem[i].itemPrice > 0)
            {
                tStr = RuntimeServices.op_Addition(tStr, RuntimeServices.op_Addition(storeItem[i].itemID, ";"));

                itemCount++;
            }
        }

        tStr = RuntimeServices.op_Addition(RuntimeServices.op_Addition(itemCount.ToString("0"), ";"), tStr);

        return tStr;
    }

    private static void addAircraft(string acfID, float acfPrice, int acfNumber)
    {
        for (int j = 0; j < acfNumber; j++)
        {
            float tPrice = acfPrice;

            // Index 0 of each model is free, so StoreItem marks it owned.
            if (j == 0)
                tPrice = 0;

            storeItem.Add(
                new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition(acfID, "_"), j.ToString("0")),
                    tPrice));
        }
    }

    private static void addAirports(int aptNumber)
    {
        float aptPrice = 50;

        for (int j = 0; j < aptNumber; j++)
        {
            float tPrice = aptPrice;

            if (j == 0)
                tPrice = 0;

            // The gates of aptIndex j + 1 are registered just before airport_j, so gate numbers
            // run one above airport numbers.
            addGates(j + 1);

            storeItem.Add(new StoreItem(RuntimeServices.op_Addition("airport_", j.ToString("0")), tPrice));
            // Prices double from 50 and cap at 600: airport_0 is free, then 100, 200 and 400, then
            // 600 from airport_4 on.
            aptPrice *= 2;
            if (aptPrice > 600)
                aptPrice = 600;
        }
    }

    /// <summary>
    /// Registers gate_N_1 to gate_N_22 with fixed prices; gates 1 to 3 and 8 are free, so StoreItem
    /// marks them owned.
    /// </summary>
    private static void addGates(int aptIndex)
    {
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_1"), 0));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_2"), 0));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_3"), 0));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_4"), 24));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_5"), 32));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_6"), 40));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_7"), 48));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_8"), 0));
        storeItem.Add(
            new StoreItem(
                RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_9"), 24));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_10"),
                32));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_11"),
                40));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_12"),
                58));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_13"),
                56));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_14"),
                64));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_15"),
                32));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_16"),
                40));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_17"),
                48));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_18"),
                56));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_19"),
                64));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_20"),
                56));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_21"),
                64));
        storeItem.Add(
            new StoreItem(RuntimeServices.op_Addition(RuntimeServices.op_Addition("gate_", aptIndex.ToString("0")), "_22"),
                72));
    }

    public new virtual void Main()
    {
    }
}
