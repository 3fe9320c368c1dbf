/*
 * Makes this object's menu hierarchy the back button's current one whenever its target's handler
 * is in a tracked list from MELMEVIKTrackableManager. It subscribes to the static trackedListEvent
 * in start and unsubscribes in OnDestroy. The MIMETORManager on the same object names the handler
 * to look for.
 */
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

/// <summary>
/// 识别物的菜单层级（MIMETORManager.MenuHierarchy）：它的识别图被追踪到时，把自己交给返回按钮
/// </summary>
public class TrackMenuHierarchy : MyMenuHierarchyUIBase
{
    private MIMETORManager mimetorManager;

    protected override void start()
    {
        base.start();
        // Must be on the same object; if it is missing, every event returns early at the null
        // check.
        mimetorManager = GetComponent<MIMETORManager>();
        MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
    }

    void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<DefaultTrackableEventHandler> trackedEventList)
    {
        if (mimetorManager == null || mimetorManager.TrackableEventHandler == null || trackedEventList == null)
            return;
        if (trackedEventList.Contains(mimetorManager.TrackableEventHandler) && MyBackButtonManager.Instance != null)
        {
            MyBackButtonManager.Instance.SetCurrentUIMenuHierarchy(this);
        }
    }
}
