/*
 * Sends each non-null TrackStatisticsModel to the native app as a TrackStatistics message with
 * MESSAGE status, with the model itself as objects; a null model sends nothing. Each Awake points
 * Instance at the latest component.
 */
using UnityEngine;

/// <summary>
/// 识别统计管理：每条统计通过NativeInteraction发给原生记录
/// </summary>
public class TrackStatisticsManager : MonoBehaviour
{
    public static TrackStatisticsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 记录一条识别统计
    /// </summary>
    public void StatisticsTrackInfo(TrackStatisticsModel model)
    {
        if (model == null)
            return;
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_TrackStatistics,
            actionNameString = UnityActionEnum.UnityAction_TrackStatistics.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.MESSAGE,
            message = "track statistics...",
            objects = model,
        });
    }
}
