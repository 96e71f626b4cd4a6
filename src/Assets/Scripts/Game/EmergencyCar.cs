/*
 * Pairs a car object name with its starting waypoints.
 */
using UnityEngine;

[System.Serializable]
public class EmergencyCar {
	public string carObject;
	public CarWaypoint[] startWaypoint;

	public EmergencyCar() {
		carObject = string.Empty;
	}
}
