using System;
using UnityEngine;
using UnityEngine.UI;

// Features panel of the airport window: whether MainVars.CurrentAirport has emergencies and how many of its gates are owned.
[Serializable]
public class AirportFeatures : MonoBehaviour
{
    public GameObject emergencyIcon;
    public Text gatesText;

    public virtual void setAirport()
    {
        int gates = 0;
        for (int i = 1; i <= 22; i++)
            if (StoreManager.isOwn("gate_" + (MainVars.CurrentAirport + 1).ToString("0") + "_" + i.ToString("0"))) gates++;
        emergencyIcon.SetActive(MainVars.AirportData[MainVars.CurrentAirport].haveEmergencies);
        gatesText.text = gates.ToString("0");
    }
}
