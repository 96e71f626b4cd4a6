/*
 * Modal picker that shows a title and highlights the track entries for a given runway index, then
 * reports the chosen track through a selection callback. WindowOpen stores the runway index and
 * then calls the private setTrack overload, which shows only the entry in each track array whose
 * position equals that index. The public setTrack(int) closes the window first, then passes the
 * picked index as the callback's single argument.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RunwayWindow : MonoBehaviour {
	public Text titleText;
	public GameObject[] trackObjects0;
	public GameObject[] trackObjects1;
	private bool isOpened;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	private Boo.Lang.ICallable wndFunction;
	private int currentRWY;
	public virtual void Start() {
		if (MainVars.started) windowObject = transform.FindChild("Window").gameObject;
	}

	public virtual void SetControl(Boo.Lang.ICallable ctrFunction, Boo.Lang.ICallable selectFunction) {
		controlFunction = ctrFunction;
		wndFunction = selectFunction;
	}

	public virtual void WindowOpen(string sTitle, int rwy) {
		if (!isOpened) {
			isOpened = true;
			titleText.text = sTitle;
			MainVars.WindowLocked = true;
			MainVars.InputLocked = true;
			if (windowObject != null) windowObject.SetActive(true);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
			// When control3xCalls is set, opening this window puts the game speed back to normal.
			if (MainVars.control3xCalls) Time.timeScale = 1;
			// currentRWY must be set before setTrack() runs, because it decides which entries are
			// shown.
			currentRWY = rwy;
			setTrack();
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

	public virtual bool isOpen() {
		return isOpened;
	}

	public virtual void setTrack(int trackIndex) {
		WindowClose();
		if (!(wndFunction == null)) wndFunction.Call(new object[] { trackIndex });
	}

	private void setTrack() {
		// The length of trackObjects0 bounds the loop and the same i indexes trackObjects1, so
		// trackObjects1 must be at least as long. For example, rwy 1 with three entries shows
		// element 1 in each array, and an rwy outside the range hides every entry.
		for (int i = 0; i < ( Extensions.get_length(trackObjects0)); i++) {
			trackObjects0[i].SetActive((currentRWY == i));
			trackObjects1[i].SetActive((currentRWY == i));
		}
	}

	public virtual void Main() {}

}
