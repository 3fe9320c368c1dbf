/// <summary>
/// 传感器事件类型
/// </summary>
public enum SensorEnum
{
    /// <summary>
    /// 陀螺仪（摇动）
    /// </summary>
    Gryo
}
