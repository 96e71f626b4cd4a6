/*
 * Toggles the MainObject child on and off every timeIndex seconds once MainVars.started is true,
 * finding that child on the first such frame.
 */
using System;
using UnityEngine;

[Serializable]
public class BlinkMessage : MonoBehaviour
{
    public float timeIndex = 0.3f;
    private GameObject blinkObject;
    private float blinkTime;

    public void Update()
    {
        if (MainVars.started)
        {
            if (blinkObject == null)
                blinkObject = transform.FindChild("MainObject").gameObject;
            blinkTime -= Time.deltaTime;
            if (!(blinkTime > 0))
            {
                blinkTime = timeIndex;
                blinkObject.SetActive(!blinkObject.activeSelf);
            }
        }
    }
}
