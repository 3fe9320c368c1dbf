/// <summary>
/// 素材类型（AssetBundleModel.abType），1为Unity 3D素材（默认）
/// </summary>
public enum AssetBundleTypeEnum
{
    UNITY = 1
}
