/*
 * Moves one evacuating passenger along three points given to paxStart, which must be called before
 * any movement happens. The first leg takes 2 seconds, at 0.5 of a leg per second. On reaching the
 * second point the model switches to its "Run" animation and slows to 0.05, so the second leg
 * takes 20 seconds. At the third point it plays "Turn" and stops. trackIndex 3 marks the end, and
 * killMe halts movement at any time.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EvacuateControl : MonoBehaviour
{
	public bool killMe;
	private bool isInit;
	private List<Vector3> trackPoints = new List<Vector3>();
	private int trackIndex;
	private float trackSub;
	private float trackSpeed = 0.5f;
	private float currentDrift;
	private GameObject charObject;
	private Animator moveAnimation;

	public virtual void FixedUpdate()
	{
		if (!killMe && !MainVars.GamePaused && isInit && trackIndex < 3)
		{
			// trackSub is the fraction of the current leg already covered, from 0 to 1.
			trackSub += Time.deltaTime * trackSpeed;
			if (trackSub > 1)
			{
				trackSub -= 1;
				trackIndex++;
				// Faces along the next leg, from the current point toward the following one.
				if (trackIndex < 2) transform.rotation = Quaternion.LookRotation(trackPoints[trackIndex + 1] - trackPoints[trackIndex]);
				switch (trackIndex)
				{
					case 1:
					{
						if (moveAnimation != null) moveAnimation.SetTrigger("Run");
						trackSpeed = 0.05f;
						break;
					}
					case 2:
					{
						if (moveAnimation != null) moveAnimation.SetTrigger("Turn");
						break;
					}
				}
			}
			if (trackIndex < 2) transform.position = Vector3.Lerp(trackPoints[trackIndex], trackPoints[trackIndex + 1], trackSub);
			else trackIndex = 3;
		}
	}

	public virtual void paxStart(float startDrift, Vector3 point1, Vector3 point2, Vector3 point3)
	{
		// A random offset between -startDrift and +startDrift; zero or negative input gives no
		// drift.
		if (startDrift > 0) currentDrift = (0 - startDrift) + Random.Range(0f, (startDrift * 2));
		else currentDrift = 0;
		trackPoints.Add(point1);
		trackPoints.Add(point2);
		trackPoints.Add(point3);
		startObjects();
		transform.rotation = Quaternion.LookRotation(trackPoints[trackIndex + 1] - trackPoints[trackIndex]);
		isInit = true;
	}

	private void startObjects()
	{
		// Expects a child named "Object" that carries the Animator.
		charObject = ((transform.FindChild("Object")).gameObject);
		moveAnimation = (charObject.transform.GetComponent("Animator") as Animator);
	}
	public virtual void Main() {
	}
}
