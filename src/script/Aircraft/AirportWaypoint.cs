using System;
using UnityEngine;

// Point of an aircraft route: the points after it (AircraftControl.getNext picks one by pointFunction), the speed there and the flags the aircraft takes on there.
[Serializable]
public class AirportWaypoint : MonoBehaviour
{
	public AirportWaypoint[] Next;
	public string pointFunction = string.Empty;
	public float Speed;
	public bool isInverted, engineIdle, crossDanger, trafficStop, onFinal, runwayChange, canGate, canView, canWait, exitLock, onRunway;
	public float sensorAngle;
	public int exitType;
}
