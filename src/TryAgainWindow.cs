/*
 * Offer panel shown with a resume price that can be left in four ways, each doing nothing unless
 * the panel is open. WindowClose releases the locks and calls the control callback. WindowResume
 * does the same, then calls the resume callback. WindowReload releases the locks, calls the reload
 * callback and starts a fade-out. WindowExit only hides the panel and fades out, leaving the locks
 * set and not calling the control callback.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TryAgainWindow : MonoBehaviour {
	public Text priceText;
	public FadeControl fadeControl;
	private bool isOpened;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	private Boo.Lang.ICallable reloadFunc;
	private Boo.Lang.ICallable resumeFunc;
	public virtual void Start() {
		if (MainVars.started) windowObject = transform.FindChild("Window").gameObject;
	}

	public virtual void SetControl(Boo.Lang.ICallable ctrFunction, Boo.Lang.ICallable resumeFunction, Boo.Lang.ICallable reloadFunction) {
		resumeFunc = resumeFunction;
		reloadFunc = reloadFunction;
		controlFunction = ctrFunction;
	}

	public virtual void WindowOpen(float resumeValue) {
		if (!isOpened) {
			isOpened = true;
			Time.timeScale = 1;
			// The price is rounded to whole units behind a dollar sign, e.g. 12.6 shows as "$13".
			priceText.text = ("$" + resumeValue.ToString("0"));
			MainVars.WindowLocked = true;
			MainVars.InputLocked = true;
			if (windowObject != null) windowObject.SetActive(true);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
		}
	}

	public virtual void WindowClose() {
		if (isOpened) {
			isOpened = false;
			Time.timeScale = 1;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;
			if (windowObject != null) windowObject.SetActive(false);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
		}
	}

	public virtual void WindowExit() {
		if (isOpened) {
			isOpened = false;
			if (windowObject != null) windowObject.SetActive(false);
			// Time.timeScale is not touched here, unlike in open and close.
			fadeControl.fadeOut();
		}
	}

	public virtual void WindowResume() {
		if (isOpened) {
			isOpened = false;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;
			if (windowObject != null) windowObject.SetActive(false);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
			if (!(resumeFunc == null)) resumeFunc.Call(new object[0]);
		}
	}

	public virtual void WindowReload() {
		if (isOpened) {
			isOpened = false;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;
			if (windowObject != null) windowObject.SetActive(false);
			// The reload callback runs with the locks already released, but the control callback
			// is not called, and the fade-out starts only after the reload callback returns.
			if (!(reloadFunc == null)) reloadFunc.Call(new object[0]);
			fadeControl.fadeOut();
		}
	}

	public virtual void Main() {}

}
