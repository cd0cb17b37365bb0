using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world with its own data folder, and may record what goes out on channels.</summary>
public abstract class World : IDisposable
{
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> Logs = new List<string>();

    protected World()
    {
        EngineHost.Reset(DataFolder);
        EngineHost.SetBuildOrder(Program.BuildOrder);
        Application.logMessageReceived += OnLog;
        // The game's data kept across scenes lives as long as the program: each test is a new launch.
        ((IDictionary)typeof(PersistantData).GetField("Data", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    void OnLog(string condition, string stackTrace, LogType type) { Logs.Add(type + ": " + condition); }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        EngineHost.Reset(DataFolder);
        Directory.Delete(DataFolder, true);
    }

    /// <summary>Records the events sent on a channel.</summary>
    protected List<CustomEvent> Listen(string channel)
    {
        var events = new List<CustomEvent>();
        CustomEventStream.Instance.Subscribe(events.Add, channel, true);
        return events;
    }

    /// <summary>Adds a component as a scene would load it: its fields are set before Awake runs.</summary>
    protected static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>Presses a key (or mouse button) for one frame.</summary>
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineHost.Step();
        Input.SetKey(key, false);
    }

    /// <summary>The start program's boot scene, played until it loads the next scene; returns that scene's name.</summary>
    protected static string Boot()
    {
        Animator logo = null;
        EngineHost.RegisterScene("Boot", () => logo = Program.BuildBootScene());
        EngineHost.LoadScene(0);
        EngineHost.Run(1f);
        EngineHost.SetAnimatorState(logo, "LogoAnimation_Static");
        EngineHost.Step();
        EngineHost.SetAnimatorState(logo, "LogoAnimation_Completed");
        EngineHost.RunUntil(() => Application.loadedLevel != 0, 2f);
        return Application.loadedLevelName;
    }

    protected static void Send(string channel, CustomEvent e) { CustomEventStream.Instance.Broadcast(e, channel); }
}
