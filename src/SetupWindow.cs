/*
 * Settings panel that maps numbered fields to MainVars and TestVersion flags and draws each field
 * as a checked or unchecked sprite. fieldSelect changes the flags for one field index, and every
 * change ends in setData. setData rebuilds currentList from the flags, applies audio pause, vsync
 * and frame rate, and repaints the field images. Opening pauses the game and sets the locks.
 * Closing clears them, saves MainVars, and either loads the main_menu scene after a language
 * change or calls the exit callback.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class SetupWindow : MonoBehaviour {
	public Sprite imageUnchecked;
	public Sprite imageChecked;
	/// <summary>
	/// Positions in fieldList match the indexes used by fieldSelect and setData. currentList is
	/// sized from fieldList and setData writes up to index 31, so fieldList needs at least 32
	/// entries.
	/// </summary>
	public Image[] fieldList;
	/// <summary>
	/// Shown only when TestVersion.isActive; this is applied once, in Start.
	/// </summary>
	public GameObject[] testItems;
	/// <summary>
	/// Toggled by field 18, shown as that field's check mark, and set back to false at the end of
	/// every real close.
	/// </summary>
	public bool dataReset;
	private bool isOpened;
	private GameObject windowObject;
	private Boo.Lang.ICallable controlFunction;
	private Boo.Lang.ICallable exitFunction;
	private bool[] currentList;
	/// <summary>
	/// Set when a language different from the current one is picked. WindowOpen clears it, and
	/// WindowClose uses it to choose between reloading the menu scene and calling the exit
	/// callback.
	/// </summary>
	private bool isRestarting;
	public virtual void Start() {
		if (MainVars.started) {
			// currentList gets one slot per fieldList entry; it and windowObject are only set up
			// when MainVars.started is true.
			currentList = new bool[( Extensions.get_length(fieldList))];
			windowObject = transform.FindChild("Window").gameObject;
			if (windowObject != null) windowObject.SetActive(false);
			if (!(testItems == null)) {
				for (int i = 0; i < ( Extensions.get_length(testItems)); i++) if (testItems[i] != null) testItems[i].SetActive(TestVersion.isActive);
			}
		}
	}

	public virtual void SetControl(Boo.Lang.ICallable ctrFunction, Boo.Lang.ICallable extFunction) {
		controlFunction = ctrFunction;
		exitFunction = extFunction;
	}

	public virtual void WindowOpen() {
		if (!isOpened) {
			isOpened = true;
			// Time scale is forced to normal both here and on close, independently of the
			// GamePaused flag.
			Time.timeScale = 1;
			MainVars.WindowLocked = true;
			MainVars.InputLocked = true;
			MainVars.GamePaused = true;
			// setData runs before the window is shown so the check marks are current when it
			// appears; it also reapplies the audio and vsync settings.
			setData();
			if (windowObject != null) windowObject.SetActive(true);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
			isRestarting = false;
		}
	}

	public virtual void WindowClose() {
		if (isOpened) {
			isOpened = false;
			Time.timeScale = 1;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;
			MainVars.GamePaused = false;
			// Settings are saved on every real close, before the scene may be reloaded below.
			MainVars.saveVars();
			if (windowObject != null) windowObject.SetActive(false);
			if (!(controlFunction == null)) controlFunction.Call(new object[0]);
			// The menu reload takes precedence: while isRestarting is set, the exit callback is
			// not called.
			if (isRestarting) SceneManager.LoadScene("main_menu");
			else if (!(exitFunction == null)) exitFunction.Call(new object[0]);
			dataReset = false;
		}
	}

	public virtual void fieldSelect(int fieldIndex) {
		// Fields 0 to 2 act as one radio group for graphicsQuality; picking the current value
		// changes nothing.
		switch (fieldIndex) {
		case 0:
			if (MainVars.graphicsQuality != 0) {
				MainVars.graphicsQuality = 0;
				setData();
			}
			break;
		case 1:
			if (MainVars.graphicsQuality != 1) {
				MainVars.graphicsQuality = 1;
				setData();
			}
			break;
		case 2:
			if (MainVars.graphicsQuality != 2) {
				MainVars.graphicsQuality = 2;
				setData();
			}
			break;
		// Muting sets volume to 0, turns subtitles on and both voice options off, so after this
		// field 3 and field 4 show checked and fields 5 and 6 unchecked.
		case 3:
			if (MainVars.masterVolume != 0) {
				MainVars.masterVolume = 0;
				MainVars.pilotSubtitles = true;
				MainVars.pilotVoices = false;
				MainVars.crewVoices = false;
				setData();
			}
			break;
		// Field 4 swaps between subtitles and pilot voices. For example, from mute (volume 0,
		// subtitles on), picking it gives volume 1, pilot voices on and subtitles off.
		case 4:
			if (MainVars.pilotSubtitles==false) {
				MainVars.pilotSubtitles = true;
				setData();
			}
			else {
				MainVars.pilotVoices = true;
				MainVars.pilotSubtitles = false;
				MainVars.masterVolume = 1;
				setData();
			}
			break;
		// Enabling pilot voices unmutes but leaves subtitles as they are, so both can end up on.
		// Disabling voices falls back to subtitles.
		case 5:
			if (MainVars.pilotVoices==false) {
				MainVars.pilotVoices = true;
				MainVars.masterVolume = 1;
				setData();
			}
			else {
				MainVars.pilotVoices = false;
				MainVars.pilotSubtitles = true;
				setData();
			}
			break;
		// Turning crew voices on also unmutes; turning them off leaves the volume unchanged.
		case 6:
			if (MainVars.crewVoices==false) {
				MainVars.crewVoices = true;
				MainVars.masterVolume = 1;
				setData();
			}
			else {
				MainVars.crewVoices = false;
				setData();
			}
			break;
		// Fields 7 and 8 form a pair that shows reverseCommand off and on; picking the already
		// active one does nothing.
		case 7:
			if (MainVars.reverseCommand) {
				MainVars.reverseCommand = false;
				setData();
			}
			break;
		case 8:
			if (!MainVars.reverseCommand) {
				MainVars.reverseCommand = true;
				setData();
			}
			break;
		// Fields 9 to 11 are plain toggles with no side effects on other flags.
		case 9:
			MainVars.controlNear = !MainVars.controlNear;
			setData();
			break;
		case 10:
			MainVars.controlZoom = !MainVars.controlZoom;
			setData();
			break;
		case 11:
			MainVars.control3x = !MainVars.control3x;
			setData();
			break;
		// Fields 12 and 13 pair up for control3xCalls on and off.
		case 12:
			if (!MainVars.control3xCalls) {
				MainVars.control3xCalls = true;
				setData();
			}
			break;
		case 13:
			if (MainVars.control3xCalls) {
				MainVars.control3xCalls = false;
				setData();
			}
			break;
		// Forced day and forced night exclude each other: field 14 clears night and toggles day,
		// and field 15 does the reverse.
		case 14:
			TestVersion.forceDay = !TestVersion.forceDay;
			TestVersion.forceNight = false;
			setData();
			break;
		case 15:
			TestVersion.forceDay = false;
			TestVersion.forceNight = !TestVersion.forceNight;
			setData();
			break;
		case 16:
			TestVersion.forceRain = !TestVersion.forceRain;
			setData();
			break;
		case 17:
			TestVersion.forceCollapse = !TestVersion.forceCollapse;
			setData();
			break;
		case 18:
			dataReset = !dataReset;
			setData();
			break;
		// Indexes 19 to 21 have no case and no entry in setData, so their currentList slots stay
		// false and draw unchecked.
		case 22:
			MainVars.densityCatering = !MainVars.densityCatering;
			setData();
			break;
		case 23:
			MainVars.densityBaggage = !MainVars.densityBaggage;
			setData();
			break;
		case 24:
			MainVars.densityCargo = !MainVars.densityCargo;
			setData();
			break;
		case 25:
			// Alternates between 0 and 2. setData passes the value to QualitySettings.vSyncCount,
			// where 2 waits for every second vertical blank.
			if (MainVars.graphicsSync == 0) MainVars.graphicsSync = 2;
			else MainVars.graphicsSync = 0;
			setData();
			break;
		case 26:
			MainVars.showAirports = !MainVars.showAirports;
			setData();
			break;
		// Fields 27 and 28 set emergencyRate to 0 or 1 and show as a pair.
		case 27:
			MainVars.emergencyRate = 0;
			setData();
			break;
		case 28:
			MainVars.emergencyRate = 1;
			setData();
			break;
		// Fields 29, 30 and 31 select codes 0, 2 and 1. Picking back the current code does not
		// clear an earlier mark, so switching 0 to 2 and back to 0 still reloads the menu on
		// close.
		case 29:
			if (MainVars.lngCode != 0) isRestarting = true;
			MainVars.lngCode = 0;
			setData();
			break;
		case 30:
			if (MainVars.lngCode != 2) isRestarting = true;
			MainVars.lngCode = 2;
			setData();
			break;
		case 31:
			if (MainVars.lngCode != 1) isRestarting = true;
			MainVars.lngCode = 1;
			setData();
			break;
		}
	}

	/// <summary>
	/// Maps every flag to its check-mark slot and also applies global engine settings: audio stays
	/// paused while volume is 0, vsync follows graphicsSync, and the target frame rate is set to 30
	/// each time.
	/// </summary>
	private void setData() {
		currentList[0] = MainVars.graphicsQuality==0;
		currentList[1] = MainVars.graphicsQuality==1;
		currentList[2] = MainVars.graphicsQuality==2;
		currentList[3] = MainVars.masterVolume==0;
		currentList[4] = MainVars.pilotSubtitles;
		currentList[5] = MainVars.pilotVoices;
		currentList[6] = MainVars.crewVoices;
		currentList[7] = !MainVars.reverseCommand;
		currentList[8] = MainVars.reverseCommand;
		currentList[9] = MainVars.controlNear;
		currentList[10] = MainVars.controlZoom;
		currentList[11] = MainVars.control3x;
		currentList[12] = MainVars.control3xCalls;
		currentList[13] = !MainVars.control3xCalls;
		currentList[14] = TestVersion.forceDay;
		currentList[15] = TestVersion.forceNight;
		currentList[16] = TestVersion.forceRain;
		currentList[17] = TestVersion.forceCollapse;
		currentList[18] = dataReset;
		currentList[22] = MainVars.densityCatering;
		currentList[23] = MainVars.densityBaggage;
		currentList[24] = MainVars.densityCargo;
		// Any positive sync count shows as checked.
		currentList[25] = MainVars.graphicsSync>0;
		currentList[26] = MainVars.showAirports;
		currentList[27] = MainVars.emergencyRate==0;
		currentList[28] = MainVars.emergencyRate==1;
		currentList[29] = MainVars.lngCode==0;
		currentList[30] = MainVars.lngCode==2;
		currentList[31] = MainVars.lngCode==1;
		AudioListener.pause = (MainVars.masterVolume==0);
		QualitySettings.vSyncCount = MainVars.graphicsSync;
		Application.targetFrameRate = 30;
		setFields();
	}

	private void setFields() {
		// Null entries in fieldList are skipped. Because currentList was sized from fieldList, the
		// indexes line up.
		for (int i = 0; i < ( Extensions.get_length(fieldList)); i++) if (fieldList[i] != null) if (currentList[i]) fieldList[i].sprite = imageChecked; else fieldList[i].sprite = imageUnchecked;
	}

	public virtual void Main() {}

}
