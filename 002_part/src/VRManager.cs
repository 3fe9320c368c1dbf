/*
 * Switches the scene between AR tracking and a VR viewer, and loads a VR model from an asset
 * bundle file into that viewer. StartVR stops tracking, shows this object's children and hides
 * OtherGameobjectsControl; StopVR restarts tracking, destroys whatever was loaded under VRRoot and
 * reverses the visibility. LoadVRPrefab checks the path, clears VRRoot and starts the loadVRAsset
 * coroutine, which reports progress to the native side through NativeInteraction.SendNativeAction
 * with UPDATE, then COMPLETE or ERROR status. The loaded object is configured from its AssetConfig
 * component when present, with fixed defaults otherwise.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

public class VRManager : MonoBehaviour
{
    /// <summary>
    /// Each instance sets this in Awake, so the last one to wake is the one reachable here.
    /// </summary>
    public static VRManager Instance;

    public GameObject VRRoot;

    public Camera VRCamera;

    public GameObject[] OtherGameobjectsControl;


    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // The VR view starts hidden until StartVR is called.
        this.SetGameObjectState(this.GetAllChildren(false), false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("开启VR")]
    public void StartVR()
    {
        //隐藏画面定位
        MELMEVIKTrackableManager.TrackerStop();

        //显示VR物体画面
        this.SetGameObjectState(this.GetAllChildren(false),true);

        this.SetGameObjectState(OtherGameobjectsControl, false);
    }

    [ContextMenu("关闭VR")]
    public void StopVR()
    {

        //关闭VR
        MELMEVIKTrackableManager.TrackerStart();

        // Removes the loaded VR models so nothing from this session stays under VRRoot once VR is
        // closed.
        if (VRRoot != null)
        {
            GameObject[] childs = VRRoot.gameObject.GetChildrens(false);

            if (childs != null)
            {
                for (int i = 0; i < childs.Length; i++)
                {
                    try
                    {
                        GameObject.Destroy(childs[i]);
                    }
                    catch
                    {

                    }
                    
                }
            }
        }

        this.SetGameObjectState(this.GetAllChildren(false), false);

        this.SetGameObjectState(OtherGameobjectsControl, true);
    }

    /// <summary>
    /// 设置VR相机背景
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <param name="a"></param>
    public void SetCameraBackgorundColor(float r, float g, float b, float a)
    {
        // Without a camera assigned the call does nothing; the components follow Unity's Color
        // range of 0 to 1.
        if (VRCamera == null)
        {
            return;
        }
        VRCamera.backgroundColor = new Color(r,g,b,a);
    }

    #region 加载资源物品
    [ContextMenu("加载VR物体测试")]
    public void loadVRAssetTest()
    {
        LoadVRPrefab(GlobalVariables.VRAssetFolderPathRelative + "/demo_vrscene.assetbundle");
    }

    public void LoadVRPrefab(string path)
    {
        // Both path checks report the failure to the native side and return before anything is
        // cleared, so a bad path leaves the current VR model in place.
        if (string.IsNullOrEmpty(path))
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "VR Asset path is null..."
            });
            return;
        }
        if (!File.Exists(path))
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "VR Asset file not found...,path:" + path
            });
            return;
        }

        // Clears previously loaded models before the new download starts.
        if (VRRoot != null)
        {
            GameObject[] childs = VRRoot.gameObject.GetChildrens(false);

            if (childs != null)
            {
                for (int i = 0; i < childs.Length; i++)
                {
                    try
                    {
                        GameObject.Destroy(childs[i]);
                    }
                    catch
                    {

                    }

                }
            }
        }

        StartCoroutine(loadVRAsset(path));
    }
    /// <summary>
    /// Runs across frames: it yields while the WWW downloads the bundle, then builds the model in
    /// the same frame the download finishes.
    /// </summary>
    IEnumerator loadVRAsset(string path)
    {
        if (!File.Exists(path))
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "VR Asset file not found..."
            });

            yield break;
        }

        // Android and iOS take "file://" before the plain path; elsewhere the path becomes a file URI.
        path = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? "file://" + path : new Uri(path).ToString();

        // Tells the native side the download has begun, before the first yield.
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
            actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.UPDATE,
            message = "Now load VR asset started..."
        });
        using (WWW www = new WWW(path))
        {
            yield return www;

            // A failed download reports an error and ends without touching VRRoot.
            if (www.error != null)
            {
                NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                {
                    actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                    actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                    status = (int)Get_ARTSTATUS_STATUS.ERROR,
                    message = "VR Asset load error in IEnumerator, Unity3d internal error..."
                });
                yield break;
            }

            try
            {
                // mainAsset is instantiated as a GameObject. If the bundle is missing, the
                // resulting exception lands in the catch below and is reported as an ERROR.
                GameObject vrGameObject = GameObject.Instantiate(www.assetBundle.mainAsset) as GameObject;

                if (vrGameObject != null && VRRoot != null)
                {
                    //1.添加移动、放大，缩小
                    MouseMoveControl mouseMoveControl = vrGameObject.GetComponent<MouseMoveControl>();

                    if (mouseMoveControl == null)
                    {
                        mouseMoveControl = vrGameObject.AddComponent<MouseMoveControl>();
                    }

                    //2.添加VR物体配置
                    AssetConfig assetConfig = vrGameObject.GetComponent<AssetConfig>();

                    if(mouseMoveControl!=null)
                    {
                        mouseMoveControl.Camera = VRCamera;

                        // Zoom limits scale with the model's own x scale. With the defaults, 100 ×
                        // 2 gives a MaxScale of 200 and 100 × 0.26 gives a MinScale of 26.
                        float maxScaleC = assetConfig != null ? assetConfig.TrackedOutOf_MaxScaleC : 2f;

                        float minScaleC = assetConfig != null ? assetConfig.TrackedOutOf_MinScaleC : 0.26f;

                        Vector3 scale = assetConfig != null ? assetConfig.TrackedOutOf_Scale : new Vector3(100, 100, 100);

                        mouseMoveControl.MaxScale = scale.x*maxScaleC;

                        mouseMoveControl.MinScale = scale.x * minScaleC;
                    }

                    //3.添加collider
                    if (assetConfig != null && vrGameObject.GetComponent<BoxCollider>() == null && assetConfig.VR_EnableDragOrClick)
                    {
                        // A BoxCollider is added only when the config enables dragging or clicking
                        // and the model has none; with no AssetConfig, no collider is added.
                        vrGameObject.AddComponent<BoxCollider>();

                    }

                    // Appending Time.fixedTime makes the names of models loaded at different times
                    // differ.
                    vrGameObject.name = vrGameObject.name + Time.fixedTime;

                    vrGameObject.transform.parent = VRRoot.transform;

                    vrGameObject.transform.localPosition = Vector3.zero;
                    
                    // Scale, position and rotation come from the AssetConfig TrackedOutOf values,
                    // falling back to a scale of 100 on each axis, the origin and no rotation.
                    vrGameObject.transform.localScale = assetConfig!=null? assetConfig.TrackedOutOf_Scale:new Vector3(100, 100, 100);

                    vrGameObject.transform.localPosition = assetConfig != null ? assetConfig.TrackedOutOf_Position : new Vector3(0, 0, 0);

                    vrGameObject.transform.localRotation = Quaternion.identity;

                    vrGameObject.transform.Rotate(assetConfig != null ? assetConfig.TrackedOutOf_Rotation : new Vector3(0, 0, 0));

                    // The root and each object returned by GetChildrens(true) go on layer 8
                    // together.
                    vrGameObject.layer = 8;

                    GameObject[] childs = vrGameObject.GetChildrens(true);

                    if (childs != null)
                    {
                        for (int i = 0; i < childs.Length; i++)
                        {
                            childs[i].gameObject.layer = 8;
                        }
                    }

                    //设置相机初始位置
                    if(VRCamera!=null)
                    {
                        // The distance back along local z grows with the model's z scale: a scale
                        // of 100 puts the camera at -360, and with no AssetConfig it sits at -500.
                        VRCamera.transform.LookAt(vrGameObject.transform);

                        VRCamera.transform.localPosition = new Vector3(0, 0, -(float)(assetConfig != null ? 3.6 * assetConfig.TrackedOutOf_Scale.z : 500));
                    }

                    NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                    {
                        actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                        actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                        status = (int)Get_ARTSTATUS_STATUS.COMPLETE,
                        message = "VR Asset load complete..."
                    });
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception while setting up the model is sent to the native side as an ERROR
                // with its message, instead of stopping the coroutine.
                NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                {
                    actionNameIndex = (int)UnityActionEnum.UnityAction_VR_LoadAsset,
                    actionNameString = UnityActionEnum.UnityAction_VR_LoadAsset.ToString(),
                    status = (int)Get_ARTSTATUS_STATUS.ERROR,
                    message = "VR Asset load error,"+ex.Message
                });
            }

            // must
            if (www.assetBundle != null)
                www.assetBundle.Unload(false);

            // This wait runs after the bundle's Unload(false), which frees the bundle data while
            // leaving the instantiated model intact. The WWW is disposed once the wait ends and
            // the using block closes.
            yield return new WaitForSeconds(0.2f);
        }

    }
    #endregion 
}
