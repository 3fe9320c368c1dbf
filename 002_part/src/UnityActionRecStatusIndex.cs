/// <summary>
/// 录屏消息（UnityAction_REC）的状态
/// </summary>
public enum UnityActionRecStatusIndex
{
    /// <summary>
    /// No explicit values: Start is 0, through Error at 4.
    /// </summary>
    Action_REC_Start,
    Action_REC_PAUSE,
    Action_REC_RESUME,
    Action_REC_Stop,
    Action_REC_Error
}
