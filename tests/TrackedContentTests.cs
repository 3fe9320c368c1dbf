/*
 * Tests the content that a bundle's prefab places under an image target, with no bundle file
 * involved. Each test builds that content by hand under a target loaded through the native call,
 * reports camera sightings, and then checks which children are active, the copy shown off the
 * target and the status messages sent to the native app. Content and Models build the GameObjects
 * inactive and switch them on only after they are parented, so their components wake with the
 * whole hierarchy already in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

/// <summary>Content under a target as a bundle's prefab holds it: MIMETORManager, the tracked-out-of copy, model switching.</summary>
public class TrackedContentTests : SceneTest
{
    static void LoadTargets(params string[] names)
    {
        WriteDataSet("ds", names);
        // Every target gets the same placeholder MD5, because these tests never load a bundle.
        Call("UnityCallBackLoadDSToScene", DataSetJson(1, "ds", names.Select(n => (n, "md5")).ToArray()));
        EngineLoop.Run(0.5f);
    }

    static GameObject Child(GameObject parent, string name, MELMEVIKTrackWithCAMDirectionTagEnum? tag = null)
    {
        GameObject gobj = new GameObject(name);
        gobj.transform.parent = parent.transform;
        // Children built without a tag have no ARTrackTag at all, and the tests expect them to
        // stay hidden.
        if (tag != null) gobj.AddComponent<ARTrackTag>().SelfTag = tag.Value;
        return gobj;
    }

    /// <summary>A prefab under the target: MIMETORManager with a child for each camera; extra adds more before it wakes.</summary>
    static MIMETORManager Content(string target, out GameObject back, out GameObject front, Action<GameObject, MIMETORManager> extra = null)
    {
        GameObject root = new GameObject(target + "_content");
        // Components added to an inactive object do not wake until it is switched on, so
        // MIMETORManager only sees its children, and whatever extra adds, when root is activated
        // at the end.
        root.SetActive(false);
        MIMETORManager ar = root.AddComponent<MIMETORManager>();
        back = Child(root, "back", MELMEVIKTrackWithCAMDirectionTagEnum.CAM_BACK);
        front = Child(root, "front", MELMEVIKTrackWithCAMDirectionTagEnum.CAM_FRONT);
        extra?.Invoke(root, ar);
        // Parenting happens before activation, so the manager is already under the target's
        // transform when it wakes.
        root.transform.parent = Target(target).transform;
        root.SetActive(true);
        EngineLoop.Step();
        return ar;
    }

    /// <summary>
    /// Finds the copy by the name given to a clone of the "back" child; the name is null while no
    /// copy exists.
    /// </summary>
    static GameObject Copy() => GameObject.Find("back(Clone)_outOfTracked");

    [Fact]
    public void AllTargetsLost_ShowsGrownCopyOffTarget_UntilFoundAgain()
    {
        LoadTargets("t1");
        GameObject control = new GameObject("control");
        // These control objects should be hidden while the copy shows and come back once the
        // target is found again.
        TrackedOutOfManager.Instance.TrackedOutOfControlGOB = new[] { control };
        Content("t1", out GameObject back, out _, (root, ar) =>
        {
            // AssetConfig is never added here; the test relies on it being on the root once
            // MIMETORManager is added.
            root.GetComponent<AssetConfig>().TrackedOutOf_Scale = new Vector3(50, 50, 50);
            root.GetComponent<AssetConfig>().TrackedOutOf_Rotation = new Vector3(0, 90, 0);
        });
        See("t1", true);
        Assert.Null(Copy());

        See("t1", false);
        GameObject copy = Copy();
        Assert.Same(GameObject.Find("NativeInteraction").transform, copy.transform.parent);
        Assert.Equal(Vector3.zero, copy.transform.localScale);
        Quaternion turned = copy.transform.localRotation;
        // A 90° turn about y is the quaternion (0, sin 45°, 0, cos 45°) ≈ (0, 0.707, 0, 0.707).
        // The parts are rounded to three places so that float error does not fail the comparison.
        Assert.Equal((0f, 0.707f, 0f, 0.707f), ((float)Math.Round(turned.x, 3), (float)Math.Round(turned.y, 3), (float)Math.Round(turned.z, 3), (float)Math.Round(turned.w, 3)));
        // With TrackedOutOf_Scale set to 50, the test expects the copy's MouseMoveControl to allow
        // up to 100.
        Assert.Equal(100f, copy.GetComponent<MouseMoveControl>().MaxScale);
        Assert.False(control.activeSelf);
        Assert.False(back.activeSelf);
        // The copy starts at zero scale and has grown to the configured 50 after 1.3 seconds of
        // engine time.
        EngineLoop.Run(1.3f);
        Assert.Equal(new Vector3(50, 50, 50), copy.transform.localScale);
        Camera outOf = TrackedOutOfManager.Instance.OutOfCamera;
        Assert.True(outOf.enabled);
        Assert.Equal(-150f, outOf.transform.localPosition.z);
        // A single loss should produce two start messages, status 1 and then status 2.
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_StartTrackedOutOf"));

        See("t1", true);
        // Unity's overloaded == treats a destroyed object as null even though this reference is
        // still held, which Assert.Null would not.
        Assert.True(copy == null);
        Assert.True(control.activeSelf);
        Assert.True(back.activeSelf);
        Assert.Equal(Vector3.zero, outOf.transform.localPosition);

        // A destroyed manager shows no copy any more.
        UnityEngine.Object.DestroyImmediate(TrackedOutOfManager.Instance);
        Messages.Clear();
        See("t1", false);
        Assert.Empty(Sent("UnityAction_StartTrackedOutOf"));
    }

    [Fact]
    public void NativeCalls_StartAndStopTrackedOutOf_AutoOffWaitsForTheCall()
    {
        LoadTargets("t1");
        // The start call arrives with nothing tracked yet, so it is answered with status -1 only.
        Call("UnityCallBackStartTrackedOutOf");
        Assert.Equal(new[] { -1 }, Statuses("UnityAction_StartTrackedOutOf"));

        // Turns automatic tracked-out-of off, so a loss should no longer create a copy by itself.
        Call("UnityCallBackSetAutoTrackOutOf", "0");
        Content("t1", out _, out _);
        See("t1", true);
        // With auto off, a sighting adds a status 3 start message.
        Assert.Equal(new[] { -1, 3 }, Statuses("UnityAction_StartTrackedOutOf"));
        See("t1", false);
        Assert.Null(Copy());

        Call("UnityCallBackStartTrackedOutOf");
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        // While the copy is shown, the object tracker is stopped.
        Assert.False(tracker.IsActive);
        EngineLoop.Run(1.3f);
        // No extra sets TrackedOutOf_Scale here, and the copy still grows, to 100.
        Assert.Equal(new Vector3(100, 100, 100), Copy().transform.localScale);
        Messages.Clear();
        Call("UnityCallBackStopTrackedOutOf");
        Assert.Null(Copy());
        Assert.True(tracker.IsActive);
        // The stop call removes the copy, restarts the tracker and reports status 1 and then
        // status 2.
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_StopTrackedOutOf"));

        // Auto back on: from here a loss alone creates the copy again.
        Call("UnityCallBackSetAutoTrackOutOf", "1");
        See("t1", true);
        See("t1", false);
        Assert.NotNull(Copy());

        // Found again during the grow delay: the stop ends the start, and nothing of it lands afterwards.
        EngineLoop.Run(0.1f);
        See("t1", true);
        Messages.Clear();
        EngineLoop.Run(1.3f);
        Assert.Empty(Statuses("UnityAction_StartTrackedOutOf"));
        Assert.Equal(Vector3.zero, TrackedOutOfManager.Instance.OutOfCamera.transform.localPosition);
    }

    [Fact]
    public void TaggedChildrenFollowTrackingAndCamera_PreviewShowsItsTargetsModels()
    {
        LoadTargets("t1", "t2");
        GameObject plain = null, preview = null, mine = null, other = null;
        MIMETORManager ar = Content("t1", out GameObject back, out GameObject front, (root, m) =>
        {
            root.GetComponent<AssetConfig>().TrackedOutOf_FRONT = false;
            plain = Child(root, "plain");
            preview = Child(root, "preview", MELMEVIKTrackWithCAMDirectionTagEnum.CAM_BACK);
            preview.AddComponent<PreviewModelControl>().ARManager = m;
            mine = Child(preview, "mine");
            mine.AddComponent<PreviewModelTag>().TrackTargetName = "t1";
            other = Child(preview, "other");
            other.AddComponent<PreviewModelTag>().TrackTargetName = "t2";
        });
        // Before any sighting, every child is hidden, untagged or tagged.
        Assert.False(back.activeSelf || front.activeSelf || plain.activeSelf || preview.activeSelf);
        See("t2", true);
        // A sighting of another target leaves t1's content untouched.
        Assert.False(back.activeSelf);

        See("t1", true);
        Assert.True(back.activeSelf && preview.activeSelf && mine.activeSelf);
        // With the back camera, only CAM_BACK children show. The preview shows only the model
        // whose PreviewModelTag names t1, and the untagged child stays hidden.
        Assert.False(front.activeSelf || plain.activeSelf || other.activeSelf);
        // The found target's config and shown child become the tracked-out-of manager's current
        // ones.
        Assert.Same(ar.mAssetConfig, TrackedOutOfManager.Instance.currentAssetConfig);
        Assert.Same(back, TrackedOutOfManager.Instance.currentARShowGameObject);

        See("t1", false);
        Assert.False(back.activeSelf || preview.activeSelf);
        See("t2", false);

        // The camera turns round and finds the target again; the front camera has no tracked-out-of here.
        Call("UnityCallBackChangeCAMDirection", "");
        See("t1", true);
        Assert.True(front.activeSelf);
        Assert.False(back.activeSelf || preview.activeSelf);
        // TrackedOutOf_FRONT is false, so no config is current while the front camera is in use.
        Assert.Null(TrackedOutOfManager.Instance.currentAssetConfig);
        // Switching back leaves the back camera, the launch state, in place.
        Call("UnityCallBackChangeCAMDirection", "");
    }

    static GameObject[] Models(string target, params string[] names)
    {
        GameObject root = new GameObject(target + "_models");
        root.SetActive(false);
        // The manager controls its own root, so the named children become the models it switches
        // between. No step happens here; the caller steps once after building everything.
        root.AddComponent<MyChangeModelManager>().ControlGameObjectRoot = root;
        GameObject[] models = names.Select(n => Child(root, n)).ToArray();
        root.transform.parent = Target(target).transform;
        root.SetActive(true);
        return models;
    }

    [Fact]
    public void ChangeModel_OneModelOfLastTarget_NextPreviousCycle_ButtonsOnlyWhileItApplies()
    {
        LoadTargets("t1", "t2");
        GameObject ui = new GameObject("changeModelUI");
        // The UI is kept inactive until the next button is its child, so MyChangeModelControl
        // wakes with it.
        ui.SetActive(false);
        MyChangeModelControl control = ui.AddComponent<MyChangeModelControl>();
        GameObject nextButton = Child(ui, "next");
        ui.SetActive(true);
        GameObject[] models = Models("t1", "a", "b", "c");
        GameObject[] single = Models("t2", "d");
        EngineLoop.Step();
        // No target is tracked yet, so the switch buttons are hidden.
        Assert.False(nextButton.activeSelf);
        Func<string> shown = () => string.Join(",", models.Where(m => m.activeSelf).Select(m => m.name));

        See("t1", true);
        Assert.Equal("a", shown());
        Assert.True(nextButton.activeSelf);
        control.Next();
        Assert.Equal("b", shown());
        control.Previous();
        // From a, Previous wraps round to the last model, so b → a → c.
        control.Previous();
        Assert.Equal("c", shown());

        // With one model there is nothing to switch: no buttons.
        See("t2", true);
        Assert.True(single[0].activeSelf);
        Assert.False(nextButton.activeSelf);
        See("t2", false);
        // Losing t2 while t1 is still tracked brings back the buttons for t1, whose shown model
        // stays c.
        Assert.True(nextButton.activeSelf);
        Assert.Equal("c", shown());
        See("t1", false);
        // Once no target is tracked, the buttons go away.
        Assert.False(nextButton.activeSelf);
    }

    [Fact]
    public void NoTargetTracked_ModelButtonsCleared()
    {
        LoadTargets("t1");
        // Buttons are clones of this prefab, so they can be found as "buttonPrefab(Clone)".
        ModelActionManager.Instance.ButtonPrefab = new GameObject("buttonPrefab");
        ModelAnimateControlButton action = new GameObject("action").AddComponent<ModelAnimateControlButton>();
        GameObject part = new GameObject("part");
        action.DisableObjectsOnDisable = new[] { part };
        See("t1", true);
        ModelActionManager.Instance.AddUIButton(new List<ModelUIButton> { action });
        Assert.NotNull(GameObject.Find("buttonPrefab(Clone)"));

        See("t1", false);
        Assert.Null(GameObject.Find("buttonPrefab(Clone)"));
        // Clearing the button disables the objects listed in its DisableObjectsOnDisable.
        Assert.False(part.activeSelf);
    }
}
