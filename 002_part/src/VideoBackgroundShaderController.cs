/*
 * Turns the AR camera background into a scan effect and removes the scan mask while any target is
 * tracked. After Vuforia starts, the background plane gets one shader at once and, after a delay,
 * a second shader with mask and edge colors. From then on, the tracked-list event clears the
 * _MaskTex texture when the list is non-empty and restores it when the list empties.
 * EnalbeScanEffect sets the mask directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class VideoBackgroundShaderController : MonoBehaviour
{
    public static VideoBackgroundShaderController Instance;

    public MeshRenderer BackgroundPlane;

    public Texture ScanBorderTexture;

    public Color MaskBackgroundColor;

    public Color ScanBorderColor;

    // Use this for initialization
    void Start()
    {
        // Only the first instance becomes Instance; later ones keep running but are not reachable
        // through it.
        if (Instance == null)
        {
            Instance = this;
        }

        MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;//目标有监听/无监听切换
                
        VuforiaARController.Instance.RegisterVuforiaStartedCallback(ARStarted);//vuforia启动成功
    }

    void OnDestroy()
    {
        MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
    }

    void ARStarted()
    {
        Debug.LogError("vuforia初始化成功");
        if (BackgroundPlane == null)
        {
            return;
        }

        // Renderer.material gives this plane its own material copy, so these shader and property
        // changes affect only this plane.
        BackgroundPlane.material.shader = Shader.Find("mh/ScanEdge");

        StartCoroutine(delaySetShader("mh/ScanBorder"));
    }

    IEnumerator delaySetShader(string shaderName,float duration = 0.6f)
    {
        yield return new WaitForSeconds(duration);

        BackgroundPlane.material.shader = Shader.Find(shaderName);

        BackgroundPlane.material.SetColor("_BackgroundColor", MaskBackgroundColor);

        BackgroundPlane.material.SetColor("_EdgeColor", ScanBorderColor);

        // A target tracked during the delay has already removed the mask; it stays off.
        BackgroundPlane.material.SetTexture("_MaskTex", MELMEVIKTrackableManager.trackedEventList == null || MELMEVIKTrackableManager.trackedEventList.Count == 0 ? ScanBorderTexture : null);

    }

    void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<DefaultTrackableEventHandler> trackedEventList)
    {
        if (BackgroundPlane == null)
        {
            return;
        }
        // The colors are reapplied with each tracking change, along with clearing the mask.
        if (listLength > 0)
        {
            BackgroundPlane.material.SetTexture("_MaskTex", null);

            BackgroundPlane.material.SetColor("_EdgeColor", ScanBorderColor);

            BackgroundPlane.material.SetColor("_BackgroundColor", MaskBackgroundColor);
        }
        else
        {
            BackgroundPlane.material.SetTexture("_MaskTex", ScanBorderTexture);
        }

    }

    /// <summary>
    /// 是否开启扫描概观
    /// </summary>
    public void EnalbeScanEffect(bool enable = true)
    {
        BackgroundPlane.material.SetTexture("_MaskTex", enable ? ScanBorderTexture : null);
    }

    void Update()
    {
    }
}
