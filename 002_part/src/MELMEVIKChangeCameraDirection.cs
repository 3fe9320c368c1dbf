/*
 * Switches the camera when ChangeCamDirection is called or from the inspector context menu. It
 * either toggles between front and back or goes to TargetDirection, and hands the switch to
 * MELMEVIKCameraManager.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// 用于切换相机方向,只能用于AR手机客户端
/// </summary>
public class MELMEVIKChangeCameraDirection : MonoBehaviour
{
    public static MELMEVIKChangeCameraDirection Instance;

    /// <summary>
    /// 切换至某个摄像头类型
    /// </summary>
    public MELMEVIKCameraDirectionEnum TargetDirection;

    public bool Reverse = true;

    void Awake()
    {
        // The last instance to wake becomes Instance.
        Instance = this;
    }

    void Start()
    {
    }
    void Update()
    {
    }

    /// <summary>
    /// 用于切换相机方向
    /// </summary>
    public void ChangeCamDirection()
    {
        OnClick();
    }

    [ContextMenu("切换相机方向")]
    void OnClick()
    {
        // With Reverse, front goes to back and any other recorded direction goes to front;
        // TargetDirection is then ignored.
        if (Reverse)
        {
            if (MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT)
            {
                changeCamDirection(MELMEVIKCameraDirectionEnum.CAMERA_BACK);
            }
            else
            {
                changeCamDirection(MELMEVIKCameraDirectionEnum.CAMERA_FRONT);
            }
        }
        else
        {
            changeCamDirection(TargetDirection);
        }

    }

    private void changeCamDirection(MELMEVIKCameraDirectionEnum targetDirc)
    {
        // Any value other than CAMERA_FRONT selects the back camera.
        if (targetDirc == MELMEVIKCameraDirectionEnum.CAMERA_FRONT)
        {
            MELMEVIKCameraManager.ChangerCameraDirection(CameraDevice.CameraDirection.CAMERA_FRONT);
            Debug.LogWarning("将摄像头切换到前置相机");
        }
        else
        {
            MELMEVIKCameraManager.ChangerCameraDirection(CameraDevice.CameraDirection.CAMERA_BACK);
            Debug.LogWarning("将摄像头切换到后置相机");
        }

    }
}
