/*
 * Runs the settings screen. Taps on 3D objects are matched by name against action buttons and
 * option selectors. Option taps write straight into MainVars and redraw every selector, and
 * releasing an action button either saves and fades out or opens the reset window. Without
 * MainVars.started, Start loads the intro scene instead. The fade, loading bar and reset window
 * report back through CallableAction: the fade ends in nextScreen, which starts loading the main
 * menu whose progress dataLoad passes to the bar, and the reset window ends in resetData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class ConfigEngine : MonoBehaviour {
	public Camera thisCamera;
	public FadeControl fadeControl;
	public LoadingBar loadingBar;
	public ResetWindow wndReset;
	public GameObject[] menuButton;
	public GameObject[] menuSelection;
	public MenuSelection[] graphicSelection;
	public MenuSelection[] audioSelection;
	public MenuSelection[] controlSelection;
	public MenuSelection[] selectSelection;
	public MenuSelection[] staticSelection;
	public MenuSelection[] atcSelection;
	public MenuSelection[] paxSelection;
	public MenuSelection[] serviceSelection;
	public AudioSource clickSnd;
	
	/// <summary>
	/// MenuButton components of menuButton, in the same order.
	/// </summary>
	private MenuButton[] menuScript;
	private InputData inputData = new InputData(true, false);
	/// <summary>
	/// Holds the action pressed in the current touch, "selection" after an option tap, and is empty
	/// otherwise; any non-empty value blocks option taps.
	/// </summary>
	private string buttonName = string.Empty;
	private bool isInit = false;
	/// <summary>
	/// Scene load started by nextScreen and read by dataLoad.
	/// </summary>
	private AsyncOperation async;
	
	/// <summary>
	/// Adapts a parameterless action to ICallable; Call ignores its arguments and returns null.
	/// </summary>
	private class CallableAction : Boo.Lang.ICallable {
		private System.Action action;
		public CallableAction ( System.Action act  ){
			action = act;
		}
		public object Call ( object[] args  ){
			action();
			return null;
		}
	}
	
	public void  Start (){
		Time.timeScale = 1 ; 
		MainVars.GamePaused  = false;
		if (MainVars.started ) {
			QualitySettings.SetQualityLevel(MainVars.graphicsQuality, true);
			// Levels 0 and 1 turn anisotropic filtering off and level 2 forces it on; other values
			// leave it unchanged.
			switch (MainVars.graphicsQuality) {
				case 0:
					QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable  ;
					break;
				case 1: { 
					QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable  ;
					break;
				}
				case 2: {
					QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable  ;
					break;
				}
			}
			AudioListener.volume  = 1 ; 
			// Silence comes from pausing the listener, so masterVolume acts as an on/off flag
			// here.
			AudioListener.pause  = (MainVars.masterVolume  == 0);
			Screen.sleepTimeout  = SleepTimeout.NeverSleep;
			Application.targetFrameRate = 24;
			Resources.UnloadUnusedAssets();
			thisCamera.orthographicSize = (10.65f / Screen.width ) * Screen.height;
			wndReset.SetControl(null, new CallableAction(resetData));
			fadeControl.SetControl(null, new CallableAction(nextScreen));
			loadingBar.SetControl(new CallableAction(dataLoad));
			if (menuButton != null) {
				menuScript = new MenuButton[menuButton.Length];
				for (int i = 0; i < menuButton.Length; i ++) menuScript[i] = (MenuButton)menuButton[i].GetComponent("MenuButton");
			}
		}
		else SceneManager.LoadScene("intro_message");
	}
	
	public void  Update (){
		if (MainVars.started ) {
			// Deferred to the first Update so it runs after every MenuSelection.Start has applied
			// its own starting state, which would otherwise overwrite these values.
			if (!isInit ) { 
				isInit  = true;
				clearButtons();
				setValues();
			}
			controlCheck();
		}
	}
	
	private void  clearButtons (){
		if (menuScript != null) {
			for (int i = 0; i < menuScript.Length; i ++) {
				 menuScript[i].setState ( 0 ) ; 
			}
		}
	}
	
	private void  setValues (){
		graphicSelection[0].setState( MainVars.graphicsQuality == 0);
		graphicSelection[1].setState( MainVars.graphicsQuality == 1);
		graphicSelection[2].setState( MainVars.graphicsQuality == 2);
		audioSelection[0].setState ( MainVars.masterVolume  == 0);
		audioSelection[1].setState ( MainVars.pilotSubtitles );
		audioSelection[2].setState ( MainVars.pilotVoices );
		audioSelection[3].setState ( MainVars.crewVoices );
		controlSelection[0].setState ( !MainVars.reverseCommand );
		controlSelection[1].setState ( MainVars.reverseCommand );
		selectSelection[0].setState( MainVars.controlNear ) ; 
		selectSelection[1].setState( MainVars.controlZoom ) ; 
		selectSelection[2].setState( MainVars.control3x ) ; 
		staticSelection[0].setState( MainVars.densityStatic  == 0);
		staticSelection[1].setState( MainVars.densityStatic  == 1);
		staticSelection[2].setState( MainVars.densityStatic  == 2);
		staticSelection[3].setState( MainVars.densityStatic  == 3);
		atcSelection[0].setState( MainVars.densityATC  == 0);
		atcSelection[1].setState( MainVars.densityATC  == 1);
		atcSelection[2].setState( MainVars.densityATC  == 2);
		atcSelection[3].setState( MainVars.densityATC  == 3);
		paxSelection[0].setState( MainVars.densityPax  == 0);
		paxSelection[1].setState( MainVars.densityPax  == 1);
		paxSelection[2].setState( MainVars.densityPax  == 2);
		paxSelection[3].setState( MainVars.densityPax  == 3);
		serviceSelection[0].setState( MainVars.densityCatering );
		serviceSelection[1].setState( MainVars.densityBaggage );
		serviceSelection[2].setState( MainVars.densityCargo );
      AudioListener.pause = (MainVars.masterVolume == 0);
	}
	
	public void  nextScreen (){
		async = SceneManager.LoadSceneAsync("main_menu");
		loadingBar.Open();
	}
	
	public void  dataLoad (){
		// Needs nextScreen to have run first, since async is assigned only there.
		loadingBar.setValue(async.progress);
	}
	
	private void  controlCheck (){
		if (inputData.getButtonDown() ) {
			int i = 0;
			Vector3 _touchPos = inputData.getPosition();
			Ray _touchRay = thisCamera.ScreenPointToRay(_touchPos);
			RaycastHit _touchRaycast = new RaycastHit() ; 
			// Casts a ray up to 1000 units from the touch point and matches the hit object by
			// name.
			if (Physics.Raycast(_touchRay.origin, _touchRay.direction, out _touchRaycast, 1000f)) {
				if (menuButton != null) {
					i = 0; 
					for (; i < menuButton.Length; i ++) {
						// Only an idle button (state 0) can be pressed; it stays in state 1 until
						// release.
						if ((_touchRaycast.transform .name == menuButton[i].transform .name ) && (menuScript[i].getState() == 0)) {
							if (clickSnd != null) clickSnd.Play();
							buttonName = menuButton[i].transform.name;	
							menuScript[i].setState(1);
							break;
						}
					}
					i = 0; 
					for (; i < menuSelection.Length; i ++) {
						// Option taps count only when no action button was hit in this press.
						if ((_touchRaycast.transform .name == menuSelection[i].transform .name ) && (buttonName == string.Empty)) {
							if (clickSnd != null) clickSnd.Play();
							buttonName = "selection";
							switch (menuSelection[i].transform.name) {
								case "GRPLow":
									MainVars.graphicsQuality = 0;
									QualitySettings.SetQualityLevel(MainVars.graphicsQuality, true);
									break;
								case "GRPMed":
									MainVars.graphicsQuality = 1;
									QualitySettings.SetQualityLevel(MainVars.graphicsQuality, true);
									break;
								case "GRPHigh":
									MainVars.graphicsQuality = 2;
									QualitySettings.SetQualityLevel(MainVars.graphicsQuality, true);
									break;
								case "SNDNone":
									// Turning sound off also mutes both kinds of voice and forces
									// subtitles on, so pilot lines stay readable; turning sound
									// back on leaves the voices off.
									if (MainVars.masterVolume == 0) MainVars.masterVolume = 1;
									else {
										MainVars.masterVolume = 0;
										MainVars.pilotVoices = false;
										MainVars.crewVoices = false;
										MainVars.pilotSubtitles = true;
									}
									break;
								case "SNDSub":
									MainVars.pilotSubtitles = !MainVars.pilotSubtitles;
									// Turning subtitles off forces pilot voices and sound on, so
									// pilot lines are never dropped entirely.
									if (!MainVars.pilotSubtitles ) {
										MainVars.pilotVoices = true;
										MainVars.masterVolume = 1;
									}
									break;
								case "SNDPilot":
									MainVars.pilotVoices = !MainVars.pilotVoices;
									// The same rule from the other side: with no pilot voice,
									// subtitles are forced on.
									if (!MainVars.pilotVoices ) MainVars.pilotSubtitles = true;
									if (MainVars.pilotVoices ) MainVars.masterVolume = 1;
									break;
								case "SNDCrew":
									MainVars.crewVoices = !MainVars.crewVoices;
									if (MainVars.crewVoices ) MainVars.masterVolume = 1;
									break;
								case "CTRNormal":
									MainVars.reverseCommand = false;
									break;
								case "CTRInverted":
									MainVars.reverseCommand = true;
									break;
								// Static density also sets traffic density to the same level and
								// enables the director from level 1 up.
								case "STATNone":
									MainVars.densityStatic = 0;
									MainVars.densityTraffic = 0;
									MainVars.densityDirector = false;
									break; 
								case "STATFew":
									MainVars.densityStatic = 1;
									MainVars.densityTraffic = 1;
									MainVars.densityDirector = true;
									break; 
								case "STATNormal":
									MainVars.densityStatic = 2;
									MainVars.densityTraffic = 2;
									MainVars.densityDirector = true;
									break; 
								case "STATDense":
									MainVars.densityStatic = 3;
									MainVars.densityTraffic = 3;
									MainVars.densityDirector = true;
									break; 
								case "ATCNone":
									MainVars.densityATC = 0;
									break; 
								case "ATCFew":
									MainVars.densityATC = 1;
									break;
								case "ATCNormal":
									MainVars.densityATC = 2;
									break;
								case "ATCDense":
									MainVars.densityATC = 3;
									break;
								case "PAXNone":
									MainVars.densityPax = 0;
									break;
								case "PAXFew":
									MainVars.densityPax = 1;
									break;
								case "PAXNormal":
									MainVars.densityPax = 2;
									break;
								case "PAXDense":
									MainVars.densityPax = 3;
									break;
								case "SRVCattering":
									MainVars.densityCatering = !MainVars.densityCatering;
									break;
								case "SRVBaggage":
									MainVars.densityBaggage = !MainVars.densityBaggage;
									break;
								case "SRVCargo":
									MainVars.densityCargo = !MainVars.densityCargo;
									break;
								case "CTRCamera":
									MainVars.controlNear = !MainVars.controlNear ; 
									break;
								case "CTRZoom":
									MainVars.controlZoom = !MainVars.controlZoom ; 
									break;
								case "CTRSpeed":
									MainVars.control3x = !MainVars.control3x ; 
									break;
							}
							// Redraws every selector from MainVars, which also re-applies the
							// listener pause.
							setValues();
							break;
						}
					}
				}
			}
		}
		else
		if (inputData.getButtonUp() ) { 
			checkControl();
		}
	}
	
	/// <summary>
	/// Release handler: resets all action buttons to idle and acts on the one pressed; "selection"
	/// and empty names match no case.
	/// </summary>
	private void  checkControl (){
		clearButtons();
		switch (buttonName) {
			case "Close":
			   // Settings are saved before the fade, whose end calls nextScreen.
			   MainVars.saveVars();
				fadeControl.fadeOut();
				break;
			case "Reset":
				wndReset.WindowOpen();
				break;
		}
		buttonName = string.Empty;
	}
	
	private void  resetData (){
		MainVars.dataReset();
	}
}
