/// <summary>
/// 摄像头方向（前置/后置）
/// </summary>
public enum MELMEVIKCameraDirectionEnum
{
    CAMERA_FRONT,
    CAMERA_BACK
}
