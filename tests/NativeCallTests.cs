/*
 * Tests that pass native callback names to Call and check the results through Logs, the messages
 * read by Sent and Statuses, and files under DataPath. They cover asset unloading, screenshots,
 * Vuforia target hints, tracker start and stop, and the first-use and focus mode settings kept in
 * mp_config.xml.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ValnoLor;
using Vuforia;
using Xunit;

public class NativeCallTests : SceneTest
{
    [Fact]
    public void GCCollect_UnloadsUnusedAssets()
    {
        Call("UnityCallBackGCCollect", "");
        Assert.Contains("Resources.UnloadUnusedAssets", Logs);
    }

    [Fact]
    public void StartShotScreen_WritesPngInShotsAndReportsItsPath()
    {
        // A shot reports status 2 with the image path, and the same path is kept as
        // CaptuerScreen.CurrentImagePath.
        Call("UnityCallBackStartShotScreen", "");
        var shot = Sent("UnityAction_ShotScreen").Single();
        Assert.Equal(2, (int)shot["status"]);
        string path = (string)shot["objects"]["imagePath"];
        Assert.Equal(Path.Combine(DataPath, "Shots"), Path.GetDirectoryName(path));
        // 0x89 is the first byte of the PNG signature, so the file was written as a PNG.
        Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
        Assert.Equal(path, CaptuerScreen.CurrentImagePath);
    }

    [Fact]
    public void TrackedCounts_SetHints_NonNumberIgnored()
    {
        Call("UnityCallBackSetTrackedImageCount", "5");
        Call("UnityCallBackSetTrackedObjectCount", "2");
        // "five" is not a number, so no hint is logged for it. SetImageTargetCountTo3 then sets
        // both hints to 3, making four hint lines in order.
        Call("UnityCallBackSetTrackedImageCount", "five");
        VuforiaTrackManagerMelmevik.Instance.SetImageTargetCountTo3();
        Assert.Equal(new[] {
            "Vuforia SetHint HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS = 5", "Vuforia SetHint HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS = 2",
            "Vuforia SetHint HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS = 3", "Vuforia SetHint HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS = 3" },
            Logs.Where(l => l.StartsWith("Vuforia SetHint")));
    }

    [Fact]
    public void Tracker_StopStartRestart_RaiseStatusOnlyOnChange()
    {
        var changes = new List<bool>();
        MELMEVIKTrackableManager.onTrackableStatusChangedHandler += changes.Add;
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        // The first start raises nothing because the tracker is already running. Stop raises
        // false, the repeated stop raises nothing, start raises true, and restart raises false
        // then true.
        Call("UnityCallBackSetTrackerStart", "");
        Call("UnityCallBackSetTrackerStop", "");
        Assert.False(tracker.IsActive);
        Call("UnityCallBackSetTrackerStop", "");
        Call("UnityCallBackSetTrackerStart", "");
        Assert.True(tracker.IsActive);
        Call("UnityCallBackSetTrackerRestart", "");
        Assert.True(tracker.IsActive);
        Assert.Equal(new[] { false, true, false, true }, changes);
    }

    [Fact]
    public void FirstUse_MarksTheAppUsed()
    {
        string config = Path.Combine(DataPath, "mp_config.xml");
        // With the config deleted, the first-use call writes a new file marked firstUse="1", after
        // which the app no longer counts as first used.
        File.Delete(config);
        Call("UnityCallBackFirstUse", "");
        Assert.Contains("firstUse=\"1\"", File.ReadAllText(config));
        Assert.False(MELMEVIKAppConfigManager.Instance.CheckIsFirstUsed());
    }

    [Fact]
    public void AppConfig_FirstUseOnceAndFocusModelKeptInTheConfig()
    {
        MELMEVIKAppConfigManager cfg = MELMEVIKAppConfigManager.Instance;
        File.WriteAllText(Path.Combine(DataPath, "mp_config.xml"), "<List><item firstUse=\"0\" /></List>");
        // The first check sees firstUse="0" and returns true. It also marks the app used, so the
        // second check returns false.
        Assert.True(cfg.CheckIsFirstUsed());
        Assert.False(cfg.CheckIsFirstUsed());

        // -1 means no focus mode has been saved yet.
        Assert.Equal(-1, cfg.GetCameraFocusModelInt());
        cfg.SetCameraFocusModel(2);
        // The XML tool is shared; another user pointing it elsewhere does not lose the value.
        XMLToolKit.getInstance(Path.Combine(DataPath, "other.xml"));
        Assert.Equal(2, cfg.GetCameraFocusModelInt());
        // After a restart the saved value is read before any other config call.
        Assert.Equal(2, new GameObject("config").AddComponent<MELMEVIKAppConfigManager>().GetCameraFocusModelInt());
    }
}
