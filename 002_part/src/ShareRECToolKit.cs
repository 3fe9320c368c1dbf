/*
 * Drives the ShareREC screen recorder and mirrors its state to the UI and to native code. Public
 * methods start, pause, stop or cancel recording, and the recorder then raises its state events.
 * Each handler shows a message in InfoLabel, toggles ButtonBoard and sends a UnityActionSerialzer
 * through NativeInteraction.SendNativeAction. isCancelFlag is the only state kept between calls:
 * CancelREC sets it, and the stopping and stopped handlers read it to choose which stop message
 * goes out.
 */
using UnityEngine;
using cn.sharerec;

public class ShareRECToolKit : MonoBehaviour {

    public static ShareRECToolKit Instance;
    public UILabel InfoLabel;
    public GameObject ButtonBoard;
    /// <summary>
    /// True from CancelREC until the next stopped event, which clears it.
    /// </summary>
    private bool isCancelFlag = false;

    void Awake() {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
        // The handlers are added at Start and removed again in OnDestroy.
        ShareREC.OnRecorderPausedHandler += pausedHandler;
        ShareREC.OnRecorderPausingHandler += pauseingHandler;
        ShareREC.OnRecorderResumedHandler += resumedHandler;
        ShareREC.OnRecorderResumingHandler += resumeingHandler;
        ShareREC.OnRecorderStartingHandler += startingHandler;
        ShareREC.OnRecorderStartedHandler+=startedHandler;
        ShareREC.OnRecorderStoppedHandler += stopedHandler;
        ShareREC.OnRecorderStoppingHandler += stopingHandler;
        ShareREC.OnErrorHandler += errorHandler;
    }

    void OnDestroy() {
        ShareREC.OnRecorderPausedHandler -= pausedHandler;
        ShareREC.OnRecorderPausingHandler -= pauseingHandler;
        ShareREC.OnRecorderResumedHandler -= resumedHandler;
        ShareREC.OnRecorderResumingHandler -= resumeingHandler;
        ShareREC.OnRecorderStartingHandler -= startingHandler;
        ShareREC.OnRecorderStartedHandler -= startedHandler;
        ShareREC.OnRecorderStoppedHandler -= stopedHandler;
        ShareREC.OnRecorderStoppingHandler -= stopingHandler;
        ShareREC.OnErrorHandler -= errorHandler;
    }

    /// <summary>
    /// An error shows the button board, reports Action_REC_Error and hides the watermark, the same
    /// board and watermark handling StopREC performs.
    /// </summary>
    void errorHandler() {
        this.SetGameObjectState(ButtonBoard, true);
        showMessage("出错");
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is error,can not start rec",
            status = (int)UnityActionRecStatusIndex.Action_REC_Error
        });
        if (RECVideoWaterSignManager.Instance!=null)
        {
            RECVideoWaterSignManager.Instance.HideRECWaterSign();
        }
    }

    /// <summary>
    /// Pausing and paused both report Action_REC_PAUSE, so native code can tell them apart only by
    /// the message text. Resuming and resumed, and starting and started, are paired the same way.
    /// </summary>
    void pausedHandler() {
        showMessage("已暂停");
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is paused",
            status = (int)UnityActionRecStatusIndex.Action_REC_PAUSE
        });
    }
    /// <summary>
    /// The board is shown on pausing, stopping, stopped and error, and hidden on resuming and
    /// starting, so its buttons appear only while recording is not running.
    /// </summary>
    void pauseingHandler() {
        showMessage("正在暂停");
        this.SetGameObjectState(ButtonBoard, true);
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is pauseing",
            status = (int)UnityActionRecStatusIndex.Action_REC_PAUSE
        });
    }
    void resumedHandler() {
        showMessage("已恢复录制");
        this.SetGameObjectState(ButtonBoard, false);
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is resumed",
            status = (int)UnityActionRecStatusIndex.Action_REC_RESUME
        });
    }
    void resumeingHandler() {
        showMessage("正在恢复录制");
        this.SetGameObjectState(ButtonBoard, false);
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is resumeing",
            status = (int)UnityActionRecStatusIndex.Action_REC_RESUME
        });
    }
    void startingHandler() {
        showMessage("正在开始录制");
        this.SetGameObjectState(ButtonBoard, false);
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is starting",
           status=(int)UnityActionRecStatusIndex.Action_REC_Start
        });
    }
    void startedHandler() {
        showMessage("已经开始录制");
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
            actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
            message = "rec is started",
            status = (int)UnityActionRecStatusIndex.Action_REC_Start
        });
    }
    void stopedHandler() {
        this.SetGameObjectState(ButtonBoard, true);
        // The newest recording is taken to be the last id in ListLocalVideos. Its path and id
        // travel to native code inside an anonymous object in objects.
        long[] longs = ShareREC.ListLocalVideos();
       long videoId= longs[longs.Length - 1];
       string videoPath = ShareREC.GetLocalVideoPath(videoId);
        showMessage("已停止录制:" + videoPath);
        // A cancelled recording sends no stopped message, and the flag is cleared afterwards so
        // the next stop reports normally.
        if (!isCancelFlag)
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
                actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
                message = "rec is stoped",
                status = (int)UnityActionRecStatusIndex.Action_REC_Stop,
                objects=new { videoPath, videoId }
            });
        }
        isCancelFlag = false;
    }
    void stopingHandler() {
        showMessage("正在停止录制");
        this.SetGameObjectState(ButtonBoard, true);
        // Only a cancel sends this stopping message. When the recorder raises both events, native
        // code gets one Action_REC_Stop per stop: stopped with the video for a normal stop, and
        // stopping without it for a cancel.
        if (isCancelFlag)
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_REC,
                actionNameString = UnityActionEnum.UnityAction_REC.ToString(),
                message = "rec is stopping",
                status = (int)UnityActionRecStatusIndex.Action_REC_Stop,
            });
        }
    }

	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// 当前录屏组件开启关闭话筒
    /// </summary>
    /// <param name="turnOn">true:话筒开 false 话筒关</param>
    public void SetMicPhoneTurnOn(bool turnOn) {
        cn.sharerec.ShareRECImpl.SetRecordAudioFromMicTurnOn(turnOn);
    }

    [ContextMenu("开始录屏")]
    public void StartREC(string waterPicPath="") {

        // The watermark load starts only when a path is given and a RECVideoWaterSignManager
        // exists. It runs as a coroutine, so recording can begin before the image appears.
        if (RECVideoWaterSignManager.Instance != null&&!string.IsNullOrEmpty(waterPicPath))
        {
            RECVideoWaterSignManager.Instance.LoadWaterPic(waterPicPath);
        }
        this.SetGameObjectState(ButtonBoard, false);
        cn.sharerec.ShareREC.StartRecorder();
    }

    public void CancelREC()
    {
        // Set before StopRecorder so that the stopping and stopped handlers see it, even if the
        // recorder raises them during the call.
        isCancelFlag = true;
        ShareREC.StopRecorder();
    }

    public void PauseREC()
    {
        ShareREC.PauseRecorder();
        this.SetGameObjectState(ButtonBoard, true);
    }

    [ContextMenu("结束录屏")]
    public void StopREC()
    {
        ShareREC.StopRecorder();
        // The watermark is hidden right after the stop request, without waiting for the stopped
        // event.
        if (RECVideoWaterSignManager.Instance != null)
        {
            RECVideoWaterSignManager.Instance.HideRECWaterSign();
        }
        this.SetGameObjectState(ButtonBoard, true);
    }

    /// <summary>
    /// 打开录屏管理界面
    /// </summary>
    public void OpenVideoCenterUI() {
        ShareREC.ShowVideoCenter();
    }

    /// <summary>
    /// A missing InfoLabel only skips the text; the native messages are still sent.
    /// </summary>
    private void showMessage(string msg) {
        if (InfoLabel != null)
        {
            InfoLabel.text = msg;
        }
    }
}
