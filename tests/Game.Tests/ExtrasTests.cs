/*
 * xUnit tests that each build a small scene, drive it, and check one gameplay, display or tooling
 * component. Each test creates objects with Make or the local helpers, advances time with
 * EngineHost.Step or EngineHost.Run, and simulates keys and the mouse through Press and Input. It
 * then asserts on text, transforms, meshes, materials or PlayerPrefs. EngineHost.FixedStep is
 * static, so the test that changes it restores it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Norlanor.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ExtrasTests : World
{
    /// <summary>
    /// Counts DemoExpired messages. The expiry test reads Expired as soon as Make returns, so the
    /// checker must send the message while the object is being created.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public int Expired;
        void DemoExpired() { Expired++; }
    }

    /// <summary>
    /// Compares by distance under 1e-4, so float error from transform math does not fail position
    /// checks.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-4f; }

    /// <summary>
    /// SetParent with worldPositionStays false makes the position and scale local to the parent. A
    /// null parent leaves the object at the root.
    /// </summary>
    static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        go.transform.localScale = scale;
        return go;
    }

    /// <summary>
    /// A single triangle (indices 0, 1, 2) with every normal set to Vector3.back. The collider test
    /// relies on both the winding and these normals.
    /// </summary>
    static Mesh Triangle(params Vector3[] vertices)
    {
        return new Mesh { vertices = vertices, normals = vertices.Select(v => Vector3.back).ToArray(), triangles = new[] { 0, 1, 2 } };
    }

    static Camera Eye(string name, Vector3 position)
    {
        return Make<Camera>(name, c => c.transform.position = position);
    }

    /// <summary>
    /// Press alone only records the key; the Step runs a frame so click handlers see it.
    /// </summary>
    static void Click()
    {
        Press(KeyCode.Mouse0);
        EngineHost.Step();
    }

    [Fact]
    public void Fps_display_shows_the_frame_rate_averaged_over_its_last_frames()
    {
        // FPSQueueMax = 4 averages over the last four frames. At 1/32 s, 0.25 s is eight frames,
        // so the queue holds 32,32,32,32 and shows "32". Two 1/64 s frames give 32,32,64,64,
        // averaging 48. Two more give all 64.
        TextMesh text = Make<DisplayFPS>("fps", d => d.FPSQueueMax = 4).GetComponent<TextMesh>();
        try
        {
            EngineHost.FixedStep = 1f / 32f;
            EngineHost.Run(0.25f);
            Assert.Equal("32", text.text);
            EngineHost.FixedStep = 1f / 64f;
            EngineHost.Step();
            EngineHost.Step();
            Assert.Equal("48", text.text);
            EngineHost.Step();
            EngineHost.Step();
            Assert.Equal("64", text.text);
        }
        finally { EngineHost.FixedStep = 1f / 60f; }
    }

    [Fact]
    public void Debug_texts_follow_the_level_creator_and_the_lamper_tagged_player()
    {
        // The creator is disabled, yet the difficulty text reads "0" from the first frame,
        // independent of any player.
        Make<LevelCreator>("creator", c => c.enabled = false);
        Text speed = Make<SpeedDebugTest>("speed", s => s.gameObject.AddComponent<Text>().text = "none").GetComponent<Text>();
        Text steer = Make<SteeringDebugText>("steer", s => s.gameObject.AddComponent<Text>().text = "none").GetComponent<Text>();
        Text difficulty = Make<DifficultyDebugText>("difficulty", s => s.gameObject.AddComponent<Text>().text = "none").GetComponent<Text>();
        // isAlive is false so the speed and steering set here stay fixed while the debug texts
        // read them.
        LamperMovement lamper = Make<LamperMovement>("lamper", m => { m.isAlive = false; m.currentSpeed = 12f; m.currentSteering = 0.5f; });
        EngineHost.Step();
        // With no "Player" tag on the lamper, the speed and steer texts keep their initial "none".
        // Tagging it on the next line is what lets them find it.
        Assert.Equal(("none", "none", "0"), (speed.text, steer.text, difficulty.text));

        lamper.tag = "Player";
        EngineHost.Step();
        Assert.Equal(("Speed: 12", "Steer: 0.5"), (speed.text, steer.text));
    }

    [Fact]
    public void Chunk_texts_show_the_chunk_being_flown_and_a_switched_off_display_stops()
    {
        // The built scene supplies both the LevelCreator handed to the environment text and the
        // CurrentChunk the expected strings are formed from.
        var s = GameplayScene.Build();
        TextMesh chunk = Make<ChunkDebugDisplay>("chunk", d => d.enableDebug = true).GetComponent<TextMesh>();
        Text environment = Make<CurrentEnvironmentDebugText>("environment", e => { e.gameObject.AddComponent<Text>(); e.levelCreator = s.Level; }).GetComponent<Text>();
        Text difficulty = Make<CurrentDifficultyDebugText>("difficulty", d => d.gameObject.AddComponent<Text>()).GetComponent<Text>();
        EngineHost.Step();
        // An "Exit" action on the "Exit" channel moves play into a chunk. The following Step lets
        // the displays refresh.
        Send("Exit", new ActionEvent("Exit"));
        EngineHost.Step();
        Chunk current = s.CurrentChunk;
        Assert.Equal("Chunk: " + current + "\nEnvironment: " + current.Environment.GetComponent<Environment>() + "\nDifficulty: 0", chunk.text);
        Assert.Equal(current.name + ":" + current.Environment.name, environment.text);
        Assert.Equal("0", difficulty.text);

        // Once disabled, the chunk display leaves its text alone even when another Exit arrives.
        // That is why the hand-set "off" survives.
        chunk.GetComponent<ChunkDebugDisplay>().enabled = false;
        chunk.text = "off";
        Send("Exit", new ActionEvent("Exit"));
        Assert.Equal("off", chunk.text);
    }

    [Fact]
    public void Pool_tester_spawns_by_name_from_a_pool_registered_at_awake()
    {
        GameObject softPowerUp;
        // Created inside an EngineHost.Assets scope, as with the other prefabs in these tests, so
        // it serves as the pool's prefab.
        using (EngineHost.Assets()) softPowerUp = new GameObject("SoftPowerUp");
        Make<PoolDictionary>("Pools");
        var pool = Make<PoolLogicListener>("SoftPowerUpPool", p => p.PoolObjectPrefab = softPowerUp);
        var tester = Make<TestPoolThing>("tester", t => { t.testSubject = pool.gameObject; t.transform.position = new Vector3(1f, 2f, 3f); });
        // The Step runs the startup callbacks, during which the pool registers itself so the
        // tester can look it up by name.
        EngineHost.Step();

        // D spawns one "SoftPowerUp" as a child of the tester, active and placed at the tester's
        // position.
        Press(KeyCode.D);
        Transform spawned = Assert.Single(tester.GetComponentsInChildren<Transform>(), t => t.name == "SoftPowerUp");
        Assert.True(spawned.gameObject.activeSelf && Near(new Vector3(1f, 2f, 3f), spawned.position));
    }

    [Fact]
    public void Vertex_counter_totals_layer_zero_meshes_and_those_in_view_on_space()
    {
        // Three triangle meshes of three vertices each: two on layer 0 (x = 0 and x = 100, both at
        // z = 10) and one on layer 8. The camera sits at the origin.
        Camera eye = Eye("eye", Vector3.zero);
        foreach (var (x, layer) in new[] { (0f, 0), (100f, 0), (0f, 8) })
        {
            var go = Part("mesh", null, new Vector3(x, 0f, 10f), Vector3.one);
            go.layer = layer;
            go.AddComponent<MeshFilter>().sharedMesh = Triangle(Vector3.zero, Vector3.right, Vector3.up);
        }
        var counter = Make<CalculateVerticiesOnClick>("counter", c => c.cCamera = eye);
        // The label is a child of the counter, which is where the counter writes its result.
        CustomText label = Make<CustomText>("label", null, counter.transform);
        EngineHost.Step();

        Input.SetKey(KeyCode.Space, true);
        EngineHost.Step();
        // Total 6 counts only the two layer-0 meshes. Visible 3 counts only the one at x = 0,
        // since x = 100 is outside the eye's view. The two parts are joined with no separator.
        Assert.Equal("Total: 6Visible: 3", label.Content);
    }

    [Fact]
    public void Looks_follow_time_their_settings_and_finished_jobs()
    {
        var spinner = Make<ContinuousRotation>("spinner", r => r.rotation = new Vector3(0f, 90f, 0f));
        var scroller = Make<UVScroller>("water", s => { s.gameObject.AddComponent<MeshRenderer>(); s.Scroll = new Vector2(0.5f, 0f); });
        var glass = Make<SetRenderQueue>("glass", q => { q.gameObject.AddComponent<MeshRenderer>(); q.renderQueue = 3100; });
        var parent = new GameObject("parent").AddComponent<SpriteRenderer>();
        parent.sortingLayerID = 7;
        var child = Make<SetSortingLayerToThatOfParents>("child", c => c.gameObject.AddComponent<SpriteRenderer>(), parent.transform);
        var hidden = new GameObject("hidden").AddComponent<MeshRenderer>();
        hidden.enabled = false;
        var loader = Make<EnableRendererOnJobFinish>("loader", l => l.target = hidden);
        var hole = Make<ShaderController>("hole", h => h.target = scroller.GetComponent<Renderer>());

        // One second at the settings above turns the spinner 90° about y and scrolls the texture
        // offset by 0.5 in x. Both values are per-second rates.
        EngineHost.Run(1f);
        Assert.Equal(90f, spinner.transform.eulerAngles.y, 2);
        Assert.Equal(0.5f, scroller.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 3);
        // The controller copies its local position into the target material's _HolePosition as (x,
        // y, z, 0) after a Step.
        hole.transform.localPosition = new Vector3(1f, 2f, 3f);
        EngineHost.Step();
        Assert.Equal(new Vector4(1f, 2f, 3f, 0f), scroller.GetComponent<Renderer>().material.GetVector("_HolePosition"));
        Assert.Equal(3100, glass.GetComponent<Renderer>().material.renderQueue);
        Assert.Equal(7, child.GetComponent<Renderer>().sortingLayerID);

        // Only a "Finished" message naming "TextureLoad" enables the hidden renderer; any other
        // job name leaves it off.
        loader.SendMessage("Finished", "OtherJob");
        Assert.False(hidden.enabled);
        loader.SendMessage("Finished", "TextureLoad");
        Assert.True(hidden.enabled);
    }

    [Fact]
    public void Random_looks_start_each_copy_at_its_own_time_and_offset()
    {
        // Two copies of the same setup, each playing "Flap". Each copy gets its own start time and
        // UV offset, so their normalized times and texture offsets differ.
        var copies = Enumerable.Range(0, 2).Select(i => Make<anim_randStartTime>("bird", a =>
        {
            a.gameObject.AddComponent<Animator>().Play("Flap");
            a.gameObject.AddComponent<MeshRenderer>();
            a.gameObject.AddComponent<anim_randUVOffset>();
        })).ToArray();
        EngineHost.Step();
        AnimatorStateInfo[] states = copies.Select(c => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0)).ToArray();
        Assert.All(states, s => Assert.True(s.IsName("Flap")));
        Assert.NotEqual(states[0].normalizedTime, states[1].normalizedTime);
        Vector2[] offsets = copies.Select(c => c.GetComponent<Renderer>().material.GetTextureOffset("_MainTex")).ToArray();
        Assert.NotEqual(offsets[0], offsets[1]);
    }

    [Fact]
    public void Entity_once_entered_reports_and_cascades_its_state_changes()
    {
        List<CustomEvent> logic = Listen("Logic");
        Animator inner = null, lid = null, latch = null;
        Entity entity = Make<Entity>("door", e =>
        {
            e.signalLogic = true;
            e.gameObject.AddComponent<Animator>();
            // Hierarchy under the door: buffer_grp/pivot_grp holds an anim hinge, a static frame
            // and a parentanim lid. The lid has its own pivot_grp with an anim latch inside it, so
            // the cascade must reach nested animators.
            var pivot = Part("pivot_grp", Part("buffer_grp", e.transform, Vector3.zero, Vector3.one).transform, Vector3.zero, Vector3.one);
            inner = Part("anim_grp_hinge", pivot.transform, Vector3.zero, Vector3.one).AddComponent<Animator>();
            Part("static_grp_frame", pivot.transform, Vector3.zero, Vector3.one);
            lid = Part("parentanim_grp_lid", pivot.transform, Vector3.zero, Vector3.one).AddComponent<Animator>();
            var lidPivot = Part("pivot_grp", lid.transform, Vector3.zero, Vector3.one);
            latch = Part("anim_grp_latch", lidPivot.transform, Vector3.zero, Vector3.one).AddComponent<Animator>();
        });
        Animator state = entity.GetComponent<Animator>();
        // While the door has not been entered, a Static state raises no Logic events.
        EngineHost.SetAnimatorState(state, "Static");
        EngineHost.Step();
        Assert.Empty(logic);

        // After the Enter action, moving to "Exit" yields one StateTransitionCompleted event
        // carrying StateName "Exit". Each anim/parentanim animator, including the nested latch,
        // gets the "Base Layer.Exit" bool set.
        Send("Logic", new ActionEvent("Enter"));
        EngineHost.SetAnimatorState(state, "Exit");
        EngineHost.Step();
        EngineHost.Step();
        CustomEvent done = Assert.Single(logic, e => e.Type == Entity.StateTransitionCompleted);
        Assert.Equal("Exit", done["StateName"]);
        Assert.All(new[] { inner, lid, latch }, a => Assert.True(a.GetBool(Animator.StringToHash("Base Layer.Exit"))));
    }

    [Fact]
    public void Mesh_collider_gets_the_mesh_turned_inside_out()
    {
        // The collider receives an inverted copy: winding 0,1,2 becomes 1,0,2, and the back-facing
        // normals become forward. The filter keeps the original mesh.
        var flipper = Make<OnStartUpdateMeshCollider>("tube", f =>
        {
            f.gameObject.AddComponent<MeshFilter>().sharedMesh = Triangle(Vector3.zero, Vector3.right, Vector3.up);
            f.gameObject.AddComponent<MeshCollider>();
        });
        EngineHost.Step();
        Mesh inside = flipper.GetComponent<MeshCollider>().sharedMesh;
        Assert.Equal(new[] { 1, 0, 2 }, inside.triangles);
        Assert.All(inside.normals, n => Assert.Equal(Vector3.forward, n));
        Assert.Equal(new[] { 0, 1, 2 }, flipper.GetComponent<MeshFilter>().sharedMesh.triangles);
    }

    [Fact]
    public void Uniform_scaler_bakes_every_scale_into_the_meshes_and_leaves_scale_one()
    {
        // The shared vertex (1,1,1) is used by the wall's filter, the wall's collider and the
        // pillar. The wall is scaled (2,1,1) at z = 5, and the pillar under it is scaled (1,3,1)
        // at local up.
        Mesh shared = Triangle(new Vector3(1f, 1f, 1f), Vector3.right, Vector3.up);
        MeshFilter outer = null, inner = null;
        var scaler = Make<UniformScalerRecursive>("level", s =>
        {
            var a = Part("wall", s.transform, new Vector3(0f, 0f, 5f), new Vector3(2f, 1f, 1f));
            (outer = a.AddComponent<MeshFilter>()).sharedMesh = shared;
            // Giving the collider the same shared mesh checks that it gets its own scaled copy:
            // vertex 0 becomes (2,1,1) while the shared mesh stays (1,1,1).
            a.AddComponent<MeshCollider>().sharedMesh = shared;
            (inner = Part("pillar", a.transform, Vector3.up, new Vector3(1f, 3f, 1f)).AddComponent<MeshFilter>()).sharedMesh = shared;
        });
        // World positions of vertex 0 before baking. The wall's is (2,1,6). The pillar's is
        // (1,1,1) scaled to (1,3,1), then (2,3,1), plus the pillar origin (0,1,5), giving (2,4,6).
        // Both must be unchanged once every scale is one.
        Vector3[] before = { outer.transform.TransformPoint(shared.vertices[0]), inner.transform.TransformPoint(shared.vertices[0]) };
        EngineHost.Step();

        Assert.All(new[] { outer.transform, inner.transform }, t => Assert.Equal(Vector3.one, t.localScale));
        Assert.Same(outer.transform, inner.transform.parent);
        Assert.Same(scaler.transform, outer.transform.parent);
        Assert.True(Near(before[0], outer.transform.TransformPoint(outer.sharedMesh.vertices[0])));
        Assert.True(Near(before[1], inner.transform.TransformPoint(inner.sharedMesh.vertices[0])));
        Assert.True(Near(new Vector3(2f, 1f, 1f), outer.GetComponent<MeshCollider>().sharedMesh.vertices[0]));
        Assert.Equal(new Vector3(1f, 1f, 1f), shared.vertices[0]);
    }

    [Fact]
    public void Atlas_helper_reads_a_texture_packer_sheet_into_its_sprite_table()
    {
        string sheet = Path.Combine(DataFolder, "lampers.tpsheet");
        // A TexturePacker-style sheet: header lines, a blank line, then one sprite per line. ember
        // carries four extra border fields. stray has no registered sprite asset.
        File.WriteAllLines(sheet, new[]
        {
            "# Sprite sheet data for Unity.", ":format=30302", ":texture=lampers.png", ":size=256x256", "",
            "coin;64;0;63;127; 0.5;0.5", "ember;0;128;31;31; 0.5;0.5; 0;0;0;0", "stray;0;0;8;8; 0.5;0.5",
        });
        var atlas = new Texture2D(256, 256) { name = "lampers" };
        foreach (string sprite in new[] { "coin", "ember" })
        {
            Sprite s = Sprite.Create(atlas, new Rect(0f, 0f, 8f, 8f), Vector2.zero);
            s.name = sprite;
            EngineHost.RegisterAsset("lampers/" + sprite, s);
        }
        var helper = Make<AtlasHelper>("atlas", h => h.Atlas = atlas);
        // Without an AtlasTPSheet assigned, LoadData fails even though the file exists.
        Assert.False(helper.LoadData(sheet));

        helper.AtlasTPSheet = new TextAsset(File.ReadAllText(sheet)) { name = "lampers" };
        Assert.True(helper.LoadData(sheet));
        // Only coin ends up in the table; both ember and stray are left out.
        AtlasHelper.AtlasCoordinates coin = Assert.Single(helper.AtlasDictionary, p => p.Key == "coin").Value;
        Assert.Single(helper.AtlasDictionary);
        // Coin x 64, width 63 gives minX 64/256 = 0.25 and maxX (64+63+1)/256 = 0.5. Y 0, height
        // 127 gives 0 and 0.5.
        Assert.Equal((0.25f, 0.5f, 0f, 0.5f), (coin.minX, coin.maxX, coin.minY, coin.maxY));
        // The getters interpolate linearly between min and max: u = 0.25 + 0.5·0.25 = 0.375, v = 0
        // + 0.5·0.5 = 0.25.
        Assert.Equal((0.375f, 0.25f), (coin.getUFromTarget(0.5f), coin.getVFromTarget(0.5f)));
    }

    [Fact]
    public void Skinned_mesh_bounds_hold_the_bones_as_they_move()
    {
        var skin = new GameObject("skin");
        // The object stays inactive until bones and the component are in place, so the component
        // is enabled with bones already set.
        skin.SetActive(false);
        Transform[] bones = { Part("hip", skin.transform, Vector3.zero, Vector3.one).transform, Part("hand", skin.transform, new Vector3(1f, 2f, 0f), Vector3.one).transform };
        var smr = skin.AddComponent<SkinnedMeshRenderer>();
        smr.bones = bones;
        skin.AddComponent<MB2_UpdateSkinnedMeshBoundsFromBones>();
        skin.SetActive(true);
        EngineHost.Step();
        Assert.All(bones, b => Assert.True(smr.bounds.Contains(b.position)));

        // Moving the hand to (-3,0,4) must be covered after the next Step, so the bounds are
        // recomputed each frame.
        bones[1].position = new Vector3(-3f, 0f, 4f);
        EngineHost.Step();
        Assert.All(bones, b => Assert.True(smr.bounds.Contains(b.position)));
    }

    [Fact]
    public void Curve_spawner_fills_its_bezier_curve_one_object_a_step()
    {
        GameObject lamp;
        using (EngineHost.Assets()) lamp = new GameObject("lamp");
        var drawer = Make<BezierDrawer>("curve", d =>
        {
            // The expected points match a quadratic curve from (0,0,0) to (8,0,0) with control
            // (4,0,4), sampled at t = 0, 0.25, 0.5, 0.75. For example, t = 0.25 gives local
            // (2,0,1.5). The 90° turn about y maps (x,0,z) to (z,0,-x), giving (1.5,0,-2), and the
            // offset then yields (1.5,1,8).
            d.curve = new BezierCurve(Vector3.zero, new Vector3(8f, 0f, 0f), new Vector3(4f, 0f, 4f));
            d.transform.position = new Vector3(0f, 1f, 10f);
            d.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        });
        var spawner = drawer.gameObject.AddComponent<CurveSpawner>();
        spawner.count = 4;
        spawner.objectPrefab = lamp;
        EngineHost.Step();
        // After one frame only part of the four objects exist, showing they are spawned across
        // several frames.
        Assert.InRange(spawner.transform.childCount, 1, 3);
        EngineHost.Run(0.1f);
        Vector3[] expected = { new Vector3(0f, 1f, 10f), new Vector3(1.5f, 1f, 8f), new Vector3(2f, 1f, 6f), new Vector3(1.5f, 1f, 4f) };
        Assert.Equal(4, spawner.transform.childCount);
        for (int i = 0; i < 4; i++) Assert.True(Near(expected[i], spawner.transform.GetChild(i).position));
    }

    [Fact]
    public void Layout_tools_place_the_children_at_their_spacing()
    {
        // The row at x = 1 with Offset (0,0,2) places its children at z = 2, 4, 6, that is (index
        // + 1) times the offset.
        var row = Make<MoveObstacles>("row", m => { m.transform.position = new Vector3(1f, 0f, 0f); m.Offset = new Vector3(0f, 0f, 2f); });
        Transform[] rocks = Enumerable.Range(0, 3).Select(i => Part("rock", row.transform, new Vector3(9f, 9f, 9f), Vector3.one).transform).ToArray();
        EngineHost.Step();
        Assert.Equal(new[] { 2f, 4f, 6f }, rocks.Select(r => r.position.z));
        rocks[0].position = Vector3.zero;
        // A rock moved by hand stays put on the next frame, so the row does not reposition its
        // children every frame.
        EngineHost.Step();
        Assert.Equal(Vector3.zero, rocks[0].position);

        // PositionGameObjects spaces the row's children 5 apart in world x (0, 5, 10). It leaves z
        // as it was, including rock 0's hand-set 0.
        Make<PositionGameObjects>("layout", p => p.spaceApart = 5f).PositionGameObject(row.transform);
        Assert.Equal(new[] { 0f, 5f, 10f }, rocks.Select(r => r.position.x));
        Assert.Equal(new[] { 0f, 4f, 6f }, rocks.Select(r => r.position.z));
    }

    [Fact]
    public void Spline_demo_starts_paused_and_resumes_on_the_up_key()
    {
        SWS.splineMove move = Make<CameraInputDemo>("demo", d => d.gameObject.AddComponent<SWS.splineMove>()).GetComponent<SWS.splineMove>();
        EngineHost.Run(1f);
        // After a second the tween is still paused; only holding the up arrow resumes it.
        Assert.False(move.tween.IsPlaying());

        Input.SetKey(KeyCode.UpArrow, true);
        EngineHost.Step();
        Assert.True(move.tween.IsPlaying());
    }

    [Fact]
    public void Prefab_browser_lists_each_prefab_for_both_eyes_and_scrolls_with_a_drag()
    {
        GameObject menu;
        using (EngineHost.Assets())
        {
            menu = new GameObject("Menu");
            new GameObject("text").AddComponent<CustomText>().transform.SetParent(menu.transform);
            // Two prefabs under "Prefabs/" give two menu items. The menu template under
            // "NotTestedPrefabs/Menu" carries the CustomText each item copies.
            foreach (string name in new[] { "Rock", "Torch" }) EngineHost.RegisterAsset("Prefabs/" + name, new GameObject(name));
        }
        EngineHost.RegisterAsset("NotTestedPrefabs/Menu", menu);
        Eye("right", Vector3.zero).tag = "RightDivecamera";
        Eye("left", Vector3.zero).tag = "LeftDivecamera";
        var browser = Make<PrefabSpawner>("browser", b => b.tolerance = 2f);
        EngineHost.Step();
        // Items are named prefab name + "MenuItem", in the order the prefabs were registered.
        Assert.Equal(new[] { "RockMenuItem", "TorchMenuItem" }, browser.transform.Cast<Transform>().Select(t => t.name));
        // The second item holds two texts, one for each tagged eye, both reading "Torch". The
        // second lists the first as its only equivalent, keeping the pair in step.
        CustomText[] texts = browser.transform.GetChild(1).GetComponentsInChildren<CustomText>();
        Assert.Equal(new[] { "Torch", "Torch" }, texts.Select(t => t.Content));
        Assert.Same(texts[0], texts[1].EquivalentTexts.Single());

        // A 30-pixel drag upward with the button held, tolerance 2, moves the items'
        // FixedFromBottom values from what the Step set up to 15, 15, 16, 16.
        Input.mousePosition = new Vector3(0f, 100f, 0f);
        Input.SetKey(KeyCode.Mouse0, true);
        EngineHost.Step();
        Input.mousePosition = new Vector3(0f, 130f, 0f);
        EngineHost.Step();
        Assert.Equal(new[] { 15f, 15f, 16f, 16f }, browser.GetComponentsInChildren<DiveGUI>().Select(g => g.FixedFromBottom));
    }

    [Fact]
    public void Prefab_menu_item_spawns_and_removes_its_prefab_on_clicks()
    {
        GameObject torch;
        using (EngineHost.Assets()) torch = new GameObject("Torch");
        EngineHost.RegisterAsset("Prefabs/Torch", torch);
        // The two eye cameras at z = -50 set where spawns land. The pointer camera at the origin
        // turns world points into mouse positions for the clicks.
        Eye("left", new Vector3(0f, 0f, -50f));
        Eye("right", new Vector3(0f, 0f, -50f));
        Camera pointer = Eye("pointer", Vector3.zero);
        var item = new GameObject("Torch MenuItem");
        CustomText label = Make<CustomText>("label", t =>
        {
            // The trailing space is kept; after a Step the label reads "Torch x0", with the live
            // count appended.
            t.GetComponent<TextMesh>().text = "Torch ";
            t.gameObject.AddComponent<SpawnPrefabOnClick>();
            t.transform.position = new Vector3(0f, 0f, 5f);
        }, item.transform);
        Make<RemovePrefabOnClick>("minus", r => { r.gameObject.AddComponent<BoxCollider>(); r.transform.position = new Vector3(3f, 0f, 5f); }, item.transform);
        EngineHost.Step();
        Assert.Equal("Torch x0", label.Content);

        // Clicking the label spawns one Torch at z = -40 (the eyes are at z = -50) and bumps the
        // count to x1.
        Input.mousePosition = pointer.WorldToScreenPoint(label.transform.position);
        Click();
        Assert.Equal("Torch x1", label.Content);
        Assert.Equal(new Vector3(0f, 0f, -40f), GameObject.Find("Torch").transform.position);

        // Clicking the box-collided minus at x = 3 removes that Torch and drops the count back to
        // x0.
        Input.mousePosition = pointer.WorldToScreenPoint(new Vector3(3f, 0f, 5f));
        Click();
        Assert.Equal("Torch x0", label.Content);
        Assert.Null(GameObject.Find("Torch"));
    }

    [Fact]
    public void Demo_expiry_checker_sends_demo_expired_only_when_expiring_and_past_its_date()
    {
        // Builds a receiver with a checker for the given date and returns how many DemoExpired
        // messages arrived during creation.
        int Expired(bool expires, DateTime date)
        {
            return Make<Receiver>("demo", r =>
            {
                var checker = r.gameObject.AddComponent<DemoExpiryChecker>();
                checker.expires = expires;
                checker.expiraryYear = date.Year; checker.expiraryMonth = date.Month; checker.expiraryDay = date.Day;
            }).Expired;
        }
        Assert.Equal(1, Expired(true, DateTime.Today.AddDays(-1)));
        Assert.Equal(0, Expired(true, DateTime.Today.AddDays(2)));
        Assert.Equal(0, Expired(false, DateTime.Today.AddDays(-1)));
        // With expires true and the date fields left at their defaults, the checker still counts
        // as expired.
        Assert.Equal(1, Make<Receiver>("default", r => r.gameObject.AddComponent<DemoExpiryChecker>().expires = true).Expired);
    }

    [Fact]
    public void Expiration_logic_hides_or_shows_by_its_date()
    {
        // Yesterday and two days ahead, formatted as yyyy-MM-dd, the form the date field is given
        // in.
        string past = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), future = DateTime.Today.AddDays(2).ToString("yyyy-MM-dd");
        GameObject Shown(bool hideOnExpire, string date)
        {
            return Make<ExpirationLogic>("notice", e => { e.hideOnExpire = hideOnExpire; e.displayOnlyOnExpire = !hideOnExpire; e.date = date; }).gameObject;
        }
        GameObject[] objects = { Shown(true, past), Shown(true, future), Shown(false, past), Shown(false, future) };
        EngineHost.Step();
        // hideOnExpire hides the past notice and shows the future one. displayOnlyOnExpire does
        // the opposite.
        Assert.Equal(new[] { false, true, true, false }, objects.Select(o => o.activeSelf));
    }

    [Fact]
    public void Every_platform_conversion_component_takes_its_values_from_the_build_settings()
    {
        var settings = ScriptableObject.CreateInstance<BuildSettingsScriptableObject>();
        settings.MainMenuScene = new TextAsset { name = "MainMenuAndroid" };
        settings.numberOfChunksToSpawnInFront = 7;
        settings.disableByDistanceRange = 80f;
        settings.shouldEnableForPC = true;
        // Reflection finds every concrete PlatformConversionUpdatable in the game assembly. The
        // count check below means a new one must be added to this test.
        Type[] kinds = typeof(PlatformConversionUpdatable).Assembly.GetTypes()
            .Where(t => typeof(PlatformConversionUpdatable).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface).ToArray();
        GameObject prefab, pcOnly, plant;
        using (EngineHost.Assets())
        {
            prefab = new GameObject("converted");
            plant = new GameObject("plant");
            new GameObject("art").transform.SetParent(plant.transform, false);
            // DisableByDistance goes on the plant, which has an "art" child, and starts disabled.
            // Every other kind goes on one shared prefab.
            foreach (Type kind in kinds) (kind == typeof(DisableByDistance) ? plant : prefab).AddComponent(kind);
            plant.GetComponent<DisableByDistance>().enabled = false;
            pcOnly = new GameObject("pc only");
            pcOnly.AddComponent<EnableForPC>();
        }
        Assert.Equal(7, kinds.Length);
        // Copied before the settings are applied, this copy of the PC-only asset stays inactive. A
        // copy made afterwards picks up shouldEnableForPC and is active.
        GameObject offline = Object.Instantiate(pcOnly);
        foreach (GameObject asset in new[] { prefab, pcOnly, plant })
            foreach (PlatformConversionUpdatable updatable in asset.GetComponents<MonoBehaviour>().OfType<PlatformConversionUpdatable>())
                updatable.UpdateValues(settings);

        Assert.Equal(Enumerable.Repeat("MainMenuAndroid", 4), new[]
        {
            prefab.GetComponent<Preloader>().LoadTarget, prefab.GetComponent<PreloaderSelector>().generalStage,
            prefab.GetComponent<TutorialSceneTransitionHandler>().MainMenu, prefab.GetComponent<SelectBackToMenu>().MainMenuTarget,
        });
        // PipesOnFront takes numberOfChunksToSpawnInFront, here 7.
        Assert.Equal(7, prefab.GetComponent<LevelCreator>().PipesOnFront);
        Assert.True(prefab.GetComponent<EnableForPC>().shouldEnable);
        Assert.False(offline.activeSelf);
        Assert.True(Object.Instantiate(pcOnly).activeSelf);

        // The tutorial's lamper says where it is; the plant's art shows within the settings' range only.
        EngineHost.LoadScene(1);
        GameObject art = Object.Instantiate(plant).transform.GetChild(0).gameObject;
        // Broadcasting every 0.1 s, the lamper at distance 90 from the plant instance is beyond
        // the 80 range, so the art hides. Moved to 70, it falls within range and the art shows
        // again.
        var lamper = Make<BroadcastDistance>("lamper", b => { b.BroadcastFrequency = 0.1f; b.transform.position = new Vector3(0f, 0f, -90f); });
        EngineHost.Run(0.15f);
        Assert.False(art.activeSelf);
        lamper.transform.position = new Vector3(0f, 0f, -70f);
        EngineHost.Run(0.1f);
        Assert.True(art.activeSelf);
    }

    [Fact]
    public void Reset_script_clears_the_ranks_and_sets_the_starting_values()
    {
        // Ranks use keys "1Rank" through "5Rank", all of which the reset deletes.
        for (int i = 1; i <= 5; i++) PlayerPrefs.SetInt(i + "Rank", i);
        PlayerPrefs.SetInt("HighScore", 500);
        PlayerPrefs.SetInt("Lives", 3);
        Make<ResetScript>("reset");
        EngineHost.Step();
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => PlayerPrefs.HasKey(i + "Rank"));
        // After the reset, HighScore and Lives are 0 and Coin is set to 1000.
        Assert.Equal((0, 1000, 0), (PlayerPrefs.GetInt("HighScore"), PlayerPrefs.GetInt("Coin"), PlayerPrefs.GetInt("Lives")));
    }
}
