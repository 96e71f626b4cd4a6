/*
 * Shows or hides a child "Window" object as a modal panel and switches between two runway objects.
 * Opening and closing set or clear the shared MainVars window and input locks, then call the
 * registered control callback with no arguments. The callback therefore runs on both transitions
 * and gets no hint of which one happened.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RadarWindow : MonoBehaviour {
	public GameObject runway0;
	public GameObject runway1;
	/// <summary>
	/// Guards both transitions, so a repeated open or close does nothing and the callback fires
	/// once per real change.
	/// </summary>
	private bool isOpened;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	public virtual void Start() {
		// The window is looked up only when MainVars.started is true; otherwise it stays null and
		// the null checks below skip showing or hiding.
		if (MainVars.started) windowObject = transform.FindChild("Window").gameObject;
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

	public virtual void setRunway(int rwy) {
		// Any value other than 0, including negatives, selects runway1.
		if (rwy == 0) {
			if (runway0 != null) runway0.SetActive(true);
			if (runway1 != null) runway1.SetActive(false);
		} else {
			if (runway0 != null) runway0.SetActive(false);
			if (runway1 != null) runway1.SetActive(true);
		}
	}

	public virtual void Main() {}

}
