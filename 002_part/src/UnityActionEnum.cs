/// <summary>
/// 发给原生的消息类型（UnityActionSerialzer.actionNameIndex / actionNameString）
/// </summary>
public enum UnityActionEnum
{
    /// <summary>
    /// These integers go out as actionNameIndex, so renumbering changes what the native side
    /// receives; UnityActionEnumIndex copies two of them.
    /// </summary>
    UnityAction_LaunchComplete = 0,
    UnityAction_SetFolders = 1,
    UnityAction_FirstUse = 2,
    UnityAction_LoadAssetBundle = 3,
    UnityAction_LoadDataSet = 4,
    UnityAction_DownAssetBundle = 5,
    UnityAction_ExternalLoadAsset = 6,
    UnityAction_DestoryAssetBundleFromMemory = 7,
    UnityAction_NetWorkNotReachable = 8,
    UnityAction_REC = 9,
    UnityAction_StartTrackedOutOf = 10,
    UnityAction_StopTrackedOutOf = 11,
    UnityAction_VR_LoadAsset = 12,
    /// <summary>
    /// 识别统计（TrackStatisticsManager）
    /// </summary>
    UnityAction_TrackStatistics = 13,
    /// <summary>
    /// 截屏完成，带截图路径（CaptuerScreen）
    /// </summary>
    UnityAction_ShotScreen = 14,
    /// <summary>
    /// Codes 15 to 20 have no name here; casting one gives a value whose ToString is the bare
    /// number.
    /// </summary>
    UnityAction_StartWebView = 21
}
