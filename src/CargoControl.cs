/*
 * Moves one cargo crate between a tractor-drawn cart, an aircraft elevator and fixed loading or
 * unloading waypoints, and spawns and destroys the tractor and cart as trips repeat. startCargo
 * must run first: it sets the direction and timers, finds the elevator parts and loads the crate.
 * LateUpdate then counts down the initial wait and calls AddCart to spawn a vehicle pair. After
 * that it moves the crate one leg at a time toward whatever waypoint getNext allows. Elevator
 * triggers fire as legs into or out of the elevator finish, and when the time budget is spent, the
 * crate and vehicles are destroyed.
 */
using System;
using UnityEngine;

[Serializable]
public class CargoControl : MonoBehaviour
{
	public CarWaypoint tractorWaypoint;
	/// <summary>
	/// Both ways linked to the elevator slot in startCargo: elevPoint.Next[0] points here and this
	/// waypoint's Next[1] points back.
	/// </summary>
	public CarWaypoint loadingWaypoint;
	/// <summary>
	/// Where the crate starts each trip when direction is not 0; AddCart also copies its rotation
	/// onto the crate.
	/// </summary>
	public CarWaypoint unloadingWaypoint;
	private string tractorPath;
	private string wagonPath;
	private string cratePath;
	private string aircraftName;
	private GameObject visibleCrate;
	private Animator elevatorAnim;
	private ElevatorVars elevatorVars;
	private CarWaypoint currentWaypoint;
	private CarWaypoint cartPoint;
	private CarWaypoint elevPoint;
	private GameObject tractorObj;
	private GameObject cartObj;
	private CarControl tractorControl;
	/// <summary>
	/// 0 starts the crate on the cart and walks it through the elevator to loadingWaypoint; 1
	/// starts it at unloadingWaypoint and walks it back onto the cart. AddCart forces 0 once
	/// currentTime drops below midTime.
	/// </summary>
	private int direction;
	/// <summary>
	/// Length of the leg being travelled and distance covered on it; legDist 0 means the next leg
	/// must be measured first.
	/// </summary>
	private float legDist;
	private float legPos;
	private bool isWaiting;
	private float waitTime;
	/// <summary>
	/// Half of the starting currentTime, taken before clamping, so a short budget can leave it
	/// negative.
	/// </summary>
	private float midTime;
	private float currentTime;
	private bool killMe;

	public CargoControl() : base()
	{
		tractorPath = "Aircraft/Staff/Tractor";
		wagonPath = "Aircraft/Staff/Cargo Cart";
		cratePath = "Aircraft/Staff/Cargo Crate";
		aircraftName = String.Empty;
	}

	/// <summary>
	/// Runs only while a crate exists and the game is not paused. In order it ticks the trip
	/// budget, handles the initial wait, tears down on killMe, restarts a trip when the tractor
	/// finishes, and otherwise advances the crate.
	/// </summary>
	public virtual void LateUpdate()
	{
		if (!MainVars.GamePaused && !MainVars.PauseAll && visibleCrate != null)
		{
			float deltaTime = Time.deltaTime;
			if (currentTime > 0)
			{
				currentTime -= deltaTime;
				if (currentTime <= 0)
				{
					currentTime = 0;
				}
			}
			// The wait ends in a first trip if budget remains, or straight in teardown if it does
			// not.
			if (isWaiting)
			{
				waitTime -= deltaTime;
				if (waitTime <= 0)
				{
					waitTime = 0;
					isWaiting = false;
					if (currentTime > 0)
					{
						AddCart();
					}
					else
					{
						killMe = true;
					}
				}
			}
			else if (killMe)
			{
				// Once Unity has destroyed the crate, visibleCrate compares equal to null, so
				// later LateUpdate calls do nothing.
				UnityEngine.Object.Destroy(visibleCrate);
				KillCart();
			}
			else if (currentWaypoint != null && tractorControl != null)
			{
				// The tractor has ended its route: start a fresh vehicle pair while time remains,
				// else schedule teardown.
				if (tractorControl.killMe)
				{
					if (currentTime > 0)
					{
						AddCart();
					}
					else
					{
						killMe = true;
					}
				}
				else
				{
					// A null next means the crate must hold. It is pinned every frame to the cart
					// slot (position and rotation, so it rides the moving cart) or to the elevator
					// slot (position only). The leg is reset so it is re-measured once the crate
					// is released.
					CarWaypoint next = getNext();
					if (next == null)
					{
						string text = currentWaypoint.pointFunction;
						if (text == "0")
						{
							visibleCrate.transform.position = cartPoint.transform.position;
							visibleCrate.transform.eulerAngles = cartPoint.transform.eulerAngles;
						}
						else if (text == "1")
						{
							visibleCrate.transform.position = elevPoint.transform.position;
						}
						legDist = 0;
						legPos = 0;
					}
					else
					{
						if (legDist == 0)
						{
							legDist = Vector3.Distance(currentWaypoint.transform.position, next.transform.position);
							legPos = 0;
						}
						Vector3 vector = next.transform.position;
						// Progress grows by the current waypoint's Speed per second. With Speed 2
						// at 0.02 s per frame, it advances 0.04 per frame, so a 5-unit leg takes
						// 125 frames.
						legPos += deltaTime * currentWaypoint.Speed;
						// On arrival the crate snaps to next's exact position, because vector was
						// not replaced.
						if (legPos >= legDist)
						{
							legDist = 0;
							legPos = 0;
							// Codes read here: "0" is the cart slot, "1" the elevator slot, "2"
							// other points. Each hand-off into or out of the elevator fires
							// aircraftName plus "Up" or "Down" when elevatorPos has the matching
							// value; with aircraftName "A" the trigger is "AUp".
							if (currentWaypoint.pointFunction == "0" && next.pointFunction == "1" && elevatorVars.elevatorPos == 0)
							{
								elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Up"));
							}
							else if (currentWaypoint.pointFunction == "2" && next.pointFunction == "1" && elevatorVars.elevatorPos == 2)
							{
								elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Down"));
							}
							else if (currentWaypoint.pointFunction == "1" && next.pointFunction == "0" && elevatorVars.elevatorPos == 0)
							{
								elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Up"));
							}
							else if (currentWaypoint.pointFunction == "1" && next.pointFunction == "2" && elevatorVars.elevatorPos == 2)
							{
								elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Down"));
							}
							// A crate leaving the elevator releases the tractor from its wait.
							if (currentWaypoint.pointFunction == "1" && next.pointFunction == "0" || currentWaypoint.pointFunction == "1" && next.pointFunction == "2")
							{
								tractorControl.stopWait();
							}
							currentWaypoint = next;
						}
						else
						{
							// Intermediate points change only x and z, so the crate stays at the
							// leg's starting height until arrival.
							vector = getDrawPoint(currentWaypoint.transform.position, next.transform.position, legPos);
						}
						visibleCrate.transform.position = vector;
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the waypoint the crate may move to now, or null to hold. From the cart it waits for
	/// direction 0, elevatorPos 0 and a waiting tractor. From the elevator, direction 0 needs
	/// elevatorPos 2 and takes Next[0], while direction 1 needs 0 and takes Next[1]. From a "2"
	/// point, direction 0 always takes Next[0]; direction 1 takes Next[1] if that is another "2"
	/// point, or the elevator with elevatorPos 2.
	/// </summary>
	public virtual CarWaypoint getNext()
	{
		CarWaypoint result = null;
		string text = currentWaypoint.pointFunction;
		if (text == "0")
		{
			if (direction == 0 && elevatorVars.elevatorPos == 0 && tractorControl.waitCheck)
			{
				result = currentWaypoint.Next[0];
			}
		}
		else if (text == "1")
		{
			if (direction == 0 && elevatorVars.elevatorPos == 2)
			{
				result = currentWaypoint.Next[0];
			}
			if (direction == 1 && elevatorVars.elevatorPos == 0)
			{
				result = currentWaypoint.Next[1];
			}
		}
		else if (text == "2")
		{
			if (direction == 0)
			{
				result = currentWaypoint.Next[0];
			}
			if (currentWaypoint.Next[1] != null && direction == 1)
			{
				if (currentWaypoint.Next[1].pointFunction == "1" && elevatorVars.elevatorPos == 2 || currentWaypoint.Next[1].pointFunction == "2")
				{
					result = currentWaypoint.Next[1];
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The int overload of Random.Range gives 0 to 9, so sTime 5 waits 15 to 24 seconds. wTime 90
	/// gives a 60-second budget with midTime 30; wTime 20 clamps the budget to 0, and the crate is
	/// removed after the wait.
	/// </summary>
	public virtual void startCargo(int tMode, float sTime, float wTime, GameObject elevObject, string acfName)
	{
		direction = tMode;
		aircraftName = acfName;
		killMe = false;
		waitTime = sTime + 10 + UnityEngine.Random.Range(0, 10);
		currentTime = wTime - 30;
		midTime = currentTime * 0.5f;
		if (currentTime < 0)
		{
			currentTime = 0;
		}
		isWaiting = true;
		// The paths are walked one child at a time by getObjectIn.
		elevPoint = (CarWaypoint)getObjectIn(elevObject, "MasterObject;Elevator;CargoLift;CratePos").GetComponent("CarWaypoint");
		elevatorAnim = (Animator)getObjectIn(elevObject, "MasterObject;Elevator").GetComponent("Animator");
		elevatorVars = (ElevatorVars)getObjectIn(elevObject, "MasterObject;Elevator").GetComponent("ElevatorVars");
		elevPoint.Next[0] = loadingWaypoint;
		loadingWaypoint.Next[1] = elevPoint;
		visibleCrate = ResourceData.objectLoad(cratePath);
	}

	public virtual void killAll()
	{
		// Acted on by LateUpdate only after any initial wait has ended.
		killMe = true;
	}

	/// <summary>
	/// Replaces any earlier vehicle pair and relinks the elevator slot to the new cart's crate
	/// slot, so getNext can route between them. The crate's start point and the elevator trigger
	/// depend on direction.
	/// </summary>
	private void AddCart()
	{
		KillCart();
		// In the second half of the budget, every new trip loads (direction 0), whatever direction
		// was before.
		direction = (!(currentTime < midTime)) ? direction : 0;
		tractorObj = ResourceData.objectLoad(tractorPath);
		cartObj = ResourceData.objectLoad(wagonPath);
		tractorControl = (CarControl)tractorObj.GetComponent("CarControl");
		tractorControl.carStart(tractorWaypoint, 0f, 120f, String.Empty, 0);
		tractorObj.SetActive(true);
		cartObj.SetActive(true);
		GameObject tsObj = tractorObj.transform.FindChild("TractorJoint1").gameObject;
		CarControl carControl = (CarControl)cartObj.GetComponent("CarControl");
		cartPoint = (CarWaypoint)cartObj.transform.FindChild("CratePos").gameObject.GetComponent("CarWaypoint");
		carControl.wagonStart(tractorObj.transform.eulerAngles.y, tsObj, 0);
		tractorControl.wagonAdd(carControl);
		elevPoint.Next[1] = cartPoint;
		cartPoint.Next[0] = elevPoint;
		if (direction == 0)
		{
			currentWaypoint = cartPoint;
			if (elevatorVars.elevatorPos == 2)
			{
				elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Down"));
			}
		}
		else
		{
			currentWaypoint = unloadingWaypoint;
			visibleCrate.transform.eulerAngles = currentWaypoint.transform.eulerAngles;
			if (elevatorVars.elevatorPos == 0)
			{
				elevatorAnim.SetTrigger(Boo.Lang.Runtime.RuntimeServices.op_Addition(aircraftName, "Up"));
			}
		}
	}

	private void KillCart()
	{
		// Cleared first so LateUpdate's movement branch is skipped until AddCart supplies a new
		// tractor.
		tractorControl = null;
		if (tractorObj != null)
		{
			UnityEngine.Object.Destroy(tractorObj);
		}
		if (cartObj != null)
		{
			UnityEngine.Object.Destroy(cartObj);
		}
		tractorObj = null;
		cartObj = null;
	}

	/// <summary>
	/// Follows a semicolon-separated child path. For example, "MasterObject;Elevator" looks up
	/// MasterObject under mainObj, then Elevator under it. A missing child makes FindChild return
	/// null, and reading .gameObject then throws.
	/// </summary>
	private GameObject getObjectIn(GameObject mainObj, string objName)
	{
		GameObject result = null;
		string text = objName;
		string text2 = String.Empty;
		int num = text.IndexOf(";");
		while (num >= 0)
		{
			text2 = text.Substring(0, num);
			text = text.Substring(num + 1);
			if (result == null)
			{
				result = mainObj.transform.FindChild(text2).gameObject;
			}
			else
			{
				result = result.transform.FindChild(text2).gameObject;
			}
			num = text.IndexOf(";");
		}
		if (result == null)
		{
			result = mainObj.transform.FindChild(text).gameObject;
		}
		else
		{
			result = result.transform.FindChild(text).gameObject;
		}
		return result;
	}

	/// <summary>
	/// Signed yaw in degrees of the direction src to dst, measured from world +Z: a target along +X
	/// gives 90, one along -X gives -90.
	/// </summary>
	private float calcAng(Vector3 src, Vector3 dst)
	{
		float num = Vector3.Angle(dst - src, Vector3.forward);
		float num2 = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(dst - src, Vector3.forward))) * -1;
		return num2 * num;
	}

	/// <summary>
	/// Steps t units from p0 along the horizontal heading to p1, converting degrees to radians with
	/// pi/180. At heading 90, cos(0)=1 and sin(0)=0, so x grows by t and z is unchanged. y is left
	/// at p0's height.
	/// </summary>
	private Vector3 getDrawPoint(Vector3 p0, Vector3 p1, float t)
	{
		Vector3 result = new Vector3(p0.x, p0.y, p0.z);
		double r = t;
		double num = calcAng(p0, p1);
		result.x = (float)(p0.x + System.Math.Cos((num - 90) * 0.017453292519943295) * r);
		result.z = (float)(p0.z - System.Math.Sin((num - 90) * 0.017453292519943295) * r);
		return result;
	}

	public virtual void Main()
	{
	}
}
