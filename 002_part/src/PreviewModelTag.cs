using UnityEngine;

/// <summary>
/// 当前组件作为标记模型使用，当且仅当为父物体ARManager左右跟踪物体信息匹配上时
/// 预览模式下当前模型才显示，否则不显示
/// </summary>
public class PreviewModelTag : MonoBehaviour {
	/// <summary>
	/// Must equal the ARManager's SelfTrackableFlagString for this model to show.
	/// </summary>
	public string TrackTargetName;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
