/*
 * Shows a loading state. Open hides the day control and shows a spinning circle and percentage
 * text, setValue writes the progress, and Refresh runs the callback from SetControl so its owner
 * can push new progress in.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Boo.Lang;

[Serializable()]
public class LoadingBar : MonoBehaviour {
    public GameObject dayControl;
    public GameObject loadingCircle;
    public Text loadingText;

    private Animator ldgControl;
    private ICallable ldgFunction;

    private float ldgRotation;
    private float ldgSpeed = 180;

    public virtual void Update()
    {
        if (loadingCircle != null)
        {
            // Turns the circle at 180 degrees a second, adding 360 when the angle drops below zero
            // so it stays in range.
            ldgRotation -= Time.deltaTime * ldgSpeed;
            if (ldgRotation < 0) ldgRotation += 360;
            loadingCircle.transform.localEulerAngles = new Vector3(0, 0, ldgRotation);
        }
    }

    public virtual void SetControl(ICallable newFunction)
    {
        ldgFunction = newFunction;
    }

    public virtual void Open ()
    {
        Time.timeScale = 1;
        RenderSettings.ambientLight = new Color(1, 1, 1, 1);
        if (dayControl != null) dayControl.SetActive(false);
        if (loadingCircle != null) loadingCircle.SetActive(true);
        if (loadingText != null) loadingText.gameObject.SetActive(true);
    }

    public virtual void setValue(float newVal)
    {
        // Expects a 0 to 1 fraction, e.g. 0.456 shows 46%.
        float tVal = newVal * 100;
        if (loadingText != null) loadingText.text = tVal.ToString("0") + "%";
    }

    public virtual void Refresh()
    {
        if (ldgFunction != null) ldgFunction.Call(new object[0]);
    }

    public virtual void Main(){

	}
}
