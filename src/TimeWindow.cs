/*
 * Timetable panel holding nine arrival and nine departure row components, found once by name under
 * the window's Arrivals/Data and Departures/Data children. Open and close set or clear the
 * MainVars locks and call the control callback. setArrival and setDeparture forward one row's
 * fields to the matching TimetableLine, passing 0 for arrivals and 1 for departures as an extra
 * argument.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TimeWindow : MonoBehaviour {
	private TimetableLine[] arriveLines;
	private TimetableLine[] departureLines;
	private bool isOpened;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	/// <summary>
	/// The arrays exist from construction even when Start skips the lookup; their slots stay null
	/// until Start fills them.
	/// </summary>
	public TimeWindow() {
		arriveLines = new TimetableLine[9];
		departureLines = new TimetableLine[9];
	}

	public virtual void Start() {
		if (MainVars.started) {
			windowObject = transform.FindChild("Window").gameObject;
			Transform aData = windowObject.transform.FindChild("Arrivals").gameObject.transform.FindChild("Data");
			Transform dData = windowObject.transform.FindChild("Departures").gameObject.transform.FindChild("Data");
			// Rows are named from 1 but stored from 0: "Line (1)" goes to index 0 and "Line (9)"
			// to index 8.
			for (int i = 1; i <= 9; i++) {
				arriveLines[i - 1] = aData.FindChild(("Line (" + i.ToString("0") + ")")).GetComponent<TimetableLine>();
				departureLines[i - 1] = dData.FindChild(("Line (" + i.ToString("0") + ")")).GetComponent<TimetableLine>();
			}
		}
	}

	public virtual void SetControl(Boo.Lang.ICallable ctrFunction) {
		controlFunction = ctrFunction;
	}

	public virtual void WindowOpen() {
		if (!isOpened) {
			isOpened = true;
			MainVars.WindowLocked = true;
			MainVars.InputLocked = true;
			if (windowObject != null) windowObject.SetActive(true);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
		}
	}

	public virtual void WindowClose() {
		if (isOpened) {
			isOpened = false;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;
			if (windowObject != null) windowObject.SetActive(false);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
		}
	}

	/// <summary>
	/// lineNum is a zero-based row index, so valid values run from 0 to 8.
	/// </summary>
	public virtual void setArrival(int lineNum, string tIcon, string acft, string flt, string sTime, string airport, string gateName, int status, bool isDelayed) {
		arriveLines[lineNum].setLine(tIcon, acft, flt, sTime, airport, gateName, status, 0, isDelayed);
	}

	public virtual void setDeparture(int lineNum, string tIcon, string acft, string flt, string sTime, string airport, string gateName, int status, bool isDelayed) {
		departureLines[lineNum].setLine(tIcon, acft, flt, sTime, airport, gateName, status, 1, isDelayed);
	}

	public virtual void Main() {}

}
