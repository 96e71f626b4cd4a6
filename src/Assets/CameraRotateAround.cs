/*
 * Orbits this object around tgtObject at tgtDistance on the XZ plane and tgtHeight above it,
 * turning tgtSpeed degrees per second and always facing the target.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CameraRotateAround : MonoBehaviour {
//for rotating camera around something, like menu tower
	public GameObject tgtObject;
	public float tgtDistance=10;
	public float tgtSpeed=10;
	public float tgtHeight=10;
	private Vector3 pivotCenter;
	private float pivotHeight;
	private float currentAngle=0;
	public void Start () {
		if((MainVars.started)&&(tgtObject!=null)){
		// The centre and height are captured once, so later movement of the target shifts where
		// the camera looks but not its orbit.
		pivotCenter=new Vector3(tgtObject.transform.position.x,0,tgtObject.transform.position.z);
		pivotHeight=tgtObject.transform.position.y+tgtHeight;
		}
	}
	
	public void LateUpdate(){
	if((MainVars.started)&&(tgtObject!=null)){
	currentAngle+=Time.deltaTime*tgtSpeed;
	while(currentAngle>=360)
	currentAngle-=360;
	Vector3 tmpPos=DegreesXY(currentAngle,tgtDistance,pivotCenter);
	tmpPos.y=pivotHeight;
	transform.position=tmpPos;
	transform.LookAt(tgtObject.transform);
		
		}
	}
	
	/// <summary>
	/// Degrees are converted to radians. The 90-degree offset and the negated sine put 0 degrees at
	/// tPos.z + Rad and 90 degrees at tPos.x + Rad.
	/// </summary>
	Vector3 DegreesXY( double Degs, double Rad, Vector3 tPos  )
    {
        return new Vector3(tPos.x,tPos.y,tPos.z){x = (float)(tPos.x+(Math.Cos((Degs-90) * 0.017453292519943295) * Rad)),z = (float)(tPos.z-(Math.Sin((Degs-90) * 0.017453292519943295) * Rad))};

    }
}
