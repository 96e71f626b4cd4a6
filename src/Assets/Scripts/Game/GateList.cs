/*
 * Forwards start-up and forced shutdown to each gate controller in the list; killAll skips the
 * loop when the list is null.
 */
using UnityEngine;

[System.Serializable]
public class GateList : UnityEngine.MonoBehaviour {
	public GateControl[] gateList;

	public GateList() {
	}

	public virtual void startUp() {
		for (int count  = 0; count < gateList.Length; count++) {
			gateList[count].startUp();
		}
	}

	public virtual void killAll() {
		if (gateList != null) {
			for (int count = 0; count < gateList.Length; count++) {
				gateList[count].forceKill();
			}
		}
	}
}
