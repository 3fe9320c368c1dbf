/// <summary>
/// 下载资源消息（UnityAction_DownAssetBundle）的内容：资源，识别库id，识别库待更新列表，全部不存在的资源列表
/// </summary>
public class bo<T1, T2, T3, T4>
{
    public bo(T1 asset, T2 datasetId, T3 datasetUpdateList, T4 allNotExistAssetList)
    {
        this.asset = asset;
        this.datasetId = datasetId;
        this.datasetUpdateList = datasetUpdateList;
        this.allNotExistAssetList = allNotExistAssetList;
    }

    /// <summary>
    /// 资源
    /// </summary>
    public T1 asset { get; }
    /// <summary>
    /// 识别库id
    /// </summary>
    public T2 datasetId { get; }
    /// <summary>
    /// 识别库待更新的资源列表
    /// </summary>
    public T3 datasetUpdateList { get; }
    /// <summary>
    /// 全部本地不存在的资源列表
    /// </summary>
    public T4 allNotExistAssetList { get; }
}
