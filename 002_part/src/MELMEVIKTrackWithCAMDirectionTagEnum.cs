/// <summary>
/// 识别物子物体所属的摄像头标记；未标记的子物体不参与按摄像头显示
/// </summary>
public enum MELMEVIKTrackWithCAMDirectionTagEnum
{
    CAM_FRONT,
    CAM_BACK
}
