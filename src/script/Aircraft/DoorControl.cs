/*
 * Drives the aircraft's four door animators from one shared countdown and deploys the escape
 * slides in an emergency. setDoors looks up the child parts once, resets every door to disabled
 * and unopened, and starts doorTimer counting down from tIni. The setMainDoor, setServiceDoor,
 * setCargo1Door and setCargo2Door calls must come after setDoors, because setDoors clears their
 * enabled flags. Update then fires each enabled door's "Open" trigger when the timer falls to its
 * open time and its "Close" trigger when it falls to its close time. emergencyDoors skips the
 * timer: it opens the main and service doors at once and inflates the slides one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DoorControl : MonoBehaviour
{
	private Animator mainDoorAnim;
	private Animator serviceDoorAnim;
	private Animator cargoDoor1Anim;
	private Animator cargoDoor2Anim;
	private GameObject sliderSlot;
	/// <summary>
	/// True while the countdown runs; Update does nothing for the doors once it is false.
	/// </summary>
	private bool doorActive;
	private bool mainActive;
	private bool serviceActive;
	private bool cargo1Active;
	private bool cargo2Active;
	/// <summary>
	/// Per-door progress: 0 not yet opened, 1 "Open" fired, 2 "Close" fired, so each trigger fires
	/// at most once per setDoors.
	/// </summary>
	private int mainOpen;
	private int serviceOpen;
	private int cargo1Open;
	private int cargo2Open;
	/// <summary>
	/// Thresholds on the descending doorTimer, so a door opens before it closes only if its open
	/// time is larger than its close time, e.g. timer 10, open 8, close 2.
	/// </summary>
	private float mainOpenTime;
	private float serviceOpenTime;
	private float cargo1OpenTime;
	private float cargo2OpenTime;
	private float mainCloseTime;
	private float serviceCloseTime;
	private float cargo1CloseTime;
	private float cargo2CloseTime;
	private float doorTimer;
	/// <summary>
	/// Set once getObjects has run, so child lookups happen only on the first setDoors or
	/// emergencyDoors call.
	/// </summary>
	private bool objectsReady;

	public virtual void Update()
	{
		if (!MainVars.GamePaused && doorActive)
		{
			doorTimer -= Time.deltaTime;
			if (doorTimer <= 0)
			{
				// The checks below still run in this last frame with the timer at 0, so thresholds
				// of 0 still fire.
				doorTimer = 0;
				doorActive = false;
			}
			if (doorTimer <= mainOpenTime && mainOpen == 0 && mainDoorAnim != null && mainActive)
			{
				mainOpen = 1;
				mainDoorAnim.SetTrigger("Open");
			}
			// Checked right after the open test, so if one frame's step crosses both thresholds,
			// "Open" and "Close" fire in the same frame.
			if (doorTimer <= mainCloseTime && mainOpen == 1 && mainDoorAnim != null && mainActive)
			{
				mainOpen = 2;
				mainDoorAnim.SetTrigger("Close");
			}
			if (doorTimer <= serviceOpenTime && serviceOpen == 0 && serviceDoorAnim != null && serviceActive)
			{
				serviceOpen = 1;
				serviceDoorAnim.SetTrigger("Open");
			}
			if (doorTimer <= serviceCloseTime && serviceOpen == 1 && serviceDoorAnim != null && serviceActive)
			{
				serviceOpen = 2;
				serviceDoorAnim.SetTrigger("Close");
			}
			if (doorTimer <= cargo1OpenTime && cargo1Open == 0 && cargoDoor1Anim != null && cargo1Active)
			{
				cargo1Open = 1;
				cargoDoor1Anim.SetTrigger("Open");
			}
			if (doorTimer <= cargo1CloseTime && cargo1Open == 1 && cargoDoor1Anim != null && cargo1Active)
			{
				cargo1Open = 2;
				cargoDoor1Anim.SetTrigger("Close");
			}
			if (doorTimer <= cargo2OpenTime && cargo2Open == 0 && cargoDoor2Anim != null && cargo2Active)
			{
				cargo2Open = 1;
				cargoDoor2Anim.SetTrigger("Open");
			}
			if (doorTimer <= cargo2CloseTime && cargo2Open == 1 && cargoDoor2Anim != null && cargo2Active)
			{
				cargo2Open = 2;
				cargoDoor2Anim.SetTrigger("Close");
			}
		}
	}

	public virtual void emergencyDoors(float floorAlt, bool enableRear)
	{
		// Looks up the doors and slides first if setDoors has never run.
		if (!objectsReady) getObjects();
		if (mainDoorAnim != null) mainDoorAnim.SetTrigger("Open");
		if (serviceDoorAnim != null) serviceDoorAnim.SetTrigger("Open");
		StartCoroutine(inflateAll(floorAlt, enableRear));
	}

	public virtual void setMainDoor(bool sEnabled, float tIni, float tEnd)
	{
		mainActive = sEnabled;
		mainOpenTime = tIni;
		mainCloseTime = tEnd;
	}

	public virtual void setServiceDoor(bool sEnabled, float tIni, float tEnd)
	{
		serviceActive = sEnabled;
		serviceOpenTime = tIni;
		serviceCloseTime = tEnd;
	}

	public virtual void setCargo1Door(bool sEnabled, float tIni, float tEnd)
	{
		cargo1Active = sEnabled;
		cargo1OpenTime = tIni;
		cargo1CloseTime = tEnd;
	}

	public virtual void setCargo2Door(bool sEnabled, float tIni, float tEnd)
	{
		cargo2Active = sEnabled;
		cargo2OpenTime = tIni;
		cargo2CloseTime = tEnd;
	}

	public virtual void setDoors(float tIni)
	{
		if (!objectsReady) getObjects();
		doorTimer = tIni;
		mainActive = false;
		serviceActive = false;
		cargo1Active = false;
		cargo2Active = false;
		mainOpen = 0;
		serviceOpen = 0;
		cargo1Open = 0;
		cargo2Open = 0;
		doorActive = true;
	}

	public virtual void killAll()
	{
		if (sliderSlot != null)
		{
			// Collects every SliderType anywhere under the "Sliders" object, not only its direct
			// children.
			Component[] sliders = sliderSlot.gameObject.GetComponentsInChildren(typeof(SliderType));
			for (int s = 0; s < sliders.Length; s++)
			{
				sliders[s].gameObject.GetComponent<SliderType>().killAll();
			}
		}
	}

	private void getObjects()
	{
		// Set before the lookup, so children missing at this point are never searched for again.
		objectsReady = true;
		getDoors();
	}

	// Get Aircraft Parts
	private void getDoors()
	{
		// Each part is found by name under this transform; a missing part leaves its field null
		// and its door checks are skipped.
		Component doorCheck = gameObject.transform.FindChild("MainDoor");
		Component serviceCheck = gameObject.transform.FindChild("ServiceDoor");
		Component cargoCheck = gameObject.transform.FindChild("CargoDoor1");
		Component cargo2Check = gameObject.transform.FindChild("CargoDoor2");
		Component sliderCheck = gameObject.transform.FindChild("Sliders");
		if (doorCheck != null) mainDoorAnim = doorCheck.gameObject.GetComponent<Animator>();
		if (serviceCheck != null) serviceDoorAnim = serviceCheck.gameObject.GetComponent<Animator>();
		if (cargoCheck != null) cargoDoor1Anim = cargoCheck.gameObject.GetComponent<Animator>();
		if (cargo2Check != null) cargoDoor2Anim = cargo2Check.gameObject.GetComponent<Animator>();
		if (sliderCheck != null) sliderSlot = sliderCheck.gameObject;
	}

	public virtual System.Collections.IEnumerator inflateAll(float floorAlt, bool enableRear)
	{
		if (sliderSlot != null)
		{
			Component[] sliders = sliderSlot.gameObject.GetComponentsInChildren(typeof(SliderType));
			for (int s = 0; s < sliders.Length; s++)
			{
				sliders[s].gameObject.GetComponent<SliderType>().Inflate(floorAlt, enableRear);
				// Waits 0.5 to 1.5 seconds after each slide, so slides deploy staggered and the
				// coroutine ends one pause after the last slide.
				yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
			}
		}
	}
	public virtual void Main() {
	}
}
