/*
 * Start sets the level up only when MainVars.started is true: it builds the fleet from the
 * selected liveries, parks aircraft at unlocked gates, hooks each window and button to a handler
 * and starts the fade. Otherwise it loads the intro_message scene. Each Update advances game time
 * and keeps the timetable filled ahead. It then gathers flags over all live aircraft and runs
 * flightCheck on every timetable entry, which spawns, starts, scores or removes flights. timetable
 * and aircraft are parallel lists: entry i of one belongs to entry i of the other, and each add or
 * remove touches both. The refresh flag defers redraws of the flight board and the time window to
 * the next Update.
 */
using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityEngine.SceneManagement;

// The airport scene's controller: timetable, aircraft, clearances, scoring and the in-game windows of one level.
[Serializable]
public class AirportControl : MonoBehaviour
{
	public FadeControl fadeControl;

	public TitleBar titleBar;

	public LevelPass levelPass;

	public ControlMenu controlMenu;

	public FlightBoard flightBoard;

	public ControlButton[] buttonList;

	public PauseWindow wndPause;

	public GateWindow wndGate;

	public GateBuyWindow wndGateBuy;

	public MoreGatesWindow wndMoreGates;

	public RunwayWindow wndRunway;

	public TryAgainWindow wndTryAgain;

	public TimeWindow wndTime;

	public RadarWindow wndRadar;

	public DayControl dayControl;

	public RainVars rainVars;

	public FireControl fireControl;

	public WindowView windowView;

	public FadeText fadeText;

	public BonusText bonusText;

	public SceneData sceneData;

	public GateList gates;

	public AirportWaypoint[] StartPoint;

	public MapPositionCalc mapPosition;

	public AchievementData[] achievementList;

	/// <summary>
	/// How many aircraft Start parks; fewer are parked if there are fewer unlocked gates.
	/// </summary>
	public int parkedAircraft;

	/// <summary>
	/// Seconds of game time between scheduled flights; Start also spaces its parked flights by it.
	/// </summary>
	public float arrivalInterval;

	public float previousTime;

	/// <summary>
	/// Coins levelResume takes to clear a failed level; also passed to the try-again window.
	/// </summary>
	public float resumePrice;

	private LevelData levelData;

	private Destinations destinations = new Destinations();

	private List<ModelListData> fleetModel = new List<ModelListData>();

	private List<AircraftLiveries> fleetLivery = new List<AircraftLiveries>();

	private List<TimetableField> timetable = new List<TimetableField>();

	/// <summary>
	/// Null until the flight's aircraft loads, and null again when a finished non-emergency
	/// aircraft leaves while its flight's Status is not 4.
	/// </summary>
	private List<AircraftControl> aircraft = new List<AircraftControl>();

	/// <summary>
	/// Loaded aircraft shown on the flight board, in timetable order; rebuilt only on refresh, so
	/// board row indexes stay valid until then.
	/// </summary>
	private List<AircraftControl> board = new List<AircraftControl>();

	private AircraftControl selected;

	/// <summary>
	/// Seconds of play; it stops while the level has failed, and all timetable times are measured
	/// in it.
	/// </summary>
	private float gameTime;

	private float nextArrival;

	private bool refresh;

	/// <summary>
	/// Whether flightCheck may spawn an arriving aircraft this frame; cleared after the first
	/// spawn.
	/// </summary>
	private bool permit;

	/// <summary>
	/// Gate the buy window was opened for; gateBuy reads it.
	/// </summary>
	private int buyGate;

	/// <summary>
	/// 1 makes nextScreen reload this airport instead of going to the main menu.
	/// </summary>
	private int exitFunction;

	/// <summary>
	/// Seconds until the next weather change; it stays 0, so nothing changes, until fadeEnd first
	/// calls setWeather.
	/// </summary>
	private float weatherTime;

	/// <summary>
	/// Set once the emergency countdown reaches zero; emergencyEnd clears it.
	/// </summary>
	private bool collapse;

	private bool runwayFree;

	private AircraftControl emergency;

	private AircraftControl viewed;

	/// <summary>
	/// Clock minute that corresponds to gameTime 0; set in fadeEnd and used by clock.
	/// </summary>
	private float dayStart;

	public AirportControl()
	{
		parkedAircraft = 1;
		arrivalInterval = 240f;
		previousTime = 450f;
		resumePrice = 200f;
	}

	public virtual void Start()
	{
		Time.timeScale = 1f;
		MainVars.WindowLocked = false;
		MainVars.InputLocked = true;
		MainVars.GamePaused = false;
		if (MainVars.started)
		{
			levelData = MainVars.AirportData[MainVars.CurrentAirport];
			levelData.Clear(achievementList);
			// Gates whose store price is 0 are given through the store before the gates start up.
			for (int i = 0; i < gates.gateList.Length; i++)
			{
				if (StoreManager.getItemPrice(gates.gateList[i].storeName) == 0f)
				{
					StoreManager.giveItemEnabled(gates.gateList[i].storeName);
				}
			}
			gates.startUp();
			sceneData.startUp();
			AircraftWindow.readAircraftSelected(sceneData);
			// Each selected livery adds one entry to both fleetModel and fleetLivery, so the two
			// lists share indexes, and a model with two selected liveries appears twice.
			// TimetableField.ListItem indexes both lists.
			for (int i = 0; i < sceneData.aircraftData.Count; i++)
			{
				for (int j = 0; j < sceneData.aircraftData[i].liveries.Count; j++)
				{
					if (sceneData.aircraftData[i].liveries[j].Selected)
					{
						fleetModel.Add(sceneData.aircraftData[i]);
						fleetLivery.Add(sceneData.aircraftData[i].liveries[j]);
					}
				}
			}
			// Walks the gates in order and parks at unlocked ones until parkedAircraft are placed;
			// the nth parked flight is scheduled at arrivalInterval * n.
			for (int i = 0, n = 0; i < gates.gateList.Length && n < parkedAircraft; i++)
			{
				if (!gates.gateList[i].gateLocked())
				{
					TimetableField t = addFlight(arrivalInterval * n, parked: true);
					t.SetGateClosed(gameTime, i, gates.gateList[i].gateName);
					AircraftControl a = load(t, t.DepartureID);
					// load does not touch the lists, so the aircraft goes into the null slot
					// addFlight just appended.
					aircraft[aircraft.Count - 1] = a;
					a.darkStart(0, i, 0f, isGateOpen: false, aptCollapsed: false);
					n++;
				}
			}
			fadeControl.SetControl(new MethodCallable(fadeEnd), new MethodCallable(nextScreen));
			controlMenu.SetControl(new IndexCallable(command));
			flightBoard.SetProcess(new IndexCallable(aircraftSelect), new IndexCallable(boardFill));
			wndPause.SetControl(new MethodCallable(windowCheck));
			wndGate.SetControl(new MethodCallable(windowCheck), new IndexCallable(gateSelect));
			wndGateBuy.SetControl(new MethodCallable(windowCheck), new MethodCallable(gateBuy));
			wndRunway.SetControl(new MethodCallable(windowCheck), new IndexCallable(runwaySelect));
			wndTryAgain.SetControl(new MethodCallable(windowCheck), new MethodCallable(levelResume), new MethodCallable(levelReload));
			wndTime.SetControl(new MethodCallable(windowCheck));
			wndRadar.SetControl(new MethodCallable(windowCheck));
			buttonList[0].SetControl(new MethodCallable(wndPause.WindowOpen));
			buttonList[1].SetControl(new MethodCallable(wndTime.WindowOpen));
			buttonList[2].SetControl(new MethodCallable(wndRadar.WindowOpen));
			buttonList[3].SetControl(new MethodCallable(speedUp));
			buttonList[3].buttonEnabled = MainVars.control3x;
			titleBar.setValues(playSound: false);
			fadeControl.fadeIn();
			// Makes the first Update fill the flight board and the time window.
			refresh = true;
		}
		else
		{
			SceneManager.LoadScene("intro_message");
		}
	}

	public virtual void Update()
	{
		if (MainVars.started && !MainVars.GamePaused)
		{
			// PauseAll follows the level's fail flag every frame. While it is set, deltaTime is 0,
			// so game time, the collapse countdown and the weather timer stop, but flights are
			// still checked.
			MainVars.PauseAll = levelData.LevelFail;
			float deltaTime = MainVars.PauseAll ? 0f : Time.deltaTime;
			gameTime += deltaTime;
			// Keeps flights scheduled two intervals ahead. With arrivalInterval 240 and gameTime
			// 0, nextArrival goes from 0 to 240 and then 480, adding a flight at each, and stops
			// at 720.
			while (nextArrival <= gameTime + arrivalInterval * 2f)
			{
				nextArrival += arrivalInterval;
				addFlight(nextArrival, parked: false);
			}
			// Starts true unless paused and is ANDed with every live aircraft's permitNewAircraft,
			// so any one aircraft can hold back all new arrivals.
			permit = !MainVars.PauseAll;
			runwayFree = true;
			MainVars.trafficStop = false;
			for (int i = 0; i < aircraft.Count; i++)
			{
				if (aircraft[i] != null)
				{
					permit = permit && aircraft[i].permitNewAircraft;
					// The runway is free when every live aircraft is either the emergency one, or
					// allows new aircraft and is off the runway.
					runwayFree = runwayFree && (aircraft[i] == emergency || aircraft[i].permitNewAircraft && !aircraft[i].onRunway);
					MainVars.trafficStop = MainVars.trafficStop || aircraft[i].trafficStop;
					aircraft[i].setEnvironment(dayControl.lightStatus(), dayControl.aircraftLights(), dayControl.smokeColor());
				}
			}
			if (levelData.haveEmergencies)
			{
				fireControl.setEnvironment(dayControl.smokeColor());
				// Before a collapse the countdown runs faster by emergencyRate; a rate of 0.5
				// removes 1.5 s per second of play. After a collapse, clearRunway is called each
				// frame while the fire has started and the runway is free.
				if (!collapse)
				{
					MainVars.collapseTime -= deltaTime * (1 + MainVars.emergencyRate);
					collapse = MainVars.collapseTime <= 0f || TestVersion.forceCollapse;
				}
				else if (fireControl.started && runwayFree)
				{
					fireControl.clearRunway();
				}
			}
			if (weatherTime > 0f)
			{
				weatherTime -= deltaTime;
				// When the timer runs out, any non-clear weather returns to clear (0). Clear
				// weather picks 1, 2 or 3, since the int Random.Range excludes 4, and forceRain
				// always gives 1. setWeather restarts the timer.
				if (weatherTime <= 0f)
				{
					setWeather(TestVersion.forceRain ? 1 : (levelData.weatherState > 0 ? 0 : UnityEngine.Random.Range(1, 4)));
				}
			}
			if (viewed == null)
			{
				windowView.clear();
			}
			// Walked from the end because flightCheck may remove entry i from both lists, which
			// shifts only entries already checked.
			for (int i = timetable.Count - 1; i >= 0; i--)
			{
				flightCheck(i);
			}
			if (refresh)
			{
				refresh = false;
				board = aircraft.FindAll(a => a != null && a.listShow);
				flightBoard.ListFill(board.Count);
				timeFill();
			}
			for (int i = 0; i < board.Count; i++)
			{
				flightBoard.setAlert(i, board[i].getAlert());
				flightBoard.setTimer(i, (int)board[i].aircraftStatus, board[i].serviceTime, board[i].serviceMaxTime);
			}
			bool[] btEnabled = commands();
			bool[] btAlert = new bool[btEnabled.Length];
			for (int i = 0; i < btAlert.Length; i++)
			{
				// getAlert is reached only when an entry is true, and commands returns all false
				// with no selection, so selected is not null here.
				btAlert[i] = btEnabled[i] && selected.getAlert();
			}
			// Status -1 tells the menu that no aircraft is selected.
			controlMenu.SetMenu(selected == null ? -1 : (int)selected.aircraftStatus, btEnabled, btAlert, isStorm: levelData.weatherState == 2, isLocked: false, !MainVars.InputLocked);
			if (selected != null)
			{
				wndRadar.setRunway(selected.currentRWY);
			}
		}
		if (MainVars.started && (MainVars.GamePaused || MainVars.PauseAll))
		{
			dayControl.ambientStop();
		}
		else if (MainVars.started)
		{
			dayControl.ambientPlay();
		}
	}

	private void flightCheck(int i)
	{
		TimetableField t = timetable[i];
		AircraftControl a = aircraft[i];
		// True from CheckTimes means a new delay, which is counted in the level data and redrawn.
		if (t.CheckTimes(gameTime))
		{
			levelData.setDelay();
			refresh = true;
		}
		if (a == null)
		{
			// A flight with Status 0 and no aircraft spawns once its start time has passed and no
			// aircraft holds back arrivals. Only one spawns per frame because permit is then
			// cleared.
			if (t.Status == 0 && t.StartTime <= gameTime && permit)
			{
				permit = false;
				refresh = true;
				aircraft[i] = load(t, t.ArriveID);
				// isCollapsed is true only while a collapse is on and no emergency aircraft
				// exists; an aircraft that reports collapsed becomes the emergency.
				aircraft[i].flightStart(0, 0, aptCollapsed: collapse, isCollapsed: collapse && emergency == null);
				if (aircraft[i].collapsed > 0)
				{
					emergency = aircraft[i];
				}
				// Landing waits for the player's clearance, which command 0 gives.
				aircraft[i].canLand = false;
				t.Status = 1;
			}
		}
		else if (t.Status == 98 && t.DepartureTime <= gameTime)
		{
			// When a flight in status 98 reaches its departure time, the aircraft takes the
			// departure code and starts from the gate. It gets the lateness as a zero or negative
			// offset.
			t.OpenGate(gameTime);
			a.setFlightCode(t.DepartureID);
			a.groundStart(t.DepartureTime - gameTime);
		}
		else if (a.newStatus)
		{
			// Cleared first so each status change is handled only once.
			a.newStatus = false;
			refresh = true;
			switch ((int)a.aircraftStatus)
			{
				case 1:
					t.SetGoaround(gameTime);
					break;
				case 2:
					// Status only moves forward to 2 and never back.
					if (t.Status < 2)
					{
						t.Status = 2;
					}
					break;
				case 4:
					moreGates();
					break;
				case 5:
					a.gateTime = t.GateTime;
					a.startService();
					break;
				case 7:
				case 8:
					// Pushback is recorded once, while the flight is at status 3, and the
					// departure code then replaces the arrival code.
					if (t.Status == 3)
					{
						t.SetPushback();
						a.setFlightCode(t.DepartureID);
					}
					break;
				case 15:
					// In status 15 the aircraft is done. The emergency aircraft is removed after
					// the bonus check. A flight at Status 4 earns its model's landing income and
					// is removed. Any other flight keeps its timetable entry with no aircraft.
					a.killAll();
					if (a == emergency)
					{
						emergencyEnd(saved: true);
						// Removing index i from both lists keeps them aligned.
						timetable.RemoveAt(i);
						aircraft.RemoveAt(i);
					}
					else if (t.Status == 4)
					{
						levelData.AddAircraft(fleetModel[t.ListItem].incomeLand, levelPass: true);
						if (levelData.LevelAdd)
						{
							levelPass.startAnimation(levelData.CurrentLevel);
							levelData.LevelAdd = false;
						}
						titleBar.setValues(playSound: true);
						timetable.RemoveAt(i);
						aircraft.RemoveAt(i);
					}
					else
					{
						aircraft[i] = null;
					}
					break;
				case 16:
					// In status 16 the flight is missed: it is counted and removed. If this makes
					// the level fail, the try-again window opens at resumePrice.
					a.killAll();
					if (a == emergency)
					{
						emergencyEnd(saved: false);
					}
					levelData.AddMissed();
					titleBar.setValues(playSound: false);
					timetable.RemoveAt(i);
					aircraft.RemoveAt(i);
					if (levelData.LevelFail)
					{
						wndTryAgain.WindowOpen(resumePrice);
					}
					break;
				case 18:
					// runwayFree is the value this Update computed before the flight loop.
					fireControl.setRunway(a.currentTrack, a.currentRWY);
					fireControl.startFire(runwayFree);
					fadeText.msgStart("emergency", 5f);
					break;
			}
		}
	}

	private void emergencyEnd(bool saved)
	{
		// The bonus needs a saved aircraft and a fire call within 30 s, and it is 300 minus 10 per
		// second: a 12 s reaction gives 180.
		if (saved && fireControl.fireCalled && fireControl.reactionTime < 30f)
		{
			levelData.GiveBonus(300f - fireControl.reactionTime * 10f);
			bonusText.msgStart("bonus");
			titleBar.setValues(playSound: true);
		}
		fireControl.destroyFire();
		collapse = false;
		// The next countdown is 400 to 899 s, since the int Random.Range excludes 900.
		MainVars.collapseTime = UnityEngine.Random.Range(400, 900);
	}

	public virtual void setWeather(int state)
	{
		// The old effect stops first: state 3 is snow, and states 1 and 2 are rain.
		if (levelData.weatherState == 3)
		{
			rainVars.snowStop();
		}
		else if (levelData.weatherState > 0)
		{
			rainVars.rainStop();
		}
		// Any non-zero state adds clouds. 1 is rain, 2 is rain with thunder (the storm Update
		// reports to the menu), and 3 is snow; 0 only stops the old effect.
		if (state > 0)
		{
			rainVars.rainClouds();
		}
		if (state == 1 || state == 2)
		{
			rainVars.rainPlay();
		}
		if (state == 2)
		{
			rainVars.thunderPlay();
		}
		if (state == 3)
		{
			rainVars.snowPlay();
		}
		MainVars.isRaining = state == 1 || state == 2;
		levelData.weatherState = state;
		// Next change after 120 to 600 s of game time.
		weatherTime = UnityEngine.Random.Range(120f, 600f);
	}

	private TimetableField addFlight(float flightTime, bool parked)
	{
		// item becomes the flight's ListItem and indexes both fleet lists.
		int item = UnityEngine.Random.Range(0, fleetLivery.Count);
		string airline = fleetLivery[item].name;
		// The departure uses the next number, so an arrival numbered 345 departs as 346. Parked
		// flights get no arrival code or origin.
		int number = UnityEngine.Random.Range(100, 999);
		string origin = parked ? string.Empty : destinations.getAirport(fleetModel[item].landingType, airline);
		TimetableField t = new TimetableField(item, gameTime, flightTime, parked ? string.Empty : airline + number.ToString("0"), origin, airline + (number + 1).ToString("0"), destinations.getAirport(fleetModel[item].landingType, airline), parked, previousTime);
		timetable.Add(t);
		// The null slot keeps aircraft aligned with timetable until the aircraft loads.
		aircraft.Add(null);
		return t;
	}

	private AircraftControl load(TimetableField t, string flightCode)
	{
		ModelListData model = fleetModel[t.ListItem];
		// Each call loads a new aircraft object and hands it the shared gates, start points and
		// map before create.
		AircraftControl a = ResourceData.objectLoad(model.meshPath).GetComponent<AircraftControl>();
		a.gates = gates;
		a.StartPoint = StartPoint;
		a.mapPosition = mapPosition;
		a.create(fleetLivery[t.ListItem], model.landingType, 0f, flightCode, model.camDistance, model.camHeight, model.lightMapPath, model.landingMapPath);
		return a;
	}

	private bool[] commands()
	{
		AircraftControl a = selected;
		// s is -1 with no selection, so every status test fails and && stops before a is read.
		// Entry i enables command(i).
		float s = a == null ? -1f : a.aircraftStatus;
		return new bool[]
		{
			s == 0f && !a.canLand,
			s == 0f && !a.forceMissedApp[a.currentTrack],
			a != null && a.canGate,
			s == 3f,
			s == 6f && !a.canPushback,
			s == 8f && !a.canTaxi,
			s >= 9f && s <= 10f && !a.canAlign,
			s >= 9f && s <= 12f && !a.canTakeoff,
			a != null && a.canRwyChange,
			s == 18f && !fireControl.fireCalled,
			a != null && a.interiorView.Count > 0
		};
	}

	public virtual void command(int index)
	{
		// Indexes match the entries returned by commands.
		switch (index)
		{
			case 0:
				selected.canLand = true;
				break;
			case 1:
				selected.forceMissedApp[selected.currentTrack] = true;
				break;
			case 2:
				for (int i = 0; i < gates.gateList.Length; i++)
				{
					GateControl gate = gates.gateList[i];
					// Codes for the window are 0 for locked, 2 for this aircraft's gate, 1 for
					// full and 3 for free.
					wndGate.setGate(i, gate.gateLocked() ? 0 : (i == selected.currentGate ? 2 : (gate.gateFull() ? 1 : 3)));
				}
				wndGate.WindowOpen(MainVars.correctString("GATE FOR ", "PORTÃO PARA ", "PARKING PARA ") + selected.flightCode);
				break;
			case 3:
				selected.canCross = true;
				selected.isWaiting = false;
				break;
			case 4:
				selected.canPushback = true;
				break;
			case 5:
				selected.canTaxi = true;
				break;
			case 6:
				selected.canAlign = true;
				break;
			case 7:
				selected.canTakeoff = true;
				break;
			case 8:
				wndRunway.WindowOpen(MainVars.correctString("RUNWAY FOR ", "PISTA PARA ", "PISTA PARA ") + selected.flightCode, selected.currentRWY);
				break;
			case 9:
				fireControl.registerReaction();
				break;
			case 10:
				// Choosing the viewed aircraft again closes the view, and Update then clears the
				// window.
				viewed = viewed == selected ? null : selected;
				if (viewed != null)
				{
					windowView.setWindow(selected.PanelType, selected.WindowType, selected.interiorView);
				}
				break;
		}
		refresh = true;
	}

	public virtual void aircraftSelect(int index)
	{
		if (selected != null)
		{
			selected.setMark(isMarked: false);
		}
		// index is a row of board, so it must refer to the board as last rebuilt.
		selected = board[index];
		selected.setMark(isMarked: true);
		refresh = true;
	}

	public virtual void boardFill(int index)
	{
		AircraftControl a = board[index];
		// Finds the timetable entry through the aircraft's position in the parallel list.
		TimetableField t = timetable[aircraft.IndexOf(a)];
		flightBoard.setName(index, a.flightCode);
		flightBoard.setModel(index, fleetModel[t.ListItem].aircraftModel);
		flightBoard.setLivery(index, a.livery.name);
		flightBoard.setCompany(index, a.livery.IconPath);
		flightBoard.setFlightStatus(index, t.IsDelayed);
		flightBoard.setFlightFlag(index, (int)a.aircraftStatus, a.canLand, a.gateName);
		flightBoard.setIndex(index, a == selected);
	}

	private void timeFill()
	{
		// Fills at most 9 arrival and 9 departure rows in timetable order. Arrivals need an
		// arrival code and Status below 3, and departures need Status below 99. Unused rows are
		// blanked with status -1.
		int arrival = 0;
		int departure = 0;
		for (int i = 0; i < timetable.Count; i++)
		{
			TimetableField t = timetable[i];
			string icon = fleetLivery[t.ListItem].IconPath;
			string model = fleetModel[t.ListItem].aircraftModel;
			if (t.ArriveID != string.Empty && t.Status < 3 && arrival < 9)
			{
				wndTime.setArrival(arrival++, icon, model, t.ArriveID, clock(t.ArriveTime), t.OriginID, t.GateName, t.Status, t.IsDelayed);
			}
			if (t.Status < 99 && departure < 9)
			{
				wndTime.setDeparture(departure++, icon, model, t.DepartureID, clock(t.DepartureTime), t.DestinationID, t.GateName, t.Status, t.IsDelayed);
			}
		}
		for (; arrival < 9; arrival++)
		{
			wndTime.setArrival(arrival, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, -1, isDelayed: false);
		}
		for (; departure < 9; departure++)
		{
			wndTime.setDeparture(departure, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, -1, isDelayed: false);
		}
	}

	private string clock(float seconds)
	{
		// One day of DayLengthInMinutes real minutes maps to 1440 clock minutes. With a length of
		// 24 and dayStart 480, 90 s gives 480 + 90 = 570, which is 09:30. Repeat wraps past
		// midnight.
		int minutes = (int)Mathf.Repeat(dayStart + seconds * 24f / dayControl.dayTime.DayLengthInMinutes, 1440f) % 1440;
		return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
	}

	private void moreGates()
	{
		int locked = 0;
		bool full = true;
		for (int i = 0; i < gates.gateList.Length; i++)
		{
			if (gates.gateList[i].gateLocked())
			{
				locked++;
			}
			else if (!gates.gateList[i].gateFull())
			{
				full = false;
			}
		}
		// More gates are offered only when every unlocked gate is full and at least one is locked;
		// the count of locked gates is passed.
		if (full && locked > 0)
		{
			wndMoreGates.WindowOpen(locked);
		}
	}

	public virtual void gateSelect(int index)
	{
		GateControl gate = gates.gateList[index];
		// A locked gate opens the buy window. An unlocked gate is assigned only if it has room and
		// the aircraft can take a gate now.
		if (gate.gateLocked())
		{
			buyGate = index;
			wndGateBuy.WindowOpen(gate.storeName, gate.gateName);
		}
		else if (!gate.gateFull() && selected.canGate)
		{
			selected.setGate(index, startFinger: true);
			timetable[aircraft.IndexOf(selected)].SetGate(gameTime, index, gate.gateName, forceTime: false);
			refresh = true;
		}
	}

	public virtual void gateBuy()
	{
		GateControl gate = gates.gateList[buyGate];
		if (StoreManager.buyProduct(gate.storeName))
		{
			gate.gateUnlock();
			titleBar.setValues(playSound: true);
			// Selecting the gate again now assigns it, since it is unlocked.
			gateSelect(buyGate);
		}
	}

	public virtual void runwaySelect(int rwy)
	{
		selected.currentRWY = rwy;
	}

	public virtual void speedUp()
	{
		// Toggles between 1x and 3x, and tells the level data each time 3x is turned on.
		Time.timeScale = Time.timeScale > 1f ? 1f : 3f;
		if (Time.timeScale > 1f)
		{
			levelData.setSpeedUp();
		}
	}

	public virtual void levelResume()
	{
		if (StoreManager.getCash() >= resumePrice)
		{
			StoreManager.takeItem("currency_coins", resumePrice);
			// Clearing LevelFail resumes play, because Update takes PauseAll from it on the next
			// frame.
			levelData.LevelFail = false;
			titleBar.setValues(playSound: false);
		}
		else
		{
			wndTryAgain.WindowOpen(resumePrice);
		}
	}

	public virtual void levelReload()
	{
		// nextScreen reads this and reloads the airport scene; airport 3 loads Airport03.
		exitFunction = 1;
	}

	public virtual void fadeEnd()
	{
		windowCheck();
		setWeather(TestVersion.forceRain ? 1 : levelData.weatherState);
		// Chosen so clock(gameTime) now shows levelData.dayTime hours: a dayTime of 8 at gameTime
		// 0 gives 480, which is 08:00.
		dayStart = levelData.dayTime * 60f - gameTime * 24f / dayControl.dayTime.DayLengthInMinutes;
		refresh = true;
	}

	public virtual void nextScreen()
	{
		levelData.SaveLevel();
		SceneManager.LoadScene(exitFunction == 1 ? "Airport" + MainVars.CurrentAirport.ToString("00") : "main_menu");
	}

	public virtual void windowCheck()
	{
		for (int i = 0; i < buttonList.Length; i++)
		{
			// Buttons work only with no window locked and input unlocked, while the flight board
			// is disabled only by a locked window.
			buttonList[i].buttonActive = !MainVars.WindowLocked && !MainVars.InputLocked;
			buttonList[i].buttonSet();
		}
		flightBoard.SetActive(!MainVars.WindowLocked);
	}

	public virtual void Main()
	{
	}

	/// <summary>
	/// Wraps a delegate as an ICallable for the SetControl calls. Call passes its args to
	/// DynamicInvoke, so their count and types must match the method.
	/// </summary>
	private class MethodCallable : ICallable
	{
		private Delegate method;

		public MethodCallable(Delegate newMethod)
		{
			method = newMethod;
		}

		public object Call(object[] args)
		{
			return method.DynamicInvoke(args);
		}
	}
}
