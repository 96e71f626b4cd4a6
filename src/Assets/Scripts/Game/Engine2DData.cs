/*
 * Pairs a volume curve with a pitch curve for one sound entry.
 */
using UnityEngine;

[System.Serializable]
public class Engine2DData {
	public Engine2DVars volumeData;
	public Engine2DVars pitchData;

	public Engine2DData() {
	}
}
