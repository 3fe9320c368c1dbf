// The host's scene: what a Unity scene of the app holds before any data set or asset bundle is
// loaded. Not part of the app; the host and the tests build it the same way.
using UnityEngine;
using Vuforia;

public static class HostScene
{
    /// <summary>
    /// Builds the AR camera, the object named NativeInteraction with the managers that the native
    /// app's calls reach, and VRManager on an object of its own. Components are added while their
    /// object is inactive and woken together, as a scene loads.
    /// </summary>
    public static void Build()
    {
        GameObject arCamera = new GameObject("ARCamera");
        arCamera.AddComponent<Camera>();
        arCamera.AddComponent<VuforiaBehaviour>();

        GameObject root = new GameObject("NativeInteraction");
        root.SetActive(false);
        root.AddComponent<NativeInteraction>();
        root.AddComponent<MELMEVIKAppConfigManager>();
        root.AddComponent<MPDSManager>();
        root.AddComponent<MPABManager>();
        root.AddComponent<AssetLocalLoadTool>();
        root.AddComponent<ABDownTool>();
        root.AddComponent<AutoFocus>();
        TrackedOutOfManager trackedOutOf = root.AddComponent<TrackedOutOfManager>();
        trackedOutOf.OutOfCamera = child(root, "OutOfCamera").AddComponent<Camera>();
        trackedOutOf.OutOfCamera.enabled = false;
        root.AddComponent<VuforiaTrackManagerMelmevik>();
        root.AddComponent<ModelActionManager>();
        root.AddComponent<ModelAudioManager>();
        root.AddComponent<VideoBackgroundShaderController>().BackgroundPlane = child(root, "BackgroundPlane").AddComponent<MeshRenderer>();
        ShareRECToolKit rec = root.AddComponent<ShareRECToolKit>();
        rec.InfoLabel = child(root, "InfoLabel").AddComponent<UILabel>();
        rec.ButtonBoard = child(root, "ButtonBoard");
        root.AddComponent<RECVideoWaterSignManager>().WaterTexture = child(root, "WaterTexture").AddComponent<UITexture>();
        root.AddComponent<MELMEVIKChangeCameraDirection>();
        root.AddComponent<CaptuerScreen>();
        root.AddComponent<TrackStatisticsManager>();
        // The scene sets the condition to the loader's bundle error, so other error logs are not reported.
        root.AddComponent<LogCatchToolKit>().ConditionMessage = "加载本地ab资源出错";
        root.AddComponent<MyBackButtonManager>().UIBackButton = child(root, "UIBackButton");

        GameObject vr = new GameObject("VRManager");
        vr.SetActive(false);
        VRManager vrManager = vr.AddComponent<VRManager>();
        vrManager.VRRoot = child(vr, "VRRoot");
        vrManager.VRCamera = child(vr, "VRCamera").AddComponent<Camera>();

        root.SetActive(true);
        vr.SetActive(true);
    }

    static GameObject child(GameObject parent, string name)
    {
        GameObject gobj = new GameObject(name);
        gobj.transform.parent = parent.transform;
        return gobj;
    }
}
