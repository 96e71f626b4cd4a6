/*
 * Runs a gate's jetway animation and passenger timing for a parked aircraft, and a walking figure
 * loaded from "Characters/Finger". startUp must run once MainVars.started is set, because it
 * caches the gate Animator and the Pad child and sets the lock state from store ownership.
 * gateStart and gateStartBoarding set a countdown with time thresholds; Update lowers currentTime,
 * steps paxOk through paxControl start and stop calls, extends the gate and retracts it at zero.
 * The figure follows the workingFunc state machine, driven from Update and switched by the finger*
 * calls. Update does nothing while the game is paused.
 */
using System;
using UnityEngine;

[Serializable]
public class GateControl : MonoBehaviour
{
	public string storeName;

	public bool haveGate;

	public PaxControl paxControl;

	public AirportWaypoint startPoint;

	public int gateType;

	public string gateName;

	/// <summary>
	/// Distance from the gate used for the figure: fingerStart places it at fingerDist + 2, which
	/// is 8 units with the default.
	/// </summary>
	public float fingerDist;

	/// <summary>
	/// Heading in degrees, as DegreesXY reads it. The figure walks in along workingDir + 180 and
	/// walks away along workingDir.
	/// </summary>
	public float workingDir;

	/// <summary>
	/// Height (y) given to the figure when it is spawned.
	/// </summary>
	public float groundAlt;

	private string aircraftName;

	/// <summary>
	/// waitTime and the four pax thresholds are compared against currentTime, which falls from
	/// waitTime towards zero.
	/// </summary>
	private float waitTime;

	private float outTimeStart;

	private float outTimeEnd;

	private float inTimeStart;

	private float inTimeEnd;

	private float currentTime;

	private bool isFull;

	private bool isWaiting;

	private bool isOpen;

	/// <summary>
	/// Passenger phase: 0 before unloading, 1 unloading, 2 between, 3 boarding, 4 done. The checks
	/// in Update only move it forward, one step per threshold.
	/// </summary>
	private int paxOk;

	private bool isLocked;

	private Animator gateAnimator;

	/// <summary>
	/// Child named Pad: active while the gate is locked, inactive once it is unlocked.
	/// </summary>
	private GameObject padObject;

	private bool fingerInit;

	private GameObject fingerObject;

	private Animator fingerAnimator;

	private float paxSpeed;

	private float localDir;

	/// <summary>
	/// Figure state: 0 walking in, 1 waiting, 2 stopped, 3 turning back, 4 walking away.
	/// </summary>
	private int workingFunc;

	/// <summary>
	/// Counts down the walk-in time in state 0 and counts up to 30 s in state 4.
	/// </summary>
	private float workingSec;

	private float stopTime;

	private bool fingerApproaching;

	private bool isInit;

	public GateControl()
	{
		storeName = string.Empty;
		gateName = string.Empty;
		fingerDist = 6f;
		groundAlt = 0.15f;
		aircraftName = string.Empty;
		paxSpeed = 1.1f;
	}

	/// <summary>
	/// Until this has run, gateAnimator and padObject are null, so gate animations and Pad toggling
	/// are skipped.
	/// </summary>
	public virtual void startUp()
	{
		if (MainVars.started)
		{
			gateAnimator = (Animator)transform.GetComponent("Animator");
			padObject = transform.FindChild("Pad").gameObject;
			if (StoreManager.isOwn(storeName))
			{
				gateUnlock();
			}
			else
			{
				gateLock();
			}
		}
	}

	public virtual void Update()
	{
		if (!MainVars.GamePaused)
		{
			if (MainVars.started)
			{
				float deltaTime = Time.deltaTime;
				if (fingerInit && fingerAnimator != null)
				{
					// State 0 moves the figure 0.132 units per second, so the 20 s walk-in covers
					// about 2.64 units.
					if (workingFunc == 0)
					{
						workingSec -= deltaTime;
						if (workingSec <= 0f)
						{
							workingSec = 0f;
							// An approach requested during the walk-in is only stored in
							// fingerApproaching, and it is played here.
							if (fingerApproaching)
							{
								fingerAnimator.SetTrigger("Approach");
							}
							else
							{
								fingerAnimator.SetTrigger("Idle");
							}
							// State 1 has no branch below; the figure waits for fingerApproach,
							// fingerStop or fingerAbort.
							workingFunc = 1;
						}
						else
						{
							fingerObject.transform.position = DegreesXY(workingDir + localDir, deltaTime * 0.132f, fingerObject.transform.position);
						}
					}
					else if (workingFunc == 2)
					{
						stopTime -= deltaTime;
						if (stopTime <= 0f)
						{
							stopTime = 0f;
							fingerAnimator.SetTrigger("Walk");
							workingFunc = 3;
						}
					}
					else if (workingFunc == 3)
					{
						// Turns 180 degrees per second while still moving along the current
						// heading, so the full 180 offset is undone in one second.
						localDir -= deltaTime * 180f;
						if (localDir <= 0f)
						{
							localDir = 0f;
							workingFunc = 4;
						}
						fingerObject.transform.eulerAngles = new Vector3(0f, workingDir + localDir);
						fingerObject.transform.position = DegreesXY(workingDir + localDir, deltaTime * 0.132f, fingerObject.transform.position);
					}
					else if (workingFunc == 4)
					{
						// After 30 s of walking away, the figure is destroyed.
						workingSec += deltaTime;
						if (workingSec >= 30f)
						{
							workingSec = 0f;
							fingerKill();
						}
						else
						{
							fingerObject.transform.position = DegreesXY(workingDir + localDir, deltaTime * 0.132f, fingerObject.transform.position);
						}
					}
				}
				if (haveGate && isWaiting)
				{
					currentTime -= deltaTime;
					// Extends the gate 2 s into the countdown; isOpen keeps the trigger from
					// firing again.
					if (currentTime < waitTime - 2f && !isOpen && gateAnimator != null)
					{
						isOpen = true;
						gateAnimator.SetTrigger(aircraftName + "Extend");
					}
					if (currentTime < outTimeStart && paxOk == 0 && paxControl != null)
					{
						paxOk = 1;
						paxControl.paxStart(0);
					}
					if (currentTime < outTimeEnd && paxOk == 1 && paxControl != null)
					{
						paxOk = 2;
						paxControl.paxStop();
					}
					if (currentTime < inTimeStart && paxOk == 2 && paxControl != null)
					{
						paxOk = 3;
						paxControl.paxStart(1);
					}
					if (currentTime < inTimeEnd && paxOk == 3 && paxControl != null)
					{
						paxOk = 4;
						paxControl.paxStop();
					}
					// Retracting ends the cycle, so Update stops counting until the next gateStart
					// call.
					if (currentTime <= 0f && isOpen && gateAnimator != null)
					{
						isWaiting = false;
						isOpen = false;
						currentTime = 0f;
						gateAnimator.SetTrigger(aircraftName + "Retract");
					}
				}
			}
		}
	}

	/// <summary>
	/// Extends the gate at once with no countdown. Because isWaiting is false, Update neither runs
	/// passengers nor retracts the gate.
	/// </summary>
	public virtual void gateStartClosed(string acName)
	{
		aircraftName = acName;
		isWaiting = false;
		if (gateAnimator != null)
		{
			isOpen = true;
			gateAnimator.SetTrigger(aircraftName + "Extend");
		}
	}

	/// <summary>
	/// Skips unloading, since paxOk starts at 2. With cTime 100, passengers board from 75 down to
	/// 25.
	/// </summary>
	public virtual void gateStartBoarding(string acName, float cTime)
	{
		aircraftName = acName;
		if (haveGate)
		{
			isWaiting = false;
			waitTime = cTime;
			outTimeStart = -1f;
			outTimeEnd = -1f;
			inTimeStart = waitTime - 25f;
			inTimeEnd = 25f;
			currentTime = waitTime;
			paxOk = 2;
			isWaiting = true;
		}
	}

	/// <summary>
	/// Full cycle. With cTime 100: outTimeStart 75, outTimeEnd 60, inTimeStart 40, inTimeEnd 25.
	/// Unloading runs from 75 to 60, boarding runs from 40 to 25, and the gate retracts at 0.
	/// </summary>
	public virtual void gateStart(string acName, float cTime)
	{
		aircraftName = acName;
		if (haveGate)
		{
			isWaiting = false;
			waitTime = cTime;
			outTimeStart = waitTime - 25f;
			outTimeEnd = waitTime * 0.6f;
			inTimeStart = waitTime * 0.4f;
			inTimeEnd = 25f;
			currentTime = waitTime;
			paxOk = 0;
			isWaiting = true;
		}
	}

	public virtual void gateUnselect()
	{
		isFull = false;
	}

	/// <summary>
	/// isFull changes only through gateSelect and gateUnselect, and gateFull reports it.
	/// </summary>
	public virtual void gateSelect()
	{
		isFull = true;
	}

	public virtual bool gateFull()
	{
		return isFull;
	}

	/// <summary>
	/// Stops the passengers and removes the figure.
	/// </summary>
	public virtual void forceKill()
	{
		if (paxControl != null)
		{
			paxControl.paxKill();
		}
		fingerKill();
	}

	/// <summary>
	/// isLocked is only read back by gateLocked; the visible effect is the Pad child.
	/// </summary>
	public virtual void gateLock()
	{
		isLocked = true;
		if (padObject != null)
		{
			padObject.SetActive(true);
		}
	}

	public virtual void gateUnlock()
	{
		isLocked = false;
		if (padObject != null)
		{
			padObject.SetActive(false);
		}
	}

	public virtual bool gateLocked()
	{
		return isLocked;
	}

	/// <summary>
	/// Does nothing while a figure exists, so each gate has at most one. The figure is placed
	/// fingerDist + 2 out along workingDir, faces the gate and walks in for 20 s.
	/// </summary>
	public virtual void fingerStart()
	{
		if (!(fingerObject != null))
		{
			fingerApproaching = false;
			fingerObject = ResourceData.objectLoad("Characters/Finger");
			fingerAnimator = (Animator)fingerObject.transform.FindChild("Object").GetComponent("Animator");
			localDir = 180f;
			fingerObject.transform.eulerAngles = new Vector3(0f, workingDir + localDir, 0f);
			Vector3 position = DegreesXY(workingDir, fingerDist + 2f, transform.position);
			position.y = groundAlt;
			fingerObject.transform.position = position;
			workingFunc = 0;
			workingSec = 20f;
			fingerAnimator.SetTrigger("Walk");
			fingerInit = true;
		}
	}

	public virtual void fingerKill()
	{
		if (fingerInit)
		{
			fingerInit = false;
			fingerApproaching = false;
			UnityEngine.Object.Destroy(fingerObject);
			fingerObject = null;
			fingerAnimator = null;
		}
	}

	/// <summary>
	/// If the figure is already waiting (state 1), Approach plays now; otherwise it plays when the
	/// walk-in ends.
	/// </summary>
	public virtual void fingerApproach()
	{
		if (fingerAnimator != null && !fingerApproaching)
		{
			fingerApproaching = true;
			if (workingFunc == 1)
			{
				fingerAnimator.SetTrigger("Approach");
			}
		}
	}

	/// <summary>
	/// Works from any state: holds 5 s in state 2, then turns back.
	/// </summary>
	public virtual void fingerStop()
	{
		if (fingerAnimator != null)
		{
			fingerAnimator.SetTrigger("Stop");
			stopTime = 5f;
			workingFunc = 2;
		}
	}

	/// <summary>
	/// Goes straight to turning back with no 5 s hold.
	/// </summary>
	public virtual void fingerAbort()
	{
		if (fingerAnimator != null)
		{
			fingerAnimator.SetTrigger("Walk");
			workingFunc = 3;
		}
	}

	/// <summary>
	/// Moves tPos by Rad in the XZ plane and keeps y. Degs 0 adds Rad to z, and Degs 90 adds Rad to
	/// x.
	/// </summary>
	private Vector3 DegreesXY(double Degs, double Rad, Vector3 tPos)
	{
		return new Vector3(tPos.x, tPos.y, tPos.z)
		{
			x = (float)(tPos.x + Math.Cos((Degs - 90.0) * Math.PI / 180.0) * Rad),
			z = (float)(tPos.z - Math.Sin((Degs - 90.0) * Math.PI / 180.0) * Rad)
		};
	}

	public virtual void Main()
	{
	}
}
