/*
 * Measures how long after startFire it takes for registerReaction to be called, then spawns the
 * emergency cars listed in carData. Each car gets the smoke colour, its start waypoint for the
 * chosen runway and the current runway state. The spawned cars are kept so clearRunway can update
 * them and destroyFire can remove them and reset everything. setRunway and setEnvironment must be
 * called before registerReaction for the cars to receive them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FireControl : MonoBehaviour
{
	public float reactionTime;
	public bool started;
	public bool fireCalled;
	public EmergencyCar[] carData;
	private bool runwayFree;
	private int trackIndex;
	private List<GameObject> fireObjects;
	private float smokeColor;

	public FireControl()
	{
		fireObjects = new List<GameObject>();
	}

	public virtual void Update()
	{
		if (!MainVars.GamePaused && started && !fireCalled)
		{
			// Counts only until the fire service is called, and only while unpaused.
			reactionTime += Time.deltaTime;
		}
	}

	public virtual void startFire(bool rwyStatus)
	{
		// Repeated calls are ignored until destroyFire resets started.
		if (!started)
		{
			started = true;
			reactionTime = 0;
			fireCalled = false;
			runwayFree = rwyStatus;
		}
	}

	public virtual void registerReaction()
	{
		if (!fireCalled)
		{
			fireCalled = true;
			for (int t = 0; t < carData.Length; t++)
			{
				// Car prefabs are loaded by name from the "Aircraft/Staff/" folder.
				GameObject tCar = ResourceData.objectLoad("Aircraft/Staff/" + carData[t].carObject, transform);
				if (tCar != null)
				{
					CarControl cScript = tCar.GetComponent<CarControl>();
					if (cScript != null)
					{
						cScript.waterColor = smokeColor;
						// Each car's startWaypoint array is indexed by the combined runway index
						// from setRunway.
						cScript.carStart(carData[t].startWaypoint[trackIndex]);
						cScript.rwyCleared = runwayFree;
						fireObjects.Add(tCar);
					}
				}
			}
		}
	}

	public virtual void clearRunway()
	{
		if (!runwayFree)
		{
			runwayFree = true;
			if (fireCalled)
			{
				for (int i = 0; i < fireObjects.Count; i++)
				{
					CarControl cScript = fireObjects[i].GetComponent<CarControl>();
					if (cScript != null) cScript.rwyCleared = true;
				}
			}
		}
	}

	public virtual void destroyFire()
	{
		started = false;
		reactionTime = 0;
		fireCalled = false;
		runwayFree = false;
		for (int i = 0; i < fireObjects.Count; i++)
		{
			if (fireObjects[i] != (null)) Destroy(fireObjects[i]);
			fireObjects[i] = null;
		}
		fireObjects.Clear();
	}

	public virtual void setRunway(int tTrack, int tRunway)
	{
		// Two entries per track: track 1, runway 0 gives 2; track 1, runway 1 gives 3.
		trackIndex = tRunway + (tTrack * 2);
	}

	public virtual void setEnvironment(float tColor)
	{
		smokeColor = tColor;
	}
	public virtual void Main() {
	}
}
