/*
 * Shows a timed or held message image. msgStart loads a texture by name plus MainVars.lngCode and
 * fades in through the Animator. For a positive time, Update counts down and then fades out.
 * msgEnd fades out early while the message is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FadeText : MonoBehaviour
{
    private Animator thisAnimation;
    private Image thisImage;
    private bool timeCount;
    private float timeData;
    private bool isOn;

    public void Start()
    {
        if (MainVars.started)
        {
            thisAnimation = transform.GetComponent<Animator>();
            thisImage = transform.FindChild("Window").gameObject.GetComponent<Image>();
        }
    }

    public void Update()
    {
        if (timeCount)
        {
            timeData -= Time.deltaTime;
            // This fires once, when the countdown passes below zero, and then counting stops.
            if (!(timeData >= 0))
            {
                fadeOut();
                timeData = 0;
                timeCount = false;
            }
        }
    }

    public void msgStart(string msgName, float msgTime)
    {
        Texture2D wTexture = ResourceData.texture2DLoad(("Menus/GameMenu/" + msgName) + MainVars.lngCode.ToString("0"));
        thisImage.sprite = Sprite.Create(wTexture, new Rect(0, 0, wTexture.width, wTexture.height), new Vector2(0.5f, 0.5f), 100);
        // Time.deltaTime is scaled, so with timeScale at 1 the countdown in Update advances.
        Time.timeScale = 1;
        // A time of zero or less keeps the message until msgEnd.
        timeCount = msgTime > 0;
        timeData = msgTime;
        fadeIn();
    }

    public void msgEnd()
    {
        if (isOn)
            fadeOut();
    }

    private void fadeIn()
    {
        Time.timeScale = 1;
        if (thisAnimation != null)
            thisAnimation.SetTrigger("FadeIn");
        isOn = true;
    }

    private void fadeOut()
    {
        Time.timeScale = 1;
        if (thisAnimation != null)
            thisAnimation.SetTrigger("FadeOut");
        isOn = false;
    }
}
