/*
 * Three MonoBehaviours react to target recognition reported by the static trackable manager.
 * TrackableChildrenManager handles track events that name its own target. When that target has no
 * loaded children, it loads a locally verified asset bundle, asks the native side to download the
 * bundle, or hands the asset to native code, and it records a statistics entry for the outcome.
 * TrackedOutOfManager listens to the tracked list. When the list empties, it clones the configured
 * model under OutOfParent, grows the clone in a coroutine and points OutOfCamera at it. When a
 * target is tracked again, it removes the clone and restarts the tracker. Its config setters must
 * run before StartTrackedOutOf, because the clone is made from currentARShowGameObject, and
 * VuforiaTrackManagerMelmevik sets Vuforia's limits on simultaneously tracked targets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using ValnoLor;
using LitJson;

/// <summary>
/// Instances are matched to events by TrackableName, so two components with the same name both
/// react to one recognition.
/// </summary>
public class TrackableChildrenManager : MonoBehaviour
{
    public String TrackableName = string.Empty;
    public String TrackableAliasName = string.Empty;

    // Use this for initialization
    void Start()
    {
        // An empty name falls back to the TrackableBehaviour on the same object. If there is none,
        // the name stays empty and only events whose TrackableName is also empty would match.
        if (string.IsNullOrEmpty(TrackableName))
        {
            TrackableBehaviour tb = GetComponent<TrackableBehaviour>();
            if (tb)
            {
                this.TrackableName = tb.TrackableName;
            }
        }

        // The event is static, so the handler is removed again in OnDestroy; otherwise the event
        // would keep calling this destroyed component.
        MELMEVIKTrackableManager.trackEvent += MELMEVIKTrackableManager_trackEvent;
    }

    void OnDestroy()
    {
        MELMEVIKTrackableManager.trackEvent -= MELMEVIKTrackableManager_trackEvent;
    }

    void MELMEVIKTrackableManager_trackEvent(DefaultTrackableEventHandler trackEvent)
    {
        // Only recognitions of this target count here; a lost track (TrackableState false) or
        // another target's event is ignored.
        if (trackEvent != null && trackEvent.TrackableState == true && trackEvent.TrackableName == this.TrackableName)
        {
            Debug.LogError("--------------------------------------------------- 识别到物体：" + trackEvent.TrackableName + "-------------------------------------------------------------------------------");
            // The looked-up model becomes the global current model even when the lookup returns
            // null.
            ARTrackableModel arTrackable = DSABGlobalVariables.GetARTrackableModelByTrackableName(trackEvent.TrackableName);
            DSABGlobalVariables.CurrentARTrackableModel = arTrackable;

            // Children are fetched again on each recognition. An empty result means the content
            // for this target is not in the scene yet, while any existing child means it is
            // already there, and then only a statistics entry is written.
            allChildren = this.GetAllChildren(false);
            if (allChildren == null || allChildren.Length == 0)
            {
                //识别到样本但是还没有对应识别物体加载
                if (null != MPABManager.Instance && null != arTrackable && null != arTrackable.TargetModel && null != arTrackable.AssetBundleModel)
                {
                    // Unity-type bundles are loaded here, but only after the local file passes the
                    // hash check; any other abType is handed to native code.
                    if (arTrackable.AssetBundleModel.abType == (int)AssetBundleTypeEnum.UNITY)
                    {
                        //签名验证
                        string abFileSigFilePath = GlobalVariables.AssetsFolderPathRelative + "/" + Path.GetFileName(arTrackable.AssetBundleModel.abPath);
                        // The local path takes only the file name of abPath and places it under
                        // the relative assets folder. string.Equals compares ordinally and
                        // case-sensitively, so abMd5 must match the hash text exactly as the
                        // helper formats it with "x2". A missing file or any mismatch takes the
                        // download branch.
                        if (File.Exists(abFileSigFilePath) && MD5ToolKit.GetMD5FromFile(abFileSigFilePath, null, "x2").Equals(arTrackable.AssetBundleModel.abMd5))
                        {
                            MPABManager.Instance.LoadAssetBundleWithAssetMemoryManager(arTrackable);
                            // The three flags are trackable, existAtLocal and unityEngineLoad; all
                            // are true here because the bundle was on disk and Unity loads it.
                            statisticsTrackInfomation(arTrackable, true, true, true);
                        }
                        else
                        {
                            //forDownAssetBundle:通知本地端下载AssetBundle
                            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                            {
                                actionNameIndex = (int)UnityActionEnum.UnityAction_DownAssetBundle,
                                actionNameString = UnityActionEnum.UnityAction_DownAssetBundle.ToString(),
                                message = "AB asset need to download...",
                                status = (int)Get_ARTSTATUS_STATUS.MESSAGE,
                                objects = new
                                {
                                    asset = arTrackable.AssetBundleModel,
                                    datasetId = arTrackable.DataSetModel.dId,
                                    datasetUpdateList = DSABGlobalVariables.Get_AB_UpdateListByDataSetID(arTrackable.DataSetModel.dId),
                                    allNotExistAssetList = DSABGlobalVariables.AB_UpdateList
                                },
                                callback = "UnityCallBackLoadAssetBundleById",
                            });

                            // The bundle was missing or failed the hash check but is Unity-type,
                            // so it is recorded as existAtLocal false and unityEngineLoad true.
                            // The request above also carries the dataset's update list, the global
                            // list of missing bundles and the callback name.
                            statisticsTrackInfomation(arTrackable, true, false, true);
                        }
                    }
                    else
                    {
                        //forExternal:在JAVA或者OC里加载asset
                        //这里仅返回AssetBundleModel对象
                        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                        {
                            actionNameIndex = (int)UnityActionEnum.UnityAction_ExternalLoadAsset,
                            actionNameString = UnityActionEnum.UnityAction_ExternalLoadAsset.ToString(),
                            message = "AB asset need to load by JAVA or OC",
                            status = (int)Get_ARTSTATUS_STATUS.MESSAGE,
                            objects = arTrackable.AssetBundleModel,
                        });

                        // External assets are recorded as neither local nor loaded by Unity, since
                        // only the AssetBundleModel goes to native code.
                        statisticsTrackInfomation(arTrackable, true, false, false);
                    }
                }
            }
            else
            {
                // Content already present is recorded the same way as a fresh local load.
                statisticsTrackInfomation(arTrackable, true, true, true);
            }
        }
    }

    /// <summary>
    /// Writes one statistics entry per recognition, and nothing is recorded when the statistics
    /// manager or the model is missing.
    /// </summary>
    void statisticsTrackInfomation(ARTrackableModel artm, bool trackable, bool existAtLocal, bool unityEngineLoad)
    {
        if (TrackStatisticsManager.Instance != null && artm != null)
        {
            int targetTrackId = 0;
            // The target track id is the tId of the first track in the dataset whose asset id
            // equals the bundle's aId; with no match it stays 0.
            TargetModel tm = artm.DataSetModel.tracks.Find(t => t.assetinfo.aId == artm.AssetBundleModel.aId);
            if (tm != null)
            {
                targetTrackId = tm.tId;
            }

            TrackStatisticsManager.Instance.StatisticsTrackInfo(new TrackStatisticsModel()
            {
                Trackable = trackable,
                AssetId = artm.AssetBundleModel.aId,
                DataSetId = artm.DataSetModel.dId,
                TargetTrackId = targetTrackId,
                ExistLocal = existAtLocal,
                UnityEngineLoad = unityEngineLoad,
            });
        }
    }

    void statisticsTrackInfomation(String trackName)
    {
        ARTrackableModel artm = DSABGlobalVariables.GetARTrackableModelByTrackableName(trackName);
        if (TrackStatisticsManager.Instance != null)
        {
            TrackStatisticsManager.Instance.StatisticsTrackInfo(new TrackStatisticsModel()
            {
                Trackable = false,
                objects = "Asset ID:" + (artm == null ? trackName : artm.AssetBundleModel.aId.ToString()) + ",lost track...",
            });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject[] allChildren;
}

//脱卡管理
public class TrackedOutOfManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static TrackedOutOfManager Instance;

    /// <summary>
    /// When this is false, an empty tracked list does not start the clone, and the config setters
    /// send NO_AR_CAN_SHOW to native code instead.
    /// </summary>
    public bool AutoTrackOutOf = true;
    /// <summary>
    /// These objects are hidden while the clone is on screen and shown again on stop.
    /// </summary>
    public GameObject[] TrackedOutOfControlGOB;
    public GameObject OutOfParent;
    public Camera OutOfCamera;

    public float OutOfCAMMoveSpeed = 10f;

    // 相机距离系数k
    private float k = -3f;



    public AssetConfig currentAssetConfig;
    public GameObject currentARShowGameObject;
    /// <summary>
    /// This is the default placement for the clone when no config has been applied.
    /// setCurrentAssetConfig overwrites these fields, and they keep their last values after
    /// StopTrackedOutOf clears the config.
    /// </summary>
    private Vector3 scale = new Vector3(100f, 100f, 100f);
    private Vector3 position = new Vector3(0f, 0f, 0f);
    private Vector3 rotation = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// This is the camera's z offset, scale.z times k; it stays 0 until a non-null config is
    /// applied.
    /// </summary>
    private float distance;
    /// <summary>
    /// Seconds orthoShow waits before showing the clone; a config replaces this with its cruise
    /// delay.
    /// </summary>
    float cruiseDelay = 1.2f;
    /// <summary>
    /// 相机移动？
    /// </summary>
    private bool outOfCAMMoveEnable = false;

    /// <summary>
    /// The single live clone, destroyed by StartTrackedOutOf before it makes a new one and by
    /// StopTrackedOutOf.
    /// </summary>
    GameObject cloneGameObject;

    void Awake()
    {
        Instance = this;

        // Without a parent set in the Inspector, clones are placed under this object.
        if (OutOfParent == null)
        {
            OutOfParent = this.gameObject;
        }

        MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;
    }

    void OnDestroy()
    {
        MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
    }

    void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<DefaultTrackableEventHandler> trackedEventList)
    {
        // A null list is ignored entirely, so neither start nor stop runs.
        if (trackedEventList == null)
        {
            return;
        }

        // A length of zero means no target is tracked any more; any other length counts as
        // tracking resumed.
        if (listLength == 0)
        {
            // The last handler is used even though it is no longer tracked. Its first child must
            // carry a MIMETORManager, otherwise nothing is shown.
            if (MELMEVIKTrackableManager.CurrentTrackedEventHandler != null && MELMEVIKTrackableManager.CurrentTrackedEventHandler.gameObject != null && AutoTrackOutOf)
            {
                GameObject gobClass = MELMEVIKTrackableManager.CurrentTrackedEventHandler.gameObject;
                GameObject[] gobjChildren = gobClass.GetChildrens(true);

                if (null == gobjChildren || gobjChildren.Length == 0)
                {
                    return;
                }

                MIMETORManager arManager = gobjChildren[0].GetComponent<MIMETORManager>();

                if (arManager != null)
                {
                    arManager.SetTrackedOutOf();

                    try
                    {
                        // The tracker is left running (shutDownTracker false), so a later
                        // recognition can still raise the tracked list event that stops the clone.
                        // Any exception from the start is swallowed.
                        StartTrackedOutOf(false);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Debug.LogError("arManager为null");
                }
            }
        }
        else
        {
            // Any tracked target ends the clone even when none was started. StopTrackedOutOf then
            // still sends both its messages and restarts the tracker.
            StopTrackedOutOf();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// This context menu entry starts the clone in the editor without losing a target first.
    /// </summary>
    [ContextMenu("脱卡")]
    void startTrackedOutOfOnEditor()
    {
        StartTrackedOutOf(false);
    }

    /// <summary>
    /// Only one copy is kept. A second call destroys the earlier copy before making the new one.
    /// </summary>
    public void StartTrackedOutOf(bool shutDownTracker = true)
    {
        // The source object comes from SetTrackedOutOfConfig or
        // SetTrackedOutOfConfigAndGameObject; without one, only an error status reaches native
        // code.
        if (currentARShowGameObject == null)
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
                actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "Tracked Gameobject is null,error...",
            });

            return;
        }

        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
            actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.UPDATE,
            message = "Tracked out of start...",
        });

        if (cloneGameObject != null)
        {
            Destroy(cloneGameObject);
        }
        cloneGameObject = GameObject.Instantiate(currentARShowGameObject) as GameObject;

        if (cloneGameObject == null)
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
                actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "Tracked Instantiated Gameobject is null,error...",
            });

            return;
        }

        MouseMoveControl mouseControlScript = cloneGameObject.GetComponent<MouseMoveControl>();
        if (mouseControlScript == null)
        {
            mouseControlScript = cloneGameObject.AddComponent<MouseMoveControl>();
        }

        if (mouseControlScript != null)
        {
            mouseControlScript.Camera = OutOfCamera;
            // Without a config, the zoom limits are 2 and 0.26 times scale.x; with the default
            // scale of 100 that gives MaxScale 200 and MinScale 26.
            float maxScaleC = currentAssetConfig != null ? currentAssetConfig.TrackedOutOf_MaxScaleC : 2f;
            float minScaleC = currentAssetConfig != null ? currentAssetConfig.TrackedOutOf_MinScaleC : 0.26f;

            mouseControlScript.MaxScale = scale.x * maxScaleC;
            mouseControlScript.MinScale = scale.x * minScaleC;
        }

        if (cloneGameObject.GetComponent<BoxCollider>() == null)
        {
            cloneGameObject.AddComponent<BoxCollider>();
        }

        // The default value of true stops the tracker, while the automatic path from the tracked
        // list passes false.
        if (shutDownTracker)
        {
            MELMEVIKTrackableManager.TrackerStop();
        }

        cloneGameObject.SetActive(true);
        // The clone is reparented after activation and then placed with the config's local
        // position and rotation, relative to OutOfParent.
        cloneGameObject.transform.parent = OutOfParent.transform;
        cloneGameObject.name = cloneGameObject.name + "_outOfTracked";

        cloneGameObject.transform.localPosition = this.position;
        cloneGameObject.transform.localRotation = Quaternion.identity;
        // Rotate applies the config's Euler angles on top of the identity rotation set just
        // before.
        cloneGameObject.transform.Rotate(this.rotation);

        // Layer 8 is set on the clone and on each object that GetChildrens returns, not only on
        // the root.
        cloneGameObject.layer = 8;
        GameObject[] gobjChildren = cloneGameObject.GetChildrens(true);

        if (null != gobjChildren)
        {
            for (int i = 0; i < gobjChildren.Length; i++)
            {
                gobjChildren[i].gameObject.layer = 8;
            }
        }

        // Zero scale hides the clone until orthoShow grows it toward scale after the delay.
        cloneGameObject.transform.localScale = Vector3.zero;

        StartCoroutine(orthoShow());
        // The control objects are hidden only at the end, so each early return above leaves them
        // as they were.
        this.SetGameObjectState(TrackedOutOfControlGOB, false);
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Runs once per StartTrackedOutOf, and StopTrackedOutOf ends it through StopAllCoroutines.
    /// </summary>
    IEnumerator orthoShow()
    {
        // Waits for cruiseDelay, which is 1.2 seconds unless a config set it.
        yield return new WaitForSeconds(cruiseDelay);

        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
            actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.COMPLETE,
            message = "Tracked out of complete...",
        });

        if (OutOfCamera != null)
        {
            OutOfCamera.transform.localRotation = Quaternion.identity;
            // Only z changes: the camera moves to distance on its local z axis; for example,
            // scale.z 100 and k -3 give z -300.
            OutOfCamera.transform.localPosition = new Vector3(OutOfCamera.transform.localPosition.x, OutOfCamera.transform.localPosition.y, this.distance);
            OutOfCamera.enabled = true;
        }

        MouseDragMove mouseDragMoveScript = null;
        if (cloneGameObject != null)
        {
            mouseDragMoveScript = cloneGameObject.GetComponent<MouseDragMove>();
        }

        if (mouseDragMoveScript != null)
        {
            // Dragging is switched off while the clone grows and back on once it reaches full
            // scale.
            mouseDragMoveScript.enabled = false;
        }


        //标物体放大动画
        while (cloneGameObject != null && Mathf.Abs(cloneGameObject.transform.localScale.x - this.scale.x) > 0.12f)
        {
            cloneGameObject.transform.localScale = Vector3.Lerp(cloneGameObject.transform.localScale, this.scale, Time.deltaTime * OutOfCAMMoveSpeed * 0.04f);
            yield return new WaitForFixedUpdate();
            cloneGameObject.transform.localScale = this.scale;
        }

        if (cloneGameObject != null)
        {
            // The clone is set to exactly scale here, whatever value the loop left.
            cloneGameObject.transform.localScale = this.scale;

            if (mouseDragMoveScript != null)
            {
                mouseDragMoveScript.enabled = true;
            }

            if (this.OutOfCamera != null)
            {
                // The camera is turned toward the clone only after its final scale is set.
                OutOfCamera.transform.LookAt(cloneGameObject.transform);
            }
        }

        //关闭扫描效果
        if (VideoBackgroundShaderController.Instance != null)
        {
            // The scan effect stays off while the clone shows, and StopTrackedOutOf turns it back
            // on.
            VideoBackgroundShaderController.Instance.EnalbeScanEffect(false);
        }
    }

    IEnumerator delayCruiseCAM()
    {
        yield return new WaitForSeconds(cruiseDelay);

        //相机巡航
        if (OutOfCamera != null)
        {
            OutOfCamera.transform.localRotation = Quaternion.identity;
            OutOfCamera.transform.localPosition = new Vector3(OutOfCamera.transform.localPosition.x, OutOfCamera.transform.localPosition.y, this.distance - 1500f);
            OutOfCamera.enabled = true;

            if (currentAssetConfig != null)
            {
                this.outOfCAMMoveEnable = currentAssetConfig.TrackedOutOf_EnableCAMCruise;
            }
        }
    }


    [ContextMenu("停止脱卡")]
    public void StopTrackedOutOf()
    {
        // UPDATE is sent first and COMPLETE at the end, so the native side receives both even when
        // no clone existed.
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_StopTrackedOutOf,
            actionNameString = UnityActionEnum.UnityAction_StopTrackedOutOf.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.UPDATE,
            message = "Stop Tracked out of start...",
        });

        // Ends the orthoShow that StartTrackedOutOf may have left waiting, so none of it lands
        // after the stop.
        StopAllCoroutines();

        this.SetGameObjectState(TrackedOutOfControlGOB, true);

        // The tracker is restarted on every stop, whether or not StartTrackedOutOf stopped it.
        MELMEVIKTrackableManager.TrackerStart();

        //OutOfCamera Set
        if (this.OutOfCamera != null)
        {
            this.outOfCAMMoveEnable = false;
            // The camera returns to its parent's origin with identity rotation and unit scale,
            // which undoes orthoShow's placement.
            OutOfCamera.gameObject.transform.localPosition = Vector3.zero;
            OutOfCamera.gameObject.transform.localRotation = Quaternion.identity;
            OutOfCamera.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (cloneGameObject != null)
        {
            try
            {
                Destroy(cloneGameObject);
            }
            catch
            {

            }
        }

        // With the config and source cleared, the next StartTrackedOutOf only sends its error
        // until a setter runs again. Position, rotation, scale and k keep their last values.
        currentAssetConfig = null;
        currentARShowGameObject = null;
        cloneGameObject = null;

        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_StopTrackedOutOf,
            actionNameString = UnityActionEnum.UnityAction_StopTrackedOutOf.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.COMPLETE,
            message = "Stop Tracked out of complete...",
        });

        if (ModelActionManager.Instance != null)
        {
            ModelActionManager.Instance.Clear();
        }

        //开启扫描效果
        if (VideoBackgroundShaderController.Instance != null)
        {
            VideoBackgroundShaderController.Instance.EnalbeScanEffect(true);
        }
    }

    /// <summary>
    /// A null config only clears currentAssetConfig; the previous placement, delay, speed and
    /// distance stay as they were.
    /// </summary>
    void setCurrentAssetConfig(AssetConfig assetConfig)
    {
        this.currentAssetConfig = assetConfig;
        if (currentAssetConfig != null)
        {
            this.position = currentAssetConfig.TrackedOutOf_Position;
            this.rotation = currentAssetConfig.TrackedOutOf_Rotation;
            this.scale = currentAssetConfig.TrackedOutOf_Scale;
            cruiseDelay = currentAssetConfig.TrackedOutOf_CAMCruiseDelay;
            OutOfCAMMoveSpeed = currentAssetConfig.TrackedOutOf_CAMMoveSpeed;

            // A K of 0 keeps the previous k, which starts at -3, so an unset K does not force
            // distance to 0.
            if (assetConfig.TrackedOutOf_K != 0)
            {
                this.k = assetConfig.TrackedOutOf_K;
            }

            // The distance is taken from scale.z; for example, scale (100, 100, 100) with k -3
            // gives -300.
            this.distance = scale.z * k;
        }
    }

    void setCurrentTrackedOutOfGameObject(GameObject gobj)
    {
        this.currentARShowGameObject = gobj;
    }

    public void SetTrackedOutOfConfigAndGameObject(AssetConfig assetConfig, GameObject gobj)
    {
        setCurrentAssetConfig(assetConfig);
        setCurrentTrackedOutOfGameObject(gobj);

        if (currentAssetConfig != null && currentARShowGameObject != null)
        {
            // With AutoTrackOutOf off, the tracked list never starts the clone, so native code is
            // sent NO_AR_CAN_SHOW here instead.
            if (AutoTrackOutOf == false)
            {
                NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                {
                    actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
                    actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
                    status = (int)Get_ARTSTATUS_STATUS.NO_AR_CAN_SHOW,
                    message = "Set Tracked out of complete...",
                });
            }
        }
    }

    public void SetTrackedOutOfConfig(AssetConfig assetConfig)
    {
        setCurrentAssetConfig(assetConfig);

        if (assetConfig != null)
        {
            // Every direction other than CAMERA_FRONT picks the back-camera object. A null config
            // leaves the earlier source object in place, but the check below then fails and no
            // message is sent.
            GameObject gobj = MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT ? assetConfig.TrackedOutOf_GameObject_Front : assetConfig.TrackedOutOf_GameObject_Back;
            setCurrentTrackedOutOfGameObject(gobj);
        }

        if (currentAssetConfig != null && currentARShowGameObject != null)
        {
            if (AutoTrackOutOf == false)
            {
                NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                {
                    actionNameIndex = (int)UnityActionEnum.UnityAction_StartTrackedOutOf,
                    actionNameString = UnityActionEnum.UnityAction_StartTrackedOutOf.ToString(),
                    status = (int)Get_ARTSTATUS_STATUS.NO_AR_CAN_SHOW,
                    message = "Set Tracked out of complete...",
                });
            }
        }
    }
}

/// <summary>
/// Vuforia跟踪管理器 追踪数量设置
/// </summary>
public class VuforiaTrackManagerMelmevik : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake replaces any earlier one.
    /// </summary>
    public static VuforiaTrackManagerMelmevik Instance;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    [ContextMenu("设置识别数为3")]
    public void SetImageTargetCountTo3()
    {
        try
        {
            // Both the image and object limits become 3. Exceptions are swallowed here and in each
            // setter, so a failure goes unreported.
            SetTrackedImageCount(3);
            SetTrackedObjectCount(3);
        }
        catch
        {
        }
    }

    public void SetTrackedImageCount(int TrackedCount)
    {
        try
        {
            // The count is passed as Vuforia's hint for the maximum number of simultaneously
            // tracked image targets.
            VuforiaUnity.SetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS, TrackedCount);
        }
        catch
        {
        }
    }

    public void SetTrackedObjectCount(int TrackedCount)
    {
        try
        {
            VuforiaUnity.SetHint(VuforiaUnity.VuforiaHint.HINT_MAX_SIMULTANEOUS_OBJECT_TARGETS, TrackedCount);
        }
        catch
        {
        }
    }
}
