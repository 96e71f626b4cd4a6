/*
 * Drives the airport selection screen. WindowOpen shows the panel, raises the window and input
 * locks in MainVars, and fills the view through setAirport. The back and next buttons step
 * MainVars.CurrentAirport between 0 and lastAirport and redraw the view. setAirport loads the
 * title, shield and airport prefab for the current index, then sets the buy and play buttons from
 * ownership in StoreManager. airportPurchase either closes the window and hands the shortfall to
 * the purchase callback, or buys the airport and marks a cloud save that WindowClose performs;
 * callbacks come from SetControl and are skipped when null.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityEngine.UI;

[Serializable()]
public class AirportWindow : MonoBehaviour
{
	public GameObject airportImage;
    public AirportFeatures features;
    public Image titleImage;
    public GameObject emergencyLabel;
    public GameObject priceLabel;
    public ControlButton[] buttonList;
    public Image levelShield;
    public Text levelText;
    public RectTransform levelBar;
    public Text takeoffText;
    public Text missedText;
	/// <summary>
	/// Highest airport index the next button can reach; setAirport disables that button once
	/// CurrentAirport equals it.
	/// </summary>
	public int lastAirport = 6;
    /// <summary>
    /// Set by WindowClose and cleared by unloadAirport, so the loaded prefab outlives the close
    /// until unloadAirport runs.
    /// </summary>
    public bool killMe = false;
    /// <summary>
    /// Raised after a successful purchase and never reset in this class, so whoever reads it has to
    /// clear it.
    /// </summary>
    public bool cashChange = false;

    private bool isOpened = false;
    /// <summary>
    /// Blocks re-entry into airportPurchase while it runs; both branches clear it before returning,
    /// and WindowOpen also resets it.
    /// </summary>
    private bool isLocked = false;
	private GameObject airportObject;
    private GameObject windowObject;
    private ICallable controlFunction;
    private ICallable playFunction;
    private ICallable purchaseFunction;
    private ICallable aircraftFunction;
    private AudioSource purchaseSound;
    /// <summary>
    /// Set by a successful purchase so the cloud save waits for WindowClose instead of running
    /// during browsing.
    /// </summary>
    private bool cloudSync = false;

    // Use this for initialization
    public virtual void Start()
    {
        // Lookups run only once MainVars.started is set; otherwise windowObject and purchaseSound
        // stay null and later null checks skip them.
        if (MainVars.started)
        {

            windowObject = transform.FindChild("Window").gameObject;
            purchaseSound = this.GetComponent<AudioSource>();
        }
    }

    public virtual void SetControl (ICallable ctrFunction, ICallable aircraftFunc, ICallable playFunc, ICallable purchaseFunc)
    {
        controlFunction = ctrFunction;
        aircraftFunction = aircraftFunc;
        playFunction = playFunc;
        purchaseFunction = purchaseFunc;
    }

	public virtual bool isOpen ()
    {
		return isOpened;
	}

    public virtual void WindowOpen ()
    {
        if (!isOpened)
        {
            isOpened = true;
            isLocked = false;
            MainVars.WindowLocked = true;
            MainVars.InputLocked = true;
            if (windowObject != null) windowObject.SetActive(true);
            // The control callback gets no arguments on either open or close; isOpen already
            // reports the new state when it runs.
            if (controlFunction != null) controlFunction.Call(new object[0]);
            airportImage.SetActive(true);
            setAirport();
        }
    }

    public virtual void WindowClose ()
    {
        if (isOpened)
        {
            isOpened = false;
            MainVars.WindowLocked = false;
            MainVars.InputLocked = false;
            if (windowObject != null) windowObject.SetActive(false);
            if (controlFunction != null) controlFunction.Call(new object[0]);
            airportImage.SetActive(false);
            // Only marks the airport prefab for unloading; it is not destroyed here.
            killMe = true;
            // A purchase made while open causes one cloud save on close; clearing the flag first
            // stops later closes from saving again.
            if (cloudSync)
            {
                cloudSync = false;
                MainVars.cloudBuffer = true;
                MainVars.cloudSave();
            }
        }
    }

    public virtual void aircraftOpen()
    {
        // Closing first releases the window and input locks before the aircraft callback takes
        // over.
        WindowClose();
        if (aircraftFunction != null) aircraftFunction.Call(new object[0]);
    }

    public virtual void airportPurchase()
    {
        if (!isLocked)
        {
            isLocked = true;
            float tFund = StoreManager.getCash();
            // Store ids use the index with no padding, e.g. airport 3 is airport_3, while resource
            // paths use two digits such as Airport03.
            float tNeeded = StoreManager.getItemPrice("airport_" + MainVars.CurrentAirport.ToString("0"));
            // Example: cash 300 against price 500 closes the window and passes 200 to the purchase
            // callback as the missing amount.
            if (tFund < tNeeded)
            {
                WindowClose();
                if (purchaseFunction != null) purchaseFunction.Call(new object[] { tNeeded - tFund });
            }
            else
            {
                // If buyProduct returns false nothing changes and the window stays as it was.
                if (StoreManager.buyProduct("airport_" + MainVars.CurrentAirport.ToString("0")))
                {
                    cashChange = true;
                    if (purchaseSound != null) purchaseSound.Play();
                    setAirport();
                    cloudSync = true;
                }
            }
            isLocked = false;
        }
    }

    public virtual void playGame()
    {
        if (playFunction != null)
        {
            WindowClose();
            if (playFunction != null) playFunction.Call(new object[0]);
        }
    }

    public virtual void airportBack()
    {
        if (MainVars.CurrentAirport > 0)
        {
            MainVars.CurrentAirport--;
            setAirport();
        }
    }

    public virtual void airportNext()
    {
        if (MainVars.CurrentAirport < lastAirport)
        {
            MainVars.CurrentAirport++;
            setAirport();
        }
    }

	public virtual void unloadAirport(){
        killMe = false;
		if (airportObject != null) {
			Destroy(airportObject);
			airportObject = null;
		}
    }

    /// <summary>
    /// AirportData is indexed directly, so it needs an entry for every index from 0 to lastAirport.
    /// </summary>
    void setAirport()
    {
        Texture2D tTex = ResourceData.texture2DLoad("Airports/Prefab/Titles/Airport" + MainVars.CurrentAirport.ToString("00"));
        LevelData airData = MainVars.AirportData[MainVars.CurrentAirport];
        float tProg = 0;

        float tIndex = airData.CurrentLevel;
        // The shield changes every ten levels and is capped at 9, e.g. level 37 gives Level3 and
        // level 120 gives Level9.
        float tSpr = Mathf.Floor(tIndex/10);
        if (tSpr > 9) tSpr = 9;
        Texture2D tShield = ResourceData.texture2DLoad("Menus/Shields/Level" + tSpr.ToString("0"));
		// The old prefab is destroyed before the new one is loaded under the Airport child, so
		// only one airport model exists at a time.
		unloadAirport();
		airportObject = ResourceData.objectLoad("Airports/Prefab/Airport"+MainVars.CurrentAirport.ToString("00"),airportImage.transform.FindChild("Airport").gameObject.transform);
		airportObject.SetActive(true);
        if (features != null)
            features.setAirport();

        // Slot 2 is enabled only for unowned airports and slot 3 only for owned ones; slots 0 and
        // 1 are the back and next buttons set below.
        if (StoreManager.isOwn("airport_" + MainVars.CurrentAirport.ToString("0")))
        {
            priceLabel.SetActive(false);
            buttonList[2].buttonEnabled = false;
            buttonList[3].buttonEnabled = true;
        }
        else
        {
            priceLabel.transform.FindChild("Price Text").GetComponent<Text>().text = "$" + StoreManager.getItemPrice("airport_" + MainVars.CurrentAirport.ToString("0")).ToString("0");
            priceLabel.SetActive(true);
            buttonList[2].buttonEnabled = true;
            buttonList[3].buttonEnabled = false;
        }

        buttonList[0].buttonEnabled = MainVars.CurrentAirport > 0;
        buttonList[1].buttonEnabled = MainVars.CurrentAirport < lastAirport;
        buttonList[0].buttonSet();
        buttonList[1].buttonSet();
        buttonList[2].buttonSet();
        buttonList[3].buttonSet();
        titleImage.sprite = Sprite.Create(tTex, new Rect(0, 0, tTex.width, tTex.height), new Vector2(0.5f, 0.5f), 100);

        // Bar fraction is LevelAircraft over MaxAircraft, e.g. 15 of 60 gives 0.25; with
        // MaxAircraft 0 it stays 0 and no division happens.
        if (airData.MaxAircraft > 0)
        {
            float tVal = airData.LevelAircraft;
            float tMax = airData.MaxAircraft;
            tProg = tVal / tMax;
        }

        takeoffText.text = airData.TotalAircraft.ToString("0");
        // Missed counts appear only from level 2 on; lower levels show placeholders.
        if (airData.CurrentLevel > 1)
            missedText.text = airData.CurrentMissed.ToString("0") + "/" + airData.MaxMissed.ToString("0");
        else
            missedText.text = "--/--";
        levelText.text = airData.CurrentLevel.ToString("0");

        levelShield.sprite = Sprite.Create(tShield, new Rect(0, 0, tShield.width, tShield.height), new Vector2(0.5f, 0.5f), 100);
        // Only the x axis is scaled, so tProg 0.25 draws the bar at a quarter of its width.
        levelBar.localScale = new Vector3(tProg, 1, 1);

        if (emergencyLabel != null)
        {
            emergencyLabel.SetActive(airData.haveEmergencies);
        }
    }

    public virtual void Main () {
    }
}
