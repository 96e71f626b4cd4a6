/*
 * A serializable pair of an item ID and its price, both set by the constructor.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ObjectItem : object
{
    public string itemID;
    public float itemPrice;

    public ObjectItem(string tID, float tPrice)
    {
        itemID = string.Empty;
        itemID = tID;
        itemPrice = tPrice;
    }
}
