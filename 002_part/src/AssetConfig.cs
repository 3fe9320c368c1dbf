/*
 * Holds scene object references and placement, scale and camera values as public fields, which
 * Unity serializes so they can be set in the Inspector. Start and Update are empty, so the
 * component has no behavior of its own; its values only matter to code that reads them.
 */
using UnityEngine;

// 模型加载入口脚本
// 说明：初始化动画，配置AssetBunlde中的路径参数
public class AssetConfig : MonoBehaviour
{
    //场景中的对象
    public GameObject TrackedOutOf_GameObject_Back;
    public GameObject TrackedOutOf_GameObject_Front;

    public float ImageTargetWH = 128f; //图片类型的识别模型尺寸

	/// <summary>
	/// 立体模型素材播放行为设置：
	///  为true时可以点击滑动
	///  为false时不可点击滑动，即禁止播放动画、禁止显示详情内容
	/// 默认为true
	/// </summary>
	public bool VR_EnableDragOrClick = true;

    #region 在场景中显示的物体的方位信息
    public Vector3 Scale = new Vector3(1, 1, 1);
    public Vector3 Position = new Vector3(0, 0, 0);
    public Quaternion Rotation = new Quaternion(0, 0, 0, 0);
    public Vector3 Vector3Rotation = new Vector3(0, 0, 0);
    #endregion

    #region  当物体消失在画面中的方剂信息
    public bool TrackedOutOf_BACK = true;

    public bool TrackedOutOf_FRONT = true;

    public Vector3 TrackedOutOf_Scale = new Vector3(100, 100, 100);

    public Vector3 TrackedOutOf_Rotation = new Vector3(0, 0, 0);

    public Vector3 TrackedOutOf_Position = new Vector3(0, 0, 0);
    #endregion

    public float TrackedOutOf_K = -3f;

    public bool TrackedOutOf_EnableCAMCruise = true;

    public float TrackedOutOf_CAMCruiseDelay = 1.2f;

    public float TrackedOutOf_CAMMoveSpeed = 26f;


    public float TrackedOutOf_MaxScaleC = 2f;

    public float TrackedOutOf_MinScaleC = 0.26f;

    /// <summary>
    /// Both Unity callbacks are empty, so removing them changes nothing here.
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
    }
}
