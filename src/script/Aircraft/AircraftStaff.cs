/*
 * Loads one vehicle prefab from Aircraft/Staff named after this object and places it at a chosen
 * start waypoint. Whenever vehicles exist, cars[0] is that vehicle and carControl is its
 * CarControl. Starting again first destroys the vehicles from before, so only one set exists.
 * wagonStart adds baggage carts, each hitched to the rear joint of the one ahead. Update destroys
 * the whole set once the vehicle flags killMe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// One service vehicle of an aircraft (a child of its Tracks object): loads the vehicle prefab named like this object and starts it on this object's routes.
[Serializable]
public class AircraftStaff : MonoBehaviour
{
	public CarWaypoint[] startWaypoint;
	private List<GameObject> cars = new List<GameObject>();
	private CarControl carControl;
	/// <summary>
	/// Kept here so a vehicle loaded later still gets a value set before it existed.
	/// </summary>
	private bool gateNeeded;

	public virtual void Update()
	{
		if (cars.Count > 0 && carControl.killMe) removeCars();
	}

	public virtual void carStart(int startPoint, float startTime, float waitTime, string acName, int rwy)
	{
		removeCars();
		cars.Add(ResourceData.objectLoad("Aircraft/Staff/" + gameObject.name));
		cars[0].transform.position = startWaypoint[startPoint].transform.position;
		cars[0].SetActive(true);
		carControl = cars[0].GetComponent<CarControl>();
		carControl.gateNeeded = gateNeeded;
		carControl.setPaxData(GetComponent<PaxControl>());
		carControl.carStart(startWaypoint[startPoint], startTime, waitTime, acName, rwy);
	}

	public virtual void carStart(int mode, int startPoint, float startTime, float waitTime, string acName, int rwy)
	{
		carStart(startPoint, startTime, waitTime, acName, rwy);
		// The cargo part needs the vehicle just loaded, so carStart runs first.
		GetComponent<CargoControl>().startCargo(mode, startTime, waitTime, cars[0], acName);
	}

	public virtual void wagonStart(int startPoint, int minWagons, int maxWagons, float startTime, float waitTime)
	{
		carStart(startPoint, startTime, waitTime, string.Empty, 0);
		GameObject pivot = cars[0].transform.FindChild("TractorJoint1").gameObject;
		// The int Random.Range excludes maxWagons, so minWagons 1 and maxWagons 4 give 1 to 3
		// carts.
		for (int i = UnityEngine.Random.Range(minWagons, maxWagons); i > 0; i--)
		{
			GameObject wagon = ResourceData.objectLoad("Aircraft/Staff/Baggage Cart");
			wagon.SetActive(true);
			cars.Add(wagon);
			CarControl wagonControl = wagon.GetComponent<CarControl>();
			wagonControl.wagonStart(cars[0].transform.eulerAngles.y, pivot, 0);
			carControl.wagonAdd(wagonControl);
			pivot = wagon.transform.FindChild("TractorJoint2").gameObject;
		}
	}

	/// <summary>
	/// These wagon calls need an earlier carStart, because carControl is set only there.
	/// </summary>
	public virtual void wagonEnable(GameObject msPivot, int pivotIndex)
	{
		carControl.wagonEnable(msPivot, pivotIndex);
	}

	public virtual void wagonRefresh(float cTime, float tSpeed)
	{
		carControl.wagonRecalc(cTime, tSpeed);
	}

	public virtual void wagonDisable()
	{
		carControl.wagonDisable();
	}

	public virtual void setWagonPivot(int pivotIndex)
	{
		carControl.setWagonPivot(pivotIndex);
	}

	public virtual void setGateNeeded(bool isNeeded)
	{
		gateNeeded = isNeeded;
		if (carControl != null) carControl.gateNeeded = isNeeded;
	}

	public virtual bool isAlive()
	{
		// False when no vehicle is loaded.
		return cars.Count > 0 && !carControl.killMe;
	}

	public virtual void forceKill()
	{
		removeCars();
		CargoControl cargo = GetComponent<CargoControl>();
		if (cargo != null) cargo.killAll();
	}

	private void removeCars()
	{
		for (int i = 0; i < cars.Count; i++) Destroy(cars[i]);
		cars.Clear();
	}
}
