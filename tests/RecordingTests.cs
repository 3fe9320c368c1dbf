/*
 * Tests that drive ShareREC recording through native callbacks. Each step is checked through the
 * statuses of the UnityAction_REC messages, the toolkit's info label and button board, and the
 * watermark texture. The properties read the singletons again on every access, so they follow a
 * toolkit that a test has replaced. Rec lists the statuses in the order they were sent.
 */
using System.IO;
using System.Linq;
using cn.sharerec;
using UnityEngine;
using Xunit;

public class RecordingTests : SceneTest
{
    GameObject board { get { return ShareRECToolKit.Instance.ButtonBoard; } }
    UILabel label { get { return ShareRECToolKit.Instance.InfoLabel; } }
    UITexture water { get { return RECVideoWaterSignManager.Instance.WaterTexture; } }

    int[] Rec() { return Statuses("UnityAction_REC"); }

    [Fact]
    public void Record_StartPauseResumeStop_ReportsEachStepAndTheVideo()
    {
        string pic = Path.Combine(DataPath, "water.png");
        // Any existing file at the path is loaded as the watermark, which is then shown while
        // recording.
        File.WriteAllBytes(pic, new byte[] { 1, 2, 3 });
        Call("UnityCallBackRECMicphoneSwitch", "1");
        Call("UnityCallBackRECStart", pic);
        EngineLoop.Step();
        // Starting reports status 0 twice. The board is hidden and the watermark shown until the
        // recording stops or pauses.
        Assert.Equal(new[] { 0, 0 }, Rec());
        Assert.Equal("已经开始录制", label.text);
        Assert.False(board.activeSelf);
        Assert.True(water.gameObject.activeSelf);
        Assert.NotNull(water.mainTexture);

        Call("UnityCallBackRECPause", "");
        Assert.Equal(new[] { 0, 0, 1, 1 }, Rec());
        Assert.Equal("已暂停", label.text);
        Assert.True(board.activeSelf);

        // A start while paused reports 2 twice and hides the board again.
        Call("UnityCallBackRECStart", "");
        Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, Rec());
        Assert.False(board.activeSelf);

        // Stopping reports status 3 with the video path and id. With the mic switched on before
        // the start, the video file records "mic on".
        Call("UnityCallBackRECStop", "");
        var stopped = Sent("UnityAction_REC").Last();
        Assert.Equal(3, (int)stopped["status"]);
        string video = (string)stopped["objects"]["videoPath"];
        Assert.Equal(1L, (long)stopped["objects"]["videoId"]);
        Assert.Contains("mic on", File.ReadAllText(video));
        Assert.Equal("已停止录制:" + video, label.text);
        Assert.True(board.activeSelf);
        Assert.False(water.gameObject.activeSelf);

        ShareRECToolKit.Instance.OpenVideoCenterUI();
        Assert.Contains("ShareREC video center shown with 1 videos", Logs);
    }

    [Fact]
    public void Cancel_ReportsStoppingWithoutVideo_NextStopReportsAgain()
    {
        Call("UnityCallBackRECStart", "");
        // A cancel right after starting reports a single 3 with a stopping message and no video
        // fields.
        Call("UnityCallBackRECCancel", "");
        var last = Sent("UnityAction_REC").Last();
        Assert.Equal("rec is stopping", (string)last["message"]);
        Assert.Equal(new[] { 0, 0, 3 }, Rec());

        Call("UnityCallBackRECStart", "");
        Call("UnityCallBackRECStop", "");
        // The next full recording reports video id 2.
        Assert.Equal(2L, (long)Sent("UnityAction_REC").Last()["objects"]["videoId"]);

        // A toolkit destroyed with its scene no longer reports; the next one reports once.
        Object.DestroyImmediate(ShareRECToolKit.Instance);
        new GameObject("rec").AddComponent<ShareRECToolKit>();
        EngineLoop.Step();
        // Old messages are cleared so that only reports from the new toolkit are counted. A single
        // 0,0 pair shows the destroyed toolkit sends nothing.
        Messages.Clear();
        Call("UnityCallBackRECStart", "");
        Assert.Equal(new[] { 0, 0 }, Rec());
    }

    [Fact]
    public void Errors_MicSwitchAndHide()
    {
        // A missing watermark leaves it hidden; recording starts anyway.
        Call("UnityCallBackRECStart", Path.Combine(DataPath, "water.png"));
        Assert.Contains(Logs, l => l.StartsWith("water sign pic's path load error"));
        Assert.False(water.gameObject.activeSelf);
        // Starting again is the recorder's error: buttons back, error reported, watermark hidden.
        water.gameObject.SetActive(true);
        Call("UnityCallBackRECStart", "");
        Assert.Equal(new[] { 0, 0, 4 }, Rec());
        Assert.True(board.activeSelf);
        Assert.False(water.gameObject.activeSelf);
        water.gameObject.SetActive(true);
        Call("UnityCallBackHideRECWaterSignPic", "");
        Assert.False(water.gameObject.activeSelf);

        // Each switch call logs the mic state: "x" and "1" turn it on, while "0" and an empty
        // string turn it off.
        foreach (var (arg, on) in new[] { ("x", "on"), ("0", "off"), ("1", "on"), ("", "off") })
        {
            Call("UnityCallBackRECMicphoneSwitch", arg);
            Assert.Equal("ShareREC record audio from mic: " + on, Logs.Last(l => l.StartsWith("ShareREC record audio")));
        }
    }
}
