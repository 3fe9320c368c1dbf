/*
 * Loads asset bundles onto AR image targets, downloads them from a server, and reports each stage
 * to the native host through NativeInteraction.SendNativeAction. A load request stops the Vuforia
 * ObjectTracker, queues an AssetLoadInfoModel with UnityAssetLoadToolKit and adds to
 * AB_LocalLoadCount. The toolkit's complete and error events, subscribed in Start, take one off
 * that count; when it reaches zero they clear currentLoadingARTM and restart the tracker after a
 * short delay. Downloads go through ABDownTool and use their own counter, ab_DownCount, which
 * sends an UPDATE action when the batch drains. Instance is set in Awake, so other code must not
 * use it before then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vuforia;

public class MPABManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so a later MPABManager replaces the earlier one.
    /// </summary>
    public static MPABManager Instance;
    /// <summary>
    /// Fetched from TrackerManager the first time a method needs it, then reused by every later
    /// call.
    /// </summary>
    ObjectTracker tracker = null;
    private bool launchLoadABFlag=false;

    

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Subscription happens only if the tool singletons exist when Start runs; if one is
        // created later, its events never reach this manager.
        if (ABDownTool.Instance != null)
        {
            ABDownTool.Instance.assetDownLoadError += Instance_assetDownLoadError;
            ABDownTool.Instance.assetDownloadFromURLProgress += Instance_assetDownloadFromURLProgress;
        }

        if (UnityAssetLoadToolKit.Instance != null)
        {
            UnityAssetLoadToolKit.Instance.assetLoadToolKitComplete += Instance_assetLoadToolKitComplete;
            UnityAssetLoadToolKit.Instance.assetLoadToolKitError += Instance_assetLoadToolKitError;
        }
    }
    private void Instance_assetLoadToolKitProgress(float progress, string progressString, bool allComplete = false)
    {
        if (allComplete)
        {
        }
        if(progress >= 1.0f && AB_LocalLoadCount == 0)
        {
            
        }
    }

    private void Instance_assetLoadToolKitError(string guid, string errorMsg, Exception exception)
    {
        // A failed load counts toward the batch just like a completed one, so a batch whose loads
        // all fail still reaches zero and restarts the tracker.
        Debug.LogError(guid + "|加载本地ab资源出错:" + errorMsg);

        AB_LocalLoadCount--;
        if (AB_LocalLoadCount == 0)
        {
            //如果当前没有加载AB资源，那么继续tracker的跟踪
            if (tracker == null) tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            // The tracker is started here and again by delayStartTracker; the IsActive check makes
            // that second start a no-op.
            if (!tracker.IsActive)
            {
                tracker.Start();
            }
            StartCoroutine(delayStartTracker());
            AB_LocalLoadCount = -1;
            // As after a load that completes, the next request for any model may start a load.
            currentLoadingARTM = null;
        }
        // Unlike the complete handler, which sends COMPLETE only when the count reaches zero, this
        // ERROR action is sent for every failed load.
        NativeInteraction.SendNativeAction(new UnityActionSerialzer() {
            actionNameIndex = UnityActionEnumIndex.UnityAction_LoadAssetBundle,
            actionNameString=UnityActionEnum.UnityAction_LoadAssetBundle.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.ERROR,
            message = "load ab error:"+ errorMsg 
        });
    }

    private void Instance_assetLoadToolKitComplete(GameObject gameObject, string guid, object parms)
    {
        // parms is cast to the AssetLoadInfoModel built in LoadAssetBundle; its Object field holds
        // the param given there, usually an ARTrackableModel.
        AssetLoadInfoModel info = parms as AssetLoadInfoModel;
        if (info != null && gameObject != null && info.ActionGameObject != null)
        {
            
            // Old children of the target are destroyed at once, so the new model becomes its only
            // child; unused assets are unloaded and GC runs once per removed child.
            GameObject[] children = UnityGameObjectControl.GetChildrens(info.ActionGameObject, false);
            for (int i = 0; i < children.Length; i++)
            {
                GameObject.DestroyImmediate(children[i]);
                try { Resources.UnloadUnusedAssets(); } catch { }
                GC.Collect();
            }
            // The object is parented first, so the scale, position and rotation set below are
            // relative to the image target.
            gameObject.transform.parent = info.ActionGameObject.transform;

            AssetConfig ac = gameObject.GetComponent<AssetConfig>();

            if (ac != null)
            {
                // ImageTargetWH is used for both height and width, so the target is sized as a
                // square.
                ImageTargetBehaviour imageTargetBehaviour = info.ActionGameObject.GetComponent<ImageTargetBehaviour>();
                

                if (imageTargetBehaviour != null)
                {
                    imageTargetBehaviour.SetHeight(ac.ImageTargetWH);
                    imageTargetBehaviour.SetWidth(ac.ImageTargetWH);
                }

                gameObject.transform.localScale = ac.Scale;
                gameObject.transform.localPosition = ac.Position;
                gameObject.transform.localRotation = Quaternion.Euler(ac.Vector3Rotation);
                
                
            }
            else
            {
                // Without an AssetConfig, the model sits at the target's origin with unit scale
                // and no rotation.
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                gameObject.transform.localPosition = new Vector3(0, 0, 0);
                gameObject.transform.localRotation = Quaternion.identity;
            }
            
            //this assetbundle has been loaded
            info.IsLoaded = true;
        }
        else if (info.ActionGameObject == null && gameObject != null)
        {
            // The loaded object has no target to attach to, so it is destroyed right away.
            GameObject.DestroyImmediate(gameObject);
        }
        // Each load's bundle is stored on the global model found by trackable name; if that
        // lookup fails, the exception is swallowed and the bundle is not recorded.
        ARTrackableModel tempARTM = info.Object as ARTrackableModel;
        if (tempARTM != null)
        {
            try
            {
                // The lookup is by trackable name, so the model that receives the bundle may be
                // another instance with the same name as tempARTM.
                ARTrackableModel tempARTM2 = DSABGlobalVariables.GetARTrackableModelByTrackableName(tempARTM.TrackableBehaviour.TrackableName);
                tempARTM2.mAssetBundle = info.assetBundle;
            }
            catch
            {

            }
        }
        // Example: two loads queued take the count to 2; the first callback brings it to 1 and
        // sends nothing; the second brings it to 0 and reports.
        AB_LocalLoadCount--;
        if (AB_LocalLoadCount == 0)
        {
            // -1 marks the counter as idle, so the next LoadAssetBundle lifts it to 0 before
            // counting.
            AB_LocalLoadCount = -1;

            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = UnityActionEnumIndex.UnityAction_LoadAssetBundle,
                actionNameString = UnityActionEnum.UnityAction_LoadAssetBundle.ToString(),
                message = "Asset is loaded complete...",
                status = (int)Get_ARTSTATUS_STATUS.COMPLETE
            });
            // Clearing this lets the same model be requested again once the batch is done.
            currentLoadingARTM = null;
            StartCoroutine(delayStartTracker());
                        
        }
    }

    /// <summary>
    /// Waits 0.2 seconds before restarting, so the tracker stays stopped for that gap after the
    /// last load finishes.
    /// </summary>
    IEnumerator delayStartTracker()
    {
        yield return new WaitForSeconds(0.2f);
        if (tracker == null) tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        if (!tracker.IsActive)
        {
            tracker.Start();
        }
    }

    private void Instance_assetDownloadFromURLProgress(float progress,object para, bool saveFileComplete = false)
    {
        // Only save-complete callbacks count; progress reports without that flag are ignored.
        if (saveFileComplete)
        {
            //本次下载完成

            Debug.LogWarning("下载资源进度：" + (progress /ab_DownCount));
            ab_DownCount--;
            AssetBundleModel model = para as AssetBundleModel;
            // At zero, one UPDATE action is sent, naming the bundle whose download finished last.
            if (ab_DownCount == 0)
            {
                Debug.LogWarning("下载资源完成");
                ab_DownCount = -1;
                if (model != null)
                {
                    NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                    {
                        actionNameIndex = UnityActionEnumIndex.UnityAction_DownAssetBundle,
                        actionNameString = UnityActionEnum.UnityAction_DownAssetBundle.ToString(),
                        status = (int)Get_ARTSTATUS_STATUS.UPDATE,
                        message = "下载：" + model.abAliasName + "完成...",
                        objects = new { model.aId, model.abAliasName }
                    });
                             
                }
                
            }
        }
    }

    /// <summary>
    /// Counts outstanding downloads, with -1 as idle; it works the same way as AB_LocalLoadCount
    /// does for loads.
    /// </summary>
    int ab_DownCount = -1;

    private void Instance_assetDownLoadError(string errorMsg,object para)
    {
        Debug.LogError("下载AB资源时出错：" + errorMsg);
        // An error is counted like a finished download, so a batch still drains when some
        // downloads fail.
        ab_DownCount--;
        AssetBundleModel assetBundleModel = para as AssetBundleModel;
        if (ab_DownCount == 0)
        {
            ab_DownCount = -1;
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = UnityActionEnumIndex.UnityAction_DownAssetBundle,
                actionNameString = UnityActionEnum.UnityAction_DownAssetBundle.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.UPDATE,
                message = "下载 资源:"+ (assetBundleModel!=null?assetBundleModel.abAliasName: "null时出错： in assetDownLoadError method, error msg:"+errorMsg)
            });
        }
    }
    void Update()
    {
    }

    
    /// <summary>
    /// load asset bundle from absolute path by string path(param)
    /// </summary>
    /// <param name="assetBundlePath"></param>
    public void LoadAssetBundle(string assetBundlePath)
    {
        // An empty path or a missing trackable list returns without queuing anything or touching
        // the counters.
        if (string.IsNullOrEmpty(assetBundlePath)) return;

        if (DSABGlobalVariables.DynamicTrackableBehaviourList == null) return;

        //search ARTrcakbleMoldel
        ARTrackableModel artm = DSABGlobalVariables.DynamicTrackableBehaviourList.Find((a) => {
            // Matches by file name only, so a path in any folder matches a model whose abPath has
            // the same file name; Find returns the first match.
            return a.AssetBundleModel != null && string.Equals(Path.GetFileName(a.AssetBundleModel.abPath), Path.GetFileName(assetBundlePath));
        });

        if (artm != null)
        {
            // The given path is passed on unchanged, with the trackable's game object as the
            // parent for the loaded model; ActivityTime is stamped after the load is queued.
            LoadAssetBundle(assetBundlePath, artm.TrackableBehaviour.gameObject, artm);
            artm.ActivityTime = System.DateTime.Now;
        }
    }


    /// <summary>
    /// message down load ab to C# ,so, load assetbundle folder files
    /// </summary>
    /// <param name="assetBundlePath"></param>
    public void LoadAssetBundle(string assetBundlePath, GameObject actionGameObject,  object param=null)
    {

        // The file must exist and the path must contain ".assetbundle" somewhere; otherwise the
        // call returns quietly, before the tracker is stopped or the count changes.
        if (string.IsNullOrEmpty(assetBundlePath) || !File.Exists(assetBundlePath) ||  !assetBundlePath.Contains(".assetbundle")) return;

        // actionGameObject is dereferenced here, so it must not be null.
        Debug.LogError("开始加载资源==========================:" + actionGameObject.name);

        // The tracker is stopped before the load is queued, and only the toolkit's complete or
        // error handlers start it again.
        if (tracker == null) tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        //关闭跟踪--加载AB资源的时候关闭跟踪，为了防止size_is_zero的问题
        if (tracker.IsActive)
        {
            tracker.Stop();
        }

        // Each request gets a fresh GUID, so queuing the same path twice makes two separate loads
        // that both count.
        UnityEngine.UnityAssetLoadToolKit.Instance.AddLoadAction(new AssetLoadInfoModel()
        {
            AssetGuid = System.Guid.NewGuid().ToString(), AssetPath = assetBundlePath,
             ActionGameObject = actionGameObject, Object = param
        });

        // A negative download count is also lifted to 0 here, as the next download would do.
        if (ab_DownCount < 0)
        {
            ab_DownCount = 0;
        }

        if (AB_LocalLoadCount < 0)
        {
            AB_LocalLoadCount = 0;
        }
        // Example: idle -1 is lifted to 0 and then becomes 1; a second request before any callback
        // makes 2.
        AB_LocalLoadCount++;
        Debug.LogError("加载本地资源计数:"+ AB_LocalLoadCount);
        Debug.LogWarning("开始动态加载本地AB资源：" + assetBundlePath + "本地路径：" + assetBundlePath);
        
    }

    /// <summary>
    /// Holds one model at a time; a request for another model replaces it, so only the latest
    /// requested model is guarded against repeats.
    /// </summary>
    private ARTrackableModel currentLoadingARTM = null;
    int AB_LocalLoadCount = -1;

    /// <summary>
    /// only load assetbundle by outer artm
    /// </summary>
    /// <param name="artm"></param>
    public void LoadAssetBundle(ARTrackableModel artm)
    {
        if (artm == null) return;

        if (artm.AssetBundleModel == null)
        {
            Debug.LogError(artm.TrackableBehaviour.gameObject.name + "对应的AB资源为null");
            return;
        }
        // The path is rebuilt from AssetsFolderPathRelative and abPath's file name, which is where
        // downLoadABFromServerURL saves the file.
        if (string.IsNullOrEmpty(artm.AssetBundleModel.abPath) ||
                   !File.Exists(GlobalVariables.AssetsFolderPathRelative + "/" +Path.GetFileName( artm.AssetBundleModel.abPath))) return;

        // A repeat request for the model already loading is dropped until the batch finishes and
        // clears this field.
        if(currentLoadingARTM!=null && currentLoadingARTM == artm) return;
        
        currentLoadingARTM = artm;

        // This UPDATE action is sent before the inner overload runs its own checks, including the
        // ".assetbundle" test on the path.
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = UnityActionEnumIndex.UnityAction_LoadAssetBundle,
            actionNameString =UnityActionEnum.UnityAction_LoadAssetBundle.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.UPDATE,
            message = "Now is loading asset-UnityAction_LoadAssetBundle- ID：" + artm.AssetBundleModel.aId+"...",
            objects = new { artm.AssetBundleModel.aId, artm.AssetBundleModel.abAliasName }
        });
        LoadAssetBundle(GlobalVariables.AssetsFolderPathRelative + "/" + Path.GetFileName(artm.AssetBundleModel.abPath), artm.TrackableBehaviour.gameObject ,artm);
    }

    /// <summary>
    /// message up load ab to unity ,ARTrackableModel list is parsed from json 
    /// </summary>
    /// <param name="abList"></param>
    public void LoadAssetBundles(List<ARTrackableModel> abList)
    {
        if (abList == null) return;
        for (int i = 0; i < abList.Count; i++)
        {
            if (abList[i] == null) continue;
            // Each element goes through the single-model overload, so the repeat check runs per
            // element against whichever model was requested last.
            LoadAssetBundle(abList[i]);
        }
    }
    

    public void LoadAllLocalAssetBundlesWithAssetMemoryManager()
    {
        // Hands the list from ABMemoryManager to the list overload, so each load is queued through
        // the memory manager rather than started here.
        List<ARTrackableModel> artmList = ABMemoryManager<ARTrackableModel>.GetMemoryARTrackableModelListByFirstLaunch();
        LoadAssetBundleWithAssetMemoryManager(artmList);
    }

    public void LoadAssetBundleWithAssetMemoryManager(ARTrackableModel artm)
    {
        // The load runs only when ABMemoryManager calls this delegate; the delegate returns artm
        // to it.
        ABMemoryManager<ARTrackableModel>.AddMemoryARTrackableList(() => {
            LoadAssetBundle(artm);
            return artm;
        });
    }

    public void LoadAssetBundleWithAssetMemoryManager(List<ARTrackableModel> artmList)
    {
        if (artmList == null) return;
        for (int i = 0; i < artmList.Count; i++)
        {
            // Copying into a local makes each lambda capture its own element; capturing i would
            // read the loop variable at its final value.
            ARTrackableModel tempARTM = artmList[i];
            ABMemoryManager<ARTrackableModel>.AddMemoryARTrackableList(() =>
            {
                LoadAssetBundle(tempARTM);
                return tempARTM;
            });
        }
    }

    public void DestoryARtrackable(ARTrackableModel artm)
    {
        if (artm == null || artm.TrackableBehaviour == null) return;
        GameObject[] children = UnityGameObjectControl.GetChildrens(artm.TrackableBehaviour.gameObject, false);
        for (int i = 0; i < children.Length; i++)
        {
            // Destroy is deferred to the end of the frame, unlike the DestroyImmediate used in the
            // complete handler.
            GameObject.Destroy(children[i]);
            Debug.LogError("销毁指定物体下的子物体------------------------------------");
        }

        if (artm.mAssetBundle != null)
        {
            // mAssetBundle is set by the complete handler; Unload(true) also unloads the objects
            // loaded from that bundle.
            artm.mAssetBundle.Unload(true);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Debug.LogError("销毁物体："+artm.TrackableBehaviour.gameObject.name+"==========================================================");
    }
    public void DestoryARtrackableByMemoryManager(ARTrackableModel artm)
    {
        if (artm == null || artm.TrackableBehaviour == null) return;
        DestoryARtrackable(artm);
        // Removed from the memory manager's list only after its children and bundle are released.
        ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList.Remove(artm);
    }


    /// <summary>
    /// DownLoad all avaliable assetbundles from server
    /// </summary>
    [ContextMenu("下载所有要更新的资源")]
    public void DownLoadAllAssetBundleFromServer()
    {
        // This check runs before AB_UpdateList is read, and that list is then walked here.
        MPDSManager.Instance.CheckAllAssetBundleState(true);
        if (DSABGlobalVariables.AB_UpdateList == null) {
            Debug.LogWarning("开始从服务器上下载AB资源: 可更新的资源列表为null");
            return ;
        }
        Debug.LogWarning("开始从服务器上下载AB资源: 可更新的资源列表为长度：" + DSABGlobalVariables.AB_UpdateList.Count);
        for (int i = 0; i < DSABGlobalVariables.AB_UpdateList.Count; i++)
        {
            // Each entry adds one to ab_DownCount, so a single UPDATE is sent after the last
            // download in the batch settles.
            downLoadABFromServerURL(DSABGlobalVariables.AB_UpdateList[i]);
            Debug.LogWarning("开始从服务器上下载AB资源"+ DSABGlobalVariables.AB_UpdateList[i].abAliasName);
        }
    }
    /// <summary>
    /// DownLoad Assetbundles From Server
    /// </summary>
    /// <param name="artm"></param>
    public void DownLoadAssetBundlerFromServer(ARTrackableModel artm)
    {
        if(artm==null)
        {
            return;
        }

        if (artm.AssetBundleModel == null) return;
        downLoadABFromServerURL(artm.AssetBundleModel);
        // This action only announces the start; completion is reported by the download progress
        // and error handlers.
        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = UnityActionEnumIndex.UnityAction_DownAssetBundle,
            actionNameString = UnityActionEnum.UnityAction_DownAssetBundle.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.UPDATE,
            message = "正在下载资源："+ artm.AssetBundleModel.abAliasName + "...",
            objects = new { artm.AssetBundleModel.aId, artm.AssetBundleModel.abAliasName }
        });
        
    }
    private void downLoadABFromServerURL(AssetBundleModel assetBundleModel)
    {
        if (assetBundleModel == null) return;


        // ab_DownCount also uses -1 as idle: it is lifted to 0, each download adds one and each
        // save-complete or error callback takes one off, so the batch reports when it reaches 0.
        ab_DownCount = Math.Max(ab_DownCount, 0) + 1;
        // The URL is ServerRootURL followed by abPath as given, while the file is saved under its
        // bare name; the model is passed as para and comes back in both download callbacks.
        ABDownTool.Instance.StartDownLoadFrom(GlobalVariables.ServerRootURL + assetBundleModel.abPath, GlobalVariables.AssetsFolderPathRelative + "/" + Path.GetFileName(assetBundleModel.abPath), assetBundleModel);
        Debug.LogWarning("要下载的AB资源文件URL路径:"+ GlobalVariables.ServerRootURL + assetBundleModel.abPath);
    }
}
