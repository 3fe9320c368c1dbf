/*
 * Exercises the native-side camera calls (device on and off, focus, torch, direction, scan effect)
 * and checks the results against the CameraDevice stub's state and its log lines. The stub's log
 * line ends with the whole device state, so LastCameraLog takes the latest line for one action,
 * and the tests match its ending.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class CameraTests : SceneTest
{
    string LastCameraLog(string what)
    {
        return Logs.Last(l => l.StartsWith("Vuforia CameraDevice " + what));
    }

    [Fact]
    public void ControlCameraDevice_TurnsTheCameraOffAndOn()
    {
        // "0" and "x" turn the camera off, while "1" and "" turn it on. This differs from the
        // torch test below, where "x" means on.
        Call("UnityCallBackControlCameraDevice", "0");
        Assert.False(CameraDevice.Instance.IsActive());
        Assert.Contains(Logs, l => l.StartsWith("Vuforia CameraDevice Stop"));
        Call("UnityCallBackControlCameraDevice", "1");
        Assert.True(CameraDevice.Instance.IsActive());
        Call("UnityCallBackControlCameraDevice", "x");
        Assert.False(CameraDevice.Instance.IsActive());
        Call("UnityCallBackControlCameraDevice", "");
        Assert.True(CameraDevice.Instance.IsActive());
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_DEFAULT, CameraDevice.Instance.GetCameraDirection());
    }

    [Fact]
    public void Initialization_StartsTheStoppedTracker()
    {
        // Stopping the tracker first shows that the initialization call is what makes it active
        // again.
        ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        tracker.Stop();
        Call("UnityCallBackInitialization", "");
        Assert.True(tracker.IsActive);
    }

    [Fact]
    public void AutoFocus_SetAtStartAndOnCall_FallsBackWhenTheCameraIsOff()
    {
        Assert.Contains("Successfully enabled continuous autofocus.", Logs);
        Assert.EndsWith("focus=FOCUS_MODE_CONTINUOUSAUTO torch=False", LastCameraLog("SetFocusMode"));
        Logs.Clear();
        Call("UnityCallBackSetCAMAutoFocus", "");
        Assert.Contains("Successfully enabled continuous autofocus.", Logs);

        // With the camera switched off, the autofocus call is expected to log its fallback to
        // normal focus.
        Call("UnityCallBackControlCameraDevice", "0");
        Call("UnityCallBackSetCAMAutoFocus", "");
        Assert.Contains("Failed to enable continuous autofocus, switching to normal focus mode", Logs);
    }

    [Fact]
    public void FlashTorch_OnlyZeroOrEmptyTurnsItOff()
    {
        // Each pair is an argument and the torch state expected after it: "x" and "1" turn it on,
        // "0" and "" turn it off.
        foreach (var (arg, on) in new[] { ("x", true), ("0", false), ("1", true), ("", false) })
        {
            Call("UnityCallBackFlashTorchControl", arg);
            Assert.EndsWith("torch=" + on, LastCameraLog("SetFlashTorchMode"));
        }
    }

    [Fact]
    public void ChangeCAMDirection_SwitchesCameraRefocusesAndShowsTheBackButton()
    {
        var events = new List<MELMEVIKCameraDirectionEnum>();
        MELMEVIKCameraManager.cameraDirectionChangeEvent += events.Add;
        GameObject back = MyBackButtonManager.Instance.UIBackButton;
        Assert.False(back.activeSelf);
        Logs.Clear();

        Call("UnityCallBackChangeCAMDirection", "");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.GetCameraDirection());
        Assert.True(CameraDevice.Instance.IsActive());
        Assert.Equal(new[] { MELMEVIKCameraDirectionEnum.CAMERA_FRONT }, events);
        Assert.Contains("Successfully enabled continuous autofocus.", Logs);
        Assert.True(back.activeSelf);

        // The back button's click returns to the back camera and hides it.
        GameObject.Find("NativeInteraction").SendMessage("BackButtonClick");
        EngineLoop.Step();
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.GetCameraDirection());
        Assert.False(back.activeSelf);

        // Each call toggles the direction. After front, the back button and two more toggles
        // (front, then back), the camera is back and four direction events have been raised.
        Call("UnityCallBackChangeCAMDirection", "");
        Call("UnityCallBackChangeCAMDirection", "");
        Assert.Equal(MELMEVIKCameraDirectionEnum.CAMERA_BACK, MELMEVIKCameraManager.CurrentCameraDirection);
        Assert.Equal(4, events.Count);
    }

    [Fact]
    public void ScanEffect_ShadersAtStart_MaskSwappedByCallAndTracking()
    {
        VideoBackgroundShaderController vbsc = VideoBackgroundShaderController.Instance;
        Material mat = vbsc.BackgroundPlane.material;
        Texture border = vbsc.ScanBorderTexture = new Texture();
        Assert.Equal("mh/ScanEdge", mat.shader.name);
        // The shader is ScanEdge at start and becomes ScanBorder, with the border as its mask,
        // within 0.6 seconds.
        EngineLoop.Run(0.6f);
        Assert.Equal("mh/ScanBorder", mat.shader.name);
        Assert.Same(border, mat.GetTexture("_MaskTex"));

        Call("UnityCallBackSetEdgeScanEffet", "0");
        Assert.Null(mat.GetTexture("_MaskTex"));
        Call("UnityCallBackSetEdgeScanEffet", "1");
        Assert.Same(border, mat.GetTexture("_MaskTex"));

        WriteDataSet("ds", "t1");
        Call("UnityCallBackLoadDSToScene", DataSetJson(1, "ds", ("t1", "")));
        EngineLoop.Run(0.1f);
        // Finding the target clears the mask, and losing it puts the border back.
        See("t1", true);
        Assert.Null(mat.GetTexture("_MaskTex"));
        See("t1", false);
        Assert.Same(border, mat.GetTexture("_MaskTex"));
    }
}
