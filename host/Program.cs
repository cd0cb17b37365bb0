// The start: does the engine's part for the boot scene. It builds the scene with the preloader, the splash logo and
// the fader, plays the logo's animator states where its clips would end, and lets the scripts load the next scene.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static readonly string[] BuildOrder = { "Boot", "Tutorial", "MainMenu", "Gameplay", "Intermediate" };

    public static int Main(string[] args)
    {
        string dataFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data");
        EngineHost.Reset(Path.GetFullPath(dataFolder));
        EngineHost.SetBuildOrder(BuildOrder);
        Animator logo = null;
        EngineHost.RegisterScene("Boot", () => logo = BuildBootScene());
        foreach (string channel in new[] { "Logic", "Fade", "LevelLoader" })
        {
            string name = channel;
            CustomEventStream.Instance.Subscribe(e => Console.WriteLine("[" + name + "] " + Describe(e)), name, true);
        }

        EngineHost.LoadScene(0);
        Console.WriteLine("Scene loaded: " + Application.loadedLevelName);
        float exitAt = -1f;
        while (Application.loadedLevel == 0 && Time.time < 20f && !EngineHost.QuitRequested)
        {
            // The logo clip takes a second to reach its static frame, and its exit clip another second.
            if (Time.time >= 1f && !logo.GetCurrentAnimatorStateInfo(0).IsName("LogoAnimation_Static") && exitAt < 0f)
                EngineHost.SetAnimatorState(logo, "LogoAnimation_Static");
            if (exitAt < 0f && logo.IsTriggerSet("Exit"))
                exitAt = Time.time + 1f;
            if (exitAt >= 0f && Time.time >= exitAt && !logo.GetCurrentAnimatorStateInfo(0).IsName("LogoAnimation_Completed"))
                EngineHost.SetAnimatorState(logo, "LogoAnimation_Completed");
            EngineHost.Step();
        }
        EngineHost.Run(0.5f);
        Console.WriteLine("Scene loaded: " + Application.loadedLevelName);
        return Application.loadedLevel == 0 ? 1 : 0;
    }

    /// <summary>The boot scene, as the engine would load it.</summary>
    public static Animator BuildBootScene()
    {
        new GameObject("Preloader").AddComponent<PreloaderSelector>();

        GameObject logo = new GameObject("Logo");
        Animator animator = logo.AddComponent<Animator>();
        logo.AddComponent<ExitLogoScript>();

        GameObject fader = new GameObject("Fader");
        fader.AddComponent<MeshRenderer>();
        fader.AddComponent<FadeRenderer>().drainAlpha = true;
        fader.AddComponent<StartOnBlackSprite>();
        return animator;
    }

    static string Describe(CustomEvent e)
    {
        string text = "";
        foreach (var pair in e) text += (text == "" ? "" : ", ") + pair.Key + "=" + pair.Value;
        return text;
    }
}
