/*
 * Shows or hides the objects under one trackable according to which trackables are tracked and
 * which camera is in use. Start subscribes to trackedListEvent, collects the children and hides
 * them all; OnDestroy unsubscribes. On each list change every manager hides its children. The
 * manager whose parent's handler is in the list then shows the children tagged for the current
 * camera and, when TrackedOutOfManager exists, passes its AssetConfig and an object to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Diagnostics;
using ValnoLor;
using Vuforia;
using Debug = UnityEngine.Debug;

/// <summary>
/// CGWtracked状态切换
/// </summary>
[RequireComponent(typeof(TrackMenuHierarchy))]
[RequireComponent(typeof(AssetConfig))]
public class MIMETORManager : MonoBehaviour
{
    /// <summary>
    /// 所有可见物体(包含所属摄像头)
    /// </summary>
    public GameObject[] allChildren;
    /// <summary>
    /// 所有前置摄像头对应下的可见物体
    /// </summary>
    public GameObject[] CAMFrontChildren;
    /// <summary>
    /// 所有后置摄像头物体
    /// </summary>
    public GameObject[] CAMBackChildren;
    public MyMenuHierarchyUIBase MenuHierarchy;
    private bool outOfTrack_BACK;
    private bool outOfTrack_FRONT;
    /// <summary>
    /// 资源包路径
    /// </summary>
    public string AssetPath;
    /// <summary>
    /// 资源所属追踪本身标志
    /// </summary>
    public string SelfTrackableFlagString = string.Empty;
    /// <summary>
    /// 存储自身标识追踪实时事件
    /// </summary>
    public DefaultTrackableEventHandler TrackableEventHandler;

    public AssetConfig mAssetConfig;


    void Awake()
    {
        if (mAssetConfig == null)
        {
            mAssetConfig = GetComponent<AssetConfig>();
        }
        if (mAssetConfig != null)
        {
            // Copied once; later changes on AssetConfig are not seen here.
            outOfTrack_BACK = mAssetConfig.TrackedOutOf_BACK;
            outOfTrack_FRONT = mAssetConfig.TrackedOutOf_FRONT;
        }
    }
    
    void Start()
    {
        MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;
        MenuHierarchy = GetComponent<TrackMenuHierarchy>();
        GetChildrenByEnum();
        // Everything starts hidden until the parent's handler appears in the tracked list.
        UnityGameObjectControl.SetGameObjectState(this, allChildren, false);
    }

    void OnDestroy()
    {
        MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
    }

    private void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<DefaultTrackableEventHandler> trackedEventList)
    {
        //如果它的追踪对象触发target消失事件，则全部附属物体消失
        UnityGameObjectControl.SetGameObjectState(this, allChildren, false);
        // When A is lost from a list of A and B, each manager hides its children and only B's
        // manager shows its own again; with an empty list all stay hidden.
        if (listLength > 0)
        {
            if (MELMEVIKTrackableManager.ExistInTrackedEventList(TrackableEventHandler)) {
                trackableShow();
                //检测该标志物是否拥有原始位姿
                if (TrackedOutOfManager.Instance != null) {
                    SetTrackedOutOf();
                }
            }
        }
    }
    /// <summary>
    /// 设置自由位姿
    /// </summary>
    public void SetTrackedOutOf()
    {
        // Any exception in this method is swallowed, leaving the manager as it was at the point of
        // failure.
        try
        {
            // The front flag is used with the front camera and the back flag with any other
            // direction.
            bool isOutOfTracked = MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT
            ? outOfTrack_FRONT : outOfTrack_BACK;
            if (isOutOfTracked)
            {
                GameObject TrackedOutOfTarget = MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT
                                           ? mAssetConfig.TrackedOutOf_GameObject_Front : mAssetConfig.TrackedOutOf_GameObject_Back;
                // When AssetConfig already holds an object for this camera, only the config is
                // passed, in the else branch.
                if (TrackedOutOfTarget == null)
                {
                    // The first child tagged for the current camera is shown; with none, no object
                    // is set, so a previous target's object does not stay.
                    TrackedOutOfManager.Instance.SetTrackedOutOfConfigAndGameObject(mAssetConfig
                            , MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT
                             ? CAMFrontChildren.FirstOrDefault() : CAMBackChildren.FirstOrDefault());
                }
                else
                {
                    TrackedOutOfManager.Instance.SetTrackedOutOfConfig(mAssetConfig);
                }

            }
            else
            {
                // With the flag off for this camera, the manager's config and object are cleared.
                TrackedOutOfManager.Instance.SetTrackedOutOfConfigAndGameObject(null, null);
            }
        }
        catch
        {

        }


    }
    private void trackableShow()
    {
        //后置摄像头下显示后置摄像头对应的物体
        if (MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_BACK)
        {
            UnityGameObjectControl.SetGameObjectState(this, CAMBackChildren, true);
        }
        //前置摄像头下显示前置摄像头对应的物体
        if (MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT)
        {
            UnityGameObjectControl.SetGameObjectState(this, CAMFrontChildren, true);
        }
    }

    void Update()
    {

    }
    /// <summary>
    /// 获取所有子物体
    /// </summary>
    public void GetChildrenByEnum()
    {
        if (string.IsNullOrEmpty(SelfTrackableFlagString))
        {
            // Only the direct parent is searched, and the flag string is filled only when empty,
            // so a value set in the inspector is kept.
            Transform selfTarget = transform.parent;
            if (selfTarget != null)
            {
                TrackableBehaviour trackBehaviour = selfTarget.gameObject.GetComponent<TrackableBehaviour>();
                if (trackBehaviour != null)
                {
                    SelfTrackableFlagString = trackBehaviour.TrackableName;
                }
            }

        }

        // The handler is likewise taken from the direct parent only when unset. Without one,
        // ExistInTrackedEventList gets null and returns false, so nothing is shown.
        if (TrackableEventHandler == null)
        {
            Transform selfTarget = transform.parent;
            if (selfTarget != null)
            {
                DefaultTrackableEventHandler trackBehaviour = selfTarget.gameObject.GetComponent<DefaultTrackableEventHandler>();
                if (trackBehaviour != null)
                {
                    TrackableEventHandler = trackBehaviour;
                }
            }
        }

        allChildren = UnityGameObjectControl.GetAllChildren(this, false);
        // Only objects whose ARTrackTag is CAM_FRONT or CAM_BACK land in these arrays, so only
        // they are shown again by trackableShow.
        CAMFrontChildren = UnityGameObjectControl.GetChildrenWhere<ARTrackTag>(this, c => c != null && c.SelfTag == MELMEVIKTrackWithCAMDirectionTagEnum.CAM_FRONT).ToArray();
        CAMBackChildren = UnityGameObjectControl.GetChildrenWhere<ARTrackTag>(this, c => c != null && c.SelfTag == MELMEVIKTrackWithCAMDirectionTagEnum.CAM_BACK).ToArray();

    }
}
