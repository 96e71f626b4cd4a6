/*
 * Wraps an Animator for screen fades: fadeIn and fadeOut lock input and fire the matching trigger,
 * and endFadeIn and endFadeOut run the callbacks stored by SetControl.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable()]
public class FadeControl : MonoBehaviour {
    private ICallable inFunction;
    private ICallable outFunction;

    Animator fadeAnimator;

    /// <summary>
    /// The Animator is fetched here, so SetControl must run before either fade method.
    /// </summary>
    public virtual void SetControl (ICallable inFunc, ICallable outFunc)
    {
        fadeAnimator = transform.GetComponent<Animator>();
        inFunction = inFunc;
        outFunction = outFunc;
    }

    public virtual void fadeIn ()
    {
        MainVars.InputLocked = true;
        fadeAnimator.SetTrigger("FadeIn");
    }

    public virtual void fadeOut ()
    {
        MainVars.InputLocked = true;
		fadeAnimator.SetTrigger("FadeOut");
    }

    public virtual void endFadeIn ()
    {
        MainVars.InputLocked = false;
        if (inFunction != null) inFunction.Call(new object[0]);
    }

    public virtual void endFadeOut ()
    {
        // Input stays locked after a fade out; only endFadeIn releases it.
        if (outFunction != null) outFunction.Call(new object[0]);
    }

    public virtual void Main(){

	}
}
