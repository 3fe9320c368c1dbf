/*
 * Tests for model action buttons. A ModelAnimateController on a model, after its ShowButtonDelay,
 * has the scene's ModelActionManager show its ModelAnimateControlButton as an instance of an
 * assigned button prefab. A click fires the button's animator triggers, switches objects on and
 * off, plays audio through ModelAudioManager and forwards web view actions as native messages. The
 * helpers build the prefab, the sound objects and the list of shown buttons. The last test checks
 * that ModelAudioManager keeps a single current sound, plus its delayed play and stop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Model action buttons (job 22): a model's ModelAnimateController hands its buttons to the scene's ModelActionManager.</summary>
public class ModelButtonTests : SceneTest
{
    /// <summary>
    /// The active flag is applied after parenting, so the object starts hidden or shown as the test
    /// asks.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>The NGUI button prefab that the scene assigns to ModelActionManager.</summary>
    static void GiveButtonPrefab()
    {
        // The prefab's texture and labels are wired into ModelUIButtonPrefabs, so the shown copies
        // can be read back through the same fields.
        var prefab = new GameObject("ButtonPrefab");
        var p = prefab.AddComponent<ModelUIButtonPrefabs>();
        p.UITexture = Child(prefab, "Texture").AddComponent<UITexture>();
        p.TitleLabel = Child(prefab, "Title").AddComponent<UILabel>();
        p.SubTitlLable = Child(prefab, "Sub").AddComponent<UILabel>();
        ModelActionManager.Instance.ButtonPrefab = prefab;
    }

    /// <summary>
    /// Takes the manager object's children and keeps only those carrying ModelUIButtonPrefabs, so
    /// any other children are ignored.
    /// </summary>
    static ModelUIButtonPrefabs[] ShownButtons()
    {
        return ModelActionManager.Instance.gameObject.GetChildrens().Select(g => g.GetComponent<ModelUIButtonPrefabs>()).Where(b => b != null).ToArray();
    }

    /// <summary>
    /// onClick sets whether the sound plays when a button using it is clicked; onEnable is stored
    /// in PlayOnAwake. The AudioSource is returned so the tests can check isPlaying.
    /// </summary>
    static AudioSource Sound(GameObject parent, string name, bool onClick, bool onEnable)
    {
        var g = Child(parent, name);
        var audio = g.AddComponent<ModelAudio>();
        audio.PlayOnClick = onClick;
        audio.PlayOnAwake = onEnable;
        audio.AudioSource = g.AddComponent<AudioSource>();
        return audio.AudioSource;
    }

    [Fact]
    public void ModelButtons_AreShownAndAClickRunsTheirActions()
    {
        GiveButtonPrefab();
        var model = new GameObject("Model");
        // The model stays inactive until every button field is set, so the controller sees the
        // finished button when it starts.
        model.SetActive(false);
        model.AddComponent<ModelAnimateController>().ShowButtonDelay = 0.5f;
        var fx = Child(model, "Fx", false);
        var hint = Child(model, "Hint");
        AudioSource sound = Sound(model, "Sound", true, false);
        var web = Child(model, "Web").AddComponent<StartWebView>();
        web.WebUrl = "https://example.com/a";
        web.WebTitle = "A";
        var texture = new Texture();
        var b = Child(model, "Open").AddComponent<ModelAnimateControlButton>();
        b.ButtonName = "Open";
        b.ButtonSubName = "the lid";
        // ButtonX and ButtonY become the shown button's local position, (10, -20, 0).
        b.ButtonX = 10;
        b.ButtonY = -20;
        b.ButtonBackgroundTexture = texture;
        b.ModelAnimator = model.AddComponent<Animator>();
        b.AnimatorStartIndex = "open";
        b.AnimatorDumpToIndex = "opened";
        // After a click, the follow-up trigger "opened" fires once this duration has passed: not
        // after 0.6 s, but after 0.6 s plus 0.4 s.
        b.AnimationDuration = 1f;
        b.EnableObjectsOnClick = new[] { fx };
        b.DisableObjectsOnClick = new[] { hint };
        b.PlayAudio = sound.GetComponent<ModelAudio>();
        b.OtherActionOnClick = new[] { web.gameObject };
        model.SetActive(true);
        EngineLoop.Step();
        // Right after activation nothing is shown, because the 0.5 s delay has not passed. After
        // 0.6 s exactly one button is.
        Assert.Empty(ShownButtons());

        EngineLoop.Run(0.6f);
        var shown = Assert.Single(ShownButtons());
        Assert.Same(texture, shown.UITexture.mainTexture);
        Assert.Equal(166, shown.UITexture.width);
        Assert.Equal(69, shown.UITexture.height);
        Assert.Equal("Open", shown.TitleLabel.text);
        Assert.Equal("the lid", shown.SubTitlLable.text);
        Assert.True(shown.transform.localPosition == new Vector3(10, -20, 0));

        shown.SendMessage("OnClick");
        // The animator logs each trigger with its object's name, so the click's start trigger
        // appears as "trigger open" on Model.
        Assert.Contains("Animator Model: trigger open", Logs);
        Assert.True(fx.activeSelf);
        Assert.False(hint.activeSelf);
        Assert.True(sound.isPlaying);
        // The web view action is sent as a single native message whose objects carry the URL and
        // the title.
        var objects = Assert.Single(Sent("UnityAction_StartWebView"))["objects"];
        Assert.Equal("https://example.com/a", (string)objects["urlKey"]);
        Assert.Equal("A", (string)objects["titleKey"]);

        EngineLoop.Run(0.6f);
        // By 0.6 s after the click, fx is hidden again, while the follow-up trigger is still
        // waiting for the full 1 s.
        Assert.False(fx.activeSelf);
        Assert.DoesNotContain("Animator Model: trigger opened", Logs);
        EngineLoop.Run(0.4f);
        Assert.Contains("Animator Model: trigger opened", Logs);
    }

    [Fact]
    public void DefaultButton_IsClickedAndOtherButtonsFollowTheirSettings()
    {
        // No button prefab in the scene: nothing is shown, yet the default button is still clicked.
        var model = new GameObject("Model");
        model.SetActive(false);
        var ctrl = model.AddComponent<ModelAnimateController>();
        AudioSource intro = Sound(model, "Intro", false, true);
        // Plate starts hidden. The default button's EnableObjectsOnEnable shows it during
        // activation itself, with no step needed.
        var plate = Child(model, "Plate", false);
        var first = Child(model, "First").AddComponent<ModelAnimateControlButton>();
        first.ModelAnimator = model.AddComponent<Animator>();
        first.AnimatorStartIndex = "spin";
        first.AnimationDuration = 0.1f;
        first.PlayAudio = intro.GetComponent<ModelAudio>();
        first.EnableObjectsOnEnable = new[] { plate };
        var web = Child(model, "Web").AddComponent<StartWebView>();
        // With this flag off, clicking a button that lists this web view sends no message.
        web.StartWebviewOnClickFlag = false;
        var second = Child(model, "Second").AddComponent<ModelAnimateControlButton>();
        second.OtherActionOnClick = new[] { web.gameObject };
        // The default button is clicked without any input: its "spin" trigger is logged exactly
        // once by 0.1 s, even though no prefab exists to show buttons.
        ctrl.DefualtChoseButton = first;
        model.SetActive(true);
        Assert.True(plate.activeSelf);
        Assert.True(intro.isPlaying);

        EngineLoop.Run(0.1f);
        Assert.Single(Logs, l => l == "Animator Model: trigger spin");
        Assert.Empty(ShownButtons());

        // "-1": no follow-up trigger.
        int triggers = Logs.Count(l => l.StartsWith("Animator Model: trigger "));
        first.onClickModel();
        // 0.3 s is longer than the 0.1 s duration, so a follow-up trigger would have fired by then
        // if there were one. Only the click's own trigger is added.
        EngineLoop.Run(0.3f);
        Assert.Equal(triggers + 1, Logs.Count(l => l.StartsWith("Animator Model: trigger ")));

        // A button without audio silences the current sound; its web view is switched off.
        ModelAudioManager.Instance.PlayAudio(intro);
        second.onClickModel();
        Assert.False(intro.isPlaying);
        Assert.Empty(Sent("UnityAction_StartWebView"));

        // In a scene without an audio manager the click still forwards its actions.
        ModelAudioManager.Instance = null;
        web.StartWebviewOnClickFlag = true;
        second.onClickModel();
        Assert.Single(Sent("UnityAction_StartWebView"));
    }

    [Fact]
    public void AudioManager_PlaysOneSoundAtATimeAndDelays()
    {
        var owner = new GameObject("Sounds");
        AudioSource a = owner.AddComponent<AudioSource>(), b = Child(owner, "B").AddComponent<AudioSource>();
        ModelAudioManager audio = ModelAudioManager.Instance;

        // The sound starts only once the 0.5 s delay has passed: it is not playing at 0.4 s and is
        // playing at 0.5 s.
        audio.PlayAudioDelay(a, 0.5f);
        EngineLoop.Run(0.4f);
        Assert.False(a.isPlaying);
        EngineLoop.Run(0.1f);
        Assert.True(a.isPlaying);

        // Playing b replaces a as the current sound, so a stops at once.
        audio.PlayAudio(b);
        Assert.False(a.isPlaying);
        Assert.True(b.isPlaying);

        audio.StopCurrentAudioDelay(0.2f);
        // A delay of -1 still stops a by the next step, even though a is restarted just below. b
        // is stopped by the 0.2 s delay on the current sound.
        audio.StopAudioDelay(a, -1f);
        a.Play();
        EngineLoop.Step();
        Assert.False(a.isPlaying);
        Assert.True(b.isPlaying);
        EngineLoop.Run(0.2f);
        Assert.False(b.isPlaying);
    }
}
