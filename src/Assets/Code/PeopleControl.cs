/*
 * Moves one spawned character along a waypoint chain, always following the first entry of each
 * waypoint's Next. paxStart sets a random drift and the starting waypoint, shows the requested bag
 * and umbrella props, fires the walk animation trigger and has objPos compute the first track
 * segment. FixedUpdate then advances objPos each step and calls addPoint to move to the next
 * waypoint whenever objPos.advance returns false. It also turns the model toward its direction of
 * travel. When the new current waypoint has no successor, killMe is set, and the spawner polls
 * that flag to destroy the character.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;
using Boo.Lang;
using System.Runtime.CompilerServices;

[Serializable]
public class PeopleControl : MonoBehaviour
{
	public float altTilt = 0.15f;
	public bool killMe = false;
	CarPosition objPos = new CarPosition();
	Animator moveControl;
	int controlType = 0;
	bool useUmbrella = false;
	CarWaypoint currentWaypoint;
	CarWaypoint nextWaypoint;
	float trackAng = 0f;
	bool isInit = false;
	bool noAddWaypoint = false;
	float currentDrift = 0f;
	GameObject charObject;
	GameObject case1Object;
	GameObject case2Object;
	GameObject umbrellaObject;

	public virtual void FixedUpdate()
	{
		if ((!killMe))
		{
			// The first physics step after start only sets isInit, so movement begins one step
			// later.
			if ((!isInit))
			{
				isInit = true;
			}
			else if ((!MainVars.GamePaused && currentWaypoint != null))
			{
				float tDelta = UnityEngine.Time.deltaTime;
				nextWaypoint = getNext(currentWaypoint);
				if (nextWaypoint != null)
				{
					if (!objPos.advance(tDelta, objPos.speed))
					{
						addPoint();
						nextWaypoint = getNext(currentWaypoint);
					}
				}
				noAddWaypoint = nextWaypoint == null;
				// Only the horizontal part of the move sets the heading, and altTilt lifts the
				// model after the heading has been taken.
				if (nextWaypoint != null && objPos.lastPosition != objPos.position && !noAddWaypoint)
				{
					Vector3 current = transform.position;
					Vector3 next = objPos.position;
					trackAng = calcAbsoluteAng(new Vector3(next.x, 0, next.z), new Vector3(current.x, 0, current.z));
					next.y += altTilt;
					transform.position = next;
					transform.eulerAngles = new Vector3(0, trackAng, 0);
				}
			}
		}
	}

	public virtual void paxStart(int startType, CarWaypoint startPoint, float startDrift, int bagType, bool umbrella)
	{
		// Drift is uniform within plus or minus startDrift, so 0.5 gives -0.5 to 0.5; zero or a
		// negative value gives no drift.
		if (startDrift > 0)
		{
			currentDrift = 0 - startDrift + UnityEngine.Random.Range(0, startDrift * 2);
		}
		else
		{
			currentDrift = 0;
		}
		// controlType and useUmbrella must be set before startObjects, because it reads both to
		// choose the visible props and the animation trigger.
		controlType = startType;
		useUmbrella = umbrella;
		startObjects(bagType);
		currentWaypoint = startPoint;
		calcTrack(true);
	}

	/// <summary>
	/// When noAddWaypoint is set, currentWaypoint stays in place for this call. Otherwise the
	/// walker steps forward and is flagged for removal if the new waypoint has no successor.
	/// </summary>
	void addPoint()
	{
		CarWaypoint nextPoint = getNext(currentWaypoint);
		if (nextPoint != null)
		{
			if (!noAddWaypoint)
			{
				currentWaypoint = nextPoint;
				nextPoint = getNext(currentWaypoint);
				if (nextPoint == null)
				{
					killMe = true;
				}
			}
			noAddWaypoint = false;
			calcTrack(false);
		}
	}

	void calcTrack(bool isStart)
	{
		CarWaypoint nextPoint = getNext(currentWaypoint);
		CarWaypoint nextNextPoint = null;
		if (nextPoint != null)
		{
			nextPoint = getNext(currentWaypoint);
			if (nextPoint != null)
			{
				nextNextPoint = getNext(nextPoint);
			}
		}
		if (isStart)
		{
			objPos.calcTrack(true, 0, currentWaypoint, 0, nextPoint, nextNextPoint);
		}
		else
		{
			objPos.calcTrack(false, 0, currentWaypoint, 0, nextPoint, nextNextPoint);
		}
	}

	/// <summary>
	/// Returns a yaw in degrees from -180 to 180: the unsigned angle to +Z, signed by the cross
	/// product. For a direction of +X the angle is 90 and the cross with forward points down, so
	/// the result is +90.
	/// </summary>
	float calcAbsoluteAng(Vector3 src, Vector3 dst)
	{
		float ang = UnityEngine.Vector3.Angle(src - dst, UnityEngine.Vector3.forward);
		float sign = UnityEngine.Mathf.Sign(UnityEngine.Vector3.Dot(UnityEngine.Vector3.up, UnityEngine.Vector3.Cross(src - dst, UnityEngine.Vector3.forward))) * -1;
		return sign * ang;
	}

	void startObjects(int bagType)
	{
		charObject = transform.FindChild("Object").gameObject;
		case1Object = getObjectIn(charObject, "master;Reference;Hips;Spine;Spine1;Spine2;LeftShoulder;LeftArm;LeftForeArm;LeftHand;Case1");
		case2Object = getObjectIn(charObject, "master;Reference;Hips;Spine;Spine1;Spine2;LeftShoulder;LeftArm;LeftForeArm;LeftHand;Case2");
		umbrellaObject = getObjectIn(charObject, "master;Reference;Hips;Spine;Spine1;Spine2;RightShoulder;RightArm;RightForeArm;RightHand;umbrella");
		// Bag type 0 hides both cases, and the umbrella shows only while it is raining and allowed
		// for this walker.
		case1Object.SetActive(bagType == 1);
		case2Object.SetActive(bagType == 2);
		umbrellaObject.SetActive(MainVars.isRaining && useUmbrella);
		getMovement();
	}

	void getMovement()
	{
		moveControl = (Animator)charObject.transform.GetComponent("Animator");
		if ((moveControl != null))
		{
			// Start type 0 fires the stairs triggers and 1 fires the gate triggers, using the UMB
			// variant when the umbrella is out; any other value fires no trigger.
			if (controlType == 0)
				{
					if (MainVars.isRaining && useUmbrella)
					{
						moveControl.SetTrigger("onStairsUMB");
					}
					else
					{
						moveControl.SetTrigger("onStairs");
					}
				}
			else if (controlType == 1)
				{
					if (MainVars.isRaining && useUmbrella)
					{
						moveControl.SetTrigger("onGateUMB");
					}
					else
					{
						moveControl.SetTrigger("onGate");
					}
				}
		}
	}

	CarWaypoint getNext(CarWaypoint currentPoint)
	{
		CarWaypoint result = null;
		result = currentPoint.Next[0];
		return result;
	}

	/// <summary>
	/// Walks a semicolon-separated path one child per segment: "a;b;c" finds a under mainObj, then
	/// b under a, then c. A path with no separator names a direct child.
	/// </summary>
	GameObject getObjectIn(GameObject mainObj, string objName)
	{
		GameObject result = null;
		string auxname = objName;
		string objpath = string.Empty;
		int separatorIndex = auxname.IndexOf(";");
		while (separatorIndex >= 0)
		{
			objpath = auxname.Substring(0, separatorIndex);
			auxname = auxname.Substring(separatorIndex + 1);
			if (result == null)
			{
				result = mainObj.transform.FindChild(objpath).gameObject;
			}
			else
			{
				result = result.transform.FindChild(objpath).gameObject;
			}
			separatorIndex = auxname.IndexOf(";");
		}
		if (result == null)
		{
			result = mainObj.transform.FindChild(auxname).gameObject;
		}
		else
		{
			result = result.transform.FindChild(auxname).gameObject;
		}
		return result;
	}

	public virtual void Main()
	{
	}

}
