/*
 * Tests the airport scene's parts one at a time (day and night lighting, passengers at a gate, a
 * cargo loader), then joins them through AirportControl for weather, a collapse with fire trucks,
 * and a road crossing. The helpers build the scene from bare GameObjects. Prefab registers a named
 * resource tagged with Spawned, Tree makes a child chain by name, and Route lays out waypoints 4
 * apart along x. Spawned.All is static and shared by every test, so each setup clears it before
 * anything spawns; tests then find spawned copies in it by name. Time moves only through
 * Engine.Run and Engine.Frame, and the checks sample positions and flags between these steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The airport scene around the aircraft, part by part: day and night, passengers and cargo at a gate.
public class SceneTests : GameTest
{
    // Marks the copies of a prefab as they come alive, so that a test can follow what the game spawned.
    public class Spawned : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives a test instance; the constructor and Surroundings clear it.
        /// </summary>
        public static readonly List<GameObject> All = new List<GameObject>();
        /// <summary>
        /// A copy joins the list only once its Start runs, not when it is instantiated.
        /// </summary>
        void Start() => All.Add(gameObject);
    }

    public SceneTests()
    {
        // xUnit makes a new instance for each test, so clearing here drops copies left by an
        // earlier test.
        Spawned.All.Clear();
        MainVars.readVars();
        new GameObject("Main Camera").AddComponent<Camera>();
    }

    static LevelData Airport => MainVars.AirportData[MainVars.CurrentAirport];

    // A chain of children "a;b;c" under root (made where missing); returns the last.
    internal static GameObject Tree(Transform root, string path)
    {
        // Each name is looked up among root's children and made only when absent, so asking for
        // the same path twice returns the same object. Umbrella relies on this to reach a bone on
        // a spawned copy.
        foreach (var name in path.Split(';')) root = root.FindChild(name) ?? Make<Transform>(name, root);
        return root.gameObject;
    }

    internal static GameObject Prefab(string path, params string[] children)
    {
        var prefab = new GameObject(path);
        prefab.AddComponent<Spawned>();
        // Each child argument is a separate ';' chain, so chains that share a prefix, like the two
        // case bones in Gate, reuse their common parents.
        foreach (var child in children) Tree(prefab.transform, child);
        Resources.Register(path, prefab);
        return prefab;
    }

    // Waypoints 4 m apart along x, each leading to the next; the last leads nowhere.
    internal static T[] Route<T>(float speed, params string[] functions) where T : Component
    {
        // Only the number of functions matters here; each entry becomes a pointFunction below.
        var points = functions.Select((f, i) => Make<T>("P" + i)).ToArray();
        for (int i = 0; i < points.Length; i++)
        {
            points[i].transform.position = new Vector3(i * 4, 0, 0);
            dynamic p = points[i];
            (p.pointFunction, p.Speed, p.Next) = (functions[i], speed, (T[])System.Array.CreateInstance(typeof(T), 2));
            if (i + 1 < points.Length) p.Next[0] = points[i + 1];
        }
        return points;
    }

    internal static DayControl Day()
    {
        var day = Make<DayControl>("Day");
        day.dayManager = day.gameObject.AddComponent<TOD_Sky>();
        day.dayTime = day.gameObject.AddComponent<TOD_Time>();
        day.dayAnim = day.gameObject.AddComponent<TOD_Animation>();
        day.hourText = Make<Text>("Hour");
        day.lightList = new[] { new GameObject("Apron Lights") };
        // The apron lights start off so that a test can watch them switch on at dusk.
        day.lightList[0].SetActive(false);
        day.invertLightList = new[] { new GameObject("Day Windows") };
        return day;
    }

    // A gate's passengers: male and female prefabs with the bones PeopleControl looks for, walking out on a short route.
    internal static PaxControl Gate()
    {
        // A shared bone prefix that ends in ';' so that each of the three chains below can append
        // its arm.
        const string arm = "Object;master;Reference;Hips;Spine;Spine1;Spine2;";
        foreach (var sex in new[] { "Male", "Female" })
        {
            var pax = Prefab("Characters/Normal" + sex, arm + "LeftShoulder;LeftArm;LeftForeArm;LeftHand;Case1",
                arm + "LeftShoulder;LeftArm;LeftForeArm;LeftHand;Case2", arm + "RightShoulder;RightArm;RightForeArm;RightHand;umbrella");
            pax.AddComponent<PeopleControl>();
            pax.transform.FindChild("Object").gameObject.AddComponent<Animator>();
            Make<Renderer>("H_DDS_CrowdRes", pax.transform.FindChild("Object"));
        }
        var gate = Make<PaxControl>("Gate");
        // Points at x = 0, 4 and 8: passengers walk out from the point at 0, and the in waypoint
        // is the last one at 8.
        var route = Route<CarWaypoint>(2, "", "", "");
        (gate.paxOutWaypoint, gate.paxInWaypoint, gate.startOnAwake) = (route[0], route[2], true);
        return gate;
    }

    internal static bool Umbrella(GameObject pax) =>
        Tree(pax.transform, "Object;master;Reference;Hips;Spine;Spine1;Spine2;RightShoulder;RightArm;RightForeArm;RightHand;umbrella").activeSelf;

    [Fact]
    public void TheSavedHourMovesOnAndTheLightsSwitchAtDusk()
    {
        // 17.5 is half past five, which the hour text shows as 17:30.
        Airport.dayTime = 17.5f;
        var day = Day();
        Engine.Run(0.5f);
        Assert.Equal("17:30", day.hourText.text);
        Assert.False(day.lightStatus() || day.lightList[0].activeSelf);
        // From 17.5, about 30 seconds of play bring the clock to about 18.0, so half an hour
        // passes in roughly half a minute here.
        Engine.Run(30);
        Assert.InRange(Airport.dayTime, 17.95f, 18.1f);
        Assert.StartsWith("18:0", day.hourText.text);
        Assert.True(day.lightStatus() && day.aircraftLights() && day.lightList[0].activeSelf);
        Assert.False(day.invertLightList[0].activeSelf);
        // Both light states are written to the airport's data as 1.
        Assert.Equal((1, 1), (Airport.weatherLights, Airport.aircraftLights));
        Assert.InRange(day.smokeColor(), 0.49f, 0.52f);
        // the lights follow the sky's ambient light: on at or below 0.52 (aircraft 0.515); the Setup window's forced day and night
        Engine.Reset();
        TestVersion.forceDay = true;
        day = Day();
        Engine.Run(0.5f);
        // A fresh Day after Reset reads the forced day, which shows 13:27.
        Assert.Equal("13:27", day.hourText.text);
        Assert.False(day.lightStatus());
        Engine.Reset();
        (TestVersion.forceDay, TestVersion.forceNight) = (false, true);
        day = Day();
        Engine.Run(1.5f);
        Assert.True(day.lightStatus());
        // At forced night the smoke is darker, around 0.1 against about 0.5 at dusk, and the saved
        // hour comes out near 1.27.
        Assert.InRange(day.smokeColor(), 0.09f, 0.13f);
        Assert.Equal(1.27f, Airport.dayTime, 1);
    }

    [Fact]
    public void APassengerAtAGateWalksItsWaypointsAndIsRemoved()
    {
        var gate = Gate();
        Engine.Run(1);
        var pax = Assert.Single(Spawned.All);
        // One second in, the single passenger has left x = 0 and is between 0.5 and 2.5 on its way
        // to the point at x = 4.
        Assert.InRange(pax.transform.position.x, 0.5f, 2.5f);
        // Its Animator received exactly one trigger, whose name begins with "on".
        Assert.StartsWith("on", Assert.Single(pax.transform.FindChild("Object").GetComponent<Animator>().triggers));
        // There is no rain in this scene, so the umbrella bone stays inactive.
        Assert.False(Umbrella(pax));
        gate.paxStop();
        Engine.Run(2);
        Assert.InRange(pax.transform.position.x, 4.5f, 7.5f);
        Engine.Run(2);
        // Unity's == reports a destroyed object as null, so this checks that the passenger was
        // removed.
        Assert.True(pax == null);
        Engine.Run(5);
        // No one is spawned in the five seconds after paxStop, so the list still holds only the
        // first passenger.
        Assert.Single(Spawned.All);
    }

    [Fact]
    public void ACargoLoaderLiftsACrateFromItsCartIntoTheAircraft()
    {
        var loader = Prefab("Aircraft/Staff/CargoTruck", "MasterObject;Elevator;CargoLift;CratePos");
        loader.AddComponent<CarControl>();
        var elevator = Tree(loader.transform, "MasterObject;Elevator");
        elevator.AddComponent<ElevatorVars>();
        var clips = elevator.AddComponent<Animator>();
        // Each trigger's clip sends setTransit at its start and setUp or setDown at 2.
        foreach (var (trigger, end) in new[] { ("B737Up", "setUp"), ("B737Down", "setDown") })
        {
            clips.AddClip(trigger, 0, "setTransit");
            clips.AddClip(trigger, 2, end);
        }
        var cratePos = Tree(elevator.transform, "CargoLift;CratePos").AddComponent<CarWaypoint>();
        (cratePos.pointFunction, cratePos.Speed, cratePos.Next) = ("1", 2, new CarWaypoint[2]);
        Prefab("Aircraft/Staff/Tractor", "TractorJoint1").AddComponent<CarControl>();
        var cart = Prefab("Aircraft/Staff/Cargo Cart", "TractorJoint1", "CratePos");
        cart.AddComponent<CarControl>();
        var onCart = cart.transform.FindChild("CratePos").gameObject.AddComponent<CarWaypoint>();
        (onCart.pointFunction, onCart.Speed, onCart.Next) = ("0", 2, new CarWaypoint[2]);
        Prefab("Aircraft/Staff/Cargo Crate");
        var staff = Make<AircraftStaff>("CargoTruck");
        // Only the first point is handed over; the WAIT and END points are reached through Next.
        staff.startWaypoint = Route<CarWaypoint>(4, "", "WAIT", "END").Take(1).ToArray();
        var cargo = staff.gameObject.AddComponent<CargoControl>();
        cargo.tractorWaypoint = Route<CarWaypoint>(4, "", "WAIT", "", "END")[0];
        cargo.loadingWaypoint = Route<CarWaypoint>(2, "2")[0];
        // A one-point route of function 2, moved to (0, 3, 8), where the crate has to end up.
        cargo.loadingWaypoint.transform.position = new Vector3(0, 3, 8);
        staff.carStart(0, 0, 0f, 100f, "B737", 0);
        Engine.Frame(0.1f);
        Engine.Frame(0.1f);
        // After the two frames above, exactly one crate and one loader copy have been spawned.
        var crate = Spawned.All.Single(o => o.name.StartsWith("Aircraft/Staff/Cargo Crate"));
        var lift = Tree(Spawned.All.Single(o => o.name.StartsWith("Aircraft/Staff/CargoTruck")).transform, "MasterObject;Elevator");
        var inAircraft = cargo.loadingWaypoint.transform.position;
        // Steps in 0.1 s frames for at most 40 s, stopping as soon as the crate sits exactly on
        // the loading point.
        for (float t = 0; t < 40 && crate.transform.position != inAircraft; t += 0.1f) Engine.Frame(0.1f);
        Assert.Equal(inAircraft, crate.transform.position);
        // The lift went up once and then came down once, in that order.
        Assert.Equal(new[] { "B737Up", "B737Down" }, lift.GetComponent<Animator>().triggers);
        Assert.Equal(2, lift.GetComponent<ElevatorVars>().elevatorPos);
        Engine.Frame(0.1f);
        // elevatorPos drops from 2 to 1 in one frame, then to 0 within another 2.5 s.
        Assert.Equal(1, lift.GetComponent<ElevatorVars>().elevatorPos);
        Engine.Run(2.5f);
        Assert.Equal(0, lift.GetComponent<ElevatorVars>().elevatorPos);
    }
}

// The same scene parts joined through AirportControl: weather, an airport collapse, road traffic at a runway crossing.
public partial class AirportControlTests
{
    // What an airport scene holds around the aircraft, wired into the controller as the scene's inspector would.
    static void Surroundings(AirportControl ctl)
    {
        SceneTests.Spawned.All.Clear();
        new GameObject("Main Camera").AddComponent<Camera>();
        (ctl.controlMenu.buttons, ctl.controlMenu.btnStorm) = (Buttons(11), new GameObject[11]);
        ctl.dayControl = SceneTests.Day();
        ctl.dayControl.dayTime.DayLengthInMinutes = 1440;
        (ctl.dayControl.dayAmbient, ctl.dayControl.nightAmbient) = (Make<AudioSource>("Day Ambient"), Make<AudioSource>("Night Ambient"));
        var rain = ctl.rainVars = Make<RainVars>("Rain");
        (rain.weatherData, rain.rainParticles, rain.audioRain, rain.audioThunder) = (ctl.dayControl, new GameObject("Drops"), Make<AudioSource>(), Make<AudioSource>());
        (rain.rainShape, rain.snowShape) = (Make<ParticleSystem>(), Make<ParticleSystem>());
        var fire = ctl.fireControl = Make<FireControl>("Fire");
        var truck = SceneTests.Prefab("Aircraft/Staff/FireTruck", "MasterObject;Water");
        truck.AddComponent<CarControl>();
        truck.transform.FindChild("MasterObject").FindChild("Water").gameObject.AddComponent<ParticleSystem>();
        // One fire truck whose route points sit at x = 0, 4 (WAITCOLLAPSE), 8 (WATER) and 12
        // (END); only the first is given, and the rest follow through Next.
        fire.carData = new[] { new EmergencyCar { carObject = "FireTruck", startWaypoint = SceneTests.Route<CarWaypoint>(4, "", "WAITCOLLAPSE", "WATER", "END").Take(1).ToArray() } };
        ctl.windowView = Make<WindowView>("Interior");
        Make<Image>("Panel", ctl.windowView.transform);
        Make<Transform>("Window1", ctl.windowView.transform);
        // B737 is the only type listed with a panel, matching the aircraft the collapse test views
        // from inside.
        ctl.windowView.panelList = new List<string> { "B737" };
        // Both message components get an Animator and a Window image; the tests read the emergency
        // sprite and the Bonus trigger from these.
        foreach (var message in new Component[] { ctl.fadeText = Make<FadeText>("Message"), ctl.bonusText = Make<BonusText>("Bonus") })
        {
            message.gameObject.AddComponent<Animator>();
            Make<Image>("Window", message.transform);
        }
    }

    [Fact]
    public void TheSavedRainComesBackSendsPassengersUnderUmbrellasAndStops()
    {
        Airport(parked: 0, interval: 5000);
        // weatherState 1 is the saved rain, which is back shortly after the scene starts.
        level.weatherState = 1;
        var rain = ctl.rainVars;
        Engine.Run(1.1f, 0.25f);
        // Rain and its sound are playing but thunder is not, since state 1 is rain without a
        // storm.
        Assert.True(MainVars.isRaining && rain.audioRain.isPlaying && rain.rainShape.isPlaying && !rain.audioThunder.isPlaying);
        // The gate is built after the rain has started, so its passengers spawn into rain.
        SceneTests.Gate();
        Engine.Run(31, 0.25f);
        // After about 31 s, clouds and fog are both full, and the weather turns the lights on
        // while aircraft lights stay off.
        Assert.Equal((1f, 1f), (ctl.dayControl.dayManager.Clouds.Coverage, ctl.dayControl.dayManager.Atmosphere.Fogginess));
        Assert.True(ctl.dayControl.lightStatus() && !ctl.dayControl.aircraftLights());
        Assert.True(SceneTests.Spawned.All.All(SceneTests.Umbrella));
        ctl.nextScreen();
        // nextScreen saves the weather under the key ending in 0, still 1 while it rains.
        Assert.Equal(1, ZPlayerPrefs.GetInt("UATC.setup.weatherstate0"));
        // Waits for the rain to end on its own; after that the saved state is 0 and the rain's
        // sound, particles and lights have stopped.
        Until(() => !MainVars.isRaining, 600, 1f);
        Engine.Run(2, 0.25f);
        Assert.Equal(0, level.weatherState);
        Assert.False(rain.audioRain.isPlaying || rain.rainShape.isPlaying || ctl.dayControl.lightStatus());
        // a storm is rain with thunder; snow is no rain; the Setup window's forced rain
        ctl.setWeather(2);
        Assert.True(MainVars.isRaining && rain.audioThunder.isPlaying);
        ctl.setWeather(3);
        Assert.True(!MainVars.isRaining && rain.snowShape.isPlaying && !rain.audioRain.isPlaying);
        TestVersion.forceRain = true;
        // fadeEnd applies the forced rain, which also stops the snow.
        ctl.fadeEnd();
        Assert.True(MainVars.isRaining && !rain.snowShape.isPlaying);
    }

    [Fact]
    public void ACollapseBringsAnAircraftDownOnTheRunwayTheFireTrucksWaitForItToBeClearedAndGo()
    {
        Airport(parked: 1, interval: 20);
        // Gives the loaded B737 prefab the engine, sparks, smoke, door slider and cabin parts that
        // the collapse and evacuation act on.
        var plane = (GameObject)Resources.Load("Aircraft/B737");
        var engine = Make<EngineData>("Engine1", plane.transform);
        (engine.lowTexture, engine.hiTexture) = (SceneTests.Tree(engine.transform, "Low"), SceneTests.Tree(engine.transform, "Hi"));
        plane.GetComponent<AircraftControl>().engines.engines = new[] { engine };
        Make<ParticleSystem>("Sparks", SceneTests.Tree(plane.transform, "Sparks").transform);
        Make<ParticleSystem>("Smoke", plane.transform.FindChild("Sparks"));
        Make<DoorControl>("DoorControl", plane.transform);
        Make<SliderType>("Slider", SceneTests.Tree(plane.transform, "DoorControl;Sliders").transform);
        SceneTests.Tree(plane.transform, "Cabin;PanelPoint").transform.localPosition = new Vector3(0, 3, 8);
        var slider = SceneTests.Prefab("Aircraft/Sliders/Slider1", "Part1;Part2;Part3;EndPoint", "Shadow");
        slider.AddComponent<Animator>();
        SceneTests.Tree(slider.transform, "Part1;Part2;Part3;EndPoint").transform.position = new Vector3(0, -5, 0);
        foreach (var sex in new[] { "Male", "Female" })
        {
            SceneTests.Prefab("Characters/Evacuate" + sex, "Object;H_DDS_CrowdRes").AddComponent<EvacuateControl>();
            SceneTests.Tree(((GameObject)Resources.Load("Characters/Evacuate" + sex)).transform, "Object;H_DDS_CrowdRes").AddComponent<Renderer>();
        }
        // the runway's collapse point after the missed-approach point: a failing aircraft turns off to an EMERGENCY stop
        var missed = ctl.StartPoint[0].Next[0];
        var fail = W("COLLAPSE", 0, 0, -150, 20);
        (fail.Next, missed.Next[1]) = (new[] { missed.Next[1], W("EMERGENCY", 0, 0, -120, 10) }, fail);
        var parked = Planes.Single(p => p != null);
        // The parked aircraft is put on the runway so that the fire truck has something to wait
        // for.
        parked.onRunway = true;
        MainVars.AirportData[0].haveEmergencies = true;
        (MainVars.collapseTime, MainVars.emergencyRate) = (10, 1);
        Engine.Run(4, 0.25f);
        // Starting from 10 with emergencyRate 1, about 2 is expected after 4 s, a fall of about 2
        // per second; there is still no collapse without an arriving aircraft.
        Assert.InRange(MainVars.collapseTime, 1.5f, 2.5f);
        Assert.False(Field<bool>("collapse"));
        var a = Arrival();
        var flight = Flight(a);
        // Flight(a) starts the arrival, and it is this aircraft that collapses, marked by
        // collapsed > 0.
        Assert.True(Field<bool>("collapse") && a.collapsed > 0);
        Until(() => a.aircraftStatus == 18, 60);
        Engine.Frame(0.25f);
        // A frame after status 18 the fire control has started and the emergency0 message shows.
        Assert.True(ctl.fireControl.started);
        Assert.Equal("Menus/GameMenu/emergency0", ctl.fadeText.transform.FindChild("Window").GetComponent<Image>().sprite.name);
        Select(a);
        Order(9);
        Engine.Run(3, 0.25f);
        var truck = SceneTests.Spawned.All.Single(o => o.name.StartsWith("Aircraft/Staff/FireTruck"));
        // The truck stops at the WAITCOLLAPSE point at x = 4 while the parked aircraft is still on
        // the runway.
        Assert.Equal(4f, truck.transform.position.x, 3);
        parked.onRunway = false;
        Engine.Run(3, 0.25f);
        // With the runway cleared, the truck reaches WATER and sprays, and evacuees have been
        // spawned.
        Assert.True(truck.transform.FindChild("MasterObject").FindChild("Water").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains(SceneTests.Spawned.All, o => o.GetComponent<EvacuateControl>() != null);
        Order(10);
        Engine.Frame(0.25f);
        Assert.True(MainVars.isLoud);
        // Order 10 views the selected aircraft from inside: isLoud is set and the camera moves to
        // its first interior view.
        Assert.Equal(a.interiorView[0].transform.position, Camera.main.transform.position);
        // the view command on another aircraft moves the view there; on the aircraft viewed it leaves the view
        Select(parked);
        ctl.controlMenu.setClick(10);
        Engine.Frame(0.25f);
        Assert.Equal(parked.interiorView[0].transform.position, Camera.main.transform.position);
        ctl.controlMenu.setClick(10);
        Engine.Frame(0.25f);
        Assert.False(MainVars.isLoud);
        Select(a);
        Order(10);
        Until(() => a == null, 100);
        // Once the aircraft is removed the truck is gone too; then the bonus plays, cash lands in
        // 270–300, collapseTime is reset to 399–900, and the flight leaves the timetable.
        Assert.True(truck == null);
        Assert.False(MainVars.isLoud);
        Assert.Contains("Bonus", ctl.bonusText.GetComponent<Animator>().triggers);
        Assert.InRange(StoreManager.getCash(), 270, 300);
        Assert.InRange(MainVars.collapseTime, 399, 900);
        Assert.DoesNotContain(flight, Field<List<TimetableField>>("timetable"));
        TestVersion.forceCollapse = true;
        Engine.Frame(0.25f);
        // forceCollapse brings a collapse on the next frame even though collapseTime was just
        // reset to at least 399.
        Assert.True(Field<bool>("collapse"));
    }

    [Fact]
    public void ACarWaitsAtARunwayCrossingWhileAnAircraftHoldsIt()
    {
        Airport(parked: 0, interval: 60);
        // The first start point is marked to stop traffic, so the arrival sets a.trafficStop and
        // MainVars.trafficStop.
        ctl.StartPoint[0].trafficStop = true;
        var a = Arrival();
        var road = Make<RoadControl>("Road");
        road.carObjects = new[] { "Cars/Car" };
        SceneTests.Prefab("Cars/Car").AddComponent<CarControl>();
        // Route points at x = 0, 4, 8 and 12; the car waits at the CROSS point at x = 4.
        road.trackPoints = SceneTests.Route<CarWaypoint>(4, "", "CROSS", "", "END").Take(1).ToArray();
        Engine.Run(2, 0.25f);
        var car = SceneTests.Spawned.All[0];
        Assert.True(a.trafficStop && MainVars.trafficStop);
        Assert.Equal(4f, car.transform.position.x, 3);
        Until(() => !MainVars.trafficStop, 30);
        // Once the crossing is released, the car drives on to END and is removed.
        Until(() => car == null, 10);
    }
}
