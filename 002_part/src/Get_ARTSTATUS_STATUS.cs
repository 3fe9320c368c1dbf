/// <summary>
/// 发给原生的消息状态（UnityActionSerialzer.status）：-1错误，0信息，1、2进度
/// </summary>
public enum Get_ARTSTATUS_STATUS
{
    ERROR = -1,
    MESSAGE = 0,
    UPDATE = 1,
    COMPLETE = 2,
    /// <summary>
    /// 脱卡内容已准备好，需原生自己开始脱卡显示
    /// </summary>
    NO_AR_CAN_SHOW = 3
}
