/*
 * Keeps a static list of trackable handlers that are currently tracked and tells subscribers when
 * it changes. SendTrackedEvent is the entry point. It records the sender and adds or removes it by
 * its TrackableState, which raises trackedListEvent with the new count and list, then raises
 * trackEvent with the sender. Lookups by name or by handler read the same list. A lazily fetched
 * ObjectTracker can be started or stopped, and onTrackableStatusChangedHandler is told only when
 * the state actually changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

/// <summary>
/// Track事件管理平台,提供管理当前追踪Target的功能，可用于判断当前出现多个追踪点的情况的时候做出响应
/// </summary>
public abstract class MELMEVIKTrackableManager
{
    /// <summary>
    /// The handler from the latest SendTrackedEvent call, set even when that call passes null.
    /// </summary>
    public static DefaultTrackableEventHandler CurrentTrackedEventHandler;
    /// <summary>
    /// Null until the first add; every reader treats null like an empty list.
    /// </summary>
    public static List<DefaultTrackableEventHandler> trackedEventList = null;

    protected MELMEVIKTrackableManager() { }
    /// <summary>
    /// 追踪物体事件参数句柄委托
    /// </summary>
    /// <param name="trackEvent"></param>
    public delegate void TrackEventHandler(DefaultTrackableEventHandler trackEvent);
    /// <summary>
    /// 追踪物体句柄总处理事件
    /// </summary>
    public static event TrackEventHandler trackEvent;
    /// <summary>
    /// 追踪物体事件列表句柄委托
    /// </summary>
    /// <param name="listLength"></param>
    /// <param name="trackedEventList"></param>
    public delegate void TrackedListEventHandler(int listLength, List<DefaultTrackableEventHandler> trackedEventList);
    /// <summary>
    /// 追踪物体列表句柄总处理事项
    /// </summary>
    public static event TrackedListEventHandler trackedListEvent;

    /// <summary>
    /// A handler reported found again is not added twice, so one Remove takes it out.
    /// </summary>
    private static void listAdd(DefaultTrackableEventHandler tEvent)
    {
        if (trackedEventList == null)
        {
            trackedEventList = new List<DefaultTrackableEventHandler>();
        }
        if (!trackedEventList.Contains(tEvent))
            trackedEventList.Add(tEvent);
        // Raised after every add call, including one for a handler already in the list, so
        // subscribers may see the same count twice.
        if (trackedListEvent != null)
        {
            trackedListEvent(trackedEventList.Count, trackedEventList);
        }
    }

    private static bool listRemove(DefaultTrackableEventHandler tdEvent)
    {
        if (trackedEventList != null)
        {
            if (trackedEventList.Contains(tdEvent))
            {
                trackedEventList.Remove(tdEvent);
                // Unlike adding, removal raises the event only when the handler was in the list.
                if (trackedListEvent != null)
                {
                    trackedListEvent(trackedEventList.Count, trackedEventList);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 发送追踪事件
    /// </summary>
    /// <param name="tEvent"></param>
    public static void SendTrackedEvent(DefaultTrackableEventHandler tEvent)
    {
        //当前触发者
        CurrentTrackedEventHandler = tEvent;
        // A null sender clears CurrentTrackedEventHandler and returns before the list or any event
        // is touched.
        if (CurrentTrackedEventHandler == null)
        {
            return;
        }
        // The list is updated before trackEvent is raised, so its subscribers already see the
        // sender included or excluded.
        if (tEvent.TrackableState)
        {
            listAdd(tEvent);
        }
        else
        {
            listRemove(tEvent);
        }
        //将触发者通知给所有追踪事件的订阅者
        if (trackEvent != null)
        {
            trackEvent(CurrentTrackedEventHandler);
        }
    }
    /// <summary>
    /// 通过给与名字来确定该元素是否存在于列表内，存在返回引用 ，反之返回Null
    /// </summary>
    /// <param name="trackableName"></param>
    /// <returns></returns>
    public static DefaultTrackableEventHandler GetTrackedEventHandlerFromList(string trackableName)
    {
        if (trackedEventList == null || trackedEventList.Count < 1)
        {
            return null;
        }
        for (int index = 0; index < trackedEventList.Count; index++)
        {
            // Returns the first handler whose name is equal (case-sensitive through
            // string.Equals). With names A and B in the list, "B" returns the second and "C"
            // returns null.
            if (trackedEventList[index].TrackableName.Equals(trackableName))
            {
                return trackedEventList[index];
            }
        }
        return null;

    }
    /// <summary>
    /// 通过给与名字来确定该元素是否存在于列表内，存在返回true ，反之返回false
    /// </summary>
    /// <param name="trackableName"></param>
    /// <returns></returns>
    public static bool ExistInTrackedEventList(string trackableName)
    {
        if (trackedEventList == null || trackedEventList.Count < 1)
        {
            return false;
        }
        for (int index = 0; index < trackedEventList.Count; index++)
        {
            if (trackedEventList[index].TrackableName.Equals(trackableName))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 若存在列表内，返回true,反之返回false
    /// </summary>
    /// <param name="trackableEvent"></param>
    /// <returns></returns>
    public static bool ExistInTrackedEventList(DefaultTrackableEventHandler trackableEvent)
    {
        if (trackedEventList == null || trackedEventList.Count < 1)
        {
            return false;
        }
        return trackedEventList.Contains(trackableEvent);
    }

    /// <summary>
    /// 追踪状态改变时句柄委托
    /// </summary>
    /// <param name="enable"></param>
    public delegate void OnTrackableStatusChanged(bool enable);
    /// <summary>
    /// 追踪状态改变时回调总事件
    /// </summary>
    public static event OnTrackableStatusChanged onTrackableStatusChangedHandler;

    private static ObjectTracker tracker;

    private static ObjectTracker getTracker
    {
        get
        {
            // Fetched once on first use and kept; a null result is fetched again on the next read.
            if (tracker == null)
            {
                tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            }
            return tracker;
        }
    }
    /// <summary>
    /// 控制追踪启动
    /// </summary>
    /// <returns>是否成功启动追踪器</returns>
    public static bool TrackerStart()
    {
        try
        {
            // Returns true only when this call started the tracker; an already active tracker
            // gives false and raises no event.
            if (!getTracker.IsActive)
            {
                getTracker.Start();
                if (onTrackableStatusChangedHandler != null)
                {
                    onTrackableStatusChangedHandler(true);
                }
                return true;
            }
            return false;
        }
        catch (System.Exception e)
        {
            // Any exception, such as one from a null tracker, is swallowed and reported as false,
            // so false does not tell failure from no change.
            return false;
        }
    }
    /// <summary>
    /// 控制追踪停止
    /// </summary>
    /// <returns>是否成功停止追踪器</returns>
    public static bool TrackerStop()
    {
        try
        {
            // Mirrors TrackerStart: true only when an active tracker was stopped here.
            if (getTracker.IsActive)
            {
                getTracker.Stop();
                if (onTrackableStatusChangedHandler != null)
                {
                    onTrackableStatusChangedHandler(false);
                }
                return true;
            }
            return false;
        }
        catch (System.Exception e)
        {
            return false;
        }
    }

}
