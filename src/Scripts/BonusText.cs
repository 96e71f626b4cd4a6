/*
 * Plays a bonus banner: msgStart puts the named texture into the Window image, sets timeScale to 1
 * and fires the Animator's Bonus trigger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BonusText : MonoBehaviour
{
    private Animator thisAnimation;
    private Image thisImage;

    public void Start()
    {
        // The references are cached only when MainVars.started holds, and msgStart relies on
        // thisImage being set here.
        if (MainVars.started)
        {
            thisAnimation = transform.GetComponent<Animator>();
            thisImage = transform.FindChild("Window").gameObject.GetComponent<Image>();
        }
    }

    public void msgStart(string msgName)
    {
        Texture2D wTexture = ResourceData.texture2DLoad("Menus/GameMenu/" + msgName);
        thisImage.sprite = Sprite.Create(wTexture, new Rect(0, 0, wTexture.width, wTexture.height), new Vector2(0.5f, 0.5f), 100);
        Time.timeScale = 1;
        if (thisAnimation != null)
            thisAnimation.SetTrigger("Bonus");
    }
}
