/*
 * Exposes server addresses, request URLs, local storage paths and screen measurements as static
 * properties that are built or cached on read. URLs are composed from ServerRootURL, the client
 * identifier and the Unity version each time they are read, so setting ServerRootURL or
 * ClientIdentify changes every later URL. Paths join LocalRoot, which the static constructor sets
 * to Application.persistentDataPath, with the file names and folder fields declared in the other
 * part of this partial class. Screen values are read once and then cached.
 */
using UnityEngine;

public abstract partial class GlobalVariables
{

    /// <summary>
    /// 服务地址根路径
    /// </summary>
    public static string ServerRootURL
    {
        get
        {
            // An empty or null override falls back to the built-in address, so assigning
            // string.Empty restores the default.
            if (string.IsNullOrEmpty(serverRootURL))
            {
                return originalServerRootURL;
            }
            return serverRootURL;
        }
        set { serverRootURL = value; }
    }
    /// <summary>
    /// CDN服务器Root地址
    /// </summary>
    public static string CDNServerRootURL
    {
        get { return cdnServerRootURL; }
        set { cdnServerRootURL = value; }
    }

    /// <summary>
    /// 客户端标识，当前设置为1
    /// </summary>
    public static string ClientIdentify
    {
        // The getter is private, so the identifier can be set from outside but is only read here,
        // inside the composed URLs.
        private get { return clientIdentify; }
        set { clientIdentify = value; }
    }
    /// <summary>
    /// 获取数据集信息的远程请求URL
    /// </summary>
    public static string GetDataSetInfoURL
    {
        // The result is ServerRootURL, then the path, then the query with clientIdentify and the
        // Unity version string appended; values are inserted without URL encoding.
        get { return ServerRootURL + "/vuforiaDataSet/getVuforiaDataSetNew?clientIdentify=" + ClientIdentify + "&assetForUnityVersionNum=" + CurrentUnityVersion; }
    }
    /// <summary>
    /// 获取AssetInfo信息的远程请求URL
    /// </summary>
    public static string GetAssetInfoURL
    {
        get { return ServerRootURL + "/assetinfo/getassetinfowithparams?clientIdentify=" + ClientIdentify + "&clientVersion=" + CurrentUnityVersion; }
    }
    /// <summary>
    /// 当前Unity版本信息
    /// </summary>
    public static string CurrentUnityVersion
    {
        get
        {
            return Application.unityVersion;
        }
    }

    /// <summary>
    /// 数据集本次文件存储路径
    /// </summary>
    public static string DataSetInfoFilePath
    {
        // File paths add a slash between root and name, while the folder fields already begin with
        // one, so both kinds come out as root/name.
        get { return LocalRoot + "/" + DataSetInfoFileName; }
    }
    /// <summary>
    /// AssetInfo本地记录路径
    /// </summary>
    public static string AssetBundlesInfoFilePath
    {
        get { return LocalRoot + "/" + AssetBundlesInfoFileName; }
    }
    /// <summary>
    /// ARTar所有目标集合存储的文件夹路径
    /// </summary>
    public static string ARTargetInfoFolderPathRelative
    {
        get { return LocalRoot + arTargetInfoFolderPathRelative; }
    }
    /// <summary>
    /// DataSet存储文件所有目标集合存储的文件夹路径
    /// </summary>
    public static string DataSetFolderPathRelative
    {
        get { return LocalRoot + dataSetFolderPathRelative; }
    }
    /// <summary>
    /// Asset存储文件文件夹路径，所有下载的Asset存储至该文件夹
    /// </summary>
    public static string AssetsFolderPathRelative
    {
        get { return LocalRoot + assetsFolderPathRelative; }
    }
    /// <summary>
    /// Virtual Reality存储的Asset存储至该文件夹
    /// </summary>
    public static string VRAssetFolderPathRelative
    {
        get { return LocalRoot + vrAssetFolderPathRelative; }
    }
    /// <summary>
    /// 当前屏幕宽度
    /// </summary>
    public static float ScreenWith
    {
        get
        {
            // The field starts at -1, so the first read caches Screen.width; later changes of
            // screen size are not picked up.
            if (screenWith <= 0)
            {
                screenWith = Screen.width;
            }
            return screenWith;
        }
    }
    /// <summary>
    /// 当前屏幕高度
    /// </summary>
    public static float ScreenHeight
    {
        get
        {
            if (screenHeight <= 0)
            {
                screenHeight = Screen.height;
            }
            return screenHeight;
        }
    }
    /// <summary>
    /// 宽度尺寸比例 根据手机的屏幕宽度和1080之比得出
    /// </summary>    
    public static float WidthScaleRate
    {
        get
        {
            if (widthScaleRate <= 0)
            {
                // Reads Screen.width directly rather than ScreenWith. A width of 720 gives 720 /
                // 1080 = 0.667, and 1080 gives 1.0.
                widthScaleRate = Screen.width / 1080f;
            }
            return widthScaleRate;
        }
    }
    /// <summary>
    /// 高度尺寸比例 根据手机的屏幕高度和1080之比得出
    /// </summary>    
    public static float HeightScaleRate
    {
        get
        {
            if (heightScaleRate <= 0)
            {
                heightScaleRate = Screen.height / 1080f;
            }
            return heightScaleRate;
        }
    }
}
