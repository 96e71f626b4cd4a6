/*
 * Plays AirportControl through whole levels on the test engine. Airport builds a small airport
 * with waypoints, two gates, a 737 prefab with three liveries, and every window and HUD part the
 * controller is given, then runs one quarter-second frame. Tests move time on with Engine.Frame,
 * Engine.Run and Until, read the controller's private aircraft, board and timetable lists through
 * Field, and act as the player through Select, Order and the window methods. The last tests call
 * LevelData, TimetableField and AircraftControl.getNext directly, without a scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

// An Airport scene played through AirportControl: a small airport of a few waypoints, two gates and a 737 prefab.
public partial class AirportControlTests : GameTest
{
    /// <summary>
    /// Set by Airport; tests that build no scene leave these unset.
    /// </summary>
    AirportControl ctl;
    GateControl[] gate;
    LevelData level;

    /// <summary>
    /// Makes a waypoint named after its function at (x, y, z) with one empty Next slot, which Link
    /// fills or a branch point replaces with a longer array.
    /// </summary>
    static AirportWaypoint W(string function, float x, float y, float z, float speed)
    {
        var w = Make<AirportWaypoint>(function, null);
        w.transform.position = new Vector3(x, y, z);
        (w.pointFunction, w.Speed, w.Next) = (function, speed, new AirportWaypoint[1]);
        return w;
    }

    static void Link(params AirportWaypoint[] route)
    {
        // Fills each point's first Next slot with the following point, so Link(T, X, CW) gives
        // T.Next[0] = X and X.Next[0] = CW; the last point's slot is left as it was.
        for (int i = 1; i < route.Length; i++) route[i - 1].Next[0] = route[i];
    }

    /// <summary>
    /// The window starts with its Window child inactive, so Shown reports true only once something
    /// has switched that child on.
    /// </summary>
    static T Window<T>(string name) where T : Component
    {
        var window = Make<T>(name);
        Make<Transform>("Window", window.transform).gameObject.SetActive(false);
        return window;
    }

    static bool Shown(Component window) => window.transform.FindChild("Window").gameObject.activeSelf;

    /// <summary>
    /// Makes an empty object with empty children named as given, for the parts a prefab or window
    /// is looked up by.
    /// </summary>
    static GameObject Parts(string name, Transform parent, params string[] children)
    {
        var go = Make<Transform>(name, parent).gameObject;
        foreach (var child in children) Make<Transform>(child, go.transform);
        return go;
    }

    /// <summary>
    /// Each button gets a child named Button carrying an Image.
    /// </summary>
    static ControlButton[] Buttons(int count) => Enumerable.Range(0, count).Select(i =>
    {
        var button = Make<ControlButton>("Button" + i);
        Make<Button>("Button", button.transform).gameObject.AddComponent<Image>();
        return button;
    }).ToArray();

    /// <summary>
    /// Both fade clips last one second, which is why tests run 1.1 s after the start, an exit or a
    /// reload before checking the result.
    /// </summary>
    static FadeControl Fade()
    {
        var animator = Make<Animator>("Fade");
        animator.AddClip("FadeIn", 1f, "endFadeIn");
        animator.AddClip("FadeOut", 1f, "endFadeOut");
        return animator.gameObject.AddComponent<FadeControl>();
    }

    // The scene: route S-F(MISSED)-T-X(ONTAXI)-CW(CROSSWAIT)-GW(GATEWAIT)-GS(GATESELECT) to gate 1 (free) or 2 (for sale),
    // then pushback-TX(TAXI)-RS(RWYSELECT)-WT0/WT1(WTAKEOFF)-TO(TAKEOFF)-AIR(ONAIR)-END; missed approach M1-ME(END).
    void Airport(int parked = 1, float interval = 240f, int levelNo = 1)
    {
        // readVars reloads the saved state before level 0's data is taken; setting CurrentLevel
        // makes the level limits follow levelNo, so level 1 gives MaxAircraft 3.
        MainVars.readVars();
        level = MainVars.AirportData[0];
        level.CurrentLevel = levelNo;
        // The approach comes down from S at height 30 through F at 10 to T on the ground; the
        // missed approach M1 and ME climb away to 40 and 60.
        var S = W("", 0, 30, -400, 40); var F = W("MISSED", 0, 10, -200, 30); var M1 = W("", 0, 40, 100, 40); var ME = W("END", 0, 60, 400, 40);
        var T = W("", 0, 0, -100, 20); var X = W("ONTAXI", 0, 0, 0, 10); var CW = W("CROSSWAIT", 30, 0, 0, 10); var GW = W("GATEWAIT", 60, 0, 0, 10);
        var GS = W("GATESELECT", 90, 0, 0, 8); var TX = W("TAXI", 120, 0, 200, 8); var RS = W("RWYSELECT", 80, 0, 200, 8);
        var WT0 = W("WTAKEOFF", 40, 0, 220, 8); var WT1 = W("WTAKEOFF", 40, 0, 180, 8); var TO = W("TAKEOFF", 0, 0, 200, 20);
        var AIR = W("ONAIR", 0, 20, 500, 40); var END = W("END", 0, 40, 800, 40);
        // F branches to M1 (go around) or T (landing), GS to either gate entry and RS to either
        // takeoff hold; GS's two slots are filled in the gate loop below.
        F.Next = new[] { M1, T }; GS.Next = new AirportWaypoint[2]; RS.Next = new[] { WT0, WT1 };
        Link(S, F); Link(M1, ME); Link(T, X, CW, GW, GS); Link(TX, RS); Link(WT0, TO, AIR, END); WT1.Next[0] = TO;
        // Gates can be given at X, CW and GW (tests wait for canGate), CW also allows waiting, and
        // TX allows a runway change.
        X.canGate = CW.canGate = GW.canGate = CW.canWait = TX.runwayChange = true;
        var gates = Make<GateList>("Gates");
        gate = new GateControl[2];
        for (int k = 0; k < 2; k++)
        {
            // Gate k has an entry, a GATE stand and a pushback point at z 40 (k = 0) or 100 (k =
            // 1), all leading on to TX; the pushback leg is inverted, so it is driven backwards.
            var entry = W("", 120, 0, 40 + 60 * k, 6); var stand = W("GATE", 150, 0, 40 + 60 * k, 5); var push = W("", 125, 0, 40 + 60 * k, 3);
            Link(entry, stand, push, TX); push.isInverted = true; GS.Next[k] = entry;
            // Store names gate_1_1 and gate_1_4 follow the gate_<airport>_<n> pattern that
            // AirportFeatures counts; the tests expect the first to be owned at the start and the
            // second to be locked.
            gate[k] = Make<GateControl>("Gate" + k, gates.transform);
            Make<Transform>("Pad", gate[k].transform);
            (gate[k].storeName, gate[k].gateName, gate[k].startPoint) = ("gate_1_" + (1 + 3 * k), "G" + (k + 1), entry);
        }
        gates.gateList = gate;
        var finger = new GameObject("Finger");
        Make<Animator>("Object", finger.transform);
        Resources.Register("Characters/Finger", finger);
        // Route for the tug: Depot leads to Away, an END point 20 units off whose one Next slot
        // stays empty.
        var depot = Make<CarWaypoint>("Depot"); var away = Make<CarWaypoint>("Away");
        (depot.Speed, away.Speed, away.pointFunction, depot.Next, away.Next) = (10, 10, "END", new[] { away }, new CarWaypoint[1]);
        away.transform.position = new Vector3(20, 0, 0);
        var tug = new GameObject("Tug");
        tug.AddComponent<CarControl>();
        Resources.Register("Aircraft/Staff/Tug", tug);
        // The 737 prefab has one engine with low and high parts, a tug starting at Depot, a
        // tractor joint, a cabin panel point and map plot markers; tests expect plotMark to be
        // shown for the selected aircraft.
        var plane = new GameObject("B737");
        var ac = plane.AddComponent<AircraftControl>();
        plane.AddComponent<Rigidbody>();
        var engine = Make<EngineData>("Engine1", plane.transform);
        (engine.lowTexture, engine.hiTexture) = (Parts("Low", engine.transform), Parts("High", engine.transform));
        (ac.engines = plane.AddComponent<EngineControl>()).engines = new[] { engine };
        ac.doorSpace = 2;
        Make<AircraftStaff>("Tug", Make<Transform>("Tracks", plane.transform)).startWaypoint = new[] { depot };
        Make<Transform>("TractorJoint1", plane.transform);
        Parts("Cabin", plane.transform, "PanelPoint");
        Parts("MapPlot", plane.transform, "plotGreen", "plotYellow", "plotRed", "plotMark");
        Resources.Register("Aircraft/B737", plane);
        // One model with three liveries named by airline, sold as b737_0 to b737_2; which of them
        // fly depends on what is owned and ticked in the aircraft window.
        var fleet = Make<SceneData>("Fleet");
        var model = Make<ModelListData>("B737", fleet.transform);
        (model.aircraftModel, model.meshPath, model.incomeLand) = ("B737", "Aircraft/B737", 50);
        foreach (var (airline, i) in new[] { ("AAL", 0), ("UAL", 1), ("DAL", 2) })
        {
            var livery = Make<AircraftLiveries>(airline, model.transform);
            (livery.productID, livery.IconPath, livery.Textures) = ("b737_" + i, "Icons/" + airline, new LiveryTexture[0]);
        }

        // parked sets how many aircraft already stand at gates when the level starts, and interval
        // sets the spacing of arrivals in seconds.
        ctl = Make<AirportControl>("Airport");
        (ctl.sceneData, ctl.gates, ctl.StartPoint, ctl.mapPosition) = (fleet, gates, new[] { S }, Make<MapPositionCalc>("Map"));
        (ctl.parkedAircraft, ctl.arrivalInterval, ctl.previousTime) = (parked, interval, 60);
        ctl.achievementList = new AchievementData[0];
        ctl.fadeControl = Fade();
        var bar = ctl.titleBar = Make<TitleBar>("Title");
        (bar.landingText, bar.missedText, bar.coinsText, bar.levelText) = (new[] { Make<Text>() }, new[] { Make<Text>() }, new[] { Make<Text>() }, new[] { Make<Text>() });
        (bar.scaleGreen, bar.scaleYellow) = (new GameObject("Green").AddComponent<RectTransform>(), new GameObject("Yellow").AddComponent<RectTransform>());
        ctl.levelPass = Make<LevelPass>("Pass");
        ctl.levelPass.gameObject.AddComponent<Animator>();
        ctl.levelPass.levelImage = Make<Image>();
        // Nine command buttons, pressed by index through Order; the tests use them as the sequence
        // of orders a flight needs from arrival to takeoff.
        ctl.controlMenu = Make<ControlMenu>("Commands");
        (ctl.controlMenu.buttons, ctl.controlMenu.btnStorm) = (Buttons(9), new GameObject[9]);
        // The board row prefab has every child the board fills: Flight, Model and Livery texts, an
        // Airline image, status and flag texts, lamps, a select mark and a timer.
        var board = ctl.flightBoard = Make<FlightBoard>("Board");
        board.gameObject.AddComponent<ScrollRect>();
        board.dataPos = Make<Transform>("Rows");
        var row = board.dataField = Make<FlightBoardItem>("Row").gameObject;
        foreach (var text in new[] { "Flight", "Model", "Livery" }) Make<Text>(text, row.transform);
        Make<Image>("Airline", row.transform);
        Make<Text>("Text", Parts("FlightStatus", row.transform, "GreenBkg", "YellowBkg").transform);
        Make<Text>("Text", Parts("FlightFlag", row.transform).transform);
        Parts("Lamps", row.transform); Parts("Select", row.transform); Parts("Timer", row.transform, "levelbar_min");
        Resources.Register("Rows/Row", row);
        ctl.buttonList = Buttons(4);
        (ctl.wndPause = Window<PauseWindow>("Pause")).fadeControl = ctl.fadeControl;
        ctl.wndGate = Window<GateWindow>("GateWindow");
        ctl.wndGate.titleText = Make<Text>();
        ctl.wndGate.menuIcons = new[] { Parts("Icon1", null, "Locked", "Disabled", "Filled", "Free"), Parts("Icon2", null, "Locked", "Disabled", "Filled", "Free") };
        ctl.wndGateBuy = Window<GateBuyWindow>("GateBuy");
        (ctl.wndGateBuy.titleText, ctl.wndGateBuy.priceText) = (Make<Text>(), Make<Text>());
        ctl.wndMoreGates = Window<MoreGatesWindow>("MoreGates");
        ctl.wndMoreGates.numberText = Make<MenuLabel>("Number");
        (ctl.wndMoreGates.numberText.labelText, ctl.wndMoreGates.numberText.textObject) = (new[] { "" }, new[] { Make<Text>() });
        ctl.wndRunway = Window<RunwayWindow>("Runway");
        (ctl.wndRunway.titleText, ctl.wndRunway.trackObjects0, ctl.wndRunway.trackObjects1) = (Make<Text>(), new GameObject[0], new GameObject[0]);
        ctl.wndTryAgain = Window<TryAgainWindow>("TryAgain");
        (ctl.wndTryAgain.priceText, ctl.wndTryAgain.fadeControl) = (Make<Text>(), ctl.fadeControl);
        ctl.wndTime = Window<TimeWindow>("Timetable");
        // Arrivals and Departures each get nine lines, named Line (1) to Line (9), which Line
        // finds by name.
        foreach (var side in new[] { "Arrivals", "Departures" })
        {
            var data = Make<Transform>("Data", Make<Transform>(side, ctl.wndTime.transform.FindChild("Window")));
            for (int i = 1; i <= 9; i++)
            {
                var line = Make<TimetableLine>("Line (" + i + ")", data);
                line.Airline = line.gameObject.AddComponent<Image>();
                (line.Aircraft, line.Flight, line.FlightTime, line.ToFrom, line.Status) = (line.gameObject.AddComponent<Text>(), line.gameObject.AddComponent<Text>(),
                    line.gameObject.AddComponent<Text>(), line.gameObject.AddComponent<Text>(), line.gameObject.AddComponent<Text>());
            }
        }
        ctl.wndRadar = Window<RadarWindow>("Radar");
        (ctl.wndRadar.runway0, ctl.wndRadar.runway1) = (new GameObject("Rwy0"), new GameObject("Rwy1"));
        Surroundings(ctl);
        // One frame lets the controller set up the level; input stays locked until the one-second
        // fade-in ends.
        Engine.Frame(0.25f);
    }

    /// <summary>
    /// Reads a private field of the controller by name; a wrong name makes GetField return null,
    /// and the GetValue call then throws.
    /// </summary>
    T Field<T>(string name) => (T)typeof(AirportControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);

    /// <summary>
    /// Aircraft that have left compare equal to null, so every query on this list filters them out.
    /// </summary>
    List<AircraftControl> Planes => Field<List<AircraftControl>>("aircraft");

    /// <summary>
    /// Relies on timetable entries being at the same index as their aircraft.
    /// </summary>
    TimetableField Flight(AircraftControl a) => Field<List<TimetableField>>("timetable")[Planes.IndexOf(a)];

    /// <summary>
    /// Runs frames until done holds or seconds of game time have passed, asserts that it holds,
    /// then runs one more frame so the controller can react; Until(x, 5) runs at most 20
    /// quarter-second frames.
    /// </summary>
    static void Until(Func<bool> done, float seconds, float step = 0.25f)
    {
        for (float t = 0; t < seconds && !done(); t += step) Engine.Frame(step);
        Assert.True(done());
        Engine.Frame(step);
    }

    /// <summary>
    /// Status 0 is used throughout as an arrival still in the air; waits up to 300 s for one and
    /// returns the first found.
    /// </summary>
    AircraftControl Arrival() { Until(() => Planes.Any(a => a != null && a.aircraftStatus == 0), 300); return Planes.First(a => a != null && a.aircraftStatus == 0); }

    /// <summary>
    /// Board rows are in the order of the controller's private board list.
    /// </summary>
    Transform Row(AircraftControl a) => ctl.flightBoard.dataPos.GetChild(Field<List<AircraftControl>>("board").IndexOf(a));

    /// <summary>
    /// Clicking the row selects the aircraft, which the command menu then acts on.
    /// </summary>
    void Select(AircraftControl a) { Row(a).GetComponent<FlightBoardItem>().Clicked(); Engine.Frame(0.25f); }

    /// <summary>
    /// Checks that the command is enabled and that its highlight matches alert (the command the
    /// selected aircraft is waiting for is expected to be highlighted), then presses it; the first
    /// frame lets the menu refresh.
    /// </summary>
    void Order(int command, bool alert = false)
    {
        Engine.Frame(0.25f);
        Assert.True(ctl.controlMenu.buttons[command].buttonInteractable);
        Assert.Equal(alert, ctl.controlMenu.buttons[command].buttonSelected);
        ctl.controlMenu.setClick(command);
    }

    /// <summary>
    /// A collision with a truck counts as a crash; the two frames give the controller time to count
    /// the miss and remove the aircraft.
    /// </summary>
    void Crash(AircraftControl a) { a.OnCollisionEnter(new Collision { gameObject = new GameObject("Truck") }); Engine.Frame(0.25f); Engine.Frame(0.25f); }

    TimetableLine Line(string side, int n) => ctl.wndTime.transform.FindChild("Window").FindChild(side).FindChild("Data").FindChild("Line (" + n + ")").GetComponent<TimetableLine>();

    /// <summary>
    /// True if the gate's icon shows the given state (Locked, Disabled, Filled or Free).
    /// </summary>
    static bool Icon(GateWindow w, int gate, string state) => w.menuIcons[gate].transform.FindChild(state).gameObject.activeSelf;

    [Fact]
    public void WithoutAStartedGameTheSceneGoesBackToTheIntro()
    {
        // With no readVars and no scene parts, the controller is expected to send the player back
        // to the intro.
        Make<AirportControl>("Airport");
        Engine.Frame(0.25f);
        Assert.Equal("intro_message", Engine.RequestedScene);
    }

    [Fact]
    public void LevelStartsWithFreeGatesOwnedOthersLockedAndAParkedAircraftBoarding()
    {
        Airport();
        // Gate 1's store item is owned from the start and gate 2's is not, so gate 2 is locked
        // with its Pad shown.
        Assert.True(StoreManager.isOwn("gate_1_1"));
        Assert.False(StoreManager.isOwn("gate_1_4"));
        Assert.False(gate[0].gateLocked());
        Assert.True(gate[1].gateLocked() && gate[1].transform.FindChild("Pad").gameObject.activeSelf);
        // The one parked aircraft is named by its flight code and starts boarding (status 5) at
        // gate 0, which is then full.
        var parked = Planes.Single(a => a != null);
        Assert.Equal((5f, 0, parked.flightCode), (parked.aircraftStatus, parked.currentGate, parked.name));
        Assert.True(gate[0].gateFull());
        Assert.Equal((3, "1"), (level.MaxAircraft, ctl.titleBar.levelText[0].text));
        // Input unlocks once the fade-in ends.
        Engine.Run(1.1f, 0.25f);
        Assert.False(MainVars.InputLocked);
        var flight = Flight(parked);
        // A parked aircraft's timetable entry starts at status 3 and departs under the aircraft's
        // own code; AAL is the only livery flying here, hence the prefix.
        Assert.Equal((3, parked.flightCode, "AAL"), (flight.Status, flight.DepartureID, flight.DepartureID.Substring(0, 3)));
        Assert.Equal(parked.flightCode, Row(parked).FindChild("Flight").GetComponent<Text>().text);
        Assert.Equal(3, Field<List<TimetableField>>("timetable").Count(t => t.Status == 0));
        Assert.Equal((parked.flightCode, "G1", "ESTIMATED"), (Line("Departures", 1).Flight.text, Line("Departures", 1).Status.text, Line("Arrivals", 1).Status.text));
        Assert.Equal("", Line("Arrivals", 4).Flight.text);
        // Boarding ends within 5 s at status 6, when the aircraft raises its alert.
        Until(() => parked.aircraftStatus == 6, 5);
        Assert.True(parked.getAlert());
        // a departure whose times did not change keeps its listed time as the level goes on
        var due = Line("Departures", 1).FlightTime.text;
        Engine.Run(120, 1f);
        Select(parked);
        Assert.Equal(due, Line("Departures", 1).FlightTime.text);
    }

    [Fact]
    public void OnlyTheFreeLiveryAndThoseTickedInTheAircraftWindowFly()
    {
        MainVars.readVars();
        // Both paid liveries are owned, but only the one on the second row of the aircraft window
        // is ticked, so the fleet is the free AAL plus UAL and the owned, unticked DAL must appear
        // on no aircraft and no board row.
        StoreManager.giveItemEnabled("b737_1");
        StoreManager.giveItemEnabled("b737_2");
        var menu = MenuTests.Menu();
        Engine.Run(1.1f);
        menu.buttonList[5].buttonClick();
        menu.wndAirport.aircraftOpen();
        menu.wndAircraft.liveryBoard.dataPos.GetChild(1).GetComponent<LiveryBoardItem>().Checked();
        menu.wndAircraft.WindowExit();
        // The choice is made in the menu scene and has to carry over to the airport built after
        // Reset.
        Engine.Reset();
        Airport(parked: 1, interval: 5);
        Assert.Equal(new[] { "AAL", "UAL" }, Field<List<AircraftLiveries>>("fleetLivery").Select(l => l.name));
        Until(() => Planes.Count(a => a != null) >= 3, 300);
        var flown = Planes.Where(a => a != null).Select(a => a.livery.name)
            .Concat(ctl.flightBoard.dataPos.Cast<Transform>().Select(r => r.FindChild("Livery").GetComponent<Text>().text));
        Assert.Subset(new HashSet<string> { "AAL", "UAL" }, flown.ToHashSet());
    }

    [Fact]
    public void AnArrivalLandsTakesAGateIsServicedPushedBackAndLeavesCountedWithItsCoins()
    {
        // Level 4 allows 12 aircraft (3 per level), and 11 have already landed, so this flight
        // completes the level; the end checks level 5 with 15 allowed.
        Airport(parked: 0, interval: 20, levelNo: 4);
        level.LevelAircraft = 11;
        var a = Arrival();
        Select(a);
        Assert.True(a.transform.FindChild("MapPlot").FindChild("plotMark").gameObject.activeSelf);
        // Selecting the aircraft moves its flight to status 1.
        Assert.Equal(1, Flight(a).Status);
        // Landing clearance: the aircraft lands and reaches status 2 at a point where a gate can
        // be given.
        Order(0, alert: true);
        Until(() => a.aircraftStatus == 2 && a.canGate, 60);
        Order(2, alert: true);
        Assert.Equal(2, Flight(a).Status);
        // The gate window opens with gate 1 free and gate 2 locked.
        Assert.True(Shown(ctl.wndGate) && Icon(ctl.wndGate, 0, "Free") && Icon(ctl.wndGate, 1, "Locked"));
        ctl.wndGate.GateSelect(0);
        Assert.Equal((0, 3, "G1"), (a.currentGate, Flight(a).Status, Flight(a).GateName));
        // After status 3, command 3 takes the aircraft to status 5 at the stand, and the
        // timetable's gate time becomes the aircraft's.
        Until(() => a.aircraftStatus == 3, 30);
        Order(3, alert: true);
        Until(() => a.aircraftStatus == 5, 60);
        Assert.Equal(Flight(a).GateTime, a.gateTime);
        Until(() => a.aircraftStatus == 6, 5);
        // At status 6, command 4 starts the pushback (status 7), and the aircraft takes its
        // departure flight code.
        Order(4, alert: true);
        Until(() => a.aircraftStatus == 7, 5);
        Assert.Equal((4, Flight(a).DepartureID), (Flight(a).Status, a.flightCode));
        // Waits in one-second steps, up to 2000 s, for status 8, when command 8 opens the runway
        // window.
        Until(() => a.aircraftStatus == 8, 2000, 1f);
        Order(8, alert: true);
        Assert.True(Shown(ctl.wndRunway));
        // Choosing runway 1 puts the aircraft on it, and the radar shows only that runway.
        ctl.wndRunway.setTrack(1);
        Engine.Frame(0.25f);
        Assert.True(a.currentRWY == 1 && ctl.wndRadar.runway1.activeSelf && !ctl.wndRadar.runway0.activeSelf);
        Order(5, alert: true);
        // At status 10 the aircraft has left gate 0, which is free again.
        Until(() => a.aircraftStatus == 10, 60);
        Assert.False(gate[0].gateFull());
        Order(6, alert: true);
        Order(7, alert: true);
        Until(() => a == null, 120);
        // The 350 coins match the model's landing income of 50 plus the 300 that the LevelData
        // test also sees at a level-up (330 = 3 × 10 + 300).
        Assert.Equal((1, 5, 350f, "350"), (level.TotalAircraft, level.CurrentLevel, StoreManager.getCash(), ctl.titleBar.coinsText[0].text));
        Assert.Contains("Start", ctl.levelPass.GetComponent<Animator>().triggers);
        Assert.Equal("Menus/Shields/Level0", ctl.levelPass.levelImage.sprite.name);
        Assert.Equal((15, false), (level.MaxAircraft, level.LevelAdd));
    }

    [Fact]
    public void AnArrivalSentAroundLeavesUncountedAndComesBackDelayed()
    {
        Airport(parked: 0, interval: 20);
        // At 720 minutes a day the sky runs at twice game time (24 h in 43200 s).
        ctl.dayControl.dayTime.DayLengthInMinutes = 720;
        var a = Arrival();
        var flight = Flight(a);
        Select(a);
        // Command 1 sends the arrival around: status 1, its flight back to status 0 marked
        // delayed, and a MISSED flag on its row.
        Order(1, alert: true);
        Until(() => a.aircraftStatus == 1, 30);
        Engine.Frame(0.25f);
        Assert.Equal((0, true), (flight.Status, flight.IsDelayed));
        Assert.Equal("MISSED", Row(a).FindChild("FlightFlag").FindChild("Text").GetComponent<Text>().text);
        // It leaves through the missed-approach END and is not counted as landed.
        Until(() => a == null, 60);
        Assert.Equal(0, level.TotalAircraft);
        // The delayed flight is scheduled again and comes due within 700 s, listed as DELAYED.
        Until(() => flight.Status == 1, 700, 1f);
        Assert.Equal((flight.ArriveID, "DELAYED"), (Line("Arrivals", 1).Flight.text, Line("Arrivals", 1).Status.text));
        // listed from the HUD clock at the sky's rate: due in 60 s is two minutes on at 720 minutes a day
        Assert.Equal(Later(ctl.dayControl.hourText.text, 2), Line("Arrivals", 1).FlightTime.text);
    }

    /// <summary>
    /// Adds minutes to an HH:mm clock text; only the time of day is printed, so "23:59" plus 2
    /// gives "00:01".
    /// </summary>
    static string Later(string clock, int minutes) => DateTime.ParseExact(clock, "HH:mm", null).AddMinutes(minutes).ToString("HH:mm");

    [Fact]
    public void ALockedGateIsBoughtInGameOnlyWithEnoughCoins()
    {
        Airport(parked: 0, interval: 5);
        // 1000 coins is less than the $2400 price, so the first purchase is refused: the gate
        // stays locked and unowned, the aircraft gets no gate and no coins are taken.
        StoreManager.giveItem("currency_coins", 1000);
        var a = Arrival();
        Select(a);
        Order(0, alert: true);
        Until(() => a.canGate, 60);
        Order(2, alert: true);
        ctl.wndGate.GateSelect(1);
        Assert.True(Shown(ctl.wndGateBuy));
        Assert.Equal(("PURCHASE GATE G2", "$2400"), (ctl.wndGateBuy.titleText.text, ctl.wndGateBuy.priceText.text));
        ctl.wndGateBuy.WindowPurchase();
        Assert.True(gate[1].gateLocked() && !StoreManager.isOwn("gate_1_4") && a.currentGate < 0 && StoreManager.getCash() == 1000);
        // With 3000 the purchase goes through, leaving 3000 − 2400 = 600, and the aircraft is
        // given gate 2.
        StoreManager.giveItem("currency_coins", 2000);
        Order(2, alert: true);
        ctl.wndGate.GateSelect(1);
        ctl.wndGateBuy.WindowPurchase();
        Assert.True(!gate[1].gateLocked() && StoreManager.isOwn("gate_1_4") && a.currentGate == 1);
        Assert.Equal((600f, "600", "G2"), (StoreManager.getCash(), ctl.titleBar.coinsText[0].text, Flight(a).GateName));
    }

    [Fact]
    public void AnAircraftWaitingForAGateWhenAllAreTakenAsksForMoreGates()
    {
        // The parked aircraft holds the only owned gate, so an arrival reaching status 4 is
        // expected to open the more-gates window.
        Airport(parked: 1, interval: 5);
        var a = Arrival();
        Select(a);
        Order(0, alert: true);
        Until(() => a.aircraftStatus == 3, 60);
        Order(3, alert: true);
        Until(() => a.aircraftStatus == 4, 30);
        Assert.True(Shown(ctl.wndMoreGates));
        Assert.Equal("1", ctl.wndMoreGates.numberText.textObject[0].text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ACrashIsMissedAndTheFailedLevelIsResumedForCoinsThenReloadedOrLeft(bool reload)
    {
        // Owning gate 2 lets both parked aircraft get a gate.
        StoreManager.giveItemEnabled("gate_1_4");
        Airport(parked: 2, interval: 5, levelNo: 2);
        // At 144 minutes a day the sky runs ten times faster than game time (24 h in 8640 s).
        ctl.dayControl.dayTime.DayLengthInMinutes = 144;
        // Level 2 allows 5 misses, so with 4 already counted the first crash reaches 5/5 without
        // failing and the second fails the level.
        level.CurrentMissed = 4;
        Until(() => Planes.Count(a => a != null && a.aircraftStatus >= 5 && a.listShow) == 2, 10);
        var parked = Planes.Where(a => a != null && a.aircraftStatus >= 5).ToArray();
        Crash(parked[0]);
        Assert.Equal((5, false, "5/5"), (level.CurrentMissed, level.LevelFail, ctl.titleBar.missedText[0].text));
        Assert.True(parked[0] == null);
        Crash(parked[1]);
        Assert.True(level.LevelFail && Shown(ctl.wndTryAgain) && !ctl.dayControl.dayAmbient.isPlaying);
        // the airport stands still in the window: no time, flight, delay or listed time moves on
        var flights = Field<List<TimetableField>>("timetable");
        // Takes the earliest undelayed flight not yet at a gate, and its listed line, to show that
        // nothing moves while the window is open.
        var waiting = flights.Where(t => !t.IsDelayed && t.Status < 3).OrderBy(t => t.ArriveTime).First();
        var line = Enumerable.Range(1, 9).Select(n => Line("Arrivals", n)).First(l => l.Flight.text == waiting.ArriveID);
        var (time, count, listed, due) = (Field<float>("gameTime"), flights.Count, line.FlightTime.text, waiting.ArriveTime);
        Engine.Run(60, 0.25f);
        Assert.Equal((time, count, false, listed), (Field<float>("gameTime"), flights.Count, waiting.IsDelayed, line.FlightTime.text));
        // Resuming costs $200; the first try is refused for lack of coins, and after 300 are given
        // it goes through and leaves 100.
        Assert.Equal("$200", ctl.wndTryAgain.priceText.text);
        ctl.wndTryAgain.WindowResume();
        Assert.True(level.LevelFail && Shown(ctl.wndTryAgain));
        StoreManager.giveItem("currency_coins", 300);
        ctl.wndTryAgain.WindowResume();
        Assert.True(!level.LevelFail && !Shown(ctl.wndTryAgain) && StoreManager.getCash() == 100);
        // the clock runs again and the flight comes due at its listed hour (a minute either way for the HUD's once-a-second update)
        Until(() => Field<float>("gameTime") >= due, 120);
        Assert.Contains(listed, new[] { -1, 0, 1 }.Select(m => Later(ctl.dayControl.hourText.text, m)));
        Crash(Arrival());
        Assert.True(level.LevelFail && Shown(ctl.wndTryAgain));
        // Either choice saves the level with its fail flag cleared and its 5 misses kept.
        if (reload) ctl.wndTryAgain.WindowReload(); else ctl.wndTryAgain.WindowExit();
        Engine.Run(1.1f, 0.25f);
        Assert.Equal(reload ? "Airport00" : "main_menu", Engine.RequestedScene);
        Assert.Equal((false, 5), (level.LevelFail, ZPlayerPrefs.GetInt("UATC.setup.level0.currentmissed")));
    }

    [Fact]
    public void PauseStopsTheAirportResumeGoesOnAndExitSavesAndGoesToMainMenu()
    {
        Airport(parked: 0, interval: 2);
        var a = Arrival();
        Engine.Run(1.1f, 0.25f);
        var (day, night) = (ctl.dayControl.dayAmbient, ctl.dayControl.nightAmbient);
        Assert.True(day.isPlaying && !night.isPlaying);
        // Button 0 pauses the game: for 5 s the aircraft does not move and both ambient sounds are
        // stopped.
        ctl.buttonList[0].buttonClick();
        Assert.True(MainVars.GamePaused && Shown(ctl.wndPause));
        var at = a.transform.position;
        Engine.Run(5, 0.25f);
        Assert.Equal(at, a.transform.position);
        Assert.False(day.isPlaying || night.isPlaying);
        ctl.wndPause.WindowClose();
        Engine.Run(1, 0.25f);
        Assert.False(MainVars.GamePaused);
        Assert.NotEqual(at, a.transform.position);
        // Setting the sky to 18.6 h switches the ambient sound from day to night.
        ctl.dayControl.dayManager.Cycle.Hour = 18.6f;
        Engine.Frame(0.25f);
        Assert.True(night.isPlaying && !day.isPlaying);
        // an aircraft model with no lights of its own (no Illumination) as the aircraft lights come on
        Until(() => ctl.dayControl.aircraftLights(), 10);
        Assert.True(a != null);
        // Exiting from the pause window saves the totals, so 7 is written to the saved total.
        level.TotalAircraft = 7;
        ctl.buttonList[0].buttonClick();
        ctl.wndPause.WindowExit();
        Engine.Run(1.1f, 0.25f);
        Assert.Equal(("main_menu", 7), (Engine.RequestedScene, ZPlayerPrefs.GetInt("UATC.setup.level0.totalaircraft")));
    }

    /// <summary>
    /// Each row gives the point's function, the aircraft's status and landing type, and which of
    /// the point's two Next points getNext should pick (−1 for none), with currentRWY and
    /// currentTrack both 1; for example MISSED picks the go-around branch at status 1 and the
    /// landing branch at status 0.
    /// </summary>
    [Theory]
    [InlineData("", 0, 0, 0)]
    [InlineData("HELI", 0, 4, 1)]
    [InlineData("HELI", 0, 0, 0)]
    [InlineData("MISSED", 1, 0, 0)]
    [InlineData("MISSED", 0, 0, 1)]
    [InlineData("TAXI", 7, 0, -1)]
    [InlineData("TAXI", 9, 0, 0)]
    [InlineData("CROSSWAIT", 3, 0, -1)]
    [InlineData("GATEWAIT", 4, 0, -1)]
    [InlineData("GATESELECT", 2, 0, -1)]
    [InlineData("RWYSELECT", 9, 0, 1)]
    [InlineData("TRACKSELECT", 0, 0, 1)]
    [InlineData("WTAKEOFF", 10, 0, -1)]
    [InlineData("WTAKEOFF", 11, 0, 0)]
    [InlineData("DIRECTTK", 13, 0, 1)]
    [InlineData("DIRECTTK", 9, 0, 0)]
    [InlineData("TAKEOFF", 12, 0, -1)]
    [InlineData("TAKEOFF", 13, 0, 0)]
    [InlineData("GATE", 5, 0, -1)]
    [InlineData("GATE", 7, 0, 0)]
    [InlineData("GATE", 9, 4, 0)]
    [InlineData("EMERGENCY", 18, 0, -1)]
    [InlineData("ONAIR", 14, 0, 0)]
    public void AircraftPicksTheNextWaypointByItsFunctionAndStatus(string function, int status, int landingType, int next)
    {
        var point = W(function, 0, 0, 0, 10);
        point.Next = new[] { W("", 1, 0, 0, 10), W("", 2, 0, 0, 10) };
        var a = Make<AircraftControl>();
        (a.aircraftStatus, a.landingType, a.currentRWY, a.currentTrack) = (status, landingType, 1, 1);
        // getNext is private, so it is called through reflection; an exception it throws comes out
        // wrapped in a TargetInvocationException.
        var chosen = typeof(AircraftControl).GetMethod("getNext", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, new object[] { point });
        Assert.Same(next < 0 ? null : point.Next[next], chosen);
        if (function != "TAXI") return;
        // an aircraft with no tug (a helicopter) passes the TAXI point
        typeof(AircraftControl).GetField("currentWaypoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(a, point);
        typeof(AircraftControl).GetMethod("setFunction", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(a, null);
        Assert.Equal(status, a.aircraftStatus);
    }

    [Fact]
    public void LevelLimitsPayoutsAndAchievementsFollowTheLevel()
    {
        MainVars.readVars();
        // The platform reports ACH_10 as done, so Clear marks it completed; ACH_2 is not.
        MainVars.AchievementList = new IAchievement[] { new Done("ACH_10") };
        var data = new LevelData { CurrentLevel = 1 };
        var list = new[] { new AchievementData { androidID = "ACH_10", maxValue = 10 }, new AchievementData { androidID = "ACH_2", dataType = 2, maxValue = 2 } };
        data.Clear(list);
        // Level 1 allows 3 aircraft and 6 misses.
        Assert.Equal((3, 6, true, false), (data.MaxAircraft, data.MaxMissed, list[0].completed, list[1].completed));
        data.AddMissed();
        Assert.Equal(0, data.CurrentMissed);
        // Two landings complete ACH_2 (dataType 2, target 2), but with true no coins are paid yet.
        data.AddAircraft(10, true);
        data.AddAircraft(10, true);
        Assert.True(list[1].completed);
        Assert.Equal(0f, StoreManager.getCash());
        // The third landing reaches level 1's limit of 3: the level goes to 2 with 6 aircraft and
        // 5 misses allowed, and 330 coins are paid.
        data.AddAircraft(10, true);
        Assert.Equal((2, 6, 5, true, 330f), (data.CurrentLevel, data.MaxAircraft, data.MaxMissed, data.LevelAdd, StoreManager.getCash()));
        data.AddAircraft(10, true);
        Assert.Equal(3, data.TotalAircraft);
        data.Clear();
        // With false each landing pays at once, 5 × 20 = 100 for 430 in all; LevelAircraft counts
        // 5 while CurrentAircraft stays 0.
        for (int i = 0; i < 5; i++) data.AddAircraft(20, false);
        Assert.Equal((430f, 5, 0), (StoreManager.getCash(), data.LevelAircraft, data.CurrentAircraft));
        // Six misses at level 2 stop at its limit of 5 and fail the level.
        for (int i = 0; i < 6; i++) data.AddMissed();
        Assert.Equal((5, true), (data.CurrentMissed, data.LevelFail));
        // Level 9 allows 27 aircraft (3 per level, as the 3 and 6 above) and 1 miss, and Clear
        // resets the fail flag.
        data.CurrentLevel = 9;
        data.Clear();
        Assert.Equal((27, 1, false), (data.MaxAircraft, data.MaxMissed, data.LevelFail));
    }

    /// <summary>
    /// A platform achievement that is always fully complete, for the list MainVars reads.
    /// </summary>
    class Done : IAchievement
    {
        public Done(string id) => this.id = id;
        public string id { get; }
        public double percentCompleted => 100;
        public bool completed => true;
        public bool hidden => false;
    }

    [Fact]
    public void TimetableTimesFollowGateGoAroundAndPushback()
    {
        // Arrival is 400 + 60 = 460; departure is arrival plus the gate time, drawn between 900
        // and 1200, and takeoff comes 120 s after departure.
        var t = new TimetableField(0, 100, 400, "AAL1", "MIAMI", "AAL2", "DALLAS", false, 60);
        Assert.Equal((0, 400f, 460f), (t.Status, t.StartTime, t.ArriveTime));
        Assert.InRange(t.GateTime, 900, 1200);
        Assert.Equal((t.ArriveTime + t.GateTime, t.DepartureTime + 120), (t.DepartureTime, t.TakeoffTime));
        // CheckTimes is expected to be false before the arrival time of 460 and true after it.
        Assert.False(t.CheckTimes(400));
        Assert.True(t.CheckTimes(461));
        Assert.Equal(99, new TimetableField(0, 100, 50, "", "", "A", "B", false, 60).Status);
        int gateTime = t.GateTime;
        // Giving a gate at 400, before the arrival, keeps the departure at 460 plus the old gate
        // time, and the gate time grows by 60.
        t.SetGate(400, 1, "G2", false);
        Assert.Equal((3, 1, "G2", 460f + gateTime, gateTime + 60), (t.Status, t.GateNum, t.GateName, t.DepartureTime, t.GateTime));
        // Giving the gate again at 600 bases the departure on 600 plus the lengthened gate time,
        // with takeoff 120 s later.
        t.SetGate(600, 1, "G2", false);
        Assert.Equal((600f + gateTime + 60, 720f + gateTime + 60), (t.DepartureTime, t.TakeoffTime));
        t.SetPushback();
        Assert.Equal((4, -1, ""), (t.Status, t.GateNum, t.GateName));
        // A go-around at 1000 reschedules the start to 1000 + 600 = 1600 and the arrival 60 later,
        // at 1660.
        t.SetGoaround(1000);
        Assert.Equal((0, 1600f, 1660f), (t.Status, t.StartTime, t.ArriveTime));
        // For a parked flight (true), the given 300 is used as the gate time.
        var parked = new TimetableField(0, 0, 300, "", "", "AAL9", "MIAMI", true, 60);
        Assert.Equal(300, parked.GateTime);
        // Closing the gate at 10 sets status 98, with departure 10 + 300 = 310 and takeoff at 430.
        parked.SetGateClosed(10, 0, "G1");
        Assert.Equal((98, 310f, 430f), (parked.Status, parked.DepartureTime, parked.TakeoffTime));
        // Reopening at 20 sets status 3 and a departure at 20 plus half the gate time.
        parked.OpenGate(20);
        Assert.Equal((3, 20 + parked.GateTime * 0.5f), (parked.Status, parked.DepartureTime));
    }
}
