/*
 * Runs the intro screen. Start resets the global flags and engine settings and wires the fade and
 * loading bar callbacks. The first Update loads settings, shows the dedication image for the
 * chosen language, starts injection detection and fades in. Once the fade in unlocks input, a tap
 * or 20 seconds fades out, and the fade out callback starts loading the main menu asynchronously
 * while the loading bar's refresh callback reports progress. MethodCallable adapts a plain method
 * to the ICallable callbacks the other components take.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.Detectors;
using Boo.Lang;

[Serializable()]
public class IntroMessage : MonoBehaviour {
    public FadeControl fadeControl;
    public LoadingBar loadingBar;

	private AsyncOperation async = null;
    private bool isInit = false;
    private AudioSource clickSnd;

	// Use this for initialization
	public virtual void Start () {
        MainVars.WindowLocked = false;
        // Input stays locked until the fade in ends and FadeControl releases it.
        MainVars.InputLocked = true;
        MainVars.GamePaused = false;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Resources.UnloadUnusedAssets();
        Time.timeScale = 1f;

        clickSnd = transform.GetComponent<AudioSource>();
        // Only the fade out needs a callback; the fade in ends with no follow-up.
        fadeControl.SetControl(null, new MethodCallable(nextScreen));
        loadingBar.SetControl(new MethodCallable(dataLoad));

        MainVars.FBStart();
    }
    
    // Update is called once per frame
    public virtual void Update () {
        // Setup runs in the first frame instead of Start, and isInit keeps it to once.
        if (!isInit)
        {
            string tempImage = "Intro/dedication_en";
            isInit = true;
            MainVars.readVars();
            // lngCode 1 and 2 pick the pt and es images; any other value keeps the en default.
            switch (MainVars.lngCode)
            {
                case 1:
                    tempImage = "Intro/dedication_pt";
                    break;
                case 2:
                    tempImage = "Intro/dedication_es";
                    break;
            }
            Texture2D tempTexture = ResourceData.texture2DLoad(tempImage);
            GetComponent<Image>().sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f), 100);
            InjectionDetector.StartDetection(MainVars.setCorrupted);
            fadeControl.fadeIn();
        }

        // fadeOut locks input again, so this condition triggers only one fade.
        if (!MainVars.InputLocked && Time.timeSinceLevelLoad > 20)
            fadeControl.fadeOut();
    }

	public virtual void exitWindow(){
		if(!MainVars.InputLocked) fadeControl.fadeOut();
    }

    public virtual void nextScreen ()
    {
        async = SceneManager.LoadSceneAsync("main_menu");
        loadingBar.Open();
    }

    public virtual void dataLoad ()
    {
        // Needs nextScreen to have started the load first; progress 0.45 shows as 45%.
        loadingBar.setValue(async.progress);
    }

    public virtual void btnClick ()
    {
        if (!MainVars.InputLocked && clickSnd != null)
            clickSnd.Play();
    }

    public virtual void Main () {
    }

    private class MethodCallable : ICallable
    {
        private Action method;

        public MethodCallable(Action newMethod)
        {
            method = newMethod;
        }

        public object Call(object[] args)
        {
            method();
            return null;
        }
    }
}
