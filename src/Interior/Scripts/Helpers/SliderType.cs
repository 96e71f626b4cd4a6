/*
 * Spawns and animates an inflatable slider under this object, then keeps spawning characters at
 * its lower end. Inflate loads a prefab named from sliderType, finds the hinged Part1 and the
 * EndPoint marker, and triggers the INFLATE animation. Update waits out a random delay, swings
 * Part1 about Z until grounding, and then calls newPeople roughly every three seconds. Each
 * character's EvacuateControl gets startPoint, the EndPoint position and a random target beyond
 * it. killAll removes the slider and every character.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class SliderType : MonoBehaviour
{
    /// <summary>
    /// Once killAll sets this, Update stops all slider and character activity.
    /// </summary>
    public bool killMe;
    public string sliderType;
    public float sliderSize;
    public float sliderRotation;
    public float escapeDistance;
    public bool isRear;
    /// <summary>
    /// Current Z rotation of Part1 in degrees, read from the prefab in Inflate and capped at 90.
    /// </summary>
    private float sAngle;
    private float inflateSpeed;
    private float inflateTime;
    private bool inflated;
    /// <summary>
    /// Positive while the swing accelerates; it is set to -1 once EndPoint drops below groundAlt,
    /// and from then on the speed only decays.
    /// </summary>
    private int inflateDirection;
    private bool grounded;
    private float groundAlt;
    private Transform sliderTransform;
    private GameObject targetPoint;
    private GameObject sliderObject;
    private AudioSource airAudio;
    private List<GameObject> peopleList;
    private List<Renderer> clothMaterial;
    private float peopleTime;
    private Vector3 startPoint;
    /// <summary>
    /// Cap on live characters; newPeople destroys the oldest before adding one past this count.
    /// </summary>
    private int maxCharacters;

    public SliderType()
    {
        sliderType = "1";
        sliderSize = 1;
        escapeDistance = 4;
        inflateSpeed = 0.1f;
        inflateTime = 1;
        inflateDirection = 1;
        peopleList = new List<GameObject>();
        clothMaterial = new List<Renderer>();
        maxCharacters = 10;
    }

    public new virtual void Update()
    {
        // Nothing runs until Inflate has succeeded, while the game is paused, or after killAll.
        if (!MainVars.GamePaused && inflated && targetPoint != null && !killMe)
        {
            if (grounded)
            {
                peopleTime -= Time.deltaTime;

                if (peopleTime <= 0)
                {
                    // peopleTime starts at 0, so the first character appears on the first grounded
                    // frame; after that the interval is about 3 seconds.
                    peopleTime = UnityEngine.Random.Range(2.9f, 3.1f);
                    this.newPeople();
                }
            }
            else
            {
                // Counts down the random 1 to 1.7 second delay from Inflate, clamped to 0 so the
                // exact zero check above matches.
                if (inflateTime == 0)
                {
                    // Grounding comes by one of four paths: EndPoint exactly at groundAlt, sAngle
                    // reaching 90, speed under 2 while decaying above ground, or speed under 5
                    // below ground.
                    if (targetPoint.transform.position.y == groundAlt)
                        this.setGrounded();
                    else if (targetPoint.transform.position.y > groundAlt)
                    {
                        sAngle += inflateSpeed * Time.deltaTime;

                        if (sAngle > 90)
                            sAngle = 90;

                        sliderTransform.localEulerAngles = new Vector3(0, 0, sAngle);

                        if (sAngle == 90)
                            this.setGrounded();

                        // Speed gains 2 × speed × deltaTime each frame, so it grows roughly e² ≈
                        // 7.4 times per second starting from 0.1.
                        if (inflateDirection > 0)
                            inflateSpeed += (inflateSpeed * 2) * Time.deltaTime;
                        else
                        {
                            inflateSpeed -= (inflateSpeed / 2) * Time.deltaTime;

                            if (inflateSpeed < 2f)
                                this.setGrounded();
                        }
                    }
                    else
                    {
                        // Once EndPoint is below groundAlt, the direction flips for good, the
                        // speed decays by half itself per second, and the angle swings back until
                        // the speed falls under 5.
                        inflateDirection = -1;
                        inflateSpeed -= (inflateSpeed / 2) * Time.deltaTime;
                        sAngle -= inflateSpeed * Time.deltaTime;
                        sliderTransform.localEulerAngles = new Vector3(0, 0, sAngle);

                        if (inflateSpeed < 5f)
                            this.setGrounded();
                    }
                }
                else
                {
                    inflateTime -= Time.deltaTime;

                    if (inflateTime <= 0)
                        inflateTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// gnd becomes groundAlt, the height EndPoint is pinned to on grounding and the shadow is set
    /// just above; rear sliders inflate only when enableRear is true.
    /// </summary>
    public virtual void Inflate(float gnd, bool enableRear)
    {
        if (!inflated)
        {
            if (!isRear || enableRear)
            {
                // The delay and groundAlt are set even if loading fails; inflated stays false
                // then, so a later call can try again.
                inflateTime = UnityEngine.Random.Range(1f, 1.7f);
                groundAlt = gnd;
                sliderObject = ResourceData.objectLoad(RuntimeServices.op_Addition("Aircraft/Sliders/Slider", sliderType),
                    transform);

                if (sliderObject != null)
                {
                    var objDoor = transform.FindChild("Door");

                    if (objDoor != null)
                        objDoor.gameObject.SetActive(true);

                    sliderObject.transform.localPosition = new Vector3(0, 0, 0);
                    sliderObject.transform.localScale = new Vector3(sliderSize, sliderSize, 1);
                    sliderObject.transform.localEulerAngles = new Vector3(0, sliderRotation, 0);
                    sliderTransform = sliderObject.transform.FindChild("Part1").transform;
                    sAngle = sliderTransform.localEulerAngles.z;

                    // The prefab must contain the Part1/Part2/Part3/EndPoint chain and a Shadow
                    // child, because each chained access expects the previous lookup to be found.
                    targetPoint = sliderObject.transform.FindChild("Part1").transform.FindChild("Part2")
                        .transform.FindChild("Part3")
                        .transform.FindChild("EndPoint").gameObject;

                    airAudio = sliderObject.GetComponent<AudioSource>();
                    var sliderAnim = sliderObject.GetComponent<Animator>();
                    var sldShadow = sliderObject.transform.FindChild("Shadow").gameObject;
                    var shadowPos = sldShadow.transform.position;
                    // The shadow sits 0.02 above groundAlt, the same offset that setGrounded uses.
                    shadowPos.y = groundAlt + 0.02f;
                    sldShadow.transform.position = shadowPos;

                    // Without an Animator, inflated stays false, Update never runs the slider, and
                    // a later Inflate loads another copy.
                    if (sliderAnim != null)
                    {
                        sliderAnim.SetTrigger("INFLATE");
                        if (airAudio != null)
                            airAudio.PlayDelayed(2.1f);
                        inflated = true;
                    }
                }
            }
        }
    }

    public virtual void killAll()
    {
        killMe = true;

        if (sliderObject != null)
            Destroy(sliderObject);

        // Entries are destroyed but stay in the lists; killMe stops Update from spawning more.
        for (int i = 0; i < peopleList.Count; i++)
            this.destroyPeople(i);
    }

    private void destroyPeople(int paxIndex)
    {
        // Renderer.materials returns per-renderer instances, which are destroyed explicitly along
        // with the Renderer and the character.
        if (peopleList != null && peopleList[paxIndex] != null)
        {
            for (int j = 0; j < clothMaterial[paxIndex].materials.Length; j++)
                Destroy(clothMaterial[paxIndex].materials[j]);

            Destroy(clothMaterial[paxIndex]);
            Destroy(peopleList[paxIndex]);
        }
    }

    private void setGrounded()
    {
        // startPoint is this object's position and EndPoint is pinned at groundAlt, both raised
        // 0.02; every character gets these two path points.
        Vector3 tmpPos = transform.position;
        Vector3 tmpTarget = targetPoint.transform.position;
        tmpPos.y += 0.02f;
        tmpTarget.y = groundAlt + 0.02f;
        startPoint = tmpPos;
        targetPoint.transform.position = tmpTarget;
        grounded = true;
    }

    private void newPeople()
    {
        // When full, the character at index 0 is destroyed and removed from both parallel lists,
        // so indices still pair each object with its renderer.
        if (peopleList.Count >= maxCharacters)
        {
            this.destroyPeople(0);
            peopleList.RemoveAt(0);
            clothMaterial.RemoveAt(0);
        }

        // The heading is tAngle jittered by ±3 degrees, and the target lies escapeDistance to
        // escapeDistance + 2 beyond EndPoint along it.
        float tAngle = this.calcAbsoluteAng(targetPoint.transform.position, startPoint);
        var radiusDist = UnityEngine.Random.Range(escapeDistance, escapeDistance + 2);
        float tDizzy = UnityEngine.Random.Range(tAngle - 3, tAngle + 3);
        Vector3 tRelPosition = default(Vector3);
        // Index the new character takes in both lists, captured before the Add.
        var j = peopleList.Count;
        tRelPosition = this.DegreesXY(tDizzy, radiusDist, targetPoint.transform.position);

        // Int Range(0, 10) yields 0 to 9, so 6 to 9 pick the male prefab (40%) and 0 to 5 the
        // female one (60%).
        if (UnityEngine.Random.Range(0, 10) > 5)
        {
            peopleList.Add(ResourceData.objectLoad("Characters/EvacuateMale", transform));

            // The prefab needs an Object/H_DDS_CrowdRes child with a Renderer; the random clothing
            // offset goes on its first material.
            clothMaterial.Add(peopleList[j].transform.FindChild("Object").transform
                .FindChild("H_DDS_CrowdRes").gameObject.GetComponent<Renderer>());

            clothMaterial[j].materials[0].SetTextureOffset("_MainTex", ResourceData.getPeopleCloth());
        }
        else
        {
            peopleList.Add(ResourceData.objectLoad("Characters/EvacuateFemale", transform));

            clothMaterial.Add(peopleList[j].transform.FindChild("Object").transform
                .FindChild("H_DDS_CrowdRes").gameObject.GetComponent<Renderer>());

            clothMaterial[j].materials[0].SetTextureOffset("_MainTex", ResourceData.getPeopleCloth());
        }

        // The first argument is always 0, followed by the two path points and the jittered target.
        var tmpControl = peopleList[j].transform.GetComponent<EvacuateControl>();
        tmpControl.paxStart(0, startPoint, targetPoint.transform.position, tRelPosition);
    }

    //Calculate absolute angle
    private float calcAbsoluteAng(Vector3 src, Vector3 dst)
    {
        // Vector3.Angle gives 0 to 180 degrees from world forward; the sign is positive when src
        // lies toward +X of dst, so the result runs from -180 to 180.
        var angle = Vector3.Angle(src - dst, Vector3.forward);
        var dir = Mathf.Sign(Vector3.Dot(Vector3.up, Vector3.Cross(src - dst, Vector3.forward))) * -1;

        return dir * angle;
    }

    /// <summary>
    /// Uses the same convention as calcAbsoluteAng in the XZ plane: 0 degrees points +Z and 90
    /// points +X, with y copied from tPos. For example, Degs 90 and Rad 4 from (3,0,0) give
    /// (7,0,0).
    /// </summary>
    private Vector3 DegreesXY(double Degs, double Rad, Vector3 tPos)
    {
        Vector3 r = new Vector3(tPos.x, tPos.y, tPos.z);
        r.x = (float) (tPos.x + System.Math.Cos((Degs - 90) * (Math.PI / 180)) * Rad);
        r.z = (float) (tPos.z - System.Math.Sin((Degs - 90) * (Math.PI / 180)) * Rad);

        return r;
    }

    public new virtual void Main()
    {
    }
}
