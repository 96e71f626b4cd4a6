/*
 * Serializable record pairing a shadow name with a size vector.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShadowList : object
{
    public string shadowName;
    public Vector3 shadowSize;

    public ShadowList()
    {
        shadowName = string.Empty;
    }
}
