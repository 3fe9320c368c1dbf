/*
 * Follows one image target's tracking status. On Start it finds the TrackableBehaviour on the same
 * object and registers itself with it. After that, each status change updates TrackableState and
 * passes this handler to MELMEVIKTrackableManager.SendTrackedEvent. TrackableName reads through
 * the same behaviour and is empty while none is found.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// 识别图事件处理：注册到所在识别图的TrackableBehaviour上，识别状态改变时通知MELMEVIKTrackableManager
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        /// <summary>
        /// 预先放在场景里的识别图，MPDSManager加载识别库时不再动态绑定
        /// </summary>
        public bool Preset = false;

        /// <summary>
        /// 当前是否识别到（DETECTED/TRACKED/EXTENDED_TRACKED）
        /// </summary>
        public bool TrackableState { get; private set; }

        /// <summary>
        /// 识别图名称
        /// </summary>
        public string TrackableName
        {
            get { return mTrackableBehaviour != null ? mTrackableBehaviour.TrackableName : string.Empty; }
        }

        private TrackableBehaviour mTrackableBehaviour;

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Without a TrackableBehaviour on this object nothing registers, so no status change
            // arrives and TrackableState stays false.
            if (mTrackableBehaviour != null)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        /// <summary>
        /// 识别状态改变时，记录状态并发送追踪事件
        /// </summary>
        public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
        {
            TrackableState = newStatus == TrackableBehaviour.Status.DETECTED
                || newStatus == TrackableBehaviour.Status.TRACKED
                || newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;
            // Sent on every change, found or lost, including DETECTED to TRACKED, where
            // TrackableState stays true.
            MELMEVIKTrackableManager.SendTrackedEvent(this);
        }
    }
}
