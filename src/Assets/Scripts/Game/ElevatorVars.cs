/*
 * Holds an elevator position as an integer that the setters change: 0 down, 1 in transit, 2 up.
 */
using UnityEngine;

[System.Serializable]
public class ElevatorVars : UnityEngine.MonoBehaviour {
	public int elevatorPos;

	public ElevatorVars() {
	}

	public virtual void setDown() {
		elevatorPos = 0;
	}

	public virtual void setTransit() {
		elevatorPos = 1;
	}

	public virtual void setUp() {
		elevatorPos = 2;
	}
}
