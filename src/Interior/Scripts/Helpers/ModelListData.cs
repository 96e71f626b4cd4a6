/*
 * Holds per-model settings for one aircraft entry, and on startUp gathers the AircraftLiveries
 * components found on its descendant objects into liveries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ModelListData : MonoBehaviour
{
    public string aircraftModel;
    public string singleModel;
    public int landingType;
    public string meshPath;
    public float incomeLand;
    public List<AircraftLiveries> liveries;
    public string lightMapPath;
    public string landingMapPath;
    public float camDistance;
    public float camHeight;

    public ModelListData()
    {
        meshPath = string.Empty;
        liveries = new List<AircraftLiveries>();
        lightMapPath = string.Empty;
        landingMapPath = string.Empty;
        // These are constructor defaults; values set on the component in the inspector replace
        // them.
        camDistance = 7;
        camHeight = 3.5f;
    }

    public virtual void startUp()
    {
        AircraftLiveries acfLiv = null;
        // Clearing first makes repeated startUp calls rebuild the list instead of adding
        // duplicates.
        liveries.Clear();
        Component[] getTransforms = gameObject.GetComponentsInChildren(typeof(Transform));

        for (int i = 0; i < getTransforms.Length; i++)
        {
            // GetComponentsInChildren includes this object's own Transform, so it is skipped, and
            // an AircraftLiveries on the root itself is never collected.
            if (getTransforms[i] != gameObject.transform)
            {
                acfLiv = getTransforms[i].gameObject.GetComponent<AircraftLiveries>();

                if (acfLiv != null)
                    liveries.Add(acfLiv);
            }
        }
    }

    public new virtual void Main()
    {
    }
}
