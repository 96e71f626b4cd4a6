/*
 * Holds static boolean flags with no logic here; as statics they start false, and NonSerialized
 * keeps them out of Unity serialization.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TestVersion : MonoBehaviour
{
    [System.NonSerialized] public static bool isActive;
    [System.NonSerialized] public static bool forceRain;
    [System.NonSerialized] public static bool forceDay;
    [System.NonSerialized] public static bool forceNight;
    [System.NonSerialized] public static bool forceCollapse;

    public new virtual void Main()
    {
    }

    static TestVersion()
    {
    }
}
