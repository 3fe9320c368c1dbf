/*
 * Holds the app's record of which camera is in use and restarts the Vuforia camera on a requested
 * side. Setting CurrentCameraDirection always raises cameraDirectionChangeEvent, even when the
 * value is unchanged, so listeners are told after every switch.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 摄像头方向管理
/// </summary>
public abstract class MELMEVIKCameraManager
{
    protected MELMEVIKCameraManager() { }
    /// <summary>
    /// 相机方向切换和事件回调
    /// </summary>
    /// <param name="directionCam"></param>
    public delegate void CameraDirectionChangeHandler(MELMEVIKCameraDirectionEnum directionCam);
    /// <summary>
    /// 相机方向切换引发的事件，用来通知其他扫描Target更换相机方向
    /// </summary>
    public static event CameraDirectionChangeHandler cameraDirectionChangeEvent;
    /// <summary>
    /// 当前摄像头方向
    /// </summary>
    private static MELMEVIKCameraDirectionEnum currentCameraDirection = MELMEVIKCameraDirectionEnum.CAMERA_BACK;
    /// <summary>
    /// 当前摄像头方向Setter，设置后通知方向变更事件
    /// </summary>
    public static MELMEVIKCameraDirectionEnum CurrentCameraDirection
    {
        get { return currentCameraDirection; }
        set
        {
            currentCameraDirection = value;
            if (cameraDirectionChangeEvent != null)
                cameraDirectionChangeEvent(currentCameraDirection);
        }
    }
    /// <summary>
    /// 用于改变Vuforia识别时启动的摄像头 前置或后置
    /// </summary>
    /// <param name="targetCameraDirection"></param>
    public static void ChangerCameraDirection(CameraDevice.CameraDirection targetCameraDirection)
    {
        // The camera is stopped and deinitialised before Init with the new direction, then started
        // again; focus is set again after the restart.
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        CameraDevice.Instance.Init(targetCameraDirection);
        CameraDevice.Instance.Start();
        // Any direction other than CAMERA_FRONT is recorded as CAMERA_BACK.
        if (targetCameraDirection != CameraDevice.CameraDirection.CAMERA_FRONT)
        {
            CurrentCameraDirection = MELMEVIKCameraDirectionEnum.CAMERA_BACK;
        }
        else
        {
            CurrentCameraDirection = MELMEVIKCameraDirectionEnum.CAMERA_FRONT;
        }
        Debug.LogWarning("切换摄像头后的状态:  " + CameraDevice.Instance.GetCameraDirection() + "|CGW相机管理里：" + CurrentCameraDirection);
        // Skipped when no AutoFocus has woken.
        if (AutoFocus.Instance != null)
            AutoFocus.Instance.SwitchAutofocus(true);
    }
}
