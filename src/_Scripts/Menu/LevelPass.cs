/*
 * Plays the level-up effect: startAnimation sets the shield for the reached level, fires the Start
 * trigger and plays the sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Boo.Lang;

[Serializable()]
public class LevelPass : MonoBehaviour {
	public AudioSource soundEffect;
    public Image levelImage;

    private Animator thisAnimation;

    // Use this for initialization
    public virtual void Start()
    {
        // The Animator is found only once MainVars.started is set; otherwise startAnimation skips
        // the trigger.
        if (MainVars.started)
        {
            thisAnimation = ((Animator)transform.GetComponent("Animator"));
        }
    }

    public virtual void startAnimation (int cLevel)
    {
        Time.timeScale = 1;
        setShield(cLevel);
		if (thisAnimation != null) thisAnimation.SetTrigger("Start");
		if (soundEffect != null) soundEffect.Play ();        
    }

    void setShield (int tIndex)
    {
        float tVal = tIndex;
        // One shield per ten levels, capped at 9, e.g. level 25 loads Level2.
        float tSpr = Mathf.Floor(tVal / 10);
        if (tSpr > 9) tSpr = 9;

        Texture2D tTex = ResourceData.texture2DLoad("Menus/Shields/Level" + tSpr.ToString("0"));
        levelImage.sprite = Sprite.Create(tTex, new Rect(0, 0, tTex.width, tTex.height), new Vector2(0.5f, 0.5f), 100);
    }

    public virtual void Main () {
	
	}
}
