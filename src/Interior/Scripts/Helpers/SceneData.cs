/*
 * Once MainVars.started is set, startUp rebuilds aircraftData from the ModelListData components on
 * descendant objects. It calls each one's startUp first, so its liveries list is filled before it
 * is stored.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class SceneData : MonoBehaviour
{
    public List<ModelListData> aircraftData;

    public SceneData()
    {
        aircraftData = new List<ModelListData>();
    }

    public virtual void startUp()
    {
        // If this is called before the game has started, nothing happens and aircraftData keeps
        // its previous contents.
        if (MainVars.started)
        {
            ModelListData acfInfo = null;
            aircraftData.Clear();
            Component[] getTransforms = gameObject.GetComponentsInChildren(typeof(Transform));

            for (int i = 0; i < getTransforms.Length; i++)
            {
                if (getTransforms[i] != gameObject.transform)
                {
                    acfInfo = getTransforms[i].gameObject.GetComponent<ModelListData>();

                    if (acfInfo != null)
                    {
                        acfInfo.startUp();
                        aircraftData.Add(acfInfo);
                    }
                }
            }
        }
    }

    public new virtual void Main()
    {
    }
}
