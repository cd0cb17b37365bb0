/*
 * Tests of the framework layer: boot routing, the channel event stream, event triggers, level and
 * scene loading, persistent data, logging and app-wide settings. Tests subscribe with Listen or
 * the Probe listener, publish with Send, drive frames with EngineHost and check loaded scenes,
 * captured events and Logs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DL;
using UnityEngine;
using Xunit;

public class FoundationTests : World
{
    /// <summary>
    /// Records every event it is handed. Terminate, as used below, stops it receiving further
    /// events.
    /// </summary>
    class Probe : LogicListener
    {
        public readonly List<CustomEvent> Heard = new List<CustomEvent>();
        public override void LogicEventHandler(CustomEvent logicEvent) { Heard.Add(logicEvent); }
    }

    class Receiver : MonoBehaviour
    {
        public readonly List<object> Calls = new List<object>();
        /// <summary>
        /// Stores whatever argument a trigger passes, to tell the event-forwarding and
        /// value-forwarding triggers apart.
        /// </summary>
        void Hit(object argument) { Calls.Add(argument); }
    }

    static CustomEvent Action(string action) { return new ActionEvent(action); }

    [Fact]
    public void Boot_goes_to_the_tutorial_on_a_first_launch_and_to_the_main_menu_after()
    {
        List<CustomEvent> logic = Listen("Logic"), fade = Listen("Fade"), loader = Listen("LevelLoader");
        // With no "Played" key the boot goes to Tutorial, sending Exit on Logic, FadeToBlack on
        // Fade and Start on LevelLoader. Once "Played" is 1 it goes to MainMenu.
        Assert.Equal("Tutorial", Boot());
        Assert.Contains(logic, e => (string)e["Action"] == "Exit");
        Assert.Contains(fade, e => (string)e["Action"] == "FadeToBlack");
        Assert.Contains(loader, e => (string)e["Action"] == "Start");

        PlayerPrefs.SetInt("Played", 1);
        Assert.Equal("MainMenu", Boot());
    }

    [Fact]
    public void Boot_with_the_animated_fader_reaches_its_scene_once_black()
    {
        List<CustomEvent> loader = Listen("LevelLoader");
        Animator logo = null, fader = null;
        EngineHost.RegisterScene("Boot", () =>
        {
            new GameObject("Preloader").AddComponent<PreloaderSelector>();
            logo = Make<ExitLogoScript>("Logo", l => l.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
            fader = Make<StartOnBlack>("Fader", f => f.gameObject.AddComponent<Animator>()).GetComponent<Animator>();
        });
        EngineHost.LoadScene(0);
        EngineHost.Step();
        // The logo must pass Static and then Completed before the fader's "Fade" trigger is set.
        EngineHost.SetAnimatorState(logo, "LogoAnimation_Static");
        EngineHost.Step();
        EngineHost.SetAnimatorState(logo, "LogoAnimation_Completed");
        EngineHost.Step();
        Assert.True(fader.IsTriggerSet("Fade"));

        // Both the FinishedGoingBlack message and the Black state are given before the loader
        // sends TransitionScene and then Start and the tutorial loads.
        fader.SendMessage("FinishedGoingBlack");
        EngineHost.SetAnimatorState(fader, "Black");
        EngineHost.Step();
        Assert.Equal(new[] { "TransitionScene", "Start" }, loader.Select(e => (string)e["Action"]));
        Assert.Equal("Tutorial", Application.loadedLevelName);
    }

    [Fact]
    public void Stream_delivers_to_the_channel_subscribers_until_they_leave()
    {
        Probe probe = Make<Probe>("probe"), gone = Make<Probe>("gone");
        // "Other" is ignored; only the "Logic" channel reaches the probes.
        Send("Other", Action("A"));
        Send("Logic", Action("B"));
        Assert.Equal(new[] { "B" }, probe.Heard.Select(e => ((ActionEvent)e).Action));

        Object.Destroy(gone.gameObject);
        probe.Terminate();
        // The Step lets the Destroy take effect, so neither the destroyed listener nor the
        // terminated one hears "C".
        EngineHost.Step();
        Send("Logic", Action("C"));
        Assert.Single(probe.Heard);
        Assert.Single(gone.Heard);
    }

    [Fact]
    public void Event_triggers_call_the_named_method_on_a_matching_event()
    {
        var framework = Make<Norlanor.Framework.GeneralCustomEventTrigger>("framework", t =>
        {
            t.TriggerChannel = "Logic"; t.TriggerKey = "Action"; t.TriggerValue = "Go"; t.MethodName = "Hit"; t.ArgumentKey = "Arg";
        });
        var plain = Make<GeneralCustomEventTrigger>("plain", t =>
        {
            t.TriggerChannel = "Logic"; t.TriggerKey = "Action"; t.TriggerValue = "Go"; t.TriggerMethodName = "Hit";
        });
        Receiver first = Make<Receiver>("child", null, framework.transform), second = Make<Receiver>("child", null, plain.transform);

        Send("Logic", Action("Stop"));
        CustomEvent go = Action("Go");
        go["Arg"] = 7;
        Send("Logic", go);
        // The framework trigger passes the value under ArgumentKey, here 7. The plain trigger
        // passes the whole event object.
        Assert.Equal(new object[] { 7 }, first.Calls);
        Assert.Same(go, second.Calls.Single());

        framework.enabled = false;
        Send("Logic", go);
        Assert.Single(first.Calls);

        // Disabling the plain trigger does not stop it: it still fires, taking its calls from 1 to
        // 2 and then 3.
        plain.enabled = false;
        Send("Logic", go);
        Assert.Equal(2, second.Calls.Count);
        plain.enabled = true;
        Send("Logic", go);
        Assert.Equal(3, second.Calls.Count);
    }

    [Fact]
    public void Level_loader_loads_by_name_and_by_clamped_index()
    {
        LevelLoader loader = Make<LevelLoader>("loader", l => l.Levels = new List<string> { "MainMenu", "Gameplay" });
        // Index 9 with two levels clamps to the last one, Gameplay. Loading by name works even for
        // a level not in the list.
        loader.Load(9);
        EngineHost.Step();
        Assert.Equal("Gameplay", Application.loadedLevelName);

        loader = Make<LevelLoader>("loader", l => l.Levels = new List<string> { "MainMenu" });
        loader.Load("Tutorial");
        EngineHost.Step();
        Assert.Equal("Tutorial", Application.loadedLevelName);
    }

    [Fact]
    public void Preloaded_gameplay_is_added_beside_the_current_scene()
    {
        GameObject added = null;
        EngineHost.RegisterScene("Gameplay", () => added = new GameObject("chunks"));
        PreloadNextLevel preload = Make<PreloadNextLevel>("preload");
        // Gameplay is loaded beside the current scene, so the preload component itself is still
        // alive afterwards.
        EngineHost.Run(0.1f);
        Assert.True(added != null);
        Assert.True(preload != null);
    }

    [Fact]
    public void Scene_requests_go_out_with_their_destination()
    {
        List<CustomEvent> fade = Listen("Fade"), logic = Listen("Logic");
        Make<LoadSceneHandler>("handler").SendMessage("HandleLoadScene", "MainMenu");
        Assert.Equal("FadeOut", fade.Single()["Action"]);
        Assert.Equal("MainMenu", fade.Single()["Destination"]);

        // Initiate stores the destination under "Next" in PersistantData and sends Start on Logic.
        Make<LoadingLogic>("loading").Initiate(new Dictionary<string, object> { { "Destination", "Gameplay" } });
        Assert.Equal("Gameplay", PersistantData.Get<string>("Next"));
        Assert.Equal("Start", logic.Single()["Action"]);
    }

    [Fact]
    public void Intermediate_transition_passes_through_scene_four()
    {
        Cardboard cardboard = Make<Cardboard>("cardboard");
        IntermediateSceneTransitioner.LoadLevel("MainMenu");
        // Cardboard is disabled at once. Scene 4 loads on the next frame and the destination
        // within 0.2 s, after which the transitioner is gone.
        Assert.False(cardboard.enabled);
        EngineHost.Step();
        Assert.Equal(4, Application.loadedLevel);
        EngineHost.Run(0.2f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Null(Object.FindObjectOfType<IntermediateSceneTransitioner>());
    }

    [Fact]
    public void Tutorial_transition_loads_the_tutorial_after_a_second()
    {
        Make<TutorialTransition>("transition");
        // Nothing loads at 0.9 s; by 1.1 s the tutorial has loaded.
        EngineHost.Run(0.9f);
        Assert.NotEqual("Tutorial", Application.loadedLevelName);
        EngineHost.Run(0.2f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
    }

    [Fact]
    public void Kept_data_and_objects_outlive_a_scene_load()
    {
        PersistantData.Instance["CharacterName"] = "Ember";
        // A unique name keeps this test's duplicate check apart from other Indestructible objects.
        // Of two with the same name, only the first survives the load.
        string name = "Music" + System.Guid.NewGuid();
        GameObject first = Make<Indestructible>(name).gameObject, second = Make<Indestructible>(name).gameObject;
        Application.LoadLevel("MainMenu");
        EngineHost.Run(0.1f);
        Assert.True(first != null);
        Assert.True(second == null);
        Assert.True(PersistantData.ContainsKey("CharacterName"));
        Assert.Equal("Ember", PersistantData.Get<string>("CharacterName"));
        // A missing key reads as the type's default, 0 here.
        Assert.Equal(0, PersistantData.Get<int>("Missing"));
    }

    [Fact]
    public void DeLogger_prints_allowed_tags_and_writes_dated_files()
    {
        Make<DeLogger>("logger", d =>
        {
            d._interval = LoggingInterval.Daily; d._UseSensoredDebugList = true;
            d._SensoredDebugList = new[] { "AI" }; d._SeparationLogList = new[] { "AI" };
        });
        // With the censored list on, only tags listed in it reach the console.
        DeLogger.Debug("seen", "AI");
        DeLogger.Debug("hidden", "Physics");
        Assert.Contains("Log: AI: seen", Logs);
        Assert.DoesNotContain(Logs, l => l.Contains("hidden"));

        DeLogger.Log("written", "AI");
        // Log writes tags in the separation list to LOG/Log<tag><date>.txt, the date formatted
        // yyyyMMMMdd with the full month name.
        string file = Path.Combine(DataFolder, "LOG", "LogAI" + System.DateTime.Now.ToString("yyyyMMMMdd") + ".txt");
        Assert.Contains("AI: written", File.ReadAllText(file));
    }

    [Fact]
    public void App_setup_components_apply_their_settings()
    {
        Make<SetTargetFPS>("fps", f => f.target = 30);
        // The frame rate is set as soon as the component is made, without a Step. The sleep
        // timeout and the log line starting with the level name appear only after one.
        Assert.Equal(30, Application.targetFrameRate);
        Make<NeverSleep>("awake");
        Make<OnStart>("start");
        Make<GarbageMan>("garbage");
        EngineHost.Step();
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains(Logs, l => l.StartsWith("Log: " + Application.loadedLevelName + ": "));

        Make<QuitImmediate>("quit");
        EngineHost.Step();
        Assert.True(EngineHost.QuitRequested);
    }
}
