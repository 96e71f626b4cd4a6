/*
 * While the game is started and not paused, counts down each blinkLights entry's timer every
 * frame. When a timer runs out, it is reset and the material's _LightMap texture switches between
 * lightMap and normalMap.
 */
using UnityEngine;

[System.Serializable]
public class BlinkMaterial : MonoBehaviour {
//for things like lights, display 
	public blinkLights[] lightData;
	public void Update(){
		
		if((MainVars.started)&&(lightData!=null)&&(!MainVars.GamePaused)){
			for(int i=0; i<lightData.Length; i++){
				lightData[i].blinkTimer-=Time.deltaTime;
				if(lightData[i].blinkTimer<=0){
				lightData[i].blinkTimer=lightData[i].blinkTime;
				// The status flips before the texture is chosen, so the first switch applies
				// lightMap.
				lightData[i].blinkStatus=!lightData[i].blinkStatus;
				if(lightData[i].blinkStatus){
					lightData[i].material.SetTexture("_LightMap",lightData[i].lightMap);
		}else{
					lightData[i].material.SetTexture("_LightMap",lightData[i].normalMap);
				}
					
					
				}
				
				
			}
		}
	}
}
