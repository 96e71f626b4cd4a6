/*
 * While the game is started and not paused, turns blinkObject on and off every blinkTime seconds.
 */
using UnityEngine;

[System.Serializable]
public class BlinkObject : MonoBehaviour {
	//For blinking eyes for example
	public GameObject blinkObject;
	public float blinkTime;
	/// <summary>
	/// Starting at zero makes the first running frame toggle at once.
	/// </summary>
	private float tBlink=0;
	public BlinkObject(){
		blinkTime=0.3f;
	}
	public void Update(){
		if((MainVars.started)&&(blinkObject!=null)&&(!MainVars.GamePaused)){
			
				tBlink-=Time.deltaTime;
				if(tBlink<=0){
				tBlink=blinkTime;
				blinkObject.SetActive(!blinkObject.activeSelf);
				
				}
		
			
		}
	}
}
