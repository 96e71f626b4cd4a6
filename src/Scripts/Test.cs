/*
 * About three seconds after Update starts running, this calls doors.emergencyDoors(0f, true) once;
 * zeroing sTime stops any further calls.
 */
using System;
using UnityEngine;

[Serializable]
public class Test : MonoBehaviour
{
    public DoorControl doors;
    private float sTime;

    public Test()
    {
        sTime = 3;
    }

    public void Start()
    {
    }

    public void Update()
    {
        if (!(sTime <= 0))
        {
            sTime -= Time.deltaTime;
            if (!(sTime > 0))
            {
                sTime = 0;
                doors.emergencyDoors(0f, true);
            }
        }
    }
}
