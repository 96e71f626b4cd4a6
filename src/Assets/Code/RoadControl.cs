/*
 * Spawns and removes cars on a set of track start waypoints. In normal mode, Update adds a random
 * car model at a random start point on a timer until a quality-based cap is reached. With
 * internalTraffic, it instead keeps at most one car on each of the first two track points, with
 * long gaps between spawns. Cars flagged killMe are destroyed every frame, and killAll clears all
 * of them. carList and carControl are parallel lists and must stay in step.
 */
using System.Collections.Generic;
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;
using System.Linq;
using Boo.Lang;
using System.Runtime.CompilerServices;

[Serializable]
public class RoadControl : MonoBehaviour
{
	public CarWaypoint[] trackPoints;
	public string[] carObjects;
	public bool internalTraffic = false;
	public bool killAll = false;
	List<CarControl> carControl = new List<CarControl>();
	List<GameObject> carList = new List<GameObject>();
	float carTime = 20;
	float carTimer;
	int maxCars = 20;
	bool[] usedTrack = new bool[2];

	public virtual void Start()
	{
		// graphicsQuality values -1 to 2 map to levels 0 to 3; quality 0, for example, allows 10
		// cars per track point every 6 seconds plus jitter. Any other level keeps the field
		// defaults of 20 cars and 20 seconds.
		int qualityLevel = MainVars.graphicsQuality + 1;
		{
			if (qualityLevel == 0)
				{
					maxCars = 0 * trackPoints.Length;
					carTime = 20f;
				}
			else if (qualityLevel == 1)
				{
					maxCars = 10 * trackPoints.Length;
					carTime = 6f;
				}
			else if (qualityLevel == 2)
				{
					maxCars = 20 * trackPoints.Length;
					carTime = 3f;
				}
			else if (qualityLevel == 3)
				{
					maxCars = 30 * trackPoints.Length;
					carTime = 1.5f;
				}
		};
	}

	public virtual void Update()
	{
		if ((MainVars.started && !RuntimeServices.EqualityOperator(carObjects, null) && !RuntimeServices.EqualityOperator(trackPoints, null) 
			&& !killAll))
		{
			// Iterating backward keeps RemoveAt from skipping entries, and freeing usedTrack lets
			// internal traffic reuse that track.
			for (int i = carControl.Count-1; i >= 0; i--)
			{
				if (carControl[i].killMe)
				{
					usedTrack[carControl[i].varIndex] = false;
					carControl[i] = null;
					UnityEngine.Object.Destroy(carList[i]);
					carControl.RemoveAt(i);
					carList.RemoveAt(i);
				}
			}
			if ((carTimer > 0))
			{
				carTimer -= UnityEngine.Time.deltaTime;
			}
			if (internalTraffic)
			{
				if ((carTimer <= 0) && (!MainVars.GamePaused))
				{
					// The integer overload gives 30 to 59 seconds. Track 0 is chosen on a roll
					// over 50 (49 of 100) when it is free, otherwise track 1 if that is free. This
					// mode indexes trackPoints 0 and 1, so it needs at least two of them.
					carTimer = UnityEngine.Random.Range(30, 60);
					if ((!usedTrack[0] && UnityEngine.Random.Range(0, 100) > 50))
					{
						{
							carStart(0);
						}
					}
					else
					{
						if ((!usedTrack[1]))
						{
							{
								carStart(1);
							}
						}
					}
				}
			}
			else
			{
				if ((carTimer <= 0 && carControl.Count < maxCars && (!MainVars.GamePaused)))
				{
					// carTime 3, for example, gives 3 to 12 seconds, since the integer Range
					// returns 0 to 9.
					carTimer = carTime + UnityEngine.Random.Range(0, 10);
					{
						carStart(-1);
					}
				}
			}
		}
		else if (killAll)
		{
			for (int i = carControl.Count-1; i >= 0; i--)
			{
				carControl[i] = null;
				UnityEngine.Object.Destroy(carList[i]);
				carControl.RemoveAt(i);
				carList.RemoveAt(i);
			}
		}
	}

	public virtual void carStart(int startPoint)
	{
		if (trackPoints.Length > 0)
		{
			// carIndex is the count before Add, so it indexes the new entry in both lists.
			int carIndex = carList.Count;
			int carI = UnityEngine.Random.Range(0, carObjects.Length);
			int targetI = UnityEngine.Random.Range(0, trackPoints.Length);
			if (carI >= carObjects.Length)
			{
				carI = carObjects.Length - 1;
			}
			if (targetI >= trackPoints.Length)
			{
				targetI = trackPoints.Length - 1;
			}
			carList.Add(ResourceData.objectLoad(carObjects[carI]));
			carControl.Add((CarControl)carList[carIndex].GetComponent("CarControl"));
			carList[carIndex].SetActive(true);
			// A fixed start point is marked used and stored in varIndex so the removal loop can
			// free it again; -1 picks a random start instead.
			if (startPoint >= 0)
			{
				usedTrack[startPoint] = true;
				carControl[carIndex].varIndex = startPoint;
				carControl[carIndex].carStart(trackPoints[startPoint]);
			}
			else if (trackPoints.Length == 1)
			{
				carControl[carIndex].carStart(trackPoints[0]);
			}
			else
			{
				carControl[carIndex].carStart(trackPoints[targetI]);
			}
		}
	}

	public virtual void Main()
	{
	}

}
