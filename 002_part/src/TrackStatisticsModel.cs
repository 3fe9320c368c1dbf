/// <summary>
/// 一次识别统计
/// </summary>
public class TrackStatisticsModel
{
    /// <summary>
    /// 是否识别到（false为丢失）
    /// </summary>
    public bool Trackable { get; set; }
    /// <summary>
    /// 资源id
    /// </summary>
    public int AssetId { get; set; }
    /// <summary>
    /// 识别库id
    /// </summary>
    public int DataSetId { get; set; }
    /// <summary>
    /// 识别库中引用该资源的识别图id，没有时为0
    /// </summary>
    public int TargetTrackId { get; set; }
    /// <summary>
    /// 资源是否已在本地
    /// </summary>
    public bool ExistLocal { get; set; }
    /// <summary>
    /// 是否由Unity加载（false为交给原生加载）
    /// </summary>
    public bool UnityEngineLoad { get; set; }
    /// <summary>
    /// 附加信息
    /// </summary>
    public object objects { get; set; }
}
