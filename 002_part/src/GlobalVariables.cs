using UnityEngine;


public abstract partial class GlobalVariables
{
    /// <summary>
    /// 原始服务地址，用于服务器挂掉是，保障软件使用不会引发错误
    /// </summary>
    static readonly string originalServerRootURL = "http://192.168.2.93:8888";

    /// <summary>
    /// 轮到服务Root地址，一旦设置了该值，那么原始服务地址将不会发挥作用，除非请求数据失败
    /// </summary>
    static string serverRootURL = string.Empty;
    /// <summary>
    /// CDN服务器，这是一个回退的服务器
    /// </summary>
    static string cdnServerRootURL = string.Empty;

    /// <summary>
    /// 客户端标识
    /// </summary>
    static string clientIdentify = "1";

    /// <summary>
    /// 获取AR的远程请求地址
    /// </summary>
    public static string GetARTargetInfoURL
    {
        // Built on each read, so it follows a later change of ServerRootURL.
        get { return ServerRootURL + "/vuforiaTarget/getTargetsById?dataSetId="; }
    }
    

    //--------------------------

    /// <summary>
    /// 本地根目录，设置好本地根目录后相对路径将生效
    /// </summary>
    public static readonly string LocalRoot = string.Empty;
    /// <summary>
    /// 本地数据集信息文件名
    /// </summary>
    public static readonly string DataSetInfoFileName = "datasetInfo.info";
    /// <summary>
    /// 本地所有Asset信息清单
    /// </summary>
    public static readonly string AssetBundlesInfoFileName = "assetInfo.info";
    /// <summary>
    /// 本地存储ARTargetInfo信息总目录
    /// </summary>
    private static readonly string arTargetInfoFolderPathRelative = "/artars";
    /// <summary>
    /// 本地存储数据集所有数据集总目录
    /// </summary>
    private static readonly string dataSetFolderPathRelative = "/datasets";
    /// <summary>
    /// 本地存储所有下载的Asset总目录
    /// </summary>
    private static readonly string assetsFolderPathRelative = "/assetbs";
    /// <summary>
    /// 本地存储Virtual Reality的Asset总目录
    /// </summary>
    private static readonly string vrAssetFolderPathRelative = "/vrAssets";

    /// <summary>
    /// -1 marks a value not yet computed. The getters fill it in on first read and cache it from
    /// then on.
    /// </summary>
    private static float screenWith = -1f;
    private static float screenHeight = -1f;
    private static float widthScaleRate = -1f;
    /// <summary>
    /// 高度尺寸比例 根据手机的屏幕高度和1080之比得出
    /// </summary>
    private static float heightScaleRate = -1f;

    /// <summary>
    /// Application.persistentDataPath is only available at runtime, so LocalRoot is set here rather
    /// than in its initializer.
    /// </summary>
    static GlobalVariables()
    {
        LocalRoot = Application.persistentDataPath;
    }

}
