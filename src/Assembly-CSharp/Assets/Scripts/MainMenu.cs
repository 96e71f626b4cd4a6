/*
 * Runs the main menu scene. Start sends the player to intro_message unless MainVars.started is
 * set; otherwise it applies quality and audio settings and connects windows and buttons to
 * callbacks wrapped in MethodCallable. Update initialises on the first frame and calls cloudLogin
 * once after 0.5 s. It also passes on the window flags killMe and cashChange, and opens the
 * corrupted-data window once. Leaving the menu fades out; nextScreen then reads exitFunction to
 * choose the next scene. purchaseFunc records which window to reopen after a purchase.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public MenuLabel coinText;

	public FadeControl fadeControl;

	public LoadingBar loadingBar;

	public PurchaseWindow wndPurchase;

	public AirportWindow wndAirport;

	public AircraftWindow wndAircraft;

	public SetupWindow wndSetup;

	public CorruptedWindow wndCorrupted;

	public ResetWindow wndReset;

	public ControlButton[] buttonList;

	private bool isInit;

	/// <summary>
	/// Seconds to wait after the first frame before cloudLogin; GameCenterStart makes this happen
	/// only once.
	/// </summary>
	private float startCloud;

	private AsyncOperation async;

	/// <summary>
	/// 1 loads the chosen airport and 0 returns to intro_message; nextScreen reads it after the
	/// fade.
	/// </summary>
	private int exitFunction;

	private AudioSource cashSound;

	private float lastCash;

	/// <summary>
	/// 0 reopens nothing, 1 reopens the airport window and 2 reopens the aircraft window when the
	/// purchase window closes.
	/// </summary>
	private int purchaseFunc;

	private bool corruptedOpen;

	public MainMenu()
	{
		startCloud = 0.5f;
	}

	/// <summary>
	/// The buttonList indices below must match the scene's button order.
	/// </summary>
	public virtual void Start()
	{
		Time.timeScale = 1f;
		MainVars.WindowLocked = false;
		MainVars.InputLocked = true;
		MainVars.GamePaused = false;
		if (MainVars.started)
		{
			QualitySettings.SetQualityLevel(MainVars.graphicsQuality, applyExpensiveChanges: true);
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
			QualitySettings.vSyncCount = MainVars.graphicsSync;
			Application.targetFrameRate = 30;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			Resources.UnloadUnusedAssets();
			AudioListener.volume = 1f;
			AudioListener.pause = MainVars.masterVolume == 0;
			fadeControl.SetControl(new MethodCallable(fadeEnd), new MethodCallable(nextScreen));
			loadingBar.SetControl(new MethodCallable(dataLoad));
			wndPurchase.SetControl(new MethodCallable(windowCheck), new MethodCallable(purchaseExit), new MethodCallable(purchaseExit));
			wndAirport.SetControl(new MethodCallable(windowCheck), new MethodCallable(aircraftOpen), new MethodCallable(airportPlay), new MethodCallable(airportPurchase));
			wndAircraft.SetControl(new MethodCallable(windowCheck), new MethodCallable(airportOpen), new MethodCallable(aircraftPurchase));
			wndSetup.SetControl(new MethodCallable(windowCheck), new MethodCallable(resetCheck));
			wndCorrupted.SetControl(new MethodCallable(windowCheck));
			wndReset.SetControl(new MethodCallable(windowCheck), new MethodCallable(dataReset));
			buttonList[0].SetControl(new MethodCallable(prevScreen));
			buttonList[1].SetControl(new MethodCallable(MainVars.showLeaderboard));
			buttonList[2].SetControl(new MethodCallable(MainVars.showAchievements));
			buttonList[3].SetControl(new MethodCallable(setupOpen));
			buttonList[4].SetControl(new MethodCallable(purchaseOpen));
			buttonList[5].SetControl(new MethodCallable(airportOpen));
			cashSound = transform.GetComponent<AudioSource>();
		}
		else
		{
			SceneManager.LoadScene("intro_message");
		}
	}

	public virtual void Update()
	{
		if (MainVars.started)
		{
			// Runs on the first frame rather than in Start, so the setup Start does is already in
			// place.
			if (!isInit)
			{
				isInit = true;
				wndAircraft.startUp();
				MainVars.cloudSync();
				setCoins(playSound: false);
				fadeControl.fadeIn();
				windowCheck();
			}
			else if (startCloud > 0f && !MainVars.GameCenterStart)
			{
				startCloud -= Time.deltaTime;
				if (startCloud <= 0f)
				{
					MainVars.GameCenterStart = true;
					startCloud = 0f;
					MainVars.cloudLogin();
				}
			}
			// The airport window only raises flags; the menu acts on them here, once per frame.
			if (wndAirport.killMe)
			{
				wndAirport.unloadAirport();
			}
			if (wndAirport.cashChange || wndAircraft.cashChange)
			{
				wndAirport.cashChange = false;
				wndAircraft.cashChange = false;
				setCoins(playSound: true);
			}
			// corruptedOpen stops the window from reopening on every frame while the flag stays
			// set.
			if (MainVars.isCorrupted && !corruptedOpen)
			{
				corruptedOpen = true;
				wndCorrupted.WindowOpen();
			}
		}
	}

	public virtual void nextScreen()
	{
		if (exitFunction == 1)
		{
			MainVars.SavedAirport = MainVars.CurrentAirport;
			// Scene names are zero-padded: CurrentAirport 3 loads "Airport03".
			async = SceneManager.LoadSceneAsync("Airport" + MainVars.CurrentAirport.ToString("00"));
			loadingBar.Open();
		}
		else SceneManager.LoadScene("intro_message");
	}

	public virtual void fadeEnd()
	{
		windowCheck();
	}

	/// <summary>
	/// The loading bar calls this to show the progress of the scene load started in nextScreen.
	/// </summary>
	public virtual void dataLoad()
	{
		loadingBar.setValue(async.progress);
	}

	public virtual void purchaseOpen()
	{
		purchaseFunc = 0;
		wndPurchase.WindowOpen(0f);
	}

	/// <summary>
	/// Refreshes the coin count, because a purchase may have changed it.
	/// </summary>
	public virtual void purchaseExit()
	{
		setCoins(playSound: true);
		int func = purchaseFunc;
		if (func == 1)
		{
			wndAirport.WindowOpen();
		}
		else if (func == 2)
		{
			wndAircraft.WindowOpen(refreshList: false);
		}
	}

	public virtual void airportOpen()
	{
		wndAirport.WindowOpen();
	}

	public virtual void aircraftOpen()
	{
		wndAircraft.WindowOpen(refreshList: true);
	}

	public virtual void airportPlay()
	{
		exitFunction = 1;
		fadeControl.fadeOut();
		windowCheck();
	}

	public virtual void airportPurchase(float value)
	{
		purchaseFunc = 1;
		wndPurchase.WindowOpen(value);
	}

	public virtual void aircraftPurchase(float value)
	{
		purchaseFunc = 2;
		wndPurchase.WindowOpen(value);
	}

	public virtual void setupOpen()
	{
		wndSetup.WindowOpen();
	}

	public virtual void prevScreen()
	{
		exitFunction = 0;
		MainVars.cloudLogout();
		fadeControl.fadeOut();
		windowCheck();
	}

	/// <summary>
	/// A button is active only when neither WindowLocked nor InputLocked is set. Windows and fade
	/// callbacks call this so the buttons follow those flags.
	/// </summary>
	public virtual void windowCheck()
	{
		for (int i = 0; i < buttonList.Length; i++)
		{
			ControlButton controlButton = buttonList[i];
			bool buttonActive = !MainVars.WindowLocked;
			if (buttonActive)
			{
				buttonActive = !MainVars.InputLocked;
			}
			controlButton.buttonActive = buttonActive;
			buttonList[i].buttonSet();
		}
	}

	/// <summary>
	/// Opens the reset confirmation only when the setup window set dataReset.
	/// </summary>
	public virtual void resetCheck()
	{
		if (wndSetup.dataReset)
		{
			wndReset.WindowOpen();
		}
	}

	public virtual void dataReset()
	{
		MainVars.dataReset();
	}

	/// <summary>
	/// The count is shown rounded to a whole number. The sound plays only when cash rose since the
	/// last call, and the first call in Update passes false.
	/// </summary>
	private void setCoins(bool playSound)
	{
		float cash = StoreManager.getCash();
		coinText.setText(cash.ToString("0"));
		if (lastCash < cash && playSound && cashSound != null)
		{
			cashSound.Play();
		}
		lastCash = cash;
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// Adapts a delegate to the callable type the windows and buttons accept.
	/// </summary>
	private class MethodCallable : Boo.Lang.ICallable
	{
		private Delegate method;

		public MethodCallable(Delegate newMethod)
		{
			method = newMethod;
		}

		/// <summary>
		/// DynamicInvoke needs args to match the delegate's parameters, for example one float for
		/// airportPurchase, or it throws.
		/// </summary>
		public object Call(object[] args)
		{
			return method.DynamicInvoke(args);
		}
	}
}
