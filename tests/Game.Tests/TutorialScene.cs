using System;
using System.Collections.Generic;
using System.Linq;
using Norlanor.Game;
using UnityEngine;

/// <summary>
/// The tutorial scene (build index 1) as the game joins it: the gameplay scene (GameplayScene) whose lamper also carries
/// BroadcastDistance (every 0.1 s) and BackwardsMovementHandler; the text dictionary in German; the context menu
/// spawner with its menu (Title, Description, Description_02 and the ScalableBackground); the screen cover whose fade
/// listener answers a FadeOut on "Fade" (and says Start on "LevelLoader" once dark); the level loader that an event
/// trigger calls with the Destination of a LoadScene notification on "Logic"; TutorialDeathProtector; the HUD whose
/// score child is tagged ScoreTracker. The test's steps are added each time the scene loads, after the rest.
/// </summary>
public class TutorialScene
{
    public GameplayScene Game;
    /// <summary>The context menu the spawner shows (under itself) and parks (at z 1000).</summary>
    public Transform Menu;
    public GameObject Hud;
    /// <summary>How many times the scene was built.</summary>
    public int Loads;

    public bool MenuShown { get { return Menu.position.z < 1000f; } }
    public string MenuText(string field) { return Menu.Find(field).GetComponent<TextMesh>().text; }

    /// <summary>Registers the scene and loads it at once.</summary>
    public static TutorialScene Load(Action<TutorialScene> steps, Action<GameplayScene> tweak = null)
    {
        TutorialScene t = Register(steps, tweak);
        EngineHost.LoadScene(1);
        return t;
    }

    /// <summary>Registers the scene, for whatever loads "Tutorial".</summary>
    public static TutorialScene Register(Action<TutorialScene> steps, Action<GameplayScene> tweak = null)
    {
        var t = new TutorialScene();
        EngineHost.RegisterScene("Tutorial", () =>
        {
            t.Loads++;
            t.Game = GameplayScene.Build(g =>
            {
                g.LamperPrefab.AddComponent<BroadcastDistance>().BroadcastFrequency = 0.1f;
                g.LamperPrefab.AddComponent<BackwardsMovementHandler>();
                tweak?.Invoke(g);
            });
            t.MakeScene();
            steps?.Invoke(t);
        });
        return t;
    }

    /// <summary>Adds a component as a scene loads it: fields set before Awake.</summary>
    public static T Add<T>(string name, Action<T> setup = null, Vector3 position = default(Vector3)) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = position;
        T component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>A trigger box (an asset inside EngineHost.Assets()).</summary>
    public static GameObject Box(string name, Vector3 position, Vector3 size, string tag = null)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        if (tag != null) go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go;
    }

    /// <summary>A hint step whose side events are given as key, value, key, value...</summary>
    public static EventBasedContextUI Hint(string id, string next, float time, float wait = 0f, params string[][] sideEvents)
    {
        return Add<EventBasedContextUI>(id, h =>
        {
            h.id = id; h.next = next; h.timeToDisplay = time; h.wait = wait;
            h.EventValues = sideEvents.Select(e => new EventBasedContextUI.TutorialEvent(
                Enumerable.Range(0, e.Length / 2).Select(i => new EventKeyValuePair(e[2 * i], e[2 * i + 1])).ToList())).ToList();
        });
    }

    void MakeScene()
    {
        GameObject prefab;
        using (EngineHost.Assets())
        {
            prefab = new GameObject("ContextMenu");
            prefab.AddComponent<AdjustContextUI>().verticalPadding = 0.25f;
            foreach (string field in new[] { "Title", "Description", "Description_02" })
            {
                var text = new GameObject(field);
                text.transform.SetParent(prefab.transform, false);
                text.AddComponent<TextMesh>();
                text.AddComponent<MeshRenderer>();
            }
            var background = new GameObject("ScalableBackground");
            background.transform.SetParent(prefab.transform, false);
            background.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            background.AddComponent<FadeRenderer>();
            background.AddComponent<ScalableBackground>();
        }
        Add<ContextMenuTextDictionary>("Texts", d => d.languageCode = "DE");
        Add<ContextMenuSpawner>("ContextMenuSpawner", s => s.menuPrefab = prefab, new Vector3(0, 2, 5));
        Menu = GameObject.Find("ContextMenu(Clone)").transform;

        Add<FadeStartListener>("Cover", f => { f.gameObject.AddComponent<MeshRenderer>(); f.gameObject.AddComponent<FadeRenderer>().drainAlpha = true; });
        Add<LevelLoader>("Loader", l =>
        {
            l.Levels = new List<string> { "MainMenu" };
            var trigger = l.gameObject.AddComponent<Norlanor.Framework.GeneralCustomEventTrigger>();
            trigger.TriggerChannel = "Logic"; trigger.TriggerKey = "Notification"; trigger.TriggerValue = "LoadScene";
            trigger.MethodName = "Load"; trigger.ArgumentKey = "Destination";
        });
        Add<TutorialDeathProtector>("DeathProtector");
        Hud = new GameObject("HUD");
        new GameObject("Score") { tag = "ScoreTracker" }.transform.SetParent(Hud.transform, false);
    }
}
