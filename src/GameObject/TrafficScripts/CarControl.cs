/*
 * Moves a vehicle along a chain of CarWaypoint objects each frame and animates its heading, wheel
 * spin, steering legs, lift, doors, passengers and water jet. carStart finds the model's parts and
 * sets the start point. Update then either counts down a wait timer or moves the car through
 * objPos; when objPos.advance returns false it calls addPoint, which steps to the next waypoint
 * and acts on that waypoint's function string. getNext picks the branch to follow using the shared
 * flags rwyCleared and MainVars.trafficStop and the runway index. A car can also be towed: a
 * towing car's calcWagons calls wagonRecalc on each added wagon, which keeps that wagon at a fixed
 * distance behind a pivot object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CarControl : MonoBehaviour
{

    /// <summary>
    /// Height offset added to the y of every position Update places the car at.
    /// </summary>
    public float altTilt = 0.15f;

    /// <summary>
    /// Cars towed by this one. Each is repositioned through wagonRecalc on every frame this car
    /// moves, after this car has been placed.
    /// </summary>
    private List<CarControl> wagonList = new List<CarControl>();

    private CarWaypoint currentWaypoint;

    private CarWaypoint nextWaypoint;

    /// <summary>
    /// Holds track progress (position, lastPosition, speed). Update reads these values and places
    /// the transform from them.
    /// </summary>
    private CarPosition objPos = new CarPosition();

    /// <summary>
    /// Body heading in degrees, 0 to 360 clockwise from +z. It keeps its last value on frames where
    /// it is not recomputed.
    /// </summary>
    private float trackAng = 0;

    private bool isInit = false;

    /// <summary>
    /// Set when no further waypoint could be taken. While true, Update does not place the car and
    /// addPoint recomputes the track without stepping currentWaypoint.
    /// </summary>
    private bool noAddWaypoint = false;

    /// <summary>
    /// When true, Update leaves this car alone and wagonRecalc, driven by the towing car, positions
    /// it instead. A TUG waypoint also sets it.
    /// </summary>
    public bool isPulled = false;

    public bool gateCheck = false;

    /// <summary>
    /// Set by an END waypoint. From then on Update skips all work for this car.
    /// </summary>
    public bool killMe = false;

    public bool gateNeeded = false;

    public bool isWaiting = false;

    public bool waitCheck = false;

    public int varIndex;

    /// <summary>
    /// isUp and isOpen record lift and door state, so each animator trigger fires only once per
    /// change.
    /// </summary>
    private bool isUp = false;

    private bool isOpen = false;

    /// <summary>
    /// canPax allows passengers to start only after the doors opened in this wait. isPax records
    /// that paxStart ran without a matching paxStop.
    /// </summary>
    private bool canPax = false;

    private bool isPax = false;

    private PaxControl paxControl;

    public bool rwyCleared = false;

    //objects
    private GameObject masterObject;
    private GameObject leftLegObject;
    private GameObject rightLegObject;
    private List<GameObject> gearObject = new List<GameObject>();

    //Gear
    private float maxGearBuffer = 15;
    private List<float> gearLeftBuffer = new List<float>();
    private List<float> gearRightBuffer = new List<float>();

    private Animator liftBox;
    private Animator doorControl;

    /// <summary>
    /// Wheel spin angle in degrees, wrapped into 0 to 360 and applied to every wheel on its x axis.
    /// </summary>
    private float gyroGear = 0;

    //WAIT
    private string AircraftName = string.Empty;
    /// <summary>
    /// timeStart is the delay before first moving, timeWait is the length of each WAIT stop, and
    /// carTimer counts down whichever is active.
    /// </summary>
    private float timeStart;
    private float timeWait;
    private float carTimer;

    //WAGONS
    private GameObject masterPivot;
    /// <summary>
    /// Fixed distance kept between this wagon and masterPivot. It is measured once, in wagonStart
    /// or wagonEnable.
    /// </summary>
    private double masterDist = 0.0;

    /// <summary>
    /// Towing joints found as the TractorJoint1 and TractorJoint2 children. attachIndex 0 picks
    /// attach1 and any other value picks attach2.
    /// </summary>
    GameObject attach1 = null;
    GameObject attach2 = null;

    int attachIndex = 0;
    /// <summary>
    /// True when wagonEnable got a pivot index above 0. The wagon then faces away from the pivot
    /// and its wheels spin backward.
    /// </summary>
    bool wagonInvert = false;

    /// <summary>
    /// Index into Next used at RWYSELECT waypoints.
    /// </summary>
    private int currentRWY = 0;

    /// <summary>
    /// Waypoint saved when towing starts. wagonDisable resumes the route from it.
    /// </summary>
    private CarWaypoint tugWaypoint;
    /// <summary>
    /// isInverted of the previous frame's next point. Heading is only recomputed when this value
    /// did not change.
    /// </summary>
    private bool direction = false;

    private ParticleSystem waterJet;
    /// <summary>
    /// Grey level written into the r, g and b of the water jet's start color. Alpha is left as it
    /// was.
    /// </summary>
    public float waterColor = 0.0f;

    void Update()
    {
        // A car marked killMe does nothing more.
        if (killMe)
        {
        }
        else
        {
            if (!isInit)
            {
                // The first frame only sets this flag, so waypoints are read no earlier than the
                // second frame.
                isInit = true; //Wait a frame for Waypoints to load
            }
            else
            {
                if (MainVars.GamePaused || MainVars.PauseAll)
                {
                }
                else
                {
                    // Nothing moves until carStart has set a waypoint, and nothing moves while the
                    // car is being towed.
                    if (currentWaypoint != null && !isPulled)
                    {
                        //Do wait timer and open doors on change
                        if (isWaiting)
                        {
                            // The same countdown serves the start delay from carStart and each
                            // WAIT stop. Example with timeWait 60: passengers start below 55 if
                            // the doors opened, stop below 30, the lift goes down at 11, the doors
                            // close at 3, and the wait ends at 0.
                            carTimer -= Time.deltaTime;

                            if (liftBox != null && isUp)
                            {
                                if (carTimer <= 11)
                                {
                                    isUp = false;
                                    liftBox.SetTrigger(AircraftName + "Down");
                                }
                            }
                            if (doorControl != null && isOpen)
                            {
                                if (carTimer <= 3)
                                {
                                    isOpen = false;
                                    doorControl.SetTrigger("Close");
                                    canPax = false;
                                }
                            }
                            if (paxControl != null)
                            {
                                // Passengers begin 5 seconds into the wait, and only when doors
                                // were opened during this wait.
                                if (carTimer < timeWait - 5)
                                {
                                    if (!isPax && canPax)
                                    {
                                        isPax = true;
                                        paxControl.paxStart();
                                    }
                                }
                                if (carTimer < 30)
                                {
                                    if (isPax)
                                    {
                                        isPax = false;
                                        paxControl.paxStop();
                                    }
                                }
                            }

                            if (carTimer <= 0)
                            {
                                carTimer = 0;
                                if ((waitCheck && !gateNeeded) || !waitCheck || !gateCheck)
                                {
                                    isWaiting = false;
                                    waitCheck = false;
                                }
                            }
                        }
                        else
                        {
                            float deltaTime = Time.deltaTime;

                            //Get next waypoint
                            CarWaypoint nextPoint = getNext(currentWaypoint);

                            if (nextPoint != null)
                            {
                                // When advance returns false, addPoint steps waypoints. The next
                                // point is then re-read, and if none exists, noAddWaypoint stops
                                // further placement.
                                if (!objPos.advance(deltaTime, objPos.speed))
                                {
                                    addPoint();
                                    nextPoint = getNext(currentWaypoint);
                                    noAddWaypoint = nextPoint == null;
                                }
                            }

                            //If new position
                            if (objPos.lastPosition != objPos.position && !noAddWaypoint && !isPulled)
                            {
                                if (nextPoint != null)
                                {
                                    //Update objects
                                    Vector3 origPos = Vector3.zero;

                                    Vector3 oldRight = Vector3.zero;
                                    Vector3 newLeft;
                                    Vector3 newRight;

                                    // Leg ground positions are recorded before the body moves, so
                                    // the steering angle can later be derived from how each leg
                                    // was carried.
                                    if (leftLegObject != null)
                                    {
                                        origPos = new Vector3(leftLegObject.transform.position.x, 0, leftLegObject.transform.position.z);
                                    }
                                    if (rightLegObject != null)
                                    {
                                        oldRight = new Vector3(rightLegObject.transform.position.x, 0, rightLegObject.transform.position.z);
                                    }

                                    Vector3 myPosition = transform.position;
                                    Vector3 tarPosition = objPos.position;

                                    if (!isWaiting)
                                    {
                                        // For inverted travel the argument order is swapped,
                                        // giving the heading from target back toward the car, so
                                        // the car faces away from its movement. On the frame
                                        // direction flips, the old heading is kept.
                                        if (direction == nextPoint.isInverted)
                                        {
                                            if (nextPoint.isInverted)
                                            {
                                                trackAng = calcAbsoluteAng(new Vector3(myPosition.x, 0, myPosition.z), new Vector3(tarPosition.x, 0, tarPosition.z));
                                            }
                                            else
                                            {
                                                trackAng = calcAbsoluteAng(new Vector3(tarPosition.x, 0, tarPosition.z), new Vector3(myPosition.x, 0, myPosition.z));
                                            }
                                        }
                                    }
                                    direction = nextPoint.isInverted;


                                    Vector3 newPosition = objPos.position;

                                    newPosition.y = newPosition.y + altTilt;

                                    transform.position = newPosition;
                                    transform.eulerAngles = new Vector3(0, trackAng, 0);


                                    //Do gear
                                    if (nextPoint.isInverted)
                                    {
                                        // Wheel spin rate is speed times 800 degrees per second.
                                        // Example: speed 0.5 and deltaTime 0.02 give an 8 degree
                                        // step, negative for inverted travel.
                                        gyroGear = gyroGear - (objPos.speed * 800 * deltaTime);
                                    }
                                    else
                                    {
                                        gyroGear = gyroGear + (objPos.speed * 800 * deltaTime);
                                    }

                                    // A single add or subtract brings the value back into 0 to 360
                                    // only while one step is under 360.
                                    if (gyroGear >= 360)
                                    {
                                        gyroGear = gyroGear - 360;
                                    }
                                    if (gyroGear < 0)
                                    {
                                        gyroGear = gyroGear + 360;
                                    }

                                    if (gearObject.Count > 0)
                                    {
                                        for (int i = 0; i < gearObject.Count; i++)
                                        {
                                            gearObject[i].transform.localEulerAngles = new Vector3(gyroGear, 0, 0);
                                        }
                                    }

                                    //Gear movement - left
                                    if (leftLegObject != null)
                                    {
                                        newLeft = new Vector3(leftLegObject.transform.position.x, 0, leftLegObject.transform.position.z);
                                        if (!newLeft.Equals(origPos))
                                        {
                                            float newAng = 0;
                                            if (nextPoint.isInverted)
                                            {
                                                newAng = (calcGearAng(origPos, newLeft)) * 1.2f;
                                            }
                                            else
                                            {
                                                newAng = (calcGearAng(newLeft, origPos)) * 1.2f;
                                            }

                                            gearLeftBufferWrite(newAng);
                                            leftLegObject.transform.localEulerAngles = new Vector3(0, gearLeftBufferRead(), 0);
                                        }
                                    }

                                    //Gear movement - right
                                    if (rightLegObject != null)
                                    {
                                        newRight = new Vector3(rightLegObject.transform.position.x, 0, rightLegObject.transform.position.z);
                                        if (!newRight.Equals(oldRight))
                                        {
                                            float newAng = 0;
                                            if (nextPoint.isInverted)
                                            {
                                                newAng = (calcGearAng(oldRight, newRight)) * 1.2f;
                                            }
                                            else
                                            {
                                                newAng = (calcGearAng(newRight, oldRight)) * 1.2f;
                                            }
                                            gearRightBufferWrite(newAng);
                                            rightLegObject.transform.localEulerAngles = new Vector3(0, gearRightBufferRead(), 0);
                                        }
                                    }

                                    //Do wagons
                                    calcWagons(deltaTime, objPos.speed);

                                }
                            }
                        }
                    }   
                }
            }
        }
    }

    /// <summary>
    /// Starts immediately with no WAIT length, runway 0 and an empty aircraft name. The zero start
    /// timer ends the first wait on the next moving frame.
    /// </summary>
    public virtual void carStart(CarWaypoint startPoint)
    {
        carStart(startPoint, 0, 0, string.Empty, 0);
    }

    /// <summary>
    /// The car begins in waiting state with carTimer set to startTime. startObjects must run before
    /// calcTrack, because calcTrack reads the joint objects at TUG waypoints.
    /// </summary>
    public virtual void carStart(CarWaypoint startPoint, float startTime, float waitingTime, string acName, int rwy)
    {
        currentRWY = rwy;
        rwyCleared = false;
        AircraftName = acName;
        timeStart = startTime;
        timeWait = waitingTime;
        carTimer = timeStart;
        isWaiting = true;

        startObjects();

        currentWaypoint = startPoint;
        calcTrack(true);

    }

    /// <summary>
    /// Only selects which joint later TUG distance checks use.
    /// </summary>
    public virtual void setWagonPivot(int pivotIndex)
    {
        attachIndex = pivotIndex;
    }

    /// <summary>
    /// Expects the chosen TractorJoint child of this car to exist. masterDist is the distance from
    /// that joint to this car's origin, and the car is then placed that far behind the pivot,
    /// opposite hdg. Example: hdg 0, distance 4, pivot at z 10 puts the car at z 6.
    /// </summary>
    public virtual void wagonStart(double hdg, GameObject msPivot, int pivotIndex)
    {
        isPulled = true;

        startObjects();

        GameObject attachPoint = null;

        if (pivotIndex == 0)
        {
            attachPoint = attach1;
        }
        else
        {
            attachPoint = attach2;
        }

        masterPivot = msPivot;
        gameObject.transform.eulerAngles = new Vector3(0, (float)hdg, 0);
        masterDist = Vector3.Distance(attachPoint.transform.position, gameObject.transform.position);
        gameObject.transform.position = DegreesXY(hdg + 180, masterDist, masterPivot.transform.position);

        attachIndex = pivotIndex;
    }

    /// <summary>
    /// Called by the towing car each moving frame with its deltaTime and speed. It keeps the wagon
    /// on the line toward masterPivot at masterDist, then spins the wheels and steers the legs the
    /// same way Update does.
    /// </summary>
    public virtual void wagonRecalc(float cTime, float tSpeed)
    {
        if (isPulled)
        {
            Vector3 oldLeft = Vector3.zero;
            Vector3 newLeft;
            Vector3 oldRight = Vector3.zero;
            Vector3 newRight;

            Vector3 masterPivotPosition = masterPivot.transform.position;
            Vector3 myPosition = gameObject.transform.position;

            // A wagon sitting exactly on the pivot has no direction, so it is left in place.
            if (Vector3.Distance(masterPivotPosition, myPosition) > 0)
            {

                if (leftLegObject != null)
                {
                    oldLeft = new Vector3(leftLegObject.transform.position.x, 0, leftLegObject.transform.position.z);
                }
                if (rightLegObject != null)
                {
                    oldRight = new Vector3(rightLegObject.transform.position.x, 0, rightLegObject.transform.position.z);
                }

                //recalc angles
                double newDegs = calcAbsoluteAng(masterPivotPosition, myPosition);

                gameObject.transform.position = DegreesXY(newDegs + 180, masterDist, masterPivotPosition);

                if (wagonInvert)
                {
                    gyroGear = gyroGear - (tSpeed * 800 * cTime);
                    gameObject.transform.eulerAngles = new Vector3(0, (float)(newDegs - 180), 0);
                    trackAng = (float)(newDegs - 180);
                }
                else
                {
                    gyroGear = gyroGear + (tSpeed * 800 * cTime);
                    gameObject.transform.eulerAngles = new Vector3(0, (float)newDegs, 0);
                    trackAng = (float)newDegs;
                }

                if (gyroGear >= 360)
                {
                    gyroGear = gyroGear - 360;
                }
                if (gyroGear < 0)
                {
                    gyroGear = gyroGear + 360;
                }

                if (gearObject.Count > 0)
                {
                    for (int i = 0; i < gearObject.Count; i++)
                    {
                        gearObject[i].transform.localEulerAngles = new Vector3(gyroGear, 0, 0);
                    }
                }

                //Calc Left
                if (leftLegObject != null)
                {
                    newLeft = new Vector3(leftLegObject.transform.position.x, 0, leftLegObject.transform.position.z);
                    if (!newLeft.Equals(oldLeft))
                    {
                        float newAng2 = 0;
                        if (wagonInvert)
                        {
                            newAng2 = (calcGearAng(oldLeft, newLeft)) * 1.2f;
                        }
                        else
                        {
                            newAng2 = (calcGearAng(newLeft, oldLeft)) * 1.2f;
                        }

                        gearLeftBufferWrite(newAng2);
                        leftLegObject.transform.localEulerAngles = new Vector3(0, gearLeftBufferRead(), 0);
                    }
                }

                //Calc Right
                if (rightLegObject != null)
                {
                    newRight = new Vector3(rightLegObject.transform.position.x, 0, rightLegObject.transform.position.z);
                    if (!newRight.Equals(oldRight))
                    {
                        float newAng2 = 0;
                        if (wagonInvert)
                        {
                            newAng2 = (calcGearAng(oldRight, newRight)) * 1.2f;
                        }
                        else
                        {
                            newAng2 = (calcGearAng(newRight, oldRight)) * 1.2f;
                        }

                        gearRightBufferWrite(newAng2);
                        rightLegObject.transform.localEulerAngles = new Vector3(0, gearRightBufferRead(), 0);
                    }
                } //Right

            }
        }

    }

    /// <summary>
    /// Unlike wagonStart, this keeps the wagon where it is and takes its current distance to the
    /// pivot as masterDist. Pivot index 0 or below keeps normal orientation; a higher index inverts
    /// it.
    /// </summary>
    public virtual void wagonEnable(GameObject msPivot, int pivotIndex)
    {

        isPulled = true;

        bool invertWagon = false;

        if (pivotIndex <= 0)
        {
            invertWagon = false;
        }
        else
        {
            invertWagon = true;
        }
        wagonInvert = invertWagon;

        masterPivot = msPivot;
        masterDist = Vector3.Distance(masterPivot.transform.position, gameObject.transform.position);
        attachIndex = pivotIndex;

        // Saved so wagonDisable can resume driving from the waypoint the car was on when towing
        // began.
        tugWaypoint = currentWaypoint;
    }

    /// <summary>
    /// Returns a towed car to its own route from tugWaypoint, rebuilds the track as a start, and
    /// retracts the lift. It does nothing if the car is not pulled.
    /// </summary>
    public virtual void wagonDisable()
    {
        if (isPulled)
        {
            isPulled = false;
            currentWaypoint = tugWaypoint;
            calcTrack(true);

            if (liftBox != null)
            {
                liftBox.SetTrigger("Retract");
            }
        }
    }

    /// <summary>
    /// Each call appends, so the same wagon added twice is recalculated twice per frame.
    /// </summary>
    public virtual void wagonAdd(CarControl wagonData)
    {
        wagonList.Add(wagonData);
    }

    private void calcWagons(float cTime, float tSpeed)
    {
        for (int i = 0; i < wagonList.Count; i++)
        {
            wagonList[i].wagonRecalc(cTime, tSpeed);
        }
    }

    public virtual void setPaxData(PaxControl pData)
    {
        paxControl = pData;
    }

    /// <summary>
    /// Ends the current wait at once and skips the gate hold checked in Update.
    /// </summary>
    public virtual void stopWait()
    {
        isWaiting = false;
        waitCheck = false;
    }

    /// <summary>
    /// Repeats until objPos accepts the rebuilt track or no next point exists. Each pass runs the
    /// current waypoint's action: WATER plays the jet; WAIT restarts the timer at timeWait and
    /// raises the lift and opens the doors; TUG extends the lift and hands the car to towing; END
    /// marks it killMe.
    /// </summary>
    void addPoint()
    {
        bool validPoint = false;

        while (!validPoint)
        {
            CarWaypoint nextPoint = getNext(currentWaypoint);
            if (nextPoint != null)
            {
                // While noAddWaypoint is set, the current point is kept and only the track is
                // rebuilt.
                if (!noAddWaypoint)
                {
                    currentWaypoint = nextPoint;
                }
                validPoint = calcTrack(false);
                noAddWaypoint = !validPoint;

                string myFunction = currentWaypoint.pointFunction;

                if (myFunction == "WATER")
                {
                    if (waterJet != null)
                        waterJet.Play();
                }
                else if (myFunction == "WAIT")
                {
                    waitCheck = true;
                    carTimer = timeWait;
                    isWaiting = true;

                    //Open car doors
                    if (liftBox != null)
                    {
                        if (!isUp)
                        {
                            isUp = true;
                            // The lift trigger name is the aircraft name given to carStart
                            // followed by Up. The matching Down trigger fires near the end of the
                            // wait.
                            liftBox.SetTrigger(AircraftName + "Up");
                        }
                    }
                    if (doorControl != null)
                    {
                        if (!isOpen)
                        {
                            isOpen = true;
                            doorControl.SetTrigger("Open");
                            canPax = true;
                        }
                    }

                }
                else if (myFunction == "TUG")
                {
                    if (liftBox != null)
                    {
                        liftBox.SetTrigger("Extend");
                    }
                    isPulled = true;
                }
                else if (myFunction == "END")
                {
                    killMe = true;
                }
            }
            else
            {
                validPoint = true;
            }
        }

    }

    /// <summary>
    /// Builds the inputs for objPos.calcTrack: the current, next and after-next waypoints. When the
    /// current point is TUG, nextDist is the distance from the car origin to the selected joint;
    /// when the next point is TUG, backDist is that distance instead. Without a next point, the
    /// distances stay 0 and nulls are passed. The result is whatever objPos reports.
    /// </summary>
    bool calcTrack(bool isStart)
    {
        CarWaypoint nextPoint = getNext(currentWaypoint);

        CarWaypoint afterNext = null;

        float nextDist = 0;
        float backDist = 0;

        bool result = false;

        if (nextPoint != null)
        {

            nextPoint = getNext(currentWaypoint);

            if (nextPoint != null)
            {

                GameObject attachPoint = null;

                afterNext = getNext(nextPoint);

                if (currentWaypoint.pointFunction == "TUG")
                {
                    if (attachIndex == 0)
                    {
                        attachPoint = attach1;
                    }
                    else
                    {
                        attachPoint = attach2;
                    }
                    nextDist = Vector3.Distance(gameObject.transform.position, attachPoint.transform.position);
                }
                if (nextPoint.pointFunction == "TUG")
                {
                    if (attachIndex == 0)
                    {
                        attachPoint = attach1;
                    }
                    else
                    {
                        attachPoint = attach2;
                    }
                    backDist = Vector3.Distance(gameObject.transform.position, attachPoint.transform.position);
                }
            }
        }

        //Call positioning
        if (isStart)
        {
            result = objPos.calcTrack(true, nextDist, currentWaypoint, backDist, nextPoint, afterNext);
        }
        else
        {
            result = objPos.calcTrack(false, nextDist, currentWaypoint, backDist, nextPoint, afterNext);
        }

        return result;
    }

    /// <summary>
    /// Heading of the vector from dst toward src, in degrees clockwise from +z, 0 to 360. Example:
    /// src (1,0,0) and dst at the origin give 90; src (-1,0,0) gives -90, wrapped to 270.
    /// Mathf.Sign returns 1 for zero, so straight back gives 180.
    /// </summary>
    private float calcAbsoluteAng(Vector3 src, Vector3 dst)
    {
        float phi2 = Vector3.Angle(src - dst, Vector3.forward);
        float sign = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src - dst, Vector3.forward))) * -1;
        float newAng = sign * phi2;
        if (newAng < 0)
        {
            newAng = newAng + 360;
        }
        return newAng;
    }

    /// <summary>
    /// Same signed angle as calcAbsoluteAng, but measured against the car's current forward and
    /// left unwrapped, from -180 to 180.
    /// </summary>
    private float calcGearAng(Vector3 src, Vector3 dst)
    {
        float phi2 = Vector3.Angle(src - dst, transform.forward);
        float sign = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src - dst, transform.forward))) * -1;
        return sign * phi2;
    }

    /// <summary>
    /// Point Rad away from tPos along heading Degs, clockwise from +z, with y unchanged. Example:
    /// Degs 0 moves along +z and Degs 90 along +x.
    /// </summary>
    private Vector3 DegreesXY(double Degs, double Rad, Vector3 tPos)
    {
        Vector3 tmpPos = new Vector3(tPos.x, tPos.y, tPos.z);
        tmpPos.x = (float)(tPos.x + Math.Cos((Degs - 90) * (Math.PI / 180)) * Rad);
        tmpPos.z = (float)(tPos.z - Math.Sin((Degs - 90) * (Math.PI / 180)) * Rad);
        return tmpPos;
    }

    /// <summary>
    /// Keeps at most maxGearBuffer samples by dropping the oldest before adding.
    /// </summary>
    private void gearLeftBufferWrite(float tValue)
    {
        if (gearLeftBuffer.Count >= maxGearBuffer)
        {
            gearLeftBuffer.RemoveAt(0);
        }

        gearLeftBuffer.Add(tValue);
    }

    /// <summary>
    /// Mean of the stored samples, or 0 when empty. Example: samples 10, 20 and 30 give 20.
    /// </summary>
    private float gearLeftBufferRead()
    {
        float result = 0;
        for (int i = 0; i < gearLeftBuffer.Count; i++)
        {
            result += gearLeftBuffer[i];
        }
        if (gearLeftBuffer.Count > 0)
        {
            result = result / gearLeftBuffer.Count;
        }
        return result;
    }

    private void gearRightBufferWrite(float tValue)
    {
        if (gearRightBuffer.Count >= maxGearBuffer)
        {
            gearRightBuffer.RemoveAt(0);
        }
        gearRightBuffer.Add(tValue);
    }

    private float gearRightBufferRead()
    {
        float result = 0;
        for (int i = 0; i < gearRightBuffer.Count; i++)
        {
            result += gearRightBuffer[i];
        }
        if (gearRightBuffer.Count > 0)
        {
            result = result / gearRightBuffer.Count;
        }
        return result;
    }

    /// <summary>
    /// Gears, doors, lift and water are searched only under a MasterObject child. The joints are
    /// searched on the car itself either way.
    /// </summary>
    private void startObjects()
    {
        Transform tmpObject = gameObject.transform.FindChild("MasterObject");
        if (tmpObject != null)
        {
            masterObject = tmpObject.gameObject;

            getGears();
            getDoors();
            getLift();
            getWater();
        }

        getJoints();

    }

    /// <summary>
    /// Only called once masterObject is set. The jet is tinted grey by waterColor while keeping its
    /// alpha.
    /// </summary>
    private void getWater()
    {
        Transform tmpObject = masterObject.transform.FindChild("Water");
        if (tmpObject)
        {
            waterJet = tmpObject.gameObject.GetComponent<ParticleSystem>();
            if (waterJet != null)
            {
                ParticleSystem.MainModule main = waterJet.main;
                Color newStart = main.startColor.color;

                newStart.r = waterColor;
                newStart.g = waterColor;
                newStart.b = waterColor;

                main.startColor = newStart;
            }
        }
    }

    private void getJoints()
    {

        Transform tmpObject = gameObject.transform.FindChild("TractorJoint1");

        if (tmpObject != null)
            attach1 = tmpObject.gameObject;

        tmpObject = gameObject.transform.FindChild("TractorJoint2");

        if (tmpObject != null)
            attach2 = tmpObject.gameObject;
    }

    /// <summary>
    /// doorControl stays unset when no Doors child exists, and Update then skips door handling.
    /// </summary>
    private void getDoors()
    {
        Transform tmpObject = masterObject.transform.FindChild("Doors");
        if (tmpObject != null)
        {
            doorControl = (Animator)tmpObject.gameObject.transform.GetComponent("Animator");
        }
    }

    private void getLift()
    {
        Transform tmpObject = masterObject.transform.FindChild("Lift");
        if (tmpObject != null)
        {
            liftBox = (Animator)tmpObject.gameObject.transform.GetComponent("Animator");
        }
    }

    /// <summary>
    /// The left and right Leg objects under SteeringLeftLeg and SteeringRightLeg steer. Every
    /// descendant of GearControl that has a Leg child adds all objects named Gear under that Leg as
    /// spinning wheels, which includes the steering legs' wheels.
    /// </summary>
    private void getGears()
    {
        Component[] objectList = null;

        Transform tmpObject = masterObject.transform.FindChild("GearControl");
        gearObject.Clear();

        if (tmpObject != null)
        {

            Transform tmpSubObject = tmpObject.gameObject.transform.FindChild("SteeringLeftLeg");
            if (tmpSubObject != null)
            {
                Transform subObject = tmpSubObject.gameObject.transform.FindChild("Leg");
                if (subObject != null)
                {
                    leftLegObject = subObject.gameObject;
                }
            }

            tmpSubObject = tmpObject.gameObject.transform.FindChild("SteeringRightLeg");
            if (tmpSubObject != null)
            {
                Transform subObject = tmpSubObject.gameObject.transform.FindChild("Leg");
                if (subObject != null)
                {
                    rightLegObject = subObject.gameObject;
                }
            }

            //Rest of gears
            objectList = tmpObject.gameObject.GetComponentsInChildren(typeof(Transform));
            for (int j = 0; j < objectList.Length; j++)
            {
                Transform subObject = objectList[j].gameObject.transform.FindChild("Leg");

                if (subObject != null)
                {
                    Component[] gearList = subObject.gameObject.GetComponentsInChildren(typeof(Transform));

                    for (int i = 0; i < gearList.Length; i++)
                    {
                        if (gearList[i].name == "Gear")
                        {
                            if (gearList[i] != null)
                                gearObject.Add(gearList[i].gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the branch to take. WAITCOLLAPSE holds until rwyCleared and CROSS holds while
    /// MainVars.trafficStop is set; both then take Next[0]. RWYSELECT takes Next at the runway
    /// index, and every other point takes Next[0].
    /// </summary>
    private CarWaypoint getNext(CarWaypoint currentPoint)
    {
        CarWaypoint result = null;

        string myFunction = currentPoint.pointFunction;

        if (myFunction == "WAITCOLLAPSE")
        {
            if (rwyCleared)
            {
                result = currentPoint.Next[0];
            }
        }
        else if (myFunction == "CROSS")
        {
            if (!MainVars.trafficStop)
            {
                result = currentPoint.Next[0];
            }
        }
        else if (myFunction == "RWYSELECT")
        {
            result = currentPoint.Next[currentRWY];
        }
        else
        {
            result = currentPoint.Next[0];
        }

        return result;
    }
}
