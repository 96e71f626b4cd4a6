/*
 * Moves one aircraft or helicopter through an airport game and drives its visuals and ground
 * services. After create caches the model's child objects, smoke emitters and livery textures,
 * flightStart spawns an arrival on a runway approach, while darkStart places a parked aircraft at
 * a stand and groundStart begins boarding. Each frame, Update advances the AircraftPosition helper
 * along a graph of AirportWaypoint nodes and sets heading, pitch, helicopter tilt, wheel spin,
 * nose-gear steering and the map plot. It then steps a numeric aircraftStatus state machine.
 * getNext picks which branch to follow from the clearance flags and status, and setFunction
 * applies side effects when a node is reached, so both read and write the same shared flags. Gate
 * service runs as a separate serviceStatus sequence that schedules staff vehicles and doors.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AircraftControl : MonoBehaviour
{
    // BASICS //
    public FlightAttendant announcements;
    /// <summary>
    /// Passed to gate and staff calls such as gateStartClosed, gateStartBoarding and carStart to
    /// identify this aircraft.
    /// </summary>
    public string AircraftName = string.Empty;
    public int PanelType;
    public int WindowType, EngineType;

    // OBJECTS AND COMPONENTS //
    public AudioSource explosionSnd;
    /// <summary>
    /// Filled by create with one renderer per livery texture entry, in the same order, so index t
    /// here pairs with livery.Textures[t]; setEnvironment and killAll depend on that pairing.
    /// </summary>
    private List<Renderer> mainMaterials = new List<Renderer>();
    /// <summary>
    /// Some paths (sparks, crash sound, random abort, emergency) call this without a null check, so
    /// it must be assigned wherever those can occur.
    /// </summary>
    public EngineControl engines;

    // AIRCRAFT VARIABLES //

    // Static Variables //
    public bool stairsNeeded = true;
    /// <summary>
    /// Forwarded to the tug through setWagonPivot and wagonEnable when pushback is scheduled and
    /// started.
    /// </summary>
    public int tugPivotType;

    /// <summary>
    /// groundAlt is the runway height used to clamp the path and detect touchdown; altTilt is added
    /// to every rendered height so the model sits on its wheels, e.g. a path height of 0 becomes a
    /// transform height of 0.15 with the default.
    /// </summary>
    public float groundAlt = 0, altTilt = 0.15f;
    /// <summary>
    /// Distance the aircraft stops short of GATE, GATEWAIT and WTAKEOFF nodes, and the gap left
    /// before the first node when darkStart places a parked aircraft.
    /// </summary>
    public float doorSpace;

    public bool canCollapse;
    /// <summary>
    /// Pitch targets applied by setCollapse for levels 2 and 3, plus the extra height offset used
    /// at level 3 and added to every rendered position.
    /// </summary>
    public float collapseAngle, collapseAllAngle;
    public float collapseAllAlt;

    /// <summary>
    /// When set, a level-2 collapse also plays the spark emitters from index 1 onward at nose-down,
    /// and an EMERGENCY node stops them again.
    /// </summary>
    public bool sparksWhenNoseDown;

    // Flags //
    private bool isStarted, isInit;
    /// <summary>
    /// Clearance flags read by getNext and the status checks in Update; several are set per
    /// waypoint by setFunction, and the departure step clears most of them so each must be granted
    /// again.
    /// </summary>
    public bool canLand = true, canCross, canView, canGate, canPushback, canTaxi, canRwyChange, canAlign, canTakeoff, canWait, canShortLand = true;
    /// <summary>
    /// Combined with canWait to ramp the brakes fully on in Update; cleared by setFunction whenever
    /// the new node does not allow waiting.
    /// </summary>
    public bool isWaiting;
    /// <summary>
    /// Indexed by currentTrack at a MISSED node, so currentTrack must stay 0 or 1 there.
    /// </summary>
    public bool[] forceMissedApp = new bool[] { false, false };

    // Dynamic Variables //
    public int currentGate = -1;
    /// <summary>
    /// Stored as a float but only ever set to whole codes from 0 to 18; setPlot and the change
    /// check cast it to int.
    /// </summary>
    public float aircraftStatus;

    /// <summary>
    /// Eight fixed slots filled by getSensors; a slot stays null when its child is absent.
    /// </summary>
    public GameObject[] stopSensors;
    /// <summary>
    /// getSensors overwrites sensorRadius from the collider sizes, and setFunction overwrites
    /// sensorAngle from each reached waypoint.
    /// </summary>
    public float sensorRadius = 80, sensorAngle = 80;
    /// <summary>
    /// Only ever set to true in this class, on the first started frame, on each status change and
    /// on a crash.
    /// </summary>
    public bool newStatus;
    public bool listShow;
    public bool forcedToView;
    /// <summary>
    /// Empty until setGate composes the label, and cleared again when the aircraft leaves its gate.
    /// </summary>
    public string gateName = string.Empty;
    /// <summary>
    /// Copy of the path speed before braking is applied, refreshed each frame.
    /// </summary>
    public float currentSpeed;

    // Flags //
    public bool noseCrash, crashed;
    /// <summary>
    /// onFlight is derived each frame from path height versus groundAlt; onRunway and exitLocked
    /// are copied from each reached waypoint.
    /// </summary>
    public bool onFlight, onRunway, exitLocked;
    /// <summary>
    /// Recomputed every moving frame as the inverse of the current waypoint's onFinal flag.
    /// </summary>
    public bool permitNewAircraft;
    /// <summary>
    /// Raised only by the random engine failure at an ABORT node.
    /// </summary>
    public bool abortMsg;
    public string flightCode = string.Empty;
    public int companyCode;

    // Sound and Voices Variables //
    public int pilotVoice;

    // Cycle Variables for Repetitive Objects //
    public bool isAlert;

    /// <summary>
    /// Stored from create.
    /// </summary>
    public float cycleValue;

    // Gameplay Variables //
    public GameObject mainObject;
    /// <summary>
    /// Must be set by create before setEnvironment runs, since that reads its texture entries by
    /// index.
    /// </summary>
    public AircraftLiveries livery = null;
    /// <summary>
    /// Stored from create.
    /// </summary>
    public float camDistance, camHeight;
    /// <summary>
    /// Value 4 selects helicopter behaviour throughout: HELI branching, hover lift and tilt, no
    /// reverse thrust and no pushback; values 0 to 3 set the runway exit odds in getNext.
    /// </summary>
    public int landingType;

    // Service Variables //
    public float serviceTime, serviceMaxTime, serviceTimeShow;
    /// <summary>
    /// Cleared and refilled by getInteriors with whichever cabin view points exist, in panel, front
    /// windows, side windows order.
    /// </summary>
    public List<GameObject> interiorView = new List<GameObject>();

    // Airport Variables //
    public int timeTableIndex = -1;
    /// <summary>
    /// fullService derives its service length from this, minus 30 seconds.
    /// </summary>
    public float gateTime;
    /// <summary>
    /// currentTrack selects the branch at TRACKSELECT and the StartPoint pair; currentRWY selects
    /// the branch at RWYSELECT and is the default exit type for staff vehicles.
    /// </summary>
    public int currentTrack, currentRWY;
    /// <summary>
    /// Copied each frame from the current waypoint.
    /// </summary>
    public bool trafficStop;

    // Mapping Components //
    public MapPositionCalc mapPosition;

    // Gates //
    public GateList gates;

    // AC Starters //
    public AirportWaypoint[] StartPoint;
    /// <summary>
    /// Copied each frame from the current waypoint.
    /// </summary>
    public bool crossDanger;

    // ENGINE FAILURES VAR //
    public int collapsed;
    public float airportCollapseTime;

    // INTERNAL VARIABLES //

    // Aircraft Components //
    private Rigidbody body;
    /// <summary>
    /// Twelve slots with fixed roles assigned in getStaff: 0 fuel, 1 catering, 2 and 3 baggage, 4
    /// stairs, 5 and 6 buses, 7 tug, 8 supervisor, 9 cargo, 10 and 11 vans.
    /// </summary>
    private AircraftStaff[] staff = new AircraftStaff[12];
    private DoorControl doors;
    /// <summary>
    /// The node the aircraft is travelling from; Update does no movement while it is null.
    /// </summary>
    private AirportWaypoint currentWaypoint;
    /// <summary>
    /// Holds position, speed and pitch along the current segment; advance returning false means the
    /// segment is used up and addPoint must supply the next one.
    /// </summary>
    private AircraftPosition objPos = new AircraftPosition();
    /// <summary>
    /// Every box collider on the root, switched between trigger and solid by disableColliders and
    /// enableColliders.
    /// </summary>
    private List<BoxCollider> objColliders = new List<BoxCollider>();

    // Rotation Components //
    private float trackAng;
    /// <summary>
    /// Light groups found by getLights; each may stay null and every use checks for that.
    /// </summary>
    GameObject ldgLightsObject, taxiLightsObject, strobeLightsObject, navLightsObject, bcnLightsObject;
    private GameObject gamePlot;
    /// <summary>
    /// Green, yellow and red plot markers in that order, matching the index chosen in setPlot.
    /// </summary>
    private GameObject[] plotColors = new GameObject[3];
    private GameObject plotMark;
    private GameObject shadowPlot, landingShadow, taxiShadow;
    private GameObject frontLegObject;
    /// <summary>
    /// Wheel objects spun by gyroGear each moving frame.
    /// </summary>
    private List<GameObject> gearObject = new List<GameObject>();
    private FlapControl flaps;
    private ParticleSystem fireComponents;

    /// <summary>
    /// Moving average window for nose-gear steering: at most 15 recent angles are kept.
    /// </summary>
    private float maxGearBuffer = 15;
    private List<float> gearBuffer = new List<float>();
    /// <summary>
    /// Runway exit chosen once at the first EXIT node and reused afterwards; -1 means not chosen
    /// yet.
    /// </summary>
    private int currentExit = -1;
    /// <summary>
    /// Set when there is no onward node after a segment or calcTrack refused one; while set,
    /// movement and orientation updates stop.
    /// </summary>
    private bool noAddWaypoint;
    /// <summary>
    /// Wheel rotation angle kept in the range 0 to 360.
    /// </summary>
    private float gyroGear;
    /// <summary>
    /// Gate service step: 1 to 3 are active and run through checkService, while 90 (and 0) mean
    /// idle.
    /// </summary>
    private int serviceStatus = 90;
    private GameObject attach1;
    /// <summary>
    /// True while the path pitch is above collapsePitch, so its drop back marks the nose-down
    /// moment.
    /// </summary>
    private bool onPitch;
    /// <summary>
    /// Fixed height for the shadow and light pool objects, set just above ground by the start
    /// methods.
    /// </summary>
    private float shadowAlt;

    // Animations //
    private Animator gearAnimation, spoilers;

    // Airport Service //
    private bool aborted;

    // Service Vars //
    private float brakePressure;
    /// <summary>
    /// Last status that produced a newStatus signal; setPlot compares against it to decide whether
    /// to recolour.
    /// </summary>
    private int oldStatus;
    /// <summary>
    /// Last value forwarded to staff by setGateNeeded, so repeated calls with the same value do
    /// nothing.
    /// </summary>
    private bool gateNeeded;
    /// <summary>
    /// Brake request from setBrakes; it only takes effect once speed is at or below 2.5.
    /// </summary>
    private bool applyBrakes;

    // Lights Adjust //
    private string lightMapPath = string.Empty, landingMapPath = string.Empty;
    /// <summary>
    /// Chooses the landing light map over the normal one in setEnvironment.
    /// </summary>
    private bool landingLights;
    /// <summary>
    /// Last light map index applied; starts at 0, so a first call with lights off changes nothing.
    /// </summary>
    private int lastLights;
    private float lastSmoke;
    /// <summary>
    /// Indices 0, 1 and 2 are the right, left and steering wheel smokes (null when missing); engine
    /// smokes follow from index 3.
    /// </summary>
    private List<ParticleSystem> tSmoke = new List<ParticleSystem>();
    /// <summary>
    /// Paired by index with tSparkSmoke; index 0 is played at nose-down and the rest on belly
    /// contact.
    /// </summary>
    private List<ParticleSystem> tSpark = new List<ParticleSystem>();
    private List<ParticleSystem> tSparkSmoke = new List<ParticleSystem>();

    // Internal Variables //
    private bool direction, plotWaiting;
    /// <summary>
    /// Helicopter hover height offset, nose pitch and roll, each eased toward a target and clamped.
    /// </summary>
    private float taxiAlt, heliPitch, heliBank;
    private Vector3 lastBank;

    // VARIABLES FOR COLLAPSE //
    private float collapseAlt, collapsePitch;
    /// <summary>
    /// Countdown started at 90 by an EMERGENCY node; reaching zero sets status 15.
    /// </summary>
    private float collapseTime;
    /// <summary>
    /// Airport-wide collapse scenario flag from the start methods; it suppresses the random ABORT
    /// failure.
    /// </summary>
    private bool airportCollapsed;

    // Update - Method Handler //
    public virtual void Update()
    {
        // Nothing runs until a start method sets isStarted.
        if(isStarted)
        {
            // The first started frame only raises newStatus, so listeners see the initial status
            // before any movement.
            if(!isInit)
            {
                isInit = true;
                newStatus = true;
            }
            else if(!MainVars.GamePaused && !(MainVars.PauseAll) && currentWaypoint!=null && !noseCrash && !crashed)
            {
                float deltaTime = Time.deltaTime;
                float fSpeed = 0, targetBank = 0;
                // Brake target: 1 when waiting where waiting is allowed, or when brakes were
                // requested and speed is at or below 2.5; otherwise 0.
                float value = (isWaiting && canWait) || (applyBrakes && objPos.speed<=2.5f) ? 1 : 0;
                // Pressure rises at 0.5 per second and falls at 0.1 per second, clamped at the
                // target, so a full stop from 0 takes 2 seconds and a full release takes 10.
                if(!(brakePressure>=value)) // brake up
                {
                    brakePressure += deltaTime * 0.5f;
                    if(!(brakePressure<=value)) brakePressure = value;
                }
                if(!(brakePressure<=value)) // brake down
                {
                    brakePressure -= deltaTime * 0.1f;
                    if(!(brakePressure>=value)) brakePressure = value;
                }
                currentSpeed = objPos.speed;
                // Effective speed after braking, e.g. speed 40 with pressure 0.5 gives 20.
                float mSpeed = currentSpeed * (1-brakePressure);
                // Lift target for the helicopter hover; fixed-wing aircraft get 0.
                float gSpeed = (landingType==4 ? mSpeed : 0);
                // Helicopter nose-down target grows with speed and is clamped to 10 degrees
                // further down.
                float pitch = mSpeed * 5;

                // check area and set status //
                if(serviceStatus>0 && serviceStatus<90) checkService();

                // move object //
                AirportWaypoint nextPoint = getNext(currentWaypoint);
                // Below 0.2 the aircraft counts as stopped and the path is not advanced.
                if(nextPoint!=null && !(mSpeed<0.2f))
                {
                    // When the segment is used up, addPoint moves onto the following node (running
                    // its setFunction); if nothing lies beyond, noAddWaypoint freezes further
                    // movement.
                    if(!objPos.advance(deltaTime,mSpeed))
                    {
                        addPoint();
                        nextPoint = getNext(currentWaypoint);
                        noAddWaypoint = nextPoint==null;
                    }
                }
                // end //
                if(!objPos.lastPosition.Equals(objPos.position) && !noAddWaypoint && !(mSpeed<0.2f))
                {
                    // Chage direction //
                    if(nextPoint!=null)
                    {
                        
                        // Ground position of the nose leg before the model is moved, compared
                        // afterwards to steer the nose wheel.
                        Vector3 fgNose = Vector3.zero;
                        if(frontLegObject!=null) fgNose = new Vector3(frontLegObject.transform.position.x, 0, frontLegObject.transform.position.z);
                        Vector3 oPosition = transform.position;
                        Vector3 nPosition = objPos.position;
                        // Engine target speed is passed on only when rolling forward with no brake
                        // target and the current node is not marked engine idle; otherwise it
                        // stays 0.
                        if(!nextPoint.isInverted && value==0 && !currentWaypoint.engineIdle) fSpeed = nextPoint.Speed;
                        // Taxi lights go off on the final leg into a stand.
                        if(nextPoint.pointFunction=="GATE")
                        {
                            if(taxiLightsObject!=null && taxiLightsObject.activeSelf) taxiLightsObject.SetActive(false);
                        }
                        // Heading is recomputed on the ground and for helicopters; a fixed-wing
                        // aircraft in flight keeps the heading set by flightStart.
                        if(!onFlight || landingType==4)
                        {
                            // Heading only updates when travel direction matches the last frame;
                            // the frame where pushback starts or ends only records the new
                            // direction.
                            if(direction==nextPoint.isInverted)
                            {
                                float trackAngExit = 0;
                                // For inverted travel the arguments are swapped so the heading
                                // keeps pointing along the nose while the aircraft moves
                                // backwards.
                                if(nextPoint.isInverted) trackAngExit = calcAbsoluteAng(new Vector3(oPosition.x,0,oPosition.z),new Vector3(nPosition.x,0,nPosition.z));
                                else trackAngExit = calcAbsoluteAng(new Vector3(nPosition.x,0,nPosition.z),new Vector3(oPosition.x,0,oPosition.z));
                                // Heading change wrapped into -180 to 180 and scaled by 30, e.g.
                                // 350 to 10 gives 340, then -20, then -600; helicopter bank later
                                // clamps this to -30.
                                targetBank = trackAng - trackAngExit;
                                if(!(targetBank<=180)) targetBank-=360;
                                if(!(targetBank>=-180)) targetBank+=360;
                                targetBank*=30;
                                trackAng = trackAngExit;
                            }
                        }
                        direction = nextPoint.isInverted;

                        // The path is never drawn below ground level.
                        if(!(nPosition.y>=groundAlt))
                        {
                            nPosition.y = groundAlt;
                        }

                        // More than 0.1 above ground counts as airborne; dropping back to within
                        // 0.1 while airborne is the touchdown moment.
                        if(!(nPosition.y<=(groundAlt+0.1f)))
                        {
                            onFlight = true;
                        }

                        if(!(nPosition.y>(groundAlt+0.1f)) && onFlight)
                        {
                            onFlight = false;
                            // Touchdown effects depend on collapse level: up to 2 the main wheels
                            // smoke, at 3 the belly sparks from index 1 onward play.
                            if(collapsed <= 2)
                            {
                                if(tSmoke[0]!=null) tSmoke[0].Play(); 
                                if(tSmoke[1]!=null) tSmoke[1].Play();
                            }
                            else if(collapsed==3)
                            {
                                engines.sparkPlay();
                                if(announcements!=null) announcements.playSparks();
                                for(int i=1;i<tSpark.Count;i++)
                                {
                                    if(tSpark[i]!=null) tSpark[i].Play(); 
                                    if(tSparkSmoke[i]!=null) tSparkSmoke[i].Play();
                                }
                            }
                        }
                        // With collapsePitch at 0 this detects the nose coming down after the main
                        // wheels; for collapse levels it uses the collapse angle instead.
                        if(!(objPos.pitch<=collapsePitch))
                        {
                            onPitch = true;
                        }
                        if(!(objPos.pitch>collapsePitch) && onPitch)
                        {
                            onPitch = false;
                            // Normal and engine-only collapses get nose smoke and spoilers, with
                            // reverse thrust only at level 0; helicopters skip all of it.
                            if(collapsed <= 1)
                            {
                                if(landingType!=4)
                                {
                                    if(tSmoke[2]!=null) tSmoke[2].Play();
                                    if(engines!=null && collapsed==0) engines.ReverseEngine();
                                    if(spoilers!=null) spoilers.SetTrigger("ARM");
                                }
                            }
                            else
                            {
                                // Nose-gear and belly collapses drag the nose: spark at index 0,
                                // engines shut down, spoilers armed.
                                if(tSpark[0]!=null) tSpark[0].Play();
                                if(tSparkSmoke[0]!=null) tSparkSmoke[0].Play();
                                if(engines!=null) engines.ShutdownEngines();
                                if(spoilers!=null) spoilers.SetTrigger("ARM");
                                if(collapsed==2)
                                {
                                    engines.sparkPlay();
                                    if(announcements!=null) announcements.playSparks();
                                    if(sparksWhenNoseDown)
                                    {
                                        for(int i=1;i<tSpark.Count;i++)
                                        {
                                            if(tSpark[i]!=null) tSpark[i].Play(); 
                                            if(tSparkSmoke[i]!=null) tSparkSmoke[i].Play();
                                        }
                                    }
                                }
                            }
                        }
                        // Rendered height adds the wheel offset, any belly drop and the helicopter
                        // hover offset on top of the path height.
                        nPosition.y = nPosition.y + (altTilt + collapseAlt + taxiAlt);
                        transform.position = nPosition;
                        // Rotations
                        if(landingType==4)
                        {
                            // Only a helicopter without a nose leg hover-taxis; one with wheels
                            // follows the path height directly.
                            if(frontLegObject==null)
                            {
                                // At a stand, or once parked at status 5, lift, pitch and bank
                                // targets are zeroed so it settles.
                                if(nextPoint.pointFunction=="GATE" || aircraftStatus==5)
                                {
                                    gSpeed = 0;
                                    pitch = 0;
                                    targetBank = 0;
                                }
                                // Lift Adjust //
                                if(!(gSpeed<=0.4f)) gSpeed = 0.4f;
                                // Lift eases 30% of the gap per second, e.g. from 0 toward 0.4 at
                                // 0.02 seconds per frame it gains 0.0024.
                                if(!(taxiAlt<=gSpeed)) taxiAlt-=(taxiAlt-gSpeed)*0.3f*deltaTime;
                                if(!(taxiAlt>=gSpeed)) taxiAlt+=(gSpeed-taxiAlt)*0.3f*deltaTime;
                                // Stab Adjust //
                                if(!(heliPitch<=pitch)) heliPitch-=(heliPitch-pitch)*deltaTime;
                                if(!(heliPitch>=pitch)) heliPitch+=(pitch-heliPitch)*deltaTime;
                                if(!(heliBank<=targetBank)) heliBank-=(heliBank-targetBank)*deltaTime;
                                if(!(heliBank>=targetBank)) heliBank+=(targetBank-heliBank)*deltaTime;
                                // check fixed values //
                                if(!(heliPitch<=10)) heliPitch = 10;
                                if(!(heliPitch>=0)) heliPitch = 0;
                                if(!(heliBank<=30)) heliBank = 30;
                                if(!(heliBank>=-30)) heliBank = -30;
                                
                                if(!(taxiAlt<=0.4f)) taxiAlt = 0.4f;
                                if(!(taxiAlt>=0)) taxiAlt = 0;
                                // Within 0.02 of the ground the helicopter sits level.
                                if(!(taxiAlt>=0.02f))
                                {
                                    heliPitch = 0;
                                    heliBank = 0;
                                }
                            }
                        }
                        else
                        {
                            taxiAlt = 0;
                            heliPitch = 0;
                            heliBank = 0;
                        }
                        // Helicopters use their eased tilt; aircraft use the negated path pitch so
                        // a positive climb tilts the nose up.
                        if(landingType==4) transform.eulerAngles=new Vector3(heliPitch, trackAng, heliBank);
                        else transform.eulerAngles=new Vector3(objPos.pitch*-1, trackAng, 0);

                        if(gamePlot != null)
                        {
                            // Without a map calculator the plot sits at a fixed offset scaled by
                            // 0.01, e.g. x 1000 gives -2990.
                            if(mapPosition==null) gamePlot.transform.position=new Vector3((-3000+nPosition.x*0.01f), (-3000+nPosition.z*0.01f), 0);
                            else gamePlot.transform.position=mapPosition.calcPos(nPosition.x,nPosition.z);
                            gamePlot.transform.eulerAngles = new Vector3(0, 0, trackAng * -1);
                        }

                        // Wheels spin 800 degrees per second per unit of effective speed,
                        // backwards while pushing back.
                        if(nextPoint.isInverted) gyroGear-=mSpeed*800*deltaTime;
                        else gyroGear+=mSpeed*800*deltaTime;

                        // Wrap keeps the angle in the range 0 to 360.
                        if(!(gyroGear<360)) gyroGear-=360;
                        if(!(gyroGear>=0)) gyroGear+=360;

                        if(gearObject.Count > 0)
                        {
                            for(int i=0;i<gearObject.Count;i++) gearObject[i].transform.localEulerAngles=new Vector3(gyroGear, 0, 0);
                        }

                        // The nose wheel is turned by the angle between its own motion and the
                        // aircraft's forward, smoothed over the last 15 frames.
                        if(frontLegObject!=null)
                        {
                            Vector3 fgNosePos=new Vector3(frontLegObject.transform.position.x, 0, frontLegObject.transform.position.z);
                            if(!fgNosePos.Equals(fgNose))
                            {
                                float fgAng=0;
                                if(nextPoint.isInverted) fgAng=calcGearAng(fgNose,fgNosePos);
                                else fgAng=calcGearAng(fgNosePos,fgNose);
                                gearBufferWrite(fgAng);
                                frontLegObject.transform.localEulerAngles = new Vector3(0,gearBufferRead(),0);
                            }
                        }

                        // Targeting services to target aircraft //
                        if(staff[7]!=null && aircraftStatus==7 && staff[7].isAlive()) staff[7].wagonRefresh(deltaTime,mSpeed);
                    }
                    else
                    {
                        // At the end of the path a helicopter still eases its tilt and hover
                        // height back to zero.
                        if(landingType==4) // Set idle pitch and roll
                        {
                            if(frontLegObject==null || onFlight)
                            {
                                if(Mathf.Abs(heliPitch)>0.01f || Mathf.Abs(heliBank)>0.01f || taxiAlt>0.01f)
                                {
                                    pitch = 0;
                                    targetBank = 0;
                                    // Stab Adjust //
                                    if(!(heliPitch<=pitch)) heliPitch-=(heliPitch-pitch)*deltaTime;
                                    if(!(heliPitch>=pitch)) heliPitch+=(pitch-heliPitch)*deltaTime;
                                    if(!(heliBank<=targetBank)) heliBank-=(heliBank-targetBank)*deltaTime;
                                    if(!(heliBank>=targetBank)) heliBank+=(targetBank-heliBank)*deltaTime;
                                    // check fixed values //
                                    if(!(heliPitch<=10)) heliPitch = 10;
                                    if(!(heliPitch>=0)) heliPitch = 0;
                                    if(!(heliBank<=30)) heliBank = 30;
                                    if(!(heliBank>=-30)) heliBank = -30;
                                    // Position and cecks //
                                    if(!onFlight) // gSpeed 0
                                    {
                                        gSpeed = 0;
                                        if(!(taxiAlt<=gSpeed)) taxiAlt-=(taxiAlt-gSpeed)*0.3f*deltaTime;
                                        if(!(taxiAlt>=gSpeed)) taxiAlt+=(gSpeed-taxiAlt)*0.3f*deltaTime;
                                        if(!(taxiAlt<=0.4f)) taxiAlt = 0.4f;
                                        if(!(taxiAlt>=0)) taxiAlt = 0;
                                        if(!(taxiAlt>=0.02f))
                                        {
                                            heliPitch = 0;
                                            heliBank = 0;
                                        }
                                        transform.position=new Vector3(transform.position.x, groundAlt+altTilt+taxiAlt, transform.position.z);
                                    }
                                    transform.eulerAngles=new Vector3(heliPitch, transform.eulerAngles.y, heliBank);
                                }
                            }
                        }
                    }

                    // Engines receive the effective speed and the target speed chosen above.
                    if(engines!=null) engines.setSpeed(mSpeed, fSpeed);
                    setShadows();
                }
                else
                {
                    // While stopped, a hovering helicopter still settles level and lands onto the
                    // ground height.
                    if(landingType==4) // Set idle pitch and roll
                    {
                        if(frontLegObject==null || onFlight)
                        {
                            if(Mathf.Abs(heliPitch)>0.01f || Mathf.Abs(heliBank)>0.01f || taxiAlt>0.01f)
                            {
                                pitch = 0;
                                targetBank = 0;
                                // Stab Adjust //
                                if(!(heliPitch<=pitch)) heliPitch-=(heliPitch-pitch)*deltaTime;
                                if(!(heliPitch>=pitch)) heliPitch+=(pitch-heliPitch)*deltaTime;
                                if(!(heliBank<=targetBank)) heliBank-=(heliBank-targetBank)*deltaTime;
                                if(!(heliBank>=targetBank)) heliBank+=(targetBank-heliBank)*deltaTime;
                                // check fixed values //
                                if(!(heliPitch<=10)) heliPitch = 10;
                                if(!(heliPitch>=0)) heliPitch = 0;
                                if(!(heliBank<=30)) heliBank = 30;
                                if(!(heliBank>=-30)) heliBank = -30;
                                // Position and cecks //
                                if(!onFlight) // gSpeed 0
                                {
                                    gSpeed = 0;
                                    if(!(taxiAlt<=gSpeed)) taxiAlt-=(taxiAlt-gSpeed)*0.3f*deltaTime;
                                    if(!(taxiAlt>=gSpeed)) taxiAlt+=(gSpeed-taxiAlt)*0.3f*deltaTime;
                                    if(!(taxiAlt<=0.4f)) taxiAlt = 0.4f;
                                    if(!(taxiAlt>=0)) taxiAlt = 0;
                                    if(!(taxiAlt>=0.02f))
                                    {
                                        heliPitch = 0;
                                        heliBank = 0;
                                    }
                                    transform.position=new Vector3(transform.position.x, groundAlt+altTilt+taxiAlt, transform.position.z);
                                }
                                transform.eulerAngles=new Vector3(heliPitch, transform.eulerAngles.y, heliBank);
                                setShadows();
                            }
                        }
                    }
                }
                // Flags //
                crossDanger = currentWaypoint.crossDanger;
                trafficStop = currentWaypoint.trafficStop;
                permitNewAircraft = !currentWaypoint.onFinal;
                canRwyChange = currentWaypoint.runwayChange;

                // collapse timer //
                if(collapseTime>0)
                {
                    collapseTime-=deltaTime;
                    if(collapseTime<=0)
                    {
                        collapseTime = 0;
                        aircraftStatus = 15;
                    }
                }
                // set status on cross to midel //
                if(aircraftStatus==3 && canCross) aircraftStatus = 2;
                // set missed app at gate //
                if(aircraftStatus==4 && currentGate>=0) aircraftStatus = 2;
                // set wagon services finished to end status //
                if(staff[7]!=null && !staff[7].isAlive() && aircraftStatus==7) aircraftStatus = 8;
                // set takeoff status in gate //
                if(aircraftStatus==8 && canTaxi)
                {  
                    if(announcements!=null) announcements.playDepart();
                    if(taxiLightsObject!=null) taxiLightsObject.SetActive(true);
                    // currentGate must still be valid here; it is reset to -1 just after.
                    gates.gateList[currentGate].gateUnselect();
                    aborted = false;
                    currentGate = -1;
                    canCross = false;
                    canLand = false;
                    canPushback = false;
                    canAlign = false;
                    canTakeoff = false;
                    gateName = string.Empty;
                    aircraftStatus = 9;
                }
                // Set align flag //
                if(aircraftStatus==10 && canAlign)
                {
                    landingLights = true;
                    if(strobeLightsObject!=null) strobeLightsObject.SetActive(true);
                    if(ldgLightsObject!=null) ldgLightsObject.SetActive(true);
                    if(taxiLightsObject!=null) taxiLightsObject.SetActive(false);
                    if(flaps!=null) flaps.FlapTO();
                    if(canTakeoff) aircraftStatus = 13;
                    else aircraftStatus = 11;
                }
                // Wait for takeoff //
                if(aircraftStatus==12 && canTakeoff) aircraftStatus = 13;
                // Update plot color //
                setPlot();
                // Change status signal //
                if(oldStatus != aircraftStatus)
                {
                    oldStatus = (int)aircraftStatus;
                    newStatus = true;
                }
            }
            else if(noseCrash || crashed) aircraftStatus = 16;
        }
    }

    // set collapse state //
    private void setCollapse(int collapseNum)
    {
        // Level 1 keeps normal pitch and only blows an engine; level 2 collapses the nose gear to
        // collapseAngle; level 3 raises the gear and uses collapseAllAngle and collapseAllAlt; the
        // chosen pitch is pushed into the path helper.
        switch(collapseNum)
        {
            case 1:
            collapsePitch = 0;
            collapseAlt = 0;
            if(engines!=null) engines.BlowEngine();
            break;
            case 2:
            collapsePitch = collapseAngle;
            collapseAlt = 0;
            if(gearAnimation!=null) gearAnimation.SetTrigger("COLLAPSE");
            break;
            case 3:
            collapsePitch = collapseAllAngle;
            collapseAlt = collapseAllAlt;
            if(gearAnimation!=null) gearAnimation.SetTrigger("UP");
            break;
        }
        collapsed = collapseNum;
        objPos.setPitch(collapsePitch);
    }

    // RANDOM CHOISE FOR COLLAPSE //
    private int randomCollapse(int maxCollapse)
    {
        // Random.Range with ints gives 0 to 1199. With a maximum of 2, above 600 picks level 2
        // (about half). Otherwise above 800 picks 3 (399 cases), 401 to 800 picks 2 (400), and the
        // rest 1 (401).
        int retValue = 1;
        int rnd = Random.Range(0,1200);
        if(maxCollapse == 2)
        {
            if(rnd>600) retValue = 2;
        }
        else
        {
            if(rnd>800) retValue = 3;
            else if(rnd>400) retValue = 2;
        }
        return retValue;
    }

    // Set shadow alt by staff and terrain
    private void setShadows()
    {
        // Each shadow and light pool keeps the aircraft's ground position at the fixed shadowAlt
        // and mirrors its tilt, so it stays on the ground while the model climbs.
        if(shadowPlot!=null)
        {
            shadowPlot.transform.position=new Vector3(transform.position.x, shadowAlt, transform.position.z);
            if(landingType==4) shadowPlot.transform.localEulerAngles=new Vector3(heliPitch*-1, 0, heliBank*-1);
            else shadowPlot.transform.localEulerAngles=new Vector3(objPos.pitch, 0, 0);
        }
        if(landingShadow!=null)
        {
            landingShadow.transform.position=new Vector3(transform.position.x, shadowAlt, transform.position.z);
            if(landingType==4) landingShadow.transform.localEulerAngles=new Vector3(heliPitch*-1, 0, heliBank*-1);
            else landingShadow.transform.localEulerAngles=new Vector3(objPos.pitch, 0, 0);
        }
        if(taxiShadow!=null)
        {
            taxiShadow.transform.position=new Vector3(transform.position.x, shadowAlt, transform.position.z);
            if(landingType==4) taxiShadow.transform.localEulerAngles=new Vector3(heliPitch*-1, 0, heliBank*-1);
            else taxiShadow.transform.localEulerAngles=new Vector3(objPos.pitch, 0, 0);
        }
    }

    // Insert Gate //
    public virtual void setGate(int sGate, bool startFinger)
    {
        // Ignored unless the current waypoint allows gate selection; a previously chosen gate is
        // released and its finger aborted first.
        if(canGate)
        {
            if(currentGate>=0)
            {
                gates.gateList[currentGate].gateUnselect();
                gates.gateList[currentGate].fingerAbort();
            }
            currentGate = sGate;
            // The label is MainVars.correctString's choice among three words, followed by the
            // gate's own name.
            gateName = MainVars.correctString("GATE", "PORTÃO", "PARKING") + " " + gates.gateList[currentGate].gateName;
            gates.gateList[currentGate].gateSelect();
            // A finger approach is started only when requested; darkStart passes false.
            if(startFinger) gates.gateList[currentGate].fingerStart();
        }
    }

    // Create aircraft to play //
    public virtual void create(AircraftLiveries cLivery, int landing, float cycleFactor, string fCode, float cDist, float cHeight, string lmMap, string llMap)
    {
        // Stored before startObjects so the later setup sees the landing type.
        landingType = landing;
        // Caches all child objects; the smoke, texture and start logic below rely on these
        // references.
        startObjects();
        camDistance = cDist;
        camHeight = cHeight;
        livery = cLivery;
        lightMapPath = lmMap;
        landingMapPath = llMap;

        // Smokes Child //
        // Brakes
        if(mainObject.transform.FindChild("GearControl")!=null)
        {
            // Wheel smokes are added in right, left, steering order; Update plays 0 and 1 at
            // touchdown and 2 at nose-down.
            tSmoke.Add(((mainObject.transform.FindChild("GearControl").transform.FindChild("RightLeg").transform.FindChild("Smoke"))).GetComponent<ParticleSystem>());
            tSmoke.Add(((mainObject.transform.FindChild("GearControl").transform.FindChild("LeftLeg").transform.FindChild("Smoke"))).GetComponent<ParticleSystem>());
            tSmoke.Add(((mainObject.transform.FindChild("GearControl").transform.FindChild("SteeringLeg").transform.FindChild("Smoke"))).GetComponent<ParticleSystem>());
        }
        // Padding to three keeps engine smokes starting at index 3, which setEnvironment dims
        // differently.
        while(tSmoke.Count<3)
        {
            tSmoke.Add(null);
        }
        // Engines
        Transform engineCtl = mainObject.transform.FindChild("EngineControl");
        if(engineCtl!=null)
        {
            // Looks for Engine1 to Engine4 under EngineControl; any found must have a
            // Smoke/EngineSmoke child.
            for(int i=1;i<5;i++)
            {
                Transform tEngine = engineCtl.transform.FindChild("Engine"+i.ToString("0"));
                if(tEngine!=null)
                {
                    ParticleSystem tParticle = (tEngine.transform.FindChild("Smoke").transform.FindChild("EngineSmoke")).GetComponent<ParticleSystem>();
                    if(tParticle!=null) tSmoke.Add(tParticle);
                }
            }
        }
            
        // Also renames the scene object to the flight code.
        setFlightCode(fCode);
        cycleValue = cycleFactor;
        
        // Change texture //
        mainMaterials.Clear();
        // One renderer per livery entry: an empty object path uses the root's renderer, otherwise
        // getObjectIn follows a semicolon-separated child path.
        for(int t=0;t<livery.Textures.Length;t++)
        {
            if(livery.Textures[t].@object.Length==0) mainMaterials.Add(mainObject.GetComponent<Renderer>());
            else
            {
                GameObject gObject = getObjectIn(mainObject, livery.Textures[t].@object);
                mainMaterials.Add(gObject.GetComponent<Renderer>());
            }
        }
        // Consecutive entries with the same path reuse the texture just loaded, e.g. paths A, A, B
        // trigger two loads.
        string lastTexture = string.Empty;
        Texture newTexture = null;
        for(int t=0;t<mainMaterials.Count;t++)
        {
            if(lastTexture!=livery.Textures[t].texturePath)
            {
                newTexture = ResourceData.textureLoad(livery.Textures[t].texturePath);
            }
            // The texture goes into the entry's material slot as _MainTex; a null renderer is
            // skipped.
            if(mainMaterials[t]!=null) 
                mainMaterials[t].materials[livery.Textures[t].materialIndex].SetTexture("_MainTex",newTexture);
            lastTexture = livery.Textures[t].texturePath;
        }
    }

    // Set Flight Code Name //
    public virtual void setFlightCode(string fCode)
    {
        flightCode = fCode;
        mainObject.name = flightCode;
    }

    // START AIRCRAFT IN FLIGHT //
    public virtual void darkStart(int rwy, int sGate, float sTime, bool isGateOpen, bool aptCollapsed)
    {
        // Places the aircraft at its stand without movement; groundStart must follow before Update
        // does anything.
        airportCollapsed = aptCollapsed;

        // Shadow height sits 0.02 above the rendered ground, slightly higher than the 0.01 used in
        // flight.
        shadowAlt = groundAlt + altTilt + 0.02f;
        permitNewAircraft = true;
        landingLights = false;
        listShow = false;
        canView = false;
        // Disable Sound //
        if(flaps!=null) flaps.FlapRetract();
        if(engines!=null) engines.setEngines(false);
        // Disable Lights //
        if(navLightsObject!=null) navLightsObject.SetActive(false);
        if(ldgLightsObject!=null) ldgLightsObject.SetActive(false);
        if(taxiLightsObject!=null) taxiLightsObject.SetActive(false);
        if(strobeLightsObject!=null) strobeLightsObject.SetActive(false);
        if(bcnLightsObject!=null) bcnLightsObject.SetActive(false);
            
        // canGate is opened only for this call so setGate accepts the stand, then closed again.
        canGate = true;
        setGate(sGate, false);
        canGate = false;
        currentRWY = rwy;
            
        // The path starts at the first node after the stand's start point.
        currentWaypoint = gates.gateList[currentGate].startPoint.Next[0];
        // The aircraft is placed doorSpace short of that node, e.g. a 50 unit leg with doorSpace
        // 10 puts it 40 units out from the start point.
        float tSpace = Vector3.Distance(currentWaypoint.transform.position, gates.gateList[currentGate].startPoint.transform.position) - doorSpace;
        float tAng = calcStartAng(currentWaypoint.transform.position, gates.gateList[currentGate].startPoint.transform.position).y;
        Vector3 retPosition = DegreesXY(tAng, tSpace, gates.gateList[currentGate].startPoint.transform.position);
        // The track helper is given the node and the next two, so at least three nodes must follow
        // the stand.
        objPos.calcTrack(true,doorSpace,currentWaypoint,0,currentWaypoint.Next[0],currentWaypoint.Next[0].Next[0]);
        
        transform.position = new Vector3(retPosition.x, groundAlt+altTilt, retPosition.z);
        transform.eulerAngles = new Vector3(0,tAng,0);
        trackAng = tAng;
        
        if(gamePlot!=null)
        {
            if(mapPosition==null) gamePlot.transform.position=new Vector3((-3000+retPosition.x*0.01f), (-3000+retPosition.z*0.01f), 0);
            else gamePlot.transform.position=mapPosition.calcPos(retPosition.x,retPosition.z);
            gamePlot.transform.eulerAngles = new Vector3(0, 0, tAng * -1);
        }
        
        if(shadowPlot!=null) shadowPlot.transform.position=new Vector3(shadowPlot.transform.position.x, shadowAlt, shadowPlot.transform.position.z); 
        aircraftStatus = 5;
        setPlot();
        
        // An open gate starts boarding right away; otherwise the object is named Pad plus the
        // stand number, which canCollide ignores, and the gate is shown closed.
        if(isGateOpen)
        {
            mainObject.name = flightCode;
            groundStart(sTime);
        }
        else
        {
            mainObject.name = "Pad"+sGate.ToString("0");
            gates.gateList[currentGate].gateStartClosed(AircraftName);
        }
        
        // With more than two start points the departure uses track 1.
        if(StartPoint.Length>2) currentTrack = 1;
        // Parked aircraft have trigger colliders so other traffic passes without a physics crash.
        disableColliders();
    }

    // START AIRCRAFT IN GROUND //
    public virtual void groundStart(float sTime)
    {
        // Boarding is scheduled with the given time, after which the service sequence continues
        // from step 2.
        permitNewAircraft = true;
        if(navLightsObject!=null) navLightsObject.SetActive(true);
        boardingService(sTime);
        listShow = true;
        canView = true;
        canWait = true;
        // From here Update begins running.
        isStarted = true;
    }
    
    // START AIRCRAFT IN FLIGHT //
    public virtual void flightStart(int track, int rwy, bool aptCollapsed, bool isCollapsed)
    {
        // Starts an arrival on approach, lights on, full flaps and engines running.
        airportCollapsed = aptCollapsed;

        onFlight = true;
        shadowAlt = groundAlt + altTilt + 0.01f;
        permitNewAircraft = false;
        
        if(flaps!=null) flaps.FlapFull();
        landingLights = true;
        if(navLightsObject!=null) navLightsObject.SetActive(true);
        if(ldgLightsObject!=null) ldgLightsObject.SetActive(true);
        if(taxiLightsObject!=null) taxiLightsObject.SetActive(false);
        if(strobeLightsObject!=null) strobeLightsObject.SetActive(true);
        if(bcnLightsObject!=null) bcnLightsObject.SetActive(true);
        
        currentTrack = track;
        currentRWY = rwy;
        // StartPoint holds two entries per track, e.g. track 1 and runway 0 use index 2.
        currentWaypoint = StartPoint[rwy+(track*2)];
        // Setting oldStatus to 999 first forces setPlot to recolour for status 0, then it is
        // synced so no change is reported.
        oldStatus = 999;
        aircraftStatus = 0;
        setPlot();
        oldStatus = 0;
        if(engines!=null) engines.setEngines(true);
        // Only when the airport-wide collapse scenario is active and this aircraft is chosen does
        // it get a random level 1 to 3.
        if(airportCollapsed)
        {
            if(isCollapsed)
            {
                setCollapse(randomCollapse(3));
                forcedToView = true;
            }
        }
        // Heading points from the first node toward the next; without a next node the aircraft is
        // not positioned.
        AirportWaypoint tNext = getNext(currentWaypoint);
        if(tNext!=null)
        {
            transform.position = new Vector3(currentWaypoint.transform.position.x, currentWaypoint.transform.position.y+altTilt, currentWaypoint.transform.position.z);
            trackAng=calcAbsoluteAng(new Vector3(tNext.transform.position.x,0,tNext.transform.position.z),new Vector3(currentWaypoint.transform.position.x,0,currentWaypoint.transform.position.z));
            objPos.calcTrack(true,0,currentWaypoint,0,tNext,null);
        }
        listShow = true;
        isStarted = true;
    }

    // Set Aircraft Plot marked //
    public virtual void setMark(bool isMarked)
    {
        // Without a map calculator the mark is hidden; otherwise it is toggled only on change.
        if(plotMark!=null)
        {
            if(mapPosition==null)
            {
                plotMark.SetActive(false);
            }
            else if(plotMark.activeSelf != isMarked)
            {
                plotMark.SetActive(isMarked);
            }
        }
    }
    
    // FORCE AIRCRAFT TO DESTROY BY EVENTS //
    public virtual void forceCrash()
    {
        // Runs once: after this the crash flag and status 16 block further calls.
        if(aircraftStatus!=16 && !crashed)
        {
            engines.SoundStop();
            if(ldgLightsObject!=null) ldgLightsObject.SetActive(false);
            if(taxiLightsObject!=null) taxiLightsObject.SetActive(false);
            if(strobeLightsObject!=null) strobeLightsObject.SetActive(false);
            if(navLightsObject!=null) navLightsObject.SetActive(false);
            if(explosionSnd!=null) explosionSnd.Play();
            
            // The rigid body is handed to physics with gravity and no constraints so the wreck
            // falls freely.
            body.useGravity = true;
            body.constraints = RigidbodyConstraints.None;
            if(fireComponents!=null) fireComponents.Play();
            crashed = true;
            aircraftStatus = 16;
            newStatus = true;
        }
    }
    
    // Add New Point to create path //
    private void addPoint()
    {
        // Loops until calcTrack accepts a segment or no node follows. Each pass moves
        // currentWaypoint forward and runs its setFunction unless movement is frozen.
        bool ptFlag=false;
        while(!ptFlag)
        {
            AirportWaypoint nextPoint = getNext(currentWaypoint);
            float offSetPoint = 0;
            if(nextPoint!=null)
            {
                if(!noAddWaypoint)
                {
                    currentWaypoint = nextPoint;
                    setFunction();
                    nextPoint = getNext(currentWaypoint);
                }
                AirportWaypoint futurePoint = null;
                if(nextPoint!=null)
                {
                    futurePoint = getNext(nextPoint);
                    // Stop nodes get the doorSpace offset so the aircraft halts short of them.
                    if(nextPoint.pointFunction=="GATE" || nextPoint.pointFunction=="GATEWAIT" || nextPoint.pointFunction=="WTAKEOFF") offSetPoint = doorSpace;
                }
                ptFlag = objPos.calcTrack(currentWaypoint,offSetPoint,nextPoint,futurePoint);
                // A refused segment freezes movement and keeps the next pass on the same node.
                noAddWaypoint = !ptFlag;
            }
            else ptFlag = true;
        }
    }

    // Convert Position to Absolute Value //
    private float calcAbsoluteAng(Vector3 src, Vector3 dst)
    {
        // Returns the yaw of src minus dst relative to world forward, from -180 to 180, e.g. a
        // vector along +x gives 90 and one along -x gives -90.
        float angle = Vector3.Angle(src-dst, Vector3.forward);
        float sign = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src-dst, Vector3.forward)));
        return sign*-angle;
    }
    // Convert Position to Absolute Value //
    private float calcGearAng(Vector3 src, Vector3 dst)
    {
        // Same signed angle but measured against the aircraft's own forward, giving the nose
        // wheel's steering angle.
        float angle = Vector3.Angle(src-dst, transform.forward);
        float sign = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src-dst, transform.forward)));
        return sign*-angle;
    }

    // calc start angle //
    private Vector3 calcStartAng(Vector3 src, Vector3 dst)
    {
        // Same yaw as calcAbsoluteAng but wrapped into 0 to 360 and returned as a Y Euler vector,
        // e.g. -90 becomes 270.
        float angle = Vector3.Angle(src-dst, Vector3.forward);
        float sign = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src-dst, Vector3.forward)));
        float result = sign*-angle;
        if(result<0) result+=360;
        return new Vector3(0, result, 0);
    }

    // Create new position by angle data //
    private Vector3 DegreesXY(double Degs, double Rad, Vector3 tPos)
    {
        // Moves Rad units along heading Degs on the ground plane, e.g. heading 0 adds Rad to z and
        // heading 90 adds Rad to x.
        Vector3 tPosition = new Vector3(tPos.x,tPos.y,tPos.z);
        tPosition.x = (float)(tPos.x + (System.Math.Cos((Degs - 90) * (System.Math.PI / 180)) * Rad));
        tPosition.z = (float)(tPos.z - (System.Math.Sin((Degs - 90) * (System.Math.PI / 180)) * Rad));
        return tPosition;
    }

    // Control gear track variation //
    private void gearBufferWrite(float tValue)
    {
        // Once 15 samples are held, the oldest is dropped before adding.
        if(gearBuffer.Count>=maxGearBuffer) gearBuffer.RemoveAt(0);
        gearBuffer.Add(tValue);
    }
    private float gearBufferRead()
    {
        // Mean of the held samples, or 0 when the buffer is empty.
        float temp=0;
        for(int i=0;i<gearBuffer.Count;i++) temp+=gearBuffer[i];
        if(gearBuffer.Count>0) temp/=gearBuffer.Count;
        return temp;
    }

    // Collision Methop //
    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        // A qualifying hit crashes this aircraft and, if the other object is also an aircraft,
        // that one too.
        if(canCollide(collisionInfo.gameObject.name))
        {
            forceCrash();
            AircraftControl tAction = collisionInfo.gameObject.GetComponent<AircraftControl>();
            if(tAction!=null) tAction.forceCrash();
        }
    }
    
    // Check if crash //
    private bool canCollide(string objName)
    {
        // Collisions count only after start and at status 13 or lower, and never against objects
        // whose names start with Pad or Terrain.
        bool retValue=false;
        if(isStarted)
        {
            if(aircraftStatus<=13) retValue=true;
            if(retValue && objName.Length>=3 && objName.Substring(0,3).CompareTo("Pad")==0) retValue=false;
            if(retValue && objName.Length>=7 && objName.Substring(0,7).CompareTo("Terrain")==0) retValue=false;
        }
        return retValue;
    }

    // Start Childs objects //
    private void startObjects()
    {
        // Runs each lookup once per create; most parts are optional and stay null when their child
        // is absent.
        interiorView.Clear();
        mainObject=gameObject;
        body = gameObject.GetComponent<Rigidbody>();
        
        getShadows();
        getGears();
        getJoints();
        getDoors();
        getStaff();
        getLights();
        getSpoilers();
        getSensors();
        getFire();
        getFlaps();
        getInteriors();
        getPlots();
        getSparks();
    }

    private void getSparks()
    {
        // Sparks/Sparks and Sparks/Smoke are paired by position among their descendants, including
        // the roots themselves, and nothing is added unless both counts match.
        Transform tempPoint = transform.FindChild("Sparks");
        if(tempPoint!=null)
        {
            GameObject sparksRoot = tempPoint.transform.FindChild("Sparks").gameObject;
            GameObject smokeRoot = tempPoint.transform.FindChild("Smoke").gameObject;
            Component[] transforms1 = sparksRoot.gameObject.GetComponentsInChildren(typeof(Transform));
            Component[] transforms2 = smokeRoot.gameObject.GetComponentsInChildren(typeof(Transform));
            if(transforms1.Length==transforms2.Length)
            {
                for(int t=0;t<transforms1.Length;t++)
                {
                    ParticleSystem spark = transforms1[t].gameObject.GetComponent<ParticleSystem>();
                    ParticleSystem sparkSmoke = transforms2[t].gameObject.GetComponent<ParticleSystem>();
                    if(spark!=null) tSpark.Add(spark);
                    if(sparkSmoke!=null) tSparkSmoke.Add(sparkSmoke);
                }
            }
        }
    }

    private void getPlots()
    {
        Transform tempPoint = transform.FindChild("MapPlot");
        if(tempPoint!=null)
        {
            Transform pGreen = tempPoint.transform.FindChild("plotGreen");
            Transform pYellow = tempPoint.transform.FindChild("plotYellow");
            Transform pRed = tempPoint.transform.FindChild("plotRed");
            Transform pMark = tempPoint.transform.FindChild("plotMark");
            Transform pAircraft = tempPoint.transform.FindChild("aircraftPlot");
            // The whole MapPlot object is what Update and darkStart move around the map.
            gamePlot = tempPoint.gameObject;
            if(pGreen!=null)
            {
                plotColors[0] = pGreen.gameObject;
                // The green marker shows only when a map calculator exists; otherwise the aircraft
                // plot sprite is shown instead.
                plotColors[0].SetActive(mapPosition!=null); // plot visible by plot component
            }
            if(pYellow!=null)
            {
                plotColors[1] = pYellow.gameObject;
                plotColors[1].SetActive(false);
            }
            if(pRed!=null)
            {
                plotColors[2] = pRed.gameObject;
                plotColors[2].SetActive(false);
            }
            if(pMark!=null)
            {
                plotMark = pMark.gameObject;
                plotMark.SetActive(false);
            }
            if(pAircraft!=null) pAircraft.gameObject.SetActive(mapPosition==null); // aircraft visible when no have plot component
        }
    }

    private void getInteriors()
    {
        // Whatever cabin points exist are appended, so interiorView can hold zero to five views.
        Transform tempPoint = transform.FindChild("Cabin");
        if(tempPoint!=null)
        {
            Transform pPanel = tempPoint.transform.FindChild("PanelPoint");
            Transform pWindowLeftFront = tempPoint.transform.FindChild("WindowLeftFrontPoint");
            Transform pWindowRightFront = tempPoint.transform.FindChild("WindowRightFrontPoint");
            Transform pWindowLeft = tempPoint.transform.FindChild("WindowLeftPoint");
            Transform pWindowRight = tempPoint.transform.FindChild("WindowRightPoint");
            if(pPanel!=null) interiorView.Add(pPanel.gameObject);
            if(pWindowLeftFront!=null) interiorView.Add(pWindowLeftFront.gameObject);
            if(pWindowRightFront!=null) interiorView.Add(pWindowRightFront.gameObject);
            if(pWindowLeft!=null) interiorView.Add(pWindowLeft.gameObject);
            if(pWindowRight!=null) interiorView.Add(pWindowRight.gameObject);
        }
    }

    private void getFlaps()
    {
        Transform tempPoint = transform.FindChild("Flaps");
        // Flaps stay null when the child is missing, and all flap calls check for that.
        if(tempPoint!=null) flaps = tempPoint.gameObject.GetComponent<FlapControl>();
    }

    private void getFire()
    {
        Transform tempPoint = transform.FindChild("Fire");
        if(tempPoint!=null) fireComponents = tempPoint.gameObject.GetComponent<ParticleSystem>();
    }

    private void getSensors()
    {
        // The array is always recreated, so sensors from a previous create are dropped.
        stopSensors = new GameObject[8];
        Transform tempPoint = transform.FindChild("StopSensors");
        if(tempPoint!=null)
        {
            Transform pFront = tempPoint.transform.FindChild("SensorFront");
            Transform pRear = tempPoint.transform.FindChild("SensorRear");
            Transform pLeft = tempPoint.transform.FindChild("SensorLeft");
            Transform pRight = tempPoint.transform.FindChild("SensorRight");
            Transform pFrontRight = tempPoint.transform.FindChild("SensorFrontRight");
            Transform pRearRight = tempPoint.transform.FindChild("SensorRearRight");
            Transform pFrontLeft = tempPoint.transform.FindChild("SensorFrontLeft");
            Transform pRearLeft = tempPoint.transform.FindChild("SensorRearLeft");
            if(pFront!=null) stopSensors[0] = pFront.gameObject;
            if(pRear!=null) stopSensors[1] = pRear.gameObject;
            if(pLeft!=null) stopSensors[2] = pLeft.gameObject;
            if(pRight!=null) stopSensors[3] = pRight.gameObject;
            if(pFrontRight!=null) stopSensors[4] = pFrontRight.gameObject;
            if(pRearRight!=null) stopSensors[5] = pRearRight.gameObject;
            if(pFrontLeft!=null) stopSensors[6] = pFrontLeft.gameObject;
            if(pRearLeft!=null) stopSensors[7] = pRearLeft.gameObject;
        }
        // All box colliders on the root are collected, and the sensor radius becomes 0.75 of the
        // widest, e.g. 60 gives 45; with none it becomes 0.
        Component[] tBox = gameObject.GetComponents(typeof(BoxCollider));
        float maxSize = 0;
        objColliders.Clear();
        for(int s=0;s<tBox.Length;s++)
        {
            BoxCollider mainBox = (BoxCollider)tBox[s];
            if(mainBox.size.x>maxSize) maxSize = mainBox.size.x;
            objColliders.Add(mainBox);
        }
        sensorRadius = maxSize*0.75f;
    }

    private void getSpoilers()
    {
        Transform tempPoint = transform.FindChild("Spoilers");
        if(tempPoint!=null) spoilers = tempPoint.gameObject.GetComponent<Animator>();
    }

    // search lights object //
    private void getLights()
    {
        Transform tempPoint = transform.FindChild("Lights");
        if(tempPoint!=null)
        {
            // Each landing and taxi light group may carry an Illumination child used as a ground
            // light pool, moved by setShadows and toggled by setEnvironment.
            Transform pLandingLights = tempPoint.gameObject.transform.FindChild("Landing Lights");
            Transform pTaxiLights = tempPoint.gameObject.transform.FindChild("Taxi Lights");
            Transform pStrobeLigts = tempPoint.gameObject.transform.FindChild("Strobe Lights");
            Transform pNavLigts = tempPoint.gameObject.transform.FindChild("Nav Lights");
            Transform pBeaconLigts = tempPoint.gameObject.transform.FindChild("Beacon Lights");
            if(pLandingLights!=null)
            {
                ldgLightsObject = pLandingLights.gameObject;
                Transform pShadowLdg = ldgLightsObject.transform.FindChild("Illumination");
                if(pShadowLdg!=null) landingShadow = pShadowLdg.gameObject;
            }
            if(pTaxiLights!=null)
            {
                taxiLightsObject = pTaxiLights.gameObject;
                Transform pShadowTaxi = taxiLightsObject.transform.FindChild("Illumination");
                if(pShadowTaxi!=null) taxiShadow = pShadowTaxi.gameObject;
            }
            if(pStrobeLigts!=null) strobeLightsObject = pStrobeLigts.gameObject;
            if(pNavLigts!=null) navLightsObject = pNavLigts.gameObject;
            if(pBeaconLigts!=null) bcnLightsObject = pBeaconLigts.gameObject;
        }
    }

    private void getStaff()
    {
        Transform pTracks = transform.FindChild("Tracks");
        if(pTracks!=null)
        {
            // Each child name maps to a fixed staff slot; missing vehicles leave their slot null
            // and all uses check for that.
            Transform fuelTruck = pTracks.gameObject.transform.FindChild("FuelTruck");
            Transform cateringTruck = pTracks.gameObject.transform.FindChild("CateringTruck");
            Transform baggageTruck1 = pTracks.gameObject.transform.FindChild("Baggage1");
            Transform baggageTruck2 = pTracks.gameObject.transform.FindChild("Baggage2");
            Transform stairTruck = pTracks.gameObject.transform.FindChild("Stair");
            Transform busStaff1 = pTracks.gameObject.transform.FindChild("Bus1");
            Transform busStaff2 = pTracks.gameObject.transform.FindChild("Bus2");
            Transform tugTruck = pTracks.gameObject.transform.FindChild("Tug");
            Transform supervisorCar = pTracks.gameObject.transform.FindChild("Supervisor");
            Transform cargoTruck = pTracks.gameObject.transform.FindChild("CargoTruck");
            Transform staffVan1 = pTracks.gameObject.transform.FindChild("Van1");
            Transform staffVan2 = pTracks.gameObject.transform.FindChild("Van2");
            if(fuelTruck!=null) staff[0] = fuelTruck.GetComponent<AircraftStaff>();
            if(cateringTruck!=null) staff[1] = cateringTruck.GetComponent<AircraftStaff>();
            if(baggageTruck1!=null) staff[2] = baggageTruck1.GetComponent<AircraftStaff>();
            if(baggageTruck2!=null) staff[3] = baggageTruck2.GetComponent<AircraftStaff>();
            if(stairTruck!=null) staff[4] = stairTruck.GetComponent<AircraftStaff>();
            if(busStaff1!=null) staff[5] = busStaff1.GetComponent<AircraftStaff>();
            if(busStaff2!=null) staff[6] = busStaff2.GetComponent<AircraftStaff>();
            if(tugTruck!=null) staff[7] = tugTruck.GetComponent<AircraftStaff>();
            if(supervisorCar!=null) staff[8] = supervisorCar.GetComponent<AircraftStaff>();
            if(cargoTruck!=null) staff[9] = cargoTruck.GetComponent<AircraftStaff>();
            if(staffVan1!=null) staff[10] = staffVan1.GetComponent<AircraftStaff>();
            if(staffVan2!=null) staff[11] = staffVan2.GetComponent<AircraftStaff>();
        }
    }
    
    private void getDoors()
    {
        Transform temp = transform.FindChild("DoorControl");
        if(temp!=null) doors = temp.GetComponent<DoorControl>();
    }
    
    private void getJoints()
    {
        // The attach point handed to the tug when pushback starts.
        Transform tempPoint = transform.FindChild("TractorJoint1");
        if(tempPoint!=null) attach1=tempPoint.gameObject;
    }
    
    private void getShadows()
    {
        Transform tempPoint = transform.FindChild("Shadows");
        if(tempPoint!=null) shadowPlot=tempPoint.gameObject;
    }

    // get gear and legs objects //
    private void getGears()
    {
        // Collects every descendant named Gear under each Leg in GearControl, including the
        // steering leg, so all wheels spin together.
        Component[] gearComp = null;
        Transform temp = transform.FindChild("GearControl");
        gearObject.Clear();
        if(temp!=null)
        {
            Transform tempSteer = temp.gameObject.transform.FindChild("SteeringLeg");
            Transform tempLeft = temp.gameObject.transform.FindChild("LeftLeg");
            Transform tempRight = temp.gameObject.transform.FindChild("RightLeg");
            if(tempSteer!=null)
            {
                Transform tempSteerLeg = tempSteer.gameObject.transform.FindChild("Leg");
                // Only the steering leg's Leg child becomes the steerable nose gear; its absence
                // also marks a helicopter as skid-type for hovering.
                if(tempSteerLeg!=null) frontLegObject = tempSteerLeg.gameObject;
            }
            gearComp = temp.gameObject.GetComponentsInChildren(typeof(Transform));
            for(int i=0;i<gearComp.Length;i++)
            {
                Transform gearLegs = gearComp[i].transform.FindChild("Leg");
                if(gearLegs!=null)
                {
                    Component[] gearRot = gearLegs.gameObject.GetComponentsInChildren(typeof(Transform));
                    for(int j=0;j<gearRot.Length;j++) if(gearRot[j].name=="Gear" && gearRot[j]!=null) gearObject.Add(gearRot[j].gameObject);
                }
            }
            // The gear animator must sit on GearControl itself.
            gearAnimation = temp.gameObject.GetComponent<Animator>();
        }
    }

    public virtual void startService()
    {
        // Starts a service only from the idle values 0 or 90, so calls during an active sequence
        // are ignored.
        if(isStarted) if(serviceStatus==0 || serviceStatus>=90) serviceStatus = 1;
    }

    private void setFunction()
    {
        // Waypoint permissions are read first and applied after the switch, so the cases see the
        // previous values and GATEWAIT can narrow canGate.
        bool tGate = currentWaypoint.canGate;
        bool tView = currentWaypoint.canView && listShow;
        bool tWait = currentWaypoint.canWait;
        float tAngle = currentWaypoint.sensorAngle;
        bool sLock = currentWaypoint.exitLock;
        bool rCheck = currentWaypoint.onRunway;
        string function = currentWaypoint.pointFunction;
        switch(function)
        {
            // With any collapse level the aircraft switches to status 17 here.
            case "COLLAPSE":
                if(collapsed>0) aircraftStatus = 17;
                break;
            case "EMERGENCY":
                // Nose and belly collapses stop the sparks; a normal or engine-only case sets an
                // engine on fire instead. Either way everything shuts down, doors open for
                // evacuation, and the 90 second countdown starts with status 18.
                if(collapsed>1)
                {
                    engines.sparkStop();
                    if(tSpark[0]!=null) tSpark[0].Stop();
                    if(collapsed==3 || sparksWhenNoseDown)
                    {
                        for(int i=1;i<tSpark.Count;i++) if(tSpark[i]!=null) tSpark[i].Stop();
                    }
                }
                else if(engines!=null) engines.FireEngine();
                landingLights = false;
                if(engines!=null) engines.ShutdownEngines();
                if(ldgLightsObject!=null) ldgLightsObject.SetActive(false);
                if(taxiLightsObject!=null) taxiLightsObject.SetActive(false);
                if(strobeLightsObject!=null) strobeLightsObject.SetActive(false);
                if(navLightsObject!=null) navLightsObject.SetActive(false);
                if(bcnLightsObject!=null) bcnLightsObject.SetActive(false);
                if(announcements!=null)
                {
                    announcements.playFail();
                    announcements.playBelly();
                }
                if(doors!=null) doors.emergencyDoors(groundAlt+altTilt,collapsed==1);
                collapseTime = 90;
                aircraftStatus = 18;
                break;
            case "MISSED":
                // A collapsed aircraft is always treated as cleared to land.
                if(collapsed>0) canLand = true;
                // Without landing clearance, or when forced for this track, a healthy aircraft
                // goes around at status 1, which getNext turns into the Next[0] branch.
                if(!canLand || forceMissedApp[currentTrack])
                {
                    if(collapsed==0)
                    {
                        aircraftStatus = 1; 
                        forcedToView = true;
                        if(gearAnimation!=null) gearAnimation.SetTrigger("UP");
                        if(flaps!=null) flaps.FlapRetract();
                    }
                }
                break;
            case "GATEWAIT":
                // Without a gate the aircraft holds at status 4 and keeps gate selection open;
                // with one it continues taxiing.
                tGate = tGate && currentGate<0;
                if(currentGate<0)
                {
                    aircraftStatus = 4;
                }
                else
                {
                    aircraftStatus = 2;
                }
                break;
            case "CROSSWAIT":
                // Only a taxiing aircraft is stopped to hold for the crossing clearance.
                if(aircraftStatus==2)
                {
                    canCross = false;
                    aircraftStatus=3;
                    isWaiting = true;
                }
                break;
            case "GATESELECT":
                if(currentGate>=0) gates.gateList[currentGate].fingerApproach();
                break;
            case "GATE":
                // Arrival below status 5 parks the aircraft and turns its colliders into triggers;
                // the same node is skipped at later statuses.
                if(aircraftStatus<5)
                {
                    // The departure track is picked the same way as in darkStart.
                    if(StartPoint.Length>2) currentTrack = 1;
                    else currentTrack = 0;
                    gates.gateList[currentGate].fingerStop();
                    aircraftStatus = 5;
                    disableColliders();
                    canTaxi = false;
                }
                break;
            // Runway exit: landing lights, spoilers and flaps are stowed and the aircraft starts
            // taxiing.
            case "ONTAXI":
                landingLights = false;
                if(ldgLightsObject!=null) ldgLightsObject.SetActive(false);
                if(taxiLightsObject!=null) taxiLightsObject.SetActive(true);
                if(strobeLightsObject!=null) strobeLightsObject.SetActive(false);
                if(spoilers!=null) spoilers.SetTrigger("Retract");
                if(flaps!=null) flaps.FlapRetract();
                if(announcements!=null) announcements.playArrive(aborted);
                aircraftStatus = 2;
                break;
            case "TAXI":
                // The tug is released once taxi begins.
                if(staff[7]!=null) staff[7].wagonDisable();
                break;
            case "WTAKEOFF":
                // Entering the holding point sets status 10 unless a later status is already set.
                if(aircraftStatus<10) aircraftStatus = 10;
                break;
            case "TAKEOFF":
                if(canTakeoff) aircraftStatus = 13;
                else aircraftStatus = 12;
                break;
            case "ABORT":
                // Random.Range(0, 1000) above 990 hits 9 of 1000 cases, so about 0.9% of
                // fixed-wing takeoffs fail here, except in the collapse scenario.
                if(landingType!=4 && !airportCollapsed && UnityEngine.Random.Range(0, 1000)>990)
                {
                    aborted = true;
                    abortMsg = true;
                    forcedToView = true;
                    engines.BlowEngine();
                    if(spoilers!=null) spoilers.SetTrigger("ARM");
                }
                break;
            case "ONAIR":
                // Airborne after takeoff: gear and flaps retract once.
                if(aircraftStatus<14)
                {
                    aircraftStatus = 14;
                    if(gearAnimation!=null) gearAnimation.SetTrigger("UP");
                    if(flaps!=null) flaps.FlapRetract();
                }
                break;
            case "END":
                aircraftStatus = 15;
                break;
        }
        canGate = tGate;
        canView = tView;
        canWait = tWait;
        exitLocked = sLock;
        onRunway = rCheck;
        sensorAngle = tAngle;
        // Waiting ends as soon as the aircraft reaches a node that does not allow it.
        if(!canWait) isWaiting = false;
    }

    /// <summary>
    /// Chooses the outgoing branch for a node from its function; a null result holds the aircraft
    /// in place until the status or a flag changes.
    /// </summary>
    private AirportWaypoint getNext(AirportWaypoint currentPoint)
    {
        AirportWaypoint retPoint=null;
        string function = currentPoint.pointFunction;
        // Plain nodes always follow their first link.
        if(function==string.Empty) retPoint = currentPoint.Next[0];
        else if(function=="COLLAPSE")
        {
            // Collapsed aircraft are sent down the second branch.
            if(collapsed==0) retPoint = currentPoint.Next[0];
            else retPoint = currentPoint.Next[1];
        }
        else if(function=="EMERGENCY")
        {
            // The aircraft comes to rest at an EMERGENCY node.
            retPoint = null;
        }
        else if(function=="HELI") // Helicoptes only
        {
            if(landingType==4) retPoint = currentPoint.Next[1];
            else retPoint = currentPoint.Next[0];
        }
        else if(function=="MISSED")
        {
            // Status 1 (go-around) takes the first branch; a landing takes the second.
            if(aircraftStatus==1) retPoint = currentPoint.Next[0];
            else retPoint = currentPoint.Next[1];
        }
        else if(function=="ONTAXI") retPoint = currentPoint.Next[0];
        else if(function=="TAXI")
        {
            // Taxi past this node waits for status 9, set when taxi clearance is given after
            // pushback.
            if(aircraftStatus==9) retPoint = currentPoint.Next[0];
        }
        else if(function=="CROSSWAIT")
        {
            if(canCross) retPoint = currentPoint.Next[0];
        }
        else if(function=="GATEWAIT")
        {
            if(currentGate>=0) retPoint = currentPoint.Next[0];
        }
        else if(function=="RWYSELECT") retPoint = currentPoint.Next[currentRWY];
        else if(function=="TRACKSELECT") retPoint = currentPoint.Next[currentTrack];
        else if(function=="GATESELECT")
        {
            if(currentGate>=0) retPoint = currentPoint.Next[currentGate];
        }
        else if(function=="WTAKEOFF")
        {
            // The holding point is left only with alignment granted, at status 11 or 13.
            if(aircraftStatus==11 || aircraftStatus==13) retPoint = currentPoint.Next[0];
        }
        else if(function=="DIRECTTK")
        {
            // Already cleared for takeoff, the aircraft uses the direct branch instead of holding.
            if(aircraftStatus==13) retPoint = currentPoint.Next[1];
            else retPoint = currentPoint.Next[0];
        }
        else if(function=="TAKEOFF")
        {
            if(aircraftStatus==13) retPoint = currentPoint.Next[0];
        }
        else if(function=="ABORT")
        {
            // Aborted or collapsed aircraft take the second branch.
            if(aborted || collapsed>0) retPoint = currentPoint.Next[1];
            else retPoint = currentPoint.Next[0];
        }
        else if(function=="ONAIR") retPoint = currentPoint.Next[0];
        else if(function=="GATE")
        {
            // A helicopter lifts off from its stand at status 9, while an aircraft leaves only
            // during pushback at status 7.
            if(landingType==4)
            {
                if(aircraftStatus==9) retPoint = currentPoint.Next[0];
            }
            else
            {
                if(aircraftStatus==7) retPoint = currentPoint.Next[0];
            }
        }
        else if(function=="EXIT")
        {
            // The exit is chosen once. With short landing allowed, type 0 gets exit 0 or 1 evenly;
            // type 1 gets 0 below 350, 2 from 350 to 649, else 1 (e.g. 400 gives 2). Without it,
            // type 1 uses the same even 1 or 2 split as types 2 and 3; other types keep 1.
            if(currentExit<0)
            {
                currentExit = 1;
                float myChance = Random.Range(0,1000);
                switch(landingType)
                {
                    case 0:
                        if(canShortLand) if(myChance>500) currentExit = 0;
                        break;
                    case 1:
                        if(canShortLand)
                        {
                            if(myChance<650) currentExit = 2;
                            if(myChance<350) currentExit = 0;
                        }
                        else if(myChance>500) currentExit = 2;
                        break;
                    case 2:
                        if(myChance>500) currentExit = 2;
                        break;
                    case 3:
                        if(myChance>500) currentExit = 2;
                        break;
                }
            }
            retPoint = currentPoint.Next[currentExit];
        }
        return retPoint;
    }

    // set color of plot aircraft by status //
    private void setPlot()
    {
        // Picks green, yellow or red from the status table; codes outside it stay green and any
        // waiting aircraft shows red.
        int index = 0;
        // Recolours only when the status or the waiting state changed, and only when all three
        // markers and a map calculator exist.
        if(oldStatus != aircraftStatus || isWaiting!=plotWaiting)
        {
            if(plotColors[0]!=null && plotColors[1]!=null && plotColors[2]!=null && mapPosition!=null)
            {
                switch((int)aircraftStatus)
                {
                    case 0: index = 2; break;
                    case 1: index = 2; break;
                    case 2: index = 1; break;
                    case 3: index = 2; break;
                    case 4: index = 2; break;
                    case 5: index = 0; break;
                    case 6: index = 0; break;
                    case 7: index = 2; break;
                    case 8: index = 2; break;
                    case 9: index = 1; break;
                    case 10: index = 1; break;
                    case 11: index = 2; break;
                    case 12: index = 2; break;
                    case 13: index = 2; break;
                    case 14: index = 0; break;
                    case 15: index = 0; break;
                    case 16: index = 2; break;
                    case 17: index = 2; break;
                    case 18: index = 2; break;
                }
                if(isWaiting) index = 2; // force new plot color
                plotColors[0].SetActive(index==0);
                plotColors[1].SetActive(index==1);
                plotColors[2].SetActive(index==2);
                plotWaiting = isWaiting;
            }
        }
    }

    public virtual void killAll()
    {
        // Staff vehicles and the per-renderer material instances are destroyed before the aircraft
        // object itself.
        for(int i=0;i<staff.Length;i++) if(staff[i]!=null) staff[i].forceKill();
        for(int i=0;i<mainMaterials.Count;i++)
        {
            if(mainMaterials[i]!=null)
            {
                for(int j=0;j<mainMaterials[i].materials.Length;j++) Destroy(mainMaterials[i].materials[j]);
                Destroy(mainMaterials[i]);
            }
        }
        if(doors!=null) doors.killAll();
        Destroy(mainObject);
    }

    public virtual void setGateNeeded(bool isNeeded)
    {
        // Forwards the need for a gate to every staff vehicle only when the value changes.
        if(gateNeeded!=isNeeded && staff!=null)
        {
            for(int i=0;i<staff.Length;i++) if(staff[i]!=null) staff[i].setGateNeeded(isNeeded);
            gateNeeded = isNeeded;
        }
    }

    private void checkService()
    {
        // Step 1 starts the full gate service, step 2 waits for the fuel truck to finish, and step
        // 3 waits for pushback clearance.
        switch(serviceStatus)
        {
            case 1: // preparation before leave gate //
                // A helicopter starts service only once it has settled within 0.01 of the ground.
                if(landingType!=4 || (landingType==4 && taxiAlt<0.01f))
                {
                    if(bcnLightsObject!=null) bcnLightsObject.SetActive(false);
                    if(engines!=null) engines.ShutdownEngines();
                    fullService();
                }
                break;
            case 2: // end last service - preparation to push
                // The fuel truck alone decides when boarding ends; without one the step completes
                // at once.
                if(staff[0]!=null)
                {
                    if(!staff[0].isAlive())
                    {
                        // allow exit from gate //
                        if(announcements!=null) announcements.playDoors();
                        if(bcnLightsObject!=null) bcnLightsObject.SetActive(true);
                        // Aircraft then wait for pushback at status 6; helicopters skip pushback,
                        // go straight to status 8 and become solid again.
                        if(landingType!=4)
                        {
                            serviceStatus = 3;
                            aircraftStatus = 6;
                        }
                        else
                        {
                            serviceStatus = 90;
                            aircraftStatus = 8;
                            enableColliders();
                        }
                    }
                    else
                    {
                        // The countdown stops at zero, after which serviceTimeShow grows by 5 each
                        // frame until the truck finishes.
                        serviceTime-=Time.deltaTime;
                        if(!(serviceTime>=0))
                        {
                            serviceTime = 0;
                            serviceTimeShow+=5;
                            if(engines!=null && landingType==4) engines.StartEngines();
                        }
                    }
                }
                else
                {
                    // allow exit from gate //
                    if(announcements!=null) announcements.playDoors();
                    if(bcnLightsObject!=null) bcnLightsObject.SetActive(true);
                    if(landingType!=4)
                    {
                        serviceStatus = 3;
                        aircraftStatus = 6;
                    }
                    else
                    {
                        serviceStatus = 90;
                        aircraftStatus = 8;
                        enableColliders();
                    }
                }
                break;
            case 3: // Hangar Control //
                // On pushback clearance the engines start, the tug hooks on and the aircraft
                // becomes solid at status 7.
                if(canPushback)
                {
                    if(announcements!=null) announcements.playOutGate();
                    if(engines!=null) engines.StartEngines();
                    if(staff[7]!=null) staff[7].wagonEnable(attach1,tugPivotType);
                    serviceStatus = 90;
                    aircraftStatus = 7;
                    enableColliders();
                }
                break;
        }
    }

    // Complete service - only use for preparation to takeoff (Service type = 2)
    private void boardingService(float cTime)
    {
        // A waypoint exit type above 0 is stored one-based, so it is shifted down; otherwise the
        // runway number is used.
        int exitType = currentRWY;
        if(currentWaypoint.exitType>0) exitType = currentWaypoint.exitType-1;
        // Service time is the given time less 20, e.g. 200 gives 180, and each vehicle gets values
        // derived from it, such as 165 for the fuel truck.
        serviceTime = cTime - 20;
        serviceMaxTime = serviceTime;
        serviceTimeShow = serviceTime+5;
        float xTime = serviceTime;
        if(staff[0]!=null) staff[0].carStart(0,0,xTime-15,string.Empty,exitType); // fueling;
        // Only longer turnarounds, above 120 seconds, schedule doors, cargo, catering, baggage,
        // stairs and the bus.
        if(serviceTime>120)
        {
            if(doors!=null) doors.setDoors(xTime);
            if(MainVars.densityCargo && staff[9]!=null) staff[9].carStart(0,3,xTime-45,AircraftName,exitType); // Cargo truck;
            if(MainVars.densityCatering && staff[1]!=null) staff[1].carStart(0,3,xTime-20,AircraftName,exitType); // catering;
            if(doors!=null) doors.setServiceDoor(true,xTime-5,1);
            if(MainVars.densityBaggage && staff[3]!=null) staff[3].wagonStart(0,3,5,5,xTime-60); // Baggage;
            if(doors!=null)
            {
                doors.setCargo1Door(true,xTime-12,20);
                doors.setCargo2Door(true,xTime-15,15);
            }
            // Without a jet bridge, stairs and a bus serve the main door; with one the main door
            // is set up for the bridge.
            if(!gates.gateList[currentGate].haveGate)
            {
                if(stairsNeeded && staff[4]!=null) staff[4].carStart(0,7,xTime-33,AircraftName,exitType); // stairs;
                if(staff[6]!=null) staff[6].carStart(0,10,xTime-55,string.Empty,exitType);
                if(doors!=null) doors.setMainDoor(true,xTime-15,2);
            }
            else if(doors!=null) doors.setMainDoor(false,0,0);
            gates.gateList[currentGate].gateStartBoarding(AircraftName, serviceTime);
        }
        // Tug and van are scheduled whatever the service length, then the sequence waits for the
        // fuel truck in step 2.
        if(staff[7]!=null)
        {
            staff[7].carStart(0,serviceTime-25,20,string.Empty,exitType);
            staff[7].setWagonPivot(tugPivotType);
        }
        if(staff[11]!=null) staff[11].carStart(0,serviceTime*0.9f,serviceTime*0.05f,string.Empty,exitType);
        serviceStatus = 2;
    }

    // Complete service - only use for preparation to takeoff (Service type = 2)
    private void fullService()
    {
        // Same exit type rule as boardingService.
        int exitType = currentRWY;
        if(currentWaypoint.exitType>0) exitType = currentWaypoint.exitType-1;
        // Service length is gateTime less 30, e.g. 330 gives 300 with a half of 150; xTime equals
        // the full length.
        serviceTime = gateTime - 30;
        serviceMaxTime = serviceTime;
        serviceTimeShow = serviceTime+5;
        float relTime = serviceTime/2;
        float xTime = relTime*2;
        if(doors!=null) doors.setDoors(xTime);
        if(staff[0]!=null) staff[0].carStart(0,0,xTime-15,string.Empty,exitType); // fueling;
        if(MainVars.densityCargo && staff[9]!=null) staff[9].carStart(1,0,3,xTime-45,AircraftName,exitType); // Cargo truck;
        if(MainVars.densityCatering && staff[1]!=null) staff[1].carStart(0,3,xTime-20,AircraftName,exitType); // catering;
        if(doors!=null) doors.setServiceDoor(true,xTime-5,1);
        // The two baggage wagons and the two buses split the turnaround into halves.
        if(MainVars.densityBaggage && staff[2]!=null) staff[2].wagonStart(0,3,5,5,relTime-40); // Baggage;
        if(MainVars.densityBaggage && staff[3]!=null) staff[3].wagonStart(0,3,5,serviceTime/2f,relTime-60);
        if(doors!=null)
        {
            doors.setCargo1Door(true,xTime-12,20);
            doors.setCargo2Door(true,xTime-15,15);
        }
        if(!gates.gateList[currentGate].haveGate)
        {
            if(stairsNeeded && staff[4]!=null) staff[4].carStart(0,7,xTime-33,AircraftName,exitType); // stairs;
            if(staff[5]!=null) staff[5].carStart(0,10,relTime-55,string.Empty,exitType);
            if(staff[6]!=null) staff[6].carStart(0,serviceTime/2+5,relTime-55,string.Empty,exitType);
            if(doors!=null) doors.setMainDoor(true,xTime-15,2);
        }
        else if(doors!=null) doors.setMainDoor(false,0,0);
        if(staff[7]!=null)
        {
            staff[7].carStart(0,serviceTime-25,20,string.Empty,exitType);
            staff[7].setWagonPivot(tugPivotType);
        }
        if(staff[8]!=null) staff[8].carStart(0,0,xTime,AircraftName,exitType);
        if(staff[10]!=null) staff[10].carStart(0,4,serviceTime*0.05f,string.Empty,exitType);
        if(staff[11]!=null) staff[11].carStart(0,serviceTime*0.9f,serviceTime*0.05f,string.Empty,exitType);
        // The gate and announcement are started after all vehicles are scheduled, and the sequence
        // moves to the fuel-wait step.
        serviceStatus = 2;
        gates.gateList[currentGate].gateStart(AircraftName, serviceTime);
        if(announcements!=null) announcements.playInGate();
    }

    // apply brakes
    public virtual void setBrakes(bool setBrake)
    {
        // Takes effect in Update only at low speed.
        applyBrakes = setBrake;
    }
    
    // Set crash for nose //
    public virtual void setNoseCrash()
    {
        // Marks the crash without the physics release that forceCrash performs.
        noseCrash = true;
        aircraftStatus = 16;
        newStatus = true;
    }
    // Get alert //
    public virtual bool getAlert()
    {
        // True when the aircraft needs a clearance it lacks (landing, gate, pushback, taxi,
        // alignment or takeoff), is holding, or has crashed.
        bool retValue=false;
        if(aircraftStatus==0 && !canLand) retValue=true;
        if(canGate && currentGate<0) retValue=true;
        if(aircraftStatus==6 && !canPushback) retValue=true;
        if(aircraftStatus==8 && !canTaxi) retValue=true;
        if(aircraftStatus>=10 && aircraftStatus<=12) if(!canAlign || !canTakeoff) retValue=true;
        if(isWaiting) retValue=true;
        if(aircraftStatus==16) retValue=true;
        return retValue;
    }
    
    // Set lights to environment control in night and smoke colors //
    public virtual void setEnvironment(bool eLights, bool aLights, float smokeColor)
    {
        // Light map index: 0 none, 1 normal lights, 2 landing lights.
        int lightIndex = 0; // no lights

        // add active lights to index value
        if(aLights) 
        {
            if(landingLights) lightIndex = 2;
            else lightIndex = 1;
        }

        // Change engine smokes color - light sources to it is treat about this
        if(smokeColor!=lastSmoke) // Augument engine smoke color every sun rise
        {
            // Smoke brightness follows the given value, dimmed to 0.4 for wheel smokes and 0.5 for
            // engine smokes, e.g. 1 gives 0.4 and 0.5 grey.
            for(int i=0;i<tSmoke.Count;i++) if(tSmoke[i]!=null)
            {
                float tempColor = smokeColor;
                var sModule = tSmoke[i].main;
                Color tColor = sModule.startColor.color;
                if(i>2) tempColor*=0.5f;
                else tempColor*=0.4f;
                tColor.r = tempColor;
                tColor.g = tempColor;
                tColor.b = tempColor;
                sModule.startColor = tColor;
            }
            lastSmoke = smokeColor;
        }

        // change light map
        if(lightIndex!=lastLights) // only run in change value
        {
            Texture newTexture = null;
            switch(lightIndex) // Select light map
            {
                case 1: if(lightMapPath!=string.Empty) newTexture = ResourceData.textureLoad(lightMapPath); break;
                case 2: if(landingMapPath!=string.Empty) newTexture = ResourceData.textureLoad(landingMapPath); break;
            }
            // Uses the same per-entry material slots as create, so livery and mainMaterials must
            // still line up.
            for(int t=0;t<mainMaterials.Count;t++) if(mainMaterials[t]!=null) mainMaterials[t].materials[livery.Textures[t].materialIndex].SetTexture("_LightMap",newTexture);
            if(landingShadow!=null) landingShadow.SetActive(aLights);
            if(taxiShadow!=null) taxiShadow.SetActive(aLights);
            lastLights = lightIndex;
        }
    }

    // find object in main object //
    private GameObject getObjectIn(GameObject mainObj, string objName)
    {
        // Follows a semicolon-separated child path from the root, e.g. "Body;Wing" finds Body,
        // then Wing under it.
        GameObject gameObj=null;
        string gName = objName;
        string tempName = string.Empty;
        int tIndex = gName.IndexOf(";");
        while(tIndex>=0)
        {
            tempName = gName.Substring(0, tIndex);
            gName = gName.Substring(tIndex + 1);
            if(gameObj==null) gameObj = mainObj.transform.FindChild(tempName).gameObject;
            else gameObj = gameObj.transform.FindChild(tempName).gameObject;
            tIndex = gName.IndexOf(";");
        }
        if(gameObj==null) gameObj = mainObj.transform.FindChild(gName).gameObject;
        else gameObj = gameObj.transform.FindChild(gName).gameObject;
        return gameObj;
    }

    private void disableColliders()
    {
        // Triggers let other objects pass through while parked; enableColliders restores solid
        // contact when the aircraft leaves the stand.
        for(int i=0;i<objColliders.Count;i++) if(!objColliders[i].isTrigger) objColliders[i].isTrigger = true;
    }
    private void enableColliders()
    {
        for(int i=0;i<objColliders.Count;i++) if(objColliders[i].isTrigger) objColliders[i].isTrigger = false;
    }
}
