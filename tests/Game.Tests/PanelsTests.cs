/*
 * Tests game UI components inside the World harness. Each test builds objects with Make, sends
 * notification or target events on channels such as "Logic" and "UI" with Send, advances the
 * engine with EngineHost.Step or Run, and then asserts on transforms, renderer state, texts and
 * recorded events. Note and Target build the events that most tests send, Child nests a new object
 * without moving it, and Click presses the mouse for one step. Prefabs are built inside an
 * EngineHost.Assets() block before the component that clones them is made. Some tests first reset
 * static state, such as the translation dictionary field or ImmersvSDK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Google2u;
using Immersv;
using Norlanor.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelsTests : World
{
    /// <summary>
    /// Records each choice string passed to OnChoiceMade, in order. OnChoiceMade has no caller in
    /// this file; the video test reads Made after its clicks and expects "Nope" and then "Yup".
    /// </summary>
    class ChoiceProbe : MonoBehaviour
    {
        public readonly List<string> Made = new List<string>();
        void OnChoiceMade(string choice) { Made.Add(choice); }
    }

    /// <summary>
    /// Adds "Channel" only when one is given, so Note("Display") carries no channel, which is how
    /// the bonus text test sends it.
    /// </summary>
    static CustomEvent Note(string notification, object channel = null)
    {
        var e = new NotificationEvent(notification);
        if (channel != null) e["Channel"] = channel;
        return e;
    }

    /// <summary>
    /// Sets "Target" even when it is null; Target(null) is how these tests signal that the gaze has
    /// left every object.
    /// </summary>
    static CustomEvent Target(GameObject target)
    {
        var e = new NotificationEvent("Target");
        e["Target"] = target;
        return e;
    }

    /// <summary>
    /// Because SetParent is called with worldPositionStays false, the child keeps its default local
    /// transform and sits at the parent's origin.
    /// </summary>
    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Press holds the left mouse button, and one Step lets a frame run with it held.
    /// </summary>
    static void Click()
    {
        Press(KeyCode.Mouse0);
        EngineHost.Step();
    }

    [Fact]
    public void Gazing_at_a_sign_brings_its_context_menu_in_translated_and_looking_away_parks_it()
    {
        GameObject prefab;
        // The prefab has padding values of 0.25 and 0.5, Title and Description text meshes, and a
        // background sprite built from a 100×100 texture.
        using (EngineHost.Assets())
        {
            prefab = new GameObject("ContextMenu");
            AdjustContextUI adjust = prefab.AddComponent<AdjustContextUI>();
            adjust.verticalPadding = 0.25f;
            adjust.horizontalPadding = 0.5f;
            foreach (string part in new[] { "Title", "Description" })
            {
                GameObject text = Child(part, prefab.transform);
                text.AddComponent<TextMesh>();
                text.AddComponent<MeshRenderer>();
            }
            GameObject background = Child("ScalableBackground", prefab.transform);
            background.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            background.AddComponent<FadeRenderer>();
            background.AddComponent<ScalableBackground>();
        }
        Make<ContextMenuTextDictionary>("texts", d => d.languageCode = "ZH");
        var spawner = Make<ContextMenuSpawner>("spawner", s => { s.menuPrefab = prefab; s.transform.position = new Vector3(0, 2, 5); });
        var sign = Make<SendContextMenuMessage>("sign", s => s.id = "TutorialSign");
        // The spawner instantiates the prefab as soon as it is made, and Unity names the copy
        // "ContextMenu(Clone)". The menu starts parked at z 1000.
        Transform menu = GameObject.Find("ContextMenu(Clone)").transform;
        Assert.Equal(1000f, menu.position.z);

        // Targeting the sign moves the menu under the spawner at (0, 2, 5) and fills the ZH title
        // and description from the dictionary.
        Send("Logic", Target(sign.gameObject));
        Assert.Same(spawner.transform, menu.parent);
        Assert.Equal(new Vector3(0, 2, 5), menu.position);
        Assert.Equal("教程", menu.Find("Title").GetComponent<TextMesh>().text);
        Assert.StartsWith("跟着教程玩一遍", menu.Find("Description").GetComponent<TextMesh>().text);
        Assert.Equal(2f, menu.Find("ScalableBackground").GetComponent<SpriteRenderer>().bounds.size.x, 3);

        // When the gaze leaves, the menu is unparented, returned to z 1000, and its Title is
        // deactivated.
        Send("Logic", Target(null));
        Assert.Null(menu.parent);
        Assert.Equal(1000f, menu.position.z);
        Assert.False(menu.Find("Title").gameObject.activeSelf);

        // Targeting the sign again restores the menu. The background width is still 2, so showing
        // the menu a second time does not compound the resize.
        Send("Logic", Target(sign.gameObject));
        Assert.Same(spawner.transform, menu.parent);
        Assert.True(menu.Find("Title").gameObject.activeSelf);
        Assert.Equal(2f, menu.Find("ScalableBackground").GetComponent<SpriteRenderer>().bounds.size.x, 3);
    }

    [Fact]
    public void UI_spawner_shows_one_registered_panel_until_its_reminder_times_out()
    {
        GameObject hint;
        using (EngineHost.Assets())
        {
            hint = new GameObject("hint");
            hint.AddComponent<Image>();
            hint.AddComponent<FadeAlpha>();
            hint.AddComponent<ReminderTimeout>().displayTime = 1f;
        }
        // The prefab object is named "hint", and a Display notification whose channel is "hint"
        // spawns it; the channel "unknown" spawns nothing.
        Make<UIPrefabDictionary>("prefabs", d => d.Prefabs = new[] { hint });
        UISpawner spawner = Make<UISpawner>("spawner");

        Send("Logic", Note("Display", "unknown"));
        Assert.Equal(0, spawner.transform.childCount);
        // A second Display for a panel already shown adds no copy, so the spawner keeps one child.
        Send("Logic", Note("Display", "hint"));
        Send("Logic", Note("Display", "hint"));
        Assert.Equal(1, spawner.transform.childCount);
        Image shown = spawner.GetComponentInChildren<Image>();
        // The panel starts transparent and fades to alpha 1 within 0.4 s.
        Assert.Equal(0f, shown.color.a);
        EngineHost.Run(0.4f);
        Assert.Equal(1f, shown.color.a);

        // By 1.2 s the 1 s display time has passed and the panel is deactivated; by 1.5 s it is
        // gone from the spawner.
        EngineHost.Run(0.8f);
        Assert.False(shown.gameObject.activeSelf);
        EngineHost.Run(0.3f);
        Assert.Equal(0, spawner.transform.childCount);
    }

    [Fact]
    public void Display_listener_fades_its_panel_for_its_channel_hides_it_for_another_and_for_a_set_time()
    {
        MeshRenderer panel = null;
        Make<DisplayListener>("shop", l =>
        {
            l.ListenID = "shop";
            panel = Child("panel", l.transform).AddComponent<MeshRenderer>();
            panel.gameObject.AddComponent<FadeRenderer>().drainAlpha = true;
        });
        // At start, the panel under the listener is disabled.
        EngineHost.Run(0.1f);
        Assert.False(panel.enabled);

        // A Display on the listener's own channel "shop" enables the panel, and it fades fully in
        // within 0.6 s.
        Send("UI", Note("Display", "shop"));
        EngineHost.Run(0.6f);
        Assert.True(panel.enabled);
        Assert.Equal(1f, panel.material.color.a);

        // A Display for another channel hides the panel.
        Send("UI", Note("Display", "map"));
        EngineHost.Run(0.3f);
        Assert.False(panel.enabled);

        // A Time of 1 shows the panel and then hides it: it is enabled at 0.8 s and off by 2.2 s.
        CustomEvent brief = Note("Display", "shop");
        brief["Time"] = 1f;
        Send("UI", brief);
        EngineHost.Run(0.8f);
        Assert.True(panel.enabled);
        EngineHost.Run(1.4f);
        Assert.False(panel.enabled);

        // A timed Display for another channel leaves the panel hidden throughout.
        CustomEvent other = Note("Display", "map");
        other["Time"] = 1f;
        Send("UI", other);
        EngineHost.Run(2.5f);
        Assert.False(panel.enabled);
    }

    [Fact]
    public void Slides_and_messages_answer_only_their_channel_and_a_purchase_dialog_its_request()
    {
        var slide = Make<UIMoveScript>("slide", m => { m.ListenID = "menu"; m.EndPositionOffset = new Vector3(0, 2, 0); m.ContinueFromLocation = false; });
        // Display and Hide notifications for another channel leave the slide at its start
        // position.
        Send("Logic", Note("Display", "other"));
        Send("Logic", Note("Hide", "other"));
        EngineHost.Run(0.6f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        // Display on "menu" moves the slide to its end offset of (0, 2, 0) within 0.6 s. A later
        // Display for another channel does not move it, and Hide on "menu" brings it back to zero.
        Send("Logic", Note("Display", "menu"));
        EngineHost.Run(0.6f);
        Assert.Equal(new Vector3(0, 2, 0), slide.transform.localPosition);
        Send("Logic", Note("Display", "other"));
        Assert.Equal(new Vector3(0, 2, 0), slide.transform.localPosition);
        Send("Logic", Note("Hide", "menu"));
        EngineHost.Run(0.6f);
        Assert.Equal(Vector3.zero, slide.transform.localPosition);
        slide.gameObject.SetActive(false);

        // The message on channel "bank" stays empty while only an "other" reveal exists. It shows
        // the stored coin count, 42, one step after a "bank" reveal is made.
        PlayerPrefs.SetInt("Coins", 42);
        Text text = Make<DisplayMessage>("message", m => { m.Channel = "bank"; m.gameObject.AddComponent<Text>(); }).GetComponent<Text>();
        Make<RevealMessage>("other", r => r.ID = "other");
        EngineHost.Step();
        Assert.Equal("", text.text);
        Make<RevealMessage>("bank", r => r.ID = "bank");
        EngineHost.Step();
        Assert.Equal("42", text.text);

        GameObject dialog = null;
        // The dialog is made during setup and then deactivated. PurchaseRequest activates it and
        // PurchaseNo deactivates it.
        Make<PurchaseRequestListener>("purchase", p => dialog = Child("dialog", p.transform));
        dialog.SetActive(false);
        Send("Logic", new ActionEvent("PurchaseRequest"));
        Assert.True(dialog.activeSelf);
        Send("Logic", new ActionEvent("PurchaseNo"));
        Assert.False(dialog.activeSelf);
    }

    [Fact]
    public void Context_menu_and_display_triggers_answer_the_revealed_message_of_their_id()
    {
        GameObject window;
        using (EngineHost.Assets()) window = new GameObject("Window");
        // The integer ListenID 2 answers the reveal whose ID is "2" and not the one whose ID is
        // "Bank".
        var menu = Make<ContextMenu>("menu", m => { m.ListenID = 2; m.UIPrefab = window; });
        Animator bubble = null;
        Make<DisplayTriggerListener>("bubbles", l => { l.ListenID = 2; bubble = Child("bubble", l.transform).AddComponent<Animator>(); });
        var bank = Make<RevealMessage>("bank", r => r.ID = "Bank");
        var sign = Make<RevealMessage>("sign", r => r.ID = "2");
        EngineHost.Step();

        Send("Logic", Target(bank.gameObject));
        EngineHost.Step();
        Assert.Equal(0, menu.transform.childCount);
        Assert.False(bubble.IsTriggerSet("Visible"));
        // Targeting the "2" reveal adds exactly one copy of the window under the menu and sets the
        // bubble's Visible trigger.
        Send("Logic", Target(sign.gameObject));
        EngineHost.Step();
        Assert.Equal("Window(Clone)", menu.transform.GetChild(0).name);
        Assert.Equal(1, menu.transform.childCount);
        Assert.True(bubble.IsTriggerSet("Visible"));

        // When the gaze leaves, the window copy is removed within 0.3 s.
        Send("Logic", Target(null));
        EngineHost.Run(0.3f);
        Assert.Equal(0, menu.transform.childCount);
    }

    [Fact]
    public void Custom_text_passes_its_content_to_its_equivalents_and_refits_its_collider()
    {
        CustomText world = Make<CustomText>("world", t => t.gameObject.AddComponent<TextMesh>());
        CustomText ui = Make<CustomText>("ui", t => { t.gameObject.AddComponent<TextMesh>(); t.EquivalentTexts = new[] { world }; });
        // One Step first, so that the collider being replaced is the one the text already has.
        EngineHost.Step();
        BoxCollider before = world.GetComponent<BoxCollider>();
        // Setting world's Content shows up at once in ui's TextMesh, though it is ui that lists
        // world among its EquivalentTexts.
        world.Content = "Lamper";
        Assert.Equal("Lamper", ui.GetComponent<TextMesh>().text);
        // Within 0.1 s the collider is replaced by a new one and exactly one remains. The second
        // content change checks the same thing.
        EngineHost.Run(0.1f);
        Assert.NotSame(before, world.GetComponent<BoxCollider>());
        Assert.Single(world.GetComponents<BoxCollider>());

        before = world.GetComponent<BoxCollider>();
        world.Content = "Little Lamper";
        EngineHost.Run(0.1f);
        Assert.NotSame(before, world.GetComponent<BoxCollider>());
        Assert.Single(world.GetComponents<BoxCollider>());
    }

    [Fact]
    public void Bonus_text_launches_from_its_start_and_a_new_display_takes_over()
    {
        var bonus = Make<BonusTextLaunch>("bonus", b => { b.LaunchDirection = Vector3.up; b.LaunchSpeed = 2f; b.LifeTime = 1f; });
        EngineHost.Step();
        Send("Logic", Note("Display"));
        // The text launches at speed 2 upward, so after 0.5 s y ≈ 2 × 0.5 = 1.
        EngineHost.Run(0.5f);
        float half = bonus.transform.position.y;
        Assert.InRange(half, 0.9f, 1.1f);
        // A new Display restarts the launch from the start: after 0.25 s, y ≈ 0.5, not 1.5.
        Send("Logic", Note("Display"));
        EngineHost.Run(0.25f);
        Assert.InRange(bonus.transform.position.y, 0.4f, 0.6f);
        // This is 1.25 s after the restart, past the 1 s LifeTime, so y stays near 2 × 1 = 2.
        EngineHost.Run(1f);
        Assert.InRange(bonus.transform.position.y, 1.9f, 2.1f);
    }

    [Fact]
    public void Translation_swaps_texts_for_the_system_language()
    {
        // Nulls the private static dictionary field through reflection, so the German language set
        // next is the one that applies.
        typeof(TranslateToLocalLanguage).GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Application.systemLanguage = SystemLanguage.German;
        TextMesh label = Make<TranslateToLocalLanguage>("unlock", t => t.gameObject.AddComponent<TextMesh>().text = "Unlock for:").GetComponent<TextMesh>();
        Text ui = Make<TranslateToLocalLanguage>("more", t => t.gameObject.AddComponent<Text>().text = "You need more Sparks!").GetComponent<Text>();
        TextMesh name = Make<TranslateToLocalLanguage>("name", t => t.gameObject.AddComponent<TextMesh>().text = "Little Lamper").GetComponent<TextMesh>();
        Assert.Equal("Entsperren für:", label.text);
        Assert.Equal("Sie brauchen mehr Sparks!", ui.text);
        // A text with no entry for the language keeps its own wording.
        Assert.Equal("Little Lamper", name.text);
        Assert.Equal("Entsperren für:", TranslateToLocalLanguage.Translate("Unlock for:"));
    }

    [Fact]
    public void Text_dictionary_gives_the_column_of_the_language_code_and_nothing_for_unknown_rows()
    {
        Application.systemLanguage = SystemLanguage.Japanese;
        // Lookups return the column for the language code taken from the system language. A row
        // that does not exist gives null.
        var texts = Make<ContextMenuTextDictionary>("texts", d => d.languageCode = LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
        Assert.Equal("以下のためにロックを解除：", texts["MainMenu_UnlockFor"]);
        Assert.Equal("High Scores", texts["ScoreScroll_Title"]);
        Assert.Null(texts["Nowhere"]);
        // Death messages are read directly from the G2UDeathMessages rows by column code.
        Assert.Equal("不要暗下去！去收集更多的光！", G2UDeathMessages.Instance.GetRow("Starve_08").GetStringData("ZH"));

        // The old dictionary is destroyed and a Step runs before a new one is made for another
        // language.
        Object.Destroy(texts.gameObject);
        EngineHost.Step();
        Application.systemLanguage = SystemLanguage.Hebrew;
        texts = Make<ContextMenuTextDictionary>("texts", d => d.languageCode = LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
        // For Hebrew, an existing row gives an empty string rather than null.
        Assert.Equal("", texts["MainMenu_UnlockFor"]);
    }

    [Fact]
    public void Facebook_switched_off_hides_its_objects_and_a_local_login_exits_once()
    {
        GameObject share = new GameObject("share"), invite = new GameObject("invite");
        Make<FacebookController>("facebook", f => f.facebookObjects = new[] { share, invite });
        List<CustomEvent> logic = Listen("Logic");
        LoginHandler local = Make<LoginHandler>("local", h => h.gameObject.AddComponent<LoginLocally>());
        LoginHandler other = Make<LoginHandler>("other");
        // After one step, both of the Facebook objects are inactive.
        EngineHost.Step();
        Assert.False(share.activeSelf || invite.activeSelf);

        // Two local logins and one other login produce exactly one Logic event, with Action
        // "Exit", and the other handler ends up disabled.
        local.Login();
        local.Login();
        other.Login();
        Assert.Equal("Exit", logic.Single()["Action"]);
        Assert.False(other.enabled);
    }

    [Fact]
    public void Facebook_hint_shows_once_per_aim_and_hides_when_the_gaze_leaves()
    {
        var button = Make<FaceBookContext>("facebook", c => c.DisplayNotSignedInID = "fb_login");
        List<CustomEvent> logic = Listen("Logic");
        Send("Logic", Target(button.gameObject));
        Send("Logic", Target(button.gameObject));
        Send("Logic", Target(null));
        Send("Logic", Target(null));
        // Only events that carry a Channel are counted. Two targets give one Display and two gaze
        // losses give one Hide.
        var shown = logic.Where(e => e.ContainsKey("Channel")).Select(e => e["Notification"] + ":" + e["Channel"]);
        Assert.Equal(new[] { "Display:fb_login", "Hide:fb_login" }, shown);
    }

    [Fact]
    public void Play_games_client_outside_the_editor_is_the_android_client()
    {
        // Reaches the non-public static factory method through reflection and checks that it
        // returns the Android client.
        MethodInfo choose = typeof(GooglePlayGames.PluginVersion).Assembly.GetType("GooglePlayGames.PlayGamesClientFactory")
            .GetMethod("GetPlatformPlayGamesClient", BindingFlags.NonPublic | BindingFlags.Static);
        Assert.IsType<GooglePlayGames.Android.AndroidClient>(choose.Invoke(null, null));
    }

    [Fact]
    public void Video_button_refuses_the_cursor_until_an_ad_is_ready_then_plays_it()
    {
        // Reset and HoldAds leave no ad ready until DeliverAd is called.
        ImmersvSDK.Reset();
        ImmersvSDK.HoldAds = true;
        List<CustomEvent> fade = Listen("Fade");
        Make<Camera>("camera", c => c.gameObject.tag = "MainCamera");
        Make<CursorNewer>("cursor", c => c.gameObject.AddComponent<Animator>());
        var video = Make<SelectVideo>("video", v =>
        {
            v.gameObject.AddComponent<CursorSelectionDisapprover>();
            v.gameObject.AddComponent<CursorSelectable>();
            v.gameObject.AddComponent<ChoiceProbe>();
        });
        Transform curtain = Make<RollupCurtain>("curtain").transform;
        EngineHost.Step();

        // Before an ad is ready, a click records "Nope", sends nothing on "Fade", and leaves the
        // curtain at full scale.
        Send("Logic", Target(video.gameObject));
        Click();
        Assert.Equal(new[] { "Nope" }, video.GetComponent<ChoiceProbe>().Made);
        Assert.Empty(fade);
        Assert.Equal(Vector3.one, curtain.localScale);

        // Once an ad arrives, the curtain rolls up to a y scale of 0.001 within 1.2 s.
        ImmersvSDK.DeliverAd();
        EngineHost.Run(1.2f);
        Assert.Equal(0.001f, curtain.localScale.y, 4);
        // The click now records "Yup" and sends one FadeIn with an empty Destination. It also logs
        // the ad session event, sets DisapproveSelection to true, and uses up the ready ad.
        Send("Logic", Target(video.gameObject));
        Click();
        Assert.Equal(new[] { "Nope", "Yup" }, video.GetComponent<ChoiceProbe>().Made);
        Assert.Equal("FadeIn", fade.Single()["Action"]);
        Assert.Equal("", fade.Single()["Destination"]);
        Assert.Contains("Log: Design event ad_session_complete = 0", Logs);
        Assert.True(video.GetComponent<CursorSelectionDisapprover>().DisapproveSelection.Value);
        Assert.False(ImmersvSDK.Ads.IsAdReady);
    }
}
