// The start: plays the first scene, intro_message, as Unity would. Usage: dotnet run --project example [-- data-folder] (default ./uatc-data).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Set before anything else so every later lookup sees the chosen folder; a relative
        // argument is made absolute against the current working directory.
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "uatc-data");
        Console.WriteLine("data folder: " + Application.persistentDataPath + (ZPlayerPrefs.HasKey("UATC.setup.compilation") ? " (saved game found)" : " (no save yet)"));
        string scene = null;
        // The handler only records the name. The loop below runs frames until some component
        // requests a scene, and it ends only then.
        Engine.SceneRequested += s => scene = s;

        // Builds the objects the intro scene would hold: a fade object with FadeIn and FadeOut
        // clips, a loading bar with its text, and the intro message wired to both.
        var fade = new GameObject("Fade");
        var animator = fade.AddComponent<Animator>();
        animator.AddClip("FadeIn", 1f, "endFadeIn");
        animator.AddClip("FadeOut", 1f, "endFadeOut");
        var bar = new GameObject("LoadingBar").AddComponent<LoadingBar>();
        bar.loadingText = new GameObject("Loading Text").AddComponent<Text>();
        var intro = new GameObject("IntroMessage");
        intro.AddComponent<Image>();
        intro.AddComponent<AudioSource>();
        var message = intro.AddComponent<IntroMessage>();
        message.fadeControl = fade.AddComponent<FadeControl>();
        message.loadingBar = bar;

        while (scene == null) Engine.Frame(1f / 30f);
        // Runs Refresh on the bar's components so its text is current before it is printed.
        bar.SendMessage("Refresh");
        Console.WriteLine("image: " + intro.GetComponent<Image>().sprite.name + ", coins: " + StoreManager.getCash() + ", airport: " + MainVars.CurrentAirport
            + ", collapse time: " + MainVars.collapseTime + ", loading: " + bar.loadingText.text);
        Console.WriteLine("scene requested at " + Time.time.ToString("0.0") + " s: " + scene);
    }
}
