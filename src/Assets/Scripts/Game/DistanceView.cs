/*
 * Each frame while the game is unpaused, shows the character object within the distance set for
 * the current graphics quality and hides it beyond that.
 */
using UnityEngine;

[System.Serializable]
public class DistanceView : UnityEngine.MonoBehaviour {
	public GameObject mainCamera;
	public GameObject charObject;
	public float[] viewDistance;

	public DistanceView() {
	}

	public virtual void Update () {
		// Needs both objects and exactly three distances, one per quality level; otherwise nothing
		// changes.
		if (!MainVars.GamePaused && !(mainCamera == null) && !(charObject == null) && viewDistance.Length == 3) {
			float distance = Vector3.Distance(mainCamera.transform.position, charObject.transform.position);
			if (distance <= viewDistance[MainVars.graphicsQuality]) {
				if (!charObject.activeSelf) {
					charObject.SetActive(true);
				}
			}
			else if (charObject.activeSelf) {
				charObject.SetActive(false);
			}
		}
	}
}
