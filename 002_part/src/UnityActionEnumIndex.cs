/// <summary>
/// UnityActionEnum的整数值
/// </summary>
public static class UnityActionEnumIndex
{
    /// <summary>
    /// Being const, these copies can serve as switch case labels and follow the enum's numbers.
    /// </summary>
    public const int UnityAction_LoadAssetBundle = (int)UnityActionEnum.UnityAction_LoadAssetBundle;
    public const int UnityAction_DownAssetBundle = (int)UnityActionEnum.UnityAction_DownAssetBundle;
}
