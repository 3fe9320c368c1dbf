/*
 * Shows or hides the UI objects under this object according to the active camera direction and
 * whether a target is currently tracked. Start sorts each child UIShowTag into six arrays by its
 * camera tag (front or back) and its AR tag (Normal, AR, NO_AR). It then subscribes to the
 * camera-direction and track events and applies the current state once. Every later event goes
 * through the same refresh method, which reads the static camera and trackable managers and, for
 * the active side, enables exactly one of the AR and NO_AR groups.
 */
using System.Linq;
using UnityEngine;
using ValnoLor;
using Vuforia;

/// <summary>
/// <para>控制ui显示</para>
/// <para>前后相机UI按钮资源管理脚本</para>
/// </summary>
public class ControlUIWithCameraDirection : MonoBehaviour
{
    /// <summary>
    /// 前置摄像头的按钮
    /// </summary>
    public GameObject[] FrontCamGameObjects;
    /// <summary>
    /// The WithAR arrays hold objects shown only while the current handler is tracked, and the
    /// WithOutAR arrays hold those shown while nothing is tracked. Start rebuilds all six arrays,
    /// so values set in the Inspector are overwritten.
    /// </summary>
    public GameObject[] FrontCamGameObjectsWithAR;
    public GameObject[] FrontCamGameObjectsWithOutAR;

    public GameObject[] BackOrDefaultCamGameObjects;
    public GameObject[] BackOrDefaultCamGameObjectsWithAR;
    public GameObject[] BackOrDefaultCamGameObjectsWithOutAR;

    void Start()
    {
        // Each filter pairs one camera value with one AR value, so a child lands in at most one
        // array. A tag whose CameraTag is neither CAMERA_FRONT nor CAMERA_BACK matches no filter
        // and is never toggled here.
        FrontCamGameObjects = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_FRONT && c.ARTag == ARTrackableEnum.Normal).ToArray();
        FrontCamGameObjectsWithAR = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_FRONT && c.ARTag == ARTrackableEnum.AR).ToArray();
        FrontCamGameObjectsWithOutAR = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_FRONT && c.ARTag == ARTrackableEnum.NO_AR).ToArray();
        BackOrDefaultCamGameObjects = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_BACK && c.ARTag == ARTrackableEnum.Normal).ToArray();
        BackOrDefaultCamGameObjectsWithAR = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_BACK && c.ARTag == ARTrackableEnum.AR).ToArray();
        BackOrDefaultCamGameObjectsWithOutAR = this.GetChildrenWhere<UIShowTag>(c => c != null && c.CameraTag == MELMEVIKCameraDirectionEnum.CAMERA_BACK && c.ARTag == ARTrackableEnum.NO_AR).ToArray();

        // Both events are removed again in OnDestroy.
        MELMEVIKCameraManager.cameraDirectionChangeEvent += MELMEVIKCameraManager_cameraDirectionChangeEvent;
        MELMEVIKTrackableManager.trackEvent += MELMEVIKTrackableManager_trackEvent;

        // The events only report changes, so this call brings the UI in line with the state that
        // already holds when the component starts.
        MELMEVIKCameraManager_cameraDirectionChangeEvent(MELMEVIKCameraManager.CurrentCameraDirection);
    }

    void OnDestroy()
    {
        MELMEVIKCameraManager.cameraDirectionChangeEvent -= MELMEVIKCameraManager_cameraDirectionChangeEvent;
        MELMEVIKTrackableManager.trackEvent -= MELMEVIKTrackableManager_trackEvent;
    }

    /// <summary>
    /// The event argument is ignored; the refresh reads the manager's current handler and direction
    /// instead.
    /// </summary>
    void MELMEVIKTrackableManager_trackEvent(DefaultTrackableEventHandler trackEvent)
    {
        MELMEVIKCameraManager_cameraDirectionChangeEvent(MELMEVIKCameraManager.CurrentCameraDirection);
    }

    void MELMEVIKCameraManager_cameraDirectionChangeEvent(MELMEVIKCameraDirectionEnum directionCam)
    {
        // The front groups test != CAMERA_BACK, so any direction other than the back camera counts
        // as front, while the back groups need CAMERA_BACK exactly.
        this.SetGameObjectState(FrontCamGameObjects, directionCam != MELMEVIKCameraDirectionEnum.CAMERA_BACK);

        this.SetGameObjectState(BackOrDefaultCamGameObjects, directionCam == MELMEVIKCameraDirectionEnum.CAMERA_BACK);

        // Tracked means CurrentTrackedEventHandler is non-null and its TrackableState is true. For
        // example, with the back camera and a tracked handler, only BackOrDefaultCamGameObjects
        // and BackOrDefaultCamGameObjectsWithAR end up active.
        this.SetGameObjectState(FrontCamGameObjectsWithAR, directionCam != MELMEVIKCameraDirectionEnum.CAMERA_BACK && MELMEVIKTrackableManager.CurrentTrackedEventHandler != null && MELMEVIKTrackableManager.CurrentTrackedEventHandler.TrackableState);
        this.SetGameObjectState(BackOrDefaultCamGameObjectsWithAR, directionCam == MELMEVIKCameraDirectionEnum.CAMERA_BACK && MELMEVIKTrackableManager.CurrentTrackedEventHandler != null && MELMEVIKTrackableManager.CurrentTrackedEventHandler.TrackableState);


        // These conditions negate the AR ones for the same side, so a null handler or a lost track
        // shows the WithOutAR group instead.
        this.SetGameObjectState(FrontCamGameObjectsWithOutAR, directionCam != MELMEVIKCameraDirectionEnum.CAMERA_BACK && (MELMEVIKTrackableManager.CurrentTrackedEventHandler == null || MELMEVIKTrackableManager.CurrentTrackedEventHandler.TrackableState == false));
        this.SetGameObjectState(BackOrDefaultCamGameObjectsWithOutAR, directionCam == MELMEVIKCameraDirectionEnum.CAMERA_BACK && (MELMEVIKTrackableManager.CurrentTrackedEventHandler == null || MELMEVIKTrackableManager.CurrentTrackedEventHandler.TrackableState == false));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
