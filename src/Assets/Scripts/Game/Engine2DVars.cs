using UnityEngine;

[System.Serializable]
public class Engine2DVars {
	public float minSpeed, minValue;
	public float maxSpeed, maxValue;

	public Engine2DVars() {
	}
}
