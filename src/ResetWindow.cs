/*
 * Modal confirmation panel that sets the MainVars window and input locks while open and calls a
 * control callback on each open and close. resetProgress closes the panel before calling the reset
 * callback. By the time the reset work starts, the locks are released and the control callback has
 * already run.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ResetWindow : MonoBehaviour {
	private bool isOpened;
	private bool exitLocked;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	private Boo.Lang.ICallable resetFunction;

	public virtual void Start() {
		if (MainVars.started) windowObject = transform.FindChild("Window").gameObject;
	}

	public virtual void SetControl(Boo.Lang.ICallable ctrFunction, Boo.Lang.ICallable resetFunc) {
		controlFunction = ctrFunction;
		resetFunction = resetFunc;
	}

	/// <summary>
	/// Reports the same flag that guards open and close.
	/// </summary>
	public virtual bool isOpen() {
		return isOpened;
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

	public virtual void resetProgress() {
		WindowClose();
		// If no reset callback was registered, resetProgress still closes the window.
		if (!(resetFunction == null)) resetFunction.Call(new object[0]);
	}

	public virtual void Main() {}

}
