/*
 * Holds one material's blink timing, set up in the Inspector and advanced each frame by
 * BlinkMaterial.
 */
using UnityEngine;

[System.Serializable]
public class blinkLights{
	public float blinkTime;
	public Material material;
	public Texture normalMap;
	public Texture lightMap;
	public float blinkTimer=0;
	public bool blinkStatus;
	public blinkLights(){
	blinkTime=0.3f;
	}
}
