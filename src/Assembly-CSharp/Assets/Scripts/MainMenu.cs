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

	private float startCloud;

	private AsyncOperation async;

	private int exitFunction;

	private AudioSource cashSound;

	private float lastCash;

	private int purchaseFunc;

	private bool corruptedOpen;

	public MainMenu()
	{
		startCloud = 0.5f;
	}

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
			Screen.sleepTimeout = -1;
			Resources.UnloadUnusedAssets();
			AudioListener.volume = 1f;
			AudioListener.pause = MainVars.masterVolume == 0;
			fadeControl.SetControl(fadeEnd, nextScreen);
			loadingBar.SetControl(dataLoad);
			wndPurchase.SetControl(windowCheck, purchaseExit, purchaseExit);
			wndAirport.SetControl(windowCheck, aircraftOpen, airportPlay, airportPurchase);
			wndAircraft.SetControl(windowCheck, airportOpen, aircraftPurchase);
			wndSetup.SetControl(windowCheck, resetCheck);
			wndCorrupted.SetControl(windowCheck);
			wndReset.SetControl(windowCheck, dataReset);
			buttonList[0].SetControl(prevScreen);
			buttonList[1].SetControl(MainVars.showLeaderboard);
			buttonList[2].SetControl(MainVars.showAchievements);
			buttonList[3].SetControl(setupOpen);
			buttonList[4].SetControl(purchaseOpen);
			buttonList[5].SetControl(airportOpen);
			cashSound = (AudioSource)transform.GetComponent<AudioSource>();
		}
		else
		{
			SceneManager.LoadScene("intro_message");
		}
	}

	public virtual void Update()
	{
		MainMenu mainMenu = this;
		if (MainVars.started)
		{
			if (!isInit)
			{
				isInit = true;
				wndAircraft.startUp();
				MainVars.cloudSync();
				mainMenu.setCoins(playSound: false);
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
			if (wndAirport.killMe)
			{
				wndAirport.unloadAirport();
			}
			if (wndAirport.cashChange || wndAircraft.cashChange)
			{
				wndAirport.cashChange = false;
				wndAircraft.cashChange = false;
				mainMenu.setCoins(playSound: true);
			}
			if (MainVars.isCorrupted && !corruptedOpen)
			{
				corruptedOpen = true;
				wndCorrupted.WindowOpen();
			}
		}
	}

	public virtual void nextScreen()
	{
		int exitFunc = exitFunction;
		if (exitFunc == 1)
		{
			MainVars.SavedAirport = MainVars.CurrentAirport;
			async = SceneManager.LoadSceneAsync("Airport" + MainVars.CurrentAirport.ToString("00"));
			loadingBar.Open();
		}
	}

	public virtual void fadeEnd()
	{
		windowCheck();
	}

	public virtual void dataLoad()
	{
		loadingBar.setValue(async.progress);
	}

	public virtual void purchaseOpen()
	{
		purchaseFunc = 0;
		wndPurchase.WindowOpen(0f);
	}

	public virtual void purchaseExit()
	{
		MainMenu mainMenu = this;
		mainMenu.setCoins(playSound: true);
		int func = purchaseFunc;
		if (func == 1)
		{
			wndAirport.WindowOpen();
		}
		else if (func == 2)
		{
			wndAircraft.WindowOpen(openAirport: false);
		}
	}

	public virtual void airportOpen()
	{
		wndAirport.WindowOpen();
	}

	public virtual void aircraftOpen()
	{
		wndAircraft.WindowOpen(openAirport: true);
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
}
