/*
 * Tests of the character select screen and its gameplay hand-off. Each test builds slots and
 * listeners, steps the engine host, sends notifications on channels such as Logic, UI and Main,
 * then asserts component state, stored keys and the events it recorded. A slot is chosen by
 * sending OnChoiceMade as the cursor would. Coins and unlock flags are kept in PlayerPrefs and
 * PlayerData, and the chosen character in PersistantData. The tests share that stored state, so
 * each test sets up the coins and unlocks it depends on.
 */
using System.Collections.Generic;
using System.Linq;
using MidnightMayhem.Component;
using Norlanor.Game;
using UnityEngine;
using Xunit;
using State = CharacterSelectStateTextControl.State;

public class CharactersTests : World
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with LamperOriginal under
    /// both keys. The too-few-coins test relies on this when it expects CharacterName to still be
    /// LamperOriginal.
    /// </summary>
    public CharactersTests()
    {
        PersistantData.Instance["Character"] = "LamperOriginal";
        PersistantData.Instance["CharacterName"] = "LamperOriginal";
    }

    /// <summary>
    /// With worldPositionStays false the child keeps its default local position, rotation and
    /// scale, so it sits at the parent's origin.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A character slot of the select screen, named after its character, with its price tag when it has a price.</summary>
    static GameObject Slot(string name, int price = 0)
    {
        // The slot stays inactive while it is put together and is activated at the end, so its
        // components start with all their siblings and children in place.
        var go = new GameObject(name) { tag = "CharacterSlot" };
        go.SetActive(false);
        Child("Unlock?", go.transform);
        Child("Select?", go.transform);
        // For "LamperOriginal" this child is named LamperLamperOriginal. Its Animator is the only
        // one in the slot, and the first test reads the select trigger from it.
        Child("Lamper" + name, go.transform).AddComponent<Animator>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<AudioSource>();
        go.AddComponent<LamperSounds>();
        go.AddComponent<CharacterSelectionSlot>().CoinsToUnlock = price;
        go.AddComponent<IsSelected>();
        go.AddComponent<CharacterSelectStateTextControl>();
        // Both choosers get the single option Yup, which is what Choose sends when the slot does
        // not refuse.
        go.AddComponent<SelectToPlay>().Options = new List<string> { "Yup" };
        go.AddComponent<SelectUnlock>().Options = new List<string> { "Yup" };
        go.AddComponent<UnselectOnOtherSelect>();
        go.AddComponent<ShowCharacterStateOnTarget>();
        go.AddComponent<CursorSelectionDisapprover>();
        go.AddComponent<CharacterSelectFillSpeaker>();
        // Only a priced slot gets the Price child. Its TextMesh and SpriteRenderer are what the
        // coin tests read through GetComponentInChildren, for example "100" and red at 60 coins.
        if (price > 0)
        {
            GameObject tag = Child("Price", go.transform);
            Child("Cost", tag.transform).AddComponent<TextMesh>();
            tag.AddComponent<SpriteRenderer>();
            tag.AddComponent<ObtainUnlockCostOnAwake>();
            tag.AddComponent<TurnRedOnNotEnoughCoins>();
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>What CursorSelectable sends when the filled cursor picks the slot: "Nope" while the slot refuses, else "Yup".</summary>
    static void Choose(GameObject slot)
    {
        slot.SendMessage("OnChoiceMade", Refused(slot) ? "Nope" : "Yup");
    }

    /// <summary>
    /// Gives the refusal as it stands at the moment of the call. After ninja is chosen, the slot
    /// test expects ninja to refuse and original to accept.
    /// </summary>
    static bool Refused(GameObject slot) { return slot.GetComponent<CursorSelectionDisapprover>().DisapproveSelection == true; }
    static State StateOf(GameObject slot) { return slot.GetComponent<CharacterSelectStateTextControl>().CurrentState; }
    /// <summary>
    /// Find looks only among direct children, so this reads the Unlock? or Select? sign that Slot
    /// adds. activeSelf is the sign's own flag.
    /// </summary>
    static bool Shown(GameObject slot, string sign) { return slot.transform.Find(sign).gameObject.activeSelf; }
    /// <summary>
    /// A Target notification naming the object now looked at. The tests send it on Logic, and the
    /// last test also sends it with null.
    /// </summary>
    static CustomEvent Target(GameObject target) { var e = new NotificationEvent("Target"); e["Target"] = target; return e; }
    /// <summary>
    /// Fails if any entry in Logs starts with Error or Exception. The prefix is the only thing
    /// checked.
    /// </summary>
    void NoErrors() { Assert.DoesNotContain(Logs, l => l.StartsWith("Error") || l.StartsWith("Exception")); }

    [Fact]
    public void Choosing_an_unlocked_character_stores_it_for_gameplay_and_deselects_the_others()
    {
        // Both characters are unlocked, so after one step the stored LamperOriginal is Selected
        // and ninja is Unlocked.
        PlayerData.UnlockLamper("LamperOriginal");
        PlayerData.UnlockLamper("LamperNinja");
        GameObject original = Slot("LamperOriginal"), ninja = Slot("LamperNinja");
        var stand = Make<SelectedCharacterStand>("Stand");
        // The stand's children are named after the characters. The hidden ninja child has an
        // Animator and PlaySelectAnimation, and the test expects it to be shown with the fly
        // trigger set after ninja is chosen.
        GameObject originalStand = Child("LamperOriginal", stand.transform), ninjaStand = Child("LamperNinja", stand.transform);
        ninjaStand.SetActive(false);
        ninjaStand.AddComponent<Animator>();
        ninjaStand.AddComponent<PlaySelectAnimation>();
        // The stand is at (2,0,5) and the Offset is up (0,1,0), so after one step the lantern is
        // expected at (2,1,5).
        stand.transform.position = new Vector3(2, 0, 5);
        var lantern = Make<StayAboveLampers>("Lantern", l => { l.Anchor = stand.transform; l.Offset = Vector3.up; });
        EngineHost.Step();
        Assert.Equal(new Vector3(2, 1, 5), lantern.transform.position);
        Assert.Equal(new[] { State.Selected, State.Unlocked }, new[] { StateOf(original), StateOf(ninja) });

        // Choosing ninja is expected to write both keys, swap the two states and set the select
        // trigger on the ninja slot's Animator.
        Choose(ninja);
        Assert.Equal("LamperNinja", PersistantData.Get<string>("Character"));
        Assert.Equal("LamperNinja", PersistantData.Get<string>("CharacterName"));
        Assert.Equal(new[] { State.Unlocked, State.Selected }, new[] { StateOf(original), StateOf(ninja) });
        Assert.True(ninja.GetComponentInChildren<Animator>().IsTriggerSet("select"));
        Assert.True(ninjaStand.activeSelf && !originalStand.activeSelf);
        Assert.True(ninjaStand.GetComponent<Animator>().IsTriggerSet("fly"));
        NoErrors();
    }

    [Fact]
    public void The_chosen_character_is_the_one_gameplay_spawns_and_dresses()
    {
        PlayerData.UnlockLamper("LamperNinja");
        GameObject ninja = Slot("LamperNinja");
        // The slot must run one step before it is chosen, so it has its starting state when
        // OnChoiceMade arrives.
        EngineHost.Step();
        Choose(ninja);
        // Listening starts after the choice, and the load below reads the collected fades with
        // Single, so the Play chooser must send exactly one Fade.
        List<CustomEvent> fade = Listen("Fade");
        Make<SelectStart>("Play", s => s.Options = new List<string> { "Yup" }).SendMessage("OnChoiceMade", "Yup");

        PathingCamera camera = null;
        // The builder runs only when a load names "Gameplay". That is what sets camera, so if the
        // fade's destination were anything else, reading camera.Target would fail.
        EngineHost.RegisterScene("Gameplay", () =>
        {
            GameObject lamper;
            // Objects made in this block are assets. The Lamper built here is the prefab handed to
            // GamePlayInitialization.
            using (EngineHost.Assets())
            {
                lamper = new GameObject("Lamper");
                lamper.AddComponent<Animator>();
                lamper.AddComponent<AudioSource>();
                lamper.AddComponent<LamperSounds>();
                Child("LamperEffects", lamper.transform);
                // Each entry pairs a character name with a body object that has a Root child. The
                // spawned lamper is expected to carry a copy named LamperNinjaBody(Clone).
                lamper.AddComponent<DetectLamper>().lampers = new[] { "LamperOriginal", "LamperNinja" }.Select(n =>
                {
                    // ToList runs this lambda here, inside the using block, so the bodies are made
                    // as assets too. A lazy query would only make them after the block had ended.
                    var body = new GameObject(n + "Body");
                    Child("Root", body.transform);
                    return new DetectLamper.LamperComponents { name = n, body = body };
                }).ToList();
                lamper.AddComponent<LamperMovement>();
                lamper.AddComponent<DefaultLamper>();
            }
            // The Sensor under the tagged wrapper holds the PathingCamera, and its Target is read
            // as the spawned lamper.
            var wrapper = new GameObject("CameraWrapper") { tag = "MainCameraWrapper" };
            GameObject sensor = Child("Sensor", wrapper.transform);
            sensor.AddComponent<Sensor>();
            camera = sensor.AddComponent<PathingCamera>();
            Make<GamePlayInitialization>("Init", g => g.LamperPrefab = lamper);
        });
        // The scene's fader loads the destination of the FadeOut.
        Application.LoadLevel((string)fade.Single()["Destination"]);
        // One step after the load lets the scene's initialization spawn the lamper.
        EngineHost.Step();
        GameObject spawned = camera.Target;
        // The spawned object is named after the chosen character, not after the prefab "Lamper".
        Assert.Equal("LamperNinja", spawned.name);
        Assert.NotNull(spawned.transform.Find("LamperNinjaBody(Clone)"));
        NoErrors();
    }

    [Fact]
    public void Looking_at_a_slot_shows_its_name_and_state_and_the_cursor_refuses_what_cannot_be_chosen()
    {
        PlayerData.UnlockLamper("LamperOriginal");
        PlayerData.UnlockLamper("LamperNinja");
        // Pirate costs 100 and is never unlocked here, so it starts locked.
        GameObject original = Slot("LamperOriginal"), ninja = Slot("LamperNinja"), pirate = Slot("LamperPirate", 100);
        var name = Make<UpdateLamperName>("Name", n => n.gameObject.AddComponent<UnityEngine.UI.Text>());
        var price = Make<UpdateLamperCost>("Price", c => { c.gameObject.AddComponent<TextMesh>(); c.LamperObject = pirate; });
        EngineHost.Step();
        // Before any choice the expected refusals are the already chosen original and the pirate.
        // Only ninja can be chosen.
        Assert.Equal(new[] { true, false, true }, new[] { original, ninja, pirate }.Select(Refused));

        // Looking at the locked pirate is expected to show Unlock? but not Select?, and to fill
        // the name text and the price text "100".
        Send("Logic", Target(pirate));
        Assert.True(Shown(pirate, "Unlock?") && !Shown(pirate, "Select?"));
        Assert.Equal(new[] { "LamperPirate", "100" }, new[] { name.GetComponent<UnityEngine.UI.Text>().text, price.GetComponent<TextMesh>().text });
        // Each sign follows the gaze, so moving on hides the sign of the slot looked at before.
        // The chosen original shows neither sign.
        Send("Logic", Target(ninja));
        Assert.True(!Shown(pirate, "Unlock?") && Shown(ninja, "Select?") && !Shown(ninja, "Unlock?"));
        Send("Logic", Target(original));
        Assert.True(!Shown(original, "Select?") && !Shown(original, "Unlock?") && !Shown(ninja, "Select?"));

        // Choosing ninja moves the refusal: ninja now refuses and original accepts, so original
        // shows Select?.
        Choose(ninja);
        Assert.Equal(new[] { false, true, true }, new[] { original, ninja, pirate }.Select(Refused));
        Send("Logic", Target(original));
        Assert.True(Shown(original, "Select?"));
    }

    [Fact]
    public void The_chosen_character_animates_and_the_last_one_turns_static_when_its_deselect_ends()
    {
        // Each figure has a Skeleton child with an Animator and a Static child, and the test
        // expects exactly one of the two to be active.
        SwapAnimatedAndStaticMesh Figure(string name)
        {
            return Make<SwapAnimatedAndStaticMesh>(name, f =>
            {
                f.SkeletonMeshRef = Child("Skeleton", f.transform);
                f.SkeletonMeshRef.AddComponent<Animator>();
                f.StaticMeshRef = Child("Static", f.transform);
            });
        }
        SwapAnimatedAndStaticMesh original = Figure("LamperOriginal"), ninja = Figure("LamperNinja");
        // The same notification is sent twice, with its Character value changed in between.
        var chosen = new NotificationEvent("SelectedCharacter");
        chosen["Character"] = "LamperOriginal";
        Send("Logic", chosen);
        Assert.True(original.SkeletonMeshRef.activeSelf && !original.StaticMeshRef.activeSelf && ninja.StaticMeshRef.activeSelf);

        chosen["Character"] = "LamperNinja";
        Send("Logic", chosen);
        // Half a second after ninja is chosen, both skeletons are still expected to show. The
        // original waits on its deselect trigger rather than turning static at once.
        EngineHost.Run(0.5f);
        Assert.True(ninja.SkeletonMeshRef.activeSelf && original.SkeletonMeshRef.activeSelf);
        Assert.True(original.AnimationController.IsTriggerSet("deselect"));
        // Puts the original's animator in the state unselected FullCircle, as if its deselect had
        // played. 0.05 s later the original is expected to show its static mesh.
        EngineHost.SetAnimatorState(original.AnimationController, "unselected FullCircle");
        EngineHost.Run(0.05f);
        Assert.True(original.StaticMeshRef.activeSelf && !original.SkeletonMeshRef.activeSelf);
    }

    /// <summary>The firefly picker: fireflies (tagged Player) with a stare bar each, and a look-away border box.</summary>
    static MeshSelectorController Fireflies(out GameObject border, params string[] names)
    {
        var picker = new GameObject("Fireflies");
        // The picker is built inactive and activated last, so the selector and listeners start
        // with every firefly and the border already present.
        picker.SetActive(false);
        MeshSelectorController selector = picker.AddComponent<MeshSelectorController>();
        foreach (string name in names)
        {
            GameObject fly = Child(name, picker.transform);
            fly.tag = "Player";
            GameObject bar = Child("StareBar", fly.transform);
            // The Frame gets both a BoxCollider and a MeshRenderer: the chained gameObject adds
            // the renderer to the same child.
            Child("Frame", bar.transform).AddComponent<BoxCollider>().gameObject.AddComponent<MeshRenderer>();
            Child("Fill", bar.transform).AddComponent<MeshRenderer>();
            GameObject sparkle = Child("Sparkle", bar.transform);
            sparkle.AddComponent<ParticleSystem>();
            sparkle.AddComponent<MeshRenderer>();
            sparkle.AddComponent<Animator>();
            // Each listener is given its Glow child as the click effect and the bar's
            // StareBarScaler. The selection test reads both of them.
            var listener = fly.AddComponent<FireFlyLogicListener>();
            listener.ParticleEffectOnClick = Child("Glow", fly.transform);
            listener.stareProgressBar = bar.AddComponent<StareBarScaler>();
        }
        border = Child("Border", picker.transform);
        // The LookAway tag marks the border, and the stare test looks at it to reset the bar.
        border.tag = "LookAway";
        border.AddComponent<BorderBoxLogicListener>();
        picker.SetActive(true);
        return selector;
    }

    /// <summary>
    /// Find searches only the picker's direct children, where Fireflies puts each firefly under its
    /// own name.
    /// </summary>
    static FireFlyLogicListener Fly(MeshSelectorController selector, string name)
    {
        return selector.transform.Find(name).GetComponent<FireFlyLogicListener>();
    }

    [Fact]
    public void Staring_at_a_firefly_for_the_fill_time_selects_it_and_unselects_the_others()
    {
        GameObject border;
        MeshSelectorController selector = Fireflies(out border, "LamperFollow", "LamperOrbit");
        FireFlyLogicListener follow = Fly(selector, "LamperFollow"), orbit = Fly(selector, "LamperOrbit");
        GameObject camera;
        // The camera prefab is made as an asset and registered under its path.
        // CameraSelectEventListener is later expected to hold this same object.
        using (EngineHost.Assets()) camera = new GameObject("LamperOrbitCamera");
        EngineHost.RegisterAsset("Prefabs/Cameras/LamperOrbitCamera", camera);
        var stand = Make<SelectedStandLogicListener>("Stand");
        // The stand starts out showing a LamperFollow tagged Player as its current lamper.
        GameObject shown = Child("LamperFollow", stand.transform);
        shown.tag = "Player";
        stand.CurrentlySelectedLamper = shown;
        var cameras = Make<CameraSelectEventListener>("Cameras");
        List<CustomEvent> logic = Listen("Logic");
        EngineHost.Step();
        // Enter comes first because, as the next test shows, staring before Enter counts for
        // nothing.
        Send("Logic", new ActionEvent("Enter"));
        Send("Logic", Target(orbit.gameObject));

        // The fill takes about four seconds: there is no Selected at 3.9 s, and exactly one by 4.1
        // s.
        EngineHost.Run(3.9f);
        Assert.DoesNotContain(logic, e => (string)e["Notification"] == "Selected");
        EngineHost.Run(0.2f);
        Assert.Same(orbit.gameObject, logic.Single(e => (string)e["Notification"] == "Selected")["Selected"]);
        Assert.True(orbit.selected && !follow.selected);
        Assert.True(orbit.ParticleEffectOnClick.activeSelf && !follow.ParticleEffectOnClick.activeSelf);
        // The selected firefly's bar stays full at 100 and the other's falls to 0.
        Assert.Equal(new[] { 100f, 0f }, new[] { orbit.stareProgressBar.fillPercent, follow.stareProgressBar.fillPercent });
        EngineHost.Step();
        // Single over the stand's children requires exactly one child. The former LamperFollow
        // must be gone, and the one left is a copy of the orbit firefly with its listener
        // disabled.
        Transform copy = stand.transform.Cast<Transform>().Single();
        Assert.Equal("LamperOrbit", copy.name);
        Assert.False(copy.GetComponent<FireFlyLogicListener>().enabled);
        Assert.Same(camera, cameras.CurrentlySelectedCameraPrefab);
        NoErrors();
    }

    [Fact]
    public void A_firefly_stare_counts_only_after_Enter_and_looking_away_resets_it()
    {
        GameObject border;
        MeshSelectorController selector = Fireflies(out border, "LamperFollow", "LamperOrbit");
        FireFlyLogicListener orbit = Fly(selector, "LamperOrbit");
        List<CustomEvent> logic = Listen("Logic");
        EngineHost.Step();
        // Without Enter, 4.5 s of staring, longer than the fill, selects nothing.
        Send("Logic", Target(orbit.gameObject));
        EngineHost.Run(4.5f);
        Assert.False(orbit.selected);

        Send("Logic", new ActionEvent("Enter"));
        Send("Logic", Target(orbit.gameObject));
        EngineHost.Run(2f);
        // 2 s of the roughly 4 s fill gives about half. The 40 to 60 range leaves room for step
        // timing.
        Assert.InRange(orbit.stareProgressBar.fillPercent, 40f, 60f);
        // Looking at the border drops the bar to 0, and it stays there through 3 s, so nothing is
        // selected.
        Send("Logic", Target(border));
        EngineHost.Run(3f);
        Assert.Equal(0f, orbit.stareProgressBar.fillPercent);
        Assert.DoesNotContain(logic, e => (string)e["Notification"] == "Selected");
    }

    [Fact]
    public void Unlocking_with_enough_coins_takes_the_price_and_chooses_the_character()
    {
        // 150 coins cover the price of 100. Ninja is revealed but not unlocked, so its price tag
        // stays white.
        PlayerPrefs.SetInt("Coins", 150);
        PlayerData.RevealLamper("LamperNinja");
        GameObject ninja = Slot("LamperNinja", 100);
        var coins = Make<DisplayCoinCount>("Coins", c => c.gameObject.AddComponent<UnityEngine.UI.Text>());
        List<CustomEvent> main = Listen("Main");
        EngineHost.Step();
        Assert.Equal(Color.white, ninja.GetComponentInChildren<SpriteRenderer>().color);

        Choose(ninja);
        // 150 − 100 leaves 50. The unlock flag is kept under "Lamper" + "LamperNinja", which is
        // LamperLamperNinja, with the value 1.
        Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("LamperLamperNinja"));
        Assert.Contains(main, e => (string)e["Notification"] == "Purchase");
        Assert.Equal("LamperNinja", PersistantData.Get<string>("CharacterName"));
        Assert.Equal(State.Selected, StateOf(ninja));
        // The coin display follows the purchase and is expected to read the remaining 50.
        Assert.Equal("50", coins.GetComponent<UnityEngine.UI.Text>().text);
        NoErrors();
    }

    [Fact]
    public void With_too_few_coins_the_price_shows_red_nothing_is_taken_and_the_missing_sparks_show()
    {
        // 60 coins fall 40 short of the price of 100, so the price tag turns red and the slot
        // refuses.
        PlayerPrefs.SetInt("Coins", 60);
        PlayerData.RevealLamper("LamperNinja");
        GameObject ninja = Slot("LamperNinja", 100);
        var yes = Make<SelectionPurchase>("Yes", p => { p.yes = true; p.Lamper = ninja; });
        var missing = Make<MissingSparksNotificationDisplay>("Missing", m =>
        {
            m.gameObject.AddComponent<MeshRenderer>();
            m.gameObject.AddComponent<FadeRenderer>().drainAlpha = true;
            // Only the bold number is expected to change: after the refused choice it becomes the
            // missing 100 − 60 = 40.
            m.gameObject.AddComponent<TextMesh>().text = "<b>0</b> sparks missing";
        });
        EngineHost.Step();
        Assert.Equal("100", ninja.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(Color.red, ninja.GetComponentInChildren<SpriteRenderer>().color);

        Assert.True(Refused(ninja));
        Choose(ninja);
        Assert.Equal("<b>40</b> sparks missing", missing.GetComponent<TextMesh>().text);
        EngineHost.Run(0.1f);
        // 0.1 s after the notification the draining fade is expected to be at full alpha.
        Assert.Equal(1f, missing.GetComponent<MeshRenderer>().material.color.a);
        // Pressing yes with too few coins takes nothing: the coins stay at 60.
        yes.Select();
        Assert.Equal(60, PlayerPrefs.GetInt("Coins"));
        // With −1 as the default, expecting 0 requires the key to exist holding 0. The slot is on
        // record but not unlocked.
        Assert.Equal(0, PlayerPrefs.GetInt("LamperLamperNinja", -1));
        Assert.Equal(State.Locked, StateOf(ninja));
        Assert.Equal("LamperOriginal", PersistantData.Get<string>("CharacterName"));
    }

    [Fact]
    public void A_purchase_confirmation_buys_only_the_slot_it_names()
    {
        // 100 coins pay for exactly one of the two slots that cost 100.
        PlayerPrefs.SetInt("Coins", 100);
        GameObject ninja = Slot("LamperNinja", 100), pirate = Slot("LamperPirate", 100);
        var yes = Make<SelectionPurchase>("Yes", p => { p.yes = true; p.Lamper = pirate; });
        List<CustomEvent> logic = Listen("Logic");
        EngineHost.Step();
        // The Selected action buys only the slot named by the button, pirate, leaving 100 − 100 =
        // 0 coins. Ninja stays locked.
        Send("Logic", new ActionEvent("Selected"));
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.True(PlayerData.isLamperUnlocked("LamperPirate") && !PlayerData.isLamperUnlocked("LamperNinja"));
        Assert.Equal(new[] { State.Locked, State.Unlocked }, new[] { StateOf(ninja), StateOf(pirate) });
        Assert.Same(pirate, logic.Single(e => (string)e["Notification"] == "Selected")["Selected"]);
    }

    [Fact]
    public void Unrevealed_slots_are_hidden_freed_cages_go_and_a_gift_unlocks_its_slot()
    {
        // Only pirate is revealed, so ninja's hideable and pirate's cage are expected to act
        // differently.
        PlayerData.RevealLamper("LamperPirate");
        DestroyIfNotRevealed Hideable(string name)
        {
            return Make<DestroyIfNotRevealed>(name, d => { d.gameObject.AddComponent<BoxCollider>(); d.gameObject.AddComponent<MeshRenderer>(); });
        }
        GameObject ninja = Hideable("LamperNinja").gameObject, pirate = Hideable("LamperPirate").gameObject;
        // cages[0] is pirate's cage and cages[1] is ninja's. The checks below expect only pirate's
        // cage to be destroyed, which makes it compare equal to null as a destroyed Unity object
        // does.
        var cages = new[] { DestroyNotFreedIfFreed.UnlockableLampers.Pirate, DestroyNotFreedIfFreed.UnlockableLampers.Ninja }
            .Select(l => Make<DestroyNotFreedIfFreed>("Cage", c => c.ReferencedLamper = l).gameObject).ToArray();
        GameObject gift = Slot("LamperPrincess");
        // UnlockCharacter on the Princess slot is expected to unlock it within the first step, so
        // the slot starts as Unlocked.
        gift.AddComponent<UnlockCharacter>();
        EngineHost.Step();
        // The unrevealed ninja stays in the scene, but its collider and renderer are expected to
        // be disabled.
        Assert.False(ninja.GetComponent<Collider>().enabled || ninja.GetComponent<Renderer>().enabled);
        Assert.True(pirate.GetComponent<Collider>().enabled && pirate.GetComponent<Renderer>().enabled);
        Assert.True(cages[0] == null && cages[1] != null);
        Assert.True(PlayerData.isLamperUnlocked("LamperPrincess"));
        Assert.Equal(State.Unlocked, StateOf(gift));
    }

    /// <summary>Gives a slot its info sources: the context info for the menu spawner and the context panels on "UI".</summary>
    static GameObject WithInfo(GameObject slot, string id)
    {
        slot.AddComponent<CharacterContextInfo>().lamperID = id;
        var context = slot.AddComponent<CharacterContext>();
        // The panel IDs are built from the ID, for example Ninja gives NinjaOwned, NinjaForSale
        // and NinjaTooDear. The UI checks read these names.
        context.DisplayPurchasedID = id + "Owned";
        context.DisplayUnPurchasedID = id + "ForSale";
        context.DiplayNotEnoughCoinsID = id + "TooDear";
        return slot;
    }

    static ContextMenuSpawner InfoSpawner()
    {
        GameObject panel;
        // The panel prefab is made as an asset, so only the copy the spawner makes counts as a
        // scene object.
        using (EngineHost.Assets()) panel = new GameObject("InfoPanel");
        return Make<ContextMenuSpawner>("Spawner", s => s.menuPrefab = panel);
    }

    static IEnumerable<string> Panels(List<CustomEvent> ui)
    {
        // Joins each event's Notification and Channel with a space, for example "Display
        // NinjaOwned".
        return ui.Select(e => e["Notification"] + " " + e["Channel"]);
    }

    [Fact]
    public void Looking_at_a_slot_shows_its_info_and_looking_away_hides_it()
    {
        PlayerData.UnlockLamper("LamperNinja");
        // Sky is an object that is not a slot, used to look away.
        GameObject ninja = WithInfo(Slot("LamperNinja"), "Ninja"), elsewhere = new GameObject("Sky");
        InfoSpawner();
        List<CustomEvent> ui = Listen("UI");
        EngineHost.Step();
        // Single expects exactly one InfoPanel among the scene's transforms: the spawned copy, not
        // the asset prefab.
        Transform menu = Object.FindObjectsOfType<Transform>().Single(t => t.name.StartsWith("InfoPanel"));

        Send("Logic", Target(ninja));
        Assert.Equal(Vector3.zero, menu.position);
        // Looking at the slot brings the menu to the origin and renames it after the clone plus
        // the channel Ninja.
        Assert.Equal("InfoPanel(Clone)_Ninja", menu.name);
        Send("Logic", Target(elsewhere));
        // Looking away moves the menu to z 1000 rather than destroying it, and the next look
        // brings it back.
        Assert.Equal(1000f, menu.position.z);
        Send("Logic", Target(ninja));
        Assert.Equal(new[] { "Display NinjaOwned", "Hide NinjaOwned", "Display NinjaOwned" }, Panels(ui));
        NoErrors();
    }

    [Fact]
    public void Info_on_a_locked_slot_carries_its_price_and_its_sparks_stay_until_its_own_hide()
    {
        // 30 coins are short of ninja's 100, so ninja's info is the TooDear variant.
        PlayerPrefs.SetInt("Coins", 30);
        PlayerData.UnlockLamper("LamperOriginal");
        GameObject ninja = WithInfo(Slot("LamperNinja", 100), "Ninja"), original = WithInfo(Slot("LamperOriginal"), "Original");
        InfoSpawner();
        var sparks = new GameObject("Sparks");
        // The sparks are built inactive with a white spark, so ShowSparksWhenNeeded starts with
        // its fading child in place.
        sparks.SetActive(false);
        GameObject spark = Child("Spark", sparks.transform);
        Material glow = spark.AddComponent<MeshRenderer>().material;
        glow.color = Color.white;
        spark.AddComponent<FadeRenderer>().drainAlpha = true;
        sparks.AddComponent<ShowSparksWhenNeeded>();
        sparks.SetActive(true);
        List<CustomEvent> info = Listen("ContextMenuSpawner"), ui = Listen("UI");
        EngineHost.Run(0.2f);
        // With nothing looked at, the spark has faded to alpha 0 after 0.2 s.
        Assert.Equal(0f, glow.color.a);

        Send("Logic", Target(ninja));
        EngineHost.Run(0.2f);
        CustomEvent shown = info.Single(e => (string)e["Notification"] == "Display");
        // The Display for the locked ninja carries its channel, the price 100 as both
        // CoinsToUnlock and UnlockCostText, and the NotEnoughCoins flag.
        Assert.Equal(new object[] { "Ninja", 100, 100, "NotEnoughCoins" }, new[] { shown["Channel"], shown["CoinsToUnlock"], shown["UnlockCostText"], shown["NotEnoughCoins"] });
        Assert.Contains("Display NinjaTooDear", Panels(ui));
        Assert.Equal(1f, glow.color.a);

        Send("Logic", Target(original));
        EngineHost.Run(0.2f);
        // The original has no price, so its Display carries no CoinsToUnlock.
        Assert.False(info.Last(e => (string)e["Notification"] == "Display").ContainsKey("CoinsToUnlock"));
        // Skip(2) passes over the events of the first look. What remains is expected to be ninja's
        // panel hiding before original's shows.
        Assert.Equal(new[] { "Hide NinjaTooDear", "Display OriginalOwned" }, Panels(ui).Skip(2));
        // The sparks fade again only after ninja's own Hide; showing the original does not keep
        // them lit.
        Assert.Equal(0f, glow.color.a);
    }

    [Fact]
    public void The_character_panel_and_dialogue_show_once_per_look_and_hide_on_looking_away()
    {
        // The panel's only Animator is on its Frame child, and the test reads the fade triggers
        // from it.
        var panel = Make<CharacterUI>("Panel", p => Child("Frame", p.transform).AddComponent<Animator>());
        Animator frame = panel.GetComponentInChildren<Animator>();
        GameObject ninja = Make<DisplayCharDialogue>("LamperNinja", d => { d.charID = "Ninja"; d.tag = "CharacterSlot"; }).gameObject;
        GameObject pirate = new GameObject("LamperPirate") { tag = "CharacterSlot" };
        List<CustomEvent> logic = Listen("Logic");
        // Only Display and Hide on Logic are kept. An empty or null channel leaves a trailing
        // space, as in "Display ".
        IEnumerable<string> Shows() { return logic.Where(e => e["Notification"] is "Display" or "Hide").Select(e => e["Notification"] + " " + e["Channel"]); }

        // Two looks at ninja are expected to give one Display Ninja, not two.
        Send("Logic", Target(ninja));
        Send("Logic", Target(ninja));
        Assert.True(frame.IsTriggerSet("FadeIn"));
        // Moving from ninja to another slot keeps the frame up with no FadeOut. Only Target(null),
        // looking at nothing, fades it out.
        Send("Logic", Target(pirate));
        Assert.False(frame.IsTriggerSet("FadeOut"));
        Send("Logic", Target(null));
        Assert.True(frame.IsTriggerSet("FadeOut"));
        Assert.Equal(new[] { "Display ", "Display Ninja", "Hide Ninja", "Hide " }, Shows());
    }
}
