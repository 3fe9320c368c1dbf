/*
 * Each time the object is enabled it shows the preview object for mTransitionDuration seconds,
 * then hides it and shows the model; disabling hides both.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 用于控制模型初始状态
/// </summary>
public class ModelEffectControl : MonoBehaviour
{

    public GameObject PreviewGameObject;
    public GameObject ModelGameObject;
    /// <summary>
    /// 控制模型显示时间
    /// </summary>
    public float mTransitionDuration = 2.0f;

    void Awake()
    {
        // Calling OnDisable here starts both objects hidden before the first OnEnable.
        OnDisable();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnable()
    {
        StartCoroutine(showPreview());
    }

    IEnumerator showPreview()
    {
        UnityGameObjectControl.SetGameObjectState(this, PreviewGameObject, true);
        // With the default 2.0, the model appears two seconds after enabling.
        yield return new WaitForSeconds(mTransitionDuration);
        UnityGameObjectControl.SetGameObjectState(this, PreviewGameObject, false);
        UnityGameObjectControl.SetGameObjectState(this, ModelGameObject, true);
    }
    void OnDisable()
    {
        // Hiding both here means the next enable begins again from the preview.
        UnityGameObjectControl.SetGameObjectState(this, PreviewGameObject, false);
        UnityGameObjectControl.SetGameObjectState(this, ModelGameObject, false);
    }
}
