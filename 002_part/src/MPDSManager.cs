/*
 * Loads Vuforia data sets from local xml and dat files at run time and reports each stage to the
 * native side as load actions. A request, either a JSON list or an array of names, becomes
 * DataSetModel objects. loadDSToScene compares them with DSABGlobalVariables.DS_LoadList to answer
 * a repeat request at once; otherwise it destroys every active set and starts one load coroutine
 * per set. Each load coroutine counts dsLocalLoadCount down, and a waiting coroutine then restarts
 * the tracker, reports the result and hands the collected trackables to MPABManager. Other methods
 * remove one set by path and sort asset bundles into present and to-update lists.
 */
using UnityEngine;
using System;
using System.Collections;
using Vuforia;
using System.Collections.Generic;
using System.IO;
using ValnoLor;
using System.Linq;

/// <summary>
/// another DS loadManager
/// </summary>
public class MPDSManager : MonoBehaviour
{

    /// <summary>
    /// single instance
    /// </summary>
    public static MPDSManager Instance = null;




    /// <summary>
    /// 识别库追踪者
    /// </summary>
     ObjectTracker tracker;

     public string[] TestDsLoadNameList = new string[] { "MagicPhoto" };

    /// <summary>
    /// 动态本地加载的ds数量
    /// </summary>
     int dsLocalLoadCount = 0;
    /// <summary>
    /// 是否发生加载ds文件错误，
    /// </summary>
     bool loadDataSetFileError = false;

    #region 动态加载ds

    #region 测试

    /// <summary>
    /// Reads a test JSON list from a file under the persistent data path. The text goes straight to
    /// LoadDSToScene(string), which sends an error action if it is empty or "[]".
    /// </summary>
    public string getTestDsJsonString_1()
    {
        //这个是本地Json文件
        string json = MyFileBinaryTool.ReadInfoFromLocalFile(Application.persistentDataPath + "/dstestjson3.txt");
        Debug.LogWarning("测试加载DS，Json数据：" + json);
        return json;
    }
    /// <summary>
    /// Same as the first test reader, but with a different file name.
    /// </summary>
    public string getTestDsJsonString_2()
    {
        //这个是本地Json文件
        string json = MyFileBinaryTool.ReadInfoFromLocalFile(Application.persistentDataPath + "/dstestjson2.txt");
        Debug.LogWarning("测试加载DS，Json数据：" + json);
        return json;
    }

    #endregion

    /// <summary>
    /// 用来获取ObjectTracker组件
    /// </summary>
    public ObjectTracker Tracker
    {
        get
        {
            // The tracker is fetched from the TrackerManager on first use and cached. If the fetch
            // gives null, it is tried again on the next access.
            if (tracker == null)
            {
                tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            }
            return tracker;
        }
    }


    /// <summary>
    /// The context-menu tests go through the static Instance, so they act on whichever MPDSManager
    /// ran Awake last, not necessarily on the component whose menu was used.
    /// </summary>
    [ContextMenu("加载DS_1测试")]
    public void LoadDSTest()
    {
        if (Instance != null)
        {
            Instance.LoadDSToScene(getTestDsJsonString_1());
        }
    }

    [ContextMenu("加载DS_2测试")]
    public void LoadDSTest2()
    {
        if (Instance != null)
        {
            Instance.LoadDSToScene(getTestDsJsonString_2());
        }
    }

    /// <summary>
    /// "MagicPhoto" gets ".xml" appended, and compareName allows a substring match against the
    /// active sets' paths.
    /// </summary>
    [ContextMenu("销毁MagicPhoto测试")]
    public void destoryDSByNameTest()
    {
        if (Instance != null)
        {
            Instance.DestroyDataSetByPath("MagicPhoto", true);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    #endregion




    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }



    #region
    /// <summary>
    /// 这个方法是：加载任务端发送过来允许加载的数据集,这是指定一个初始值加载，
    /// 该方法一般用于测试时，不暴露E-Learning端测试调用时使用
    /// 重名的DS只加载一次
    /// </summary>
    /// <param name="dsArray"></param>
    public void LoadDSToScene(string[] dsArray)
    {
        // A null array returns without any message to the native side, unlike the JSON overload.
        // An empty array gives an empty list, which loadDSToScene reports as an error.
        if(dsArray==null)
        {
            return;
        }
        loadDataSetFileError = false;
        List<DataSetModel> datasetList = new List<DataSetModel>();
        for (int i = 0; i < dsArray.Length; i++)
        {
            DataSetModel dsm = new DataSetModel();
            // Each name becomes a model with name.xml and name.dat paths. The tracks are not
            // filled here, so trackables loaded this way find no target model by name.
            dsm.xmlPath = dsArray[i] + ".xml";
            dsm.dataFilePath = dsArray[i] + ".dat";
            if (datasetList.Count > 0)
            {
                // A name is skipped if a model with the same xmlPath (exact, case-sensitive) is
                // already listed. Example: ["a","b","a"] gives two models, a.xml and b.xml.
                DataSetModel ds=datasetList.Find(d => { return d.xmlPath.Equals(dsm.xmlPath); });
                if(ds==null)
                {
                    datasetList.Add(dsm);
                    Debug.LogError("要加载的DS名:   " + dsArray[i]);
                }
            }
            else
            {
                datasetList.Add(dsm);
                Debug.LogError("要加载的DS名:   " + dsArray[i]);
            }
        }
        loadDSToScene(datasetList);
    }




    /// <summary>
    /// 这个方法是：加载任务端发送过来允许加载的数据集
    /// 解析Json为数据集模型后动态加载数据集；若Json为空则通知Native端加载失败
    /// </summary>
    /// <param name="dsJsonString"></param>
    public void LoadDSToScene(string dsJsonString)
    {
        if (string.IsNullOrEmpty(dsJsonString)||dsJsonString.Equals("[]"))
        {
            NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet, actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(), status = (int)Get_ARTSTATUS_STATUS.ERROR, message = "To be loaded DS List is null, donot to be continue,you should check transmitted parameters by Native Code.  ::" + UnityActionEnum.UnityAction_LoadDataSet });
            return;
        }
        // The error flag is reset for each new load, here and in the string[] overload.
        loadDataSetFileError = false;
        List<DataSetModel> datasetList = parseJsonToDataSetModelList(dsJsonString);
        // JSON that parses to no models, for instance because parsing threw, still reaches
        // loadDSToScene, whose empty-list check sends the error action.
        loadDSToScene(datasetList);
    }


    /// <summary>
    /// 加载ds到内存
    /// </summary>
    /// <param name="loadDSList"></param>
    private void loadDSToScene(List<DataSetModel> loadDSList)
    {
       // ////////////////////////////////////同一个ar识别库是否要加载 判断开始
        if (loadDSList.Count<1)
        {
            // Both callers pass a list that is not null. The parser always returns the list it
            // created, even after an error.
            NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet, actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(), status = (int)Get_ARTSTATUS_STATUS.ERROR, message = "To be loaded DS List is null, donot to be continue,you should check transmitted parameters by Native Code.  ::" + UnityActionEnum.UnityAction_LoadDataSet });
            return;
        }

        bool isContinueLoadDS = true;
        #region
        // The repeat check runs only when the request has exactly as many sets as DS_LoadList.
        // Example: DS_LoadList holds A and B. A request for A and B marks both as loaded, sends
        // COMPLETE and destroys nothing. A request for A and C marks A, leaves C, and so destroys
        // everything and reloads both A and C, because the later steps ignore isLoaded. A request
        // of a different size reloads every set.
        if (DSABGlobalVariables.DS_LoadList.Count == loadDSList.Count)
        {
            for (int i = 0; i < loadDSList.Count; i++)
            {
                DataSetModel dsm = DSABGlobalVariables.DS_LoadList.Find(d => { return d.xmlPath.Equals(loadDSList[i].xmlPath); });
                if (dsm != null)
                {
                    Debug.LogError("已加载过的DS名:   " + Path.GetFileName(dsm.dataFilePath));
                    loadDSList[i].isLoaded = true;
                    // A repeat request still leaves tracking running.
                    if(!Tracker.IsActive)
                    {
                        Tracker.Start();
                    }
                }
            }

            List<DataSetModel> loadeList = loadDSList.FindAll(d => { return !d.isLoaded; });
            if (loadeList == null || loadeList.Count == 0)
            {
                isContinueLoadDS = false;
                Debug.LogError("要加载的识别库已经全部加载完成，应该是重复加载，不需要再次加载了...");
                // Both the data set COMPLETE and the asset bundle COMPLETE are sent here, because
                // on this path no load coroutine runs to send them later.
                NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet, actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(), message = "DS load complete...bacuse the DS is allready exist in memory", status = (int)Get_ARTSTATUS_STATUS.COMPLETE });

                NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadAssetBundle, actionNameString = UnityActionEnum.UnityAction_LoadAssetBundle.ToString(), message = "Asset is loaded complete...bacuse the DS is allready exist in memory", status = (int)Get_ARTSTATUS_STATUS.COMPLETE });
            }
        }
        #endregion
        //////////////////////////////////////////////////判断结束
        if (isContinueLoadDS)
        {
            // Every active set and the shared lists are cleared before the new load. If that
            // throws, ERROR is sent and nothing is loaded.
            if (!DestroyDataSets())
            {
                NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet, actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(), status = (int)Get_ARTSTATUS_STATUS.ERROR, message = "camera not reachable..." });
                return;
            }
            NativeInteraction.SendNativeAction(new UnityActionSerialzer() { actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet, actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(), status = (int)Get_ARTSTATUS_STATUS.UPDATE, message = "now, prepare to load DS to scene(memory)..." });

            // Loading continues in coroutines, so this method returns before any set has loaded.
            // The outcome is reported later by waitForDataSetLoadComplete.
            StartCoroutine(loadLocalDSToScene(loadDSList));
        }
        else
        {
            //什么都不做,默认就可以跳出到这里处理其他逻辑
        }
    }




    /// <summary>
    /// 加载本地DS到场景
    /// </summary>
    /// <returns></returns>
    private IEnumerator loadLocalDSToScene(List<DataSetModel> dsList)
    {
        // The tracker is stopped while the sets are created and activated. It is started again
        // only once every load coroutine has counted down.
        yield return new WaitForSeconds(.06f);

        if (Tracker != null && Tracker.IsActive)
        {
            Tracker.Stop();
        }

        //清空集合
        DSABGlobalVariables.DynamicTrackableBehaviourList.Clear();


        // 待加载的ds数量
        dsLocalLoadCount = dsList.Count;

        for (int i = 0; i < dsList.Count; i++)
        {

            DataSetModel data = dsList[i];
            // The path is rebuilt from the data set folder and the xml file name, so any directory
            // part in xmlPath is dropped. Example: "x/Shop.xml" becomes DataSetFolderPathRelative
            // + "/Shop.xml". All load coroutines start in the same frame and run side by side.
            StartCoroutine(dynamicLoadDataSet(GlobalVariables.DataSetFolderPathRelative + "/" + Path.GetFileNameWithoutExtension(data.xmlPath) + ".xml", data));

        }
        // The waiter starts in the same frame as the loads and polls the counter every 0.02 s.
        StartCoroutine(waitForDataSetLoadComplete());
    }
    /// <summary>
    /// 等待动态数据集加载完成
    /// </summary>
    /// <returns></returns>
    private IEnumerator waitForDataSetLoadComplete()
    {
        // Every load coroutine decrements the counter, whether its set loaded or not.
        while (dsLocalLoadCount > 0)
        {
            Debug.LogWarning("正在等待DataSet动态加载完成...");
            yield return new WaitForSeconds(0.02f);
        }
        #region    再次开启控制
        // The tracker stopped for the load runs again whether or not every set loaded.
        if (Tracker != null && !Tracker.IsActive)
        {
            Tracker.Start();
        }
        #endregion
        // One failed set is enough to send ERROR and stop here. No asset bundle load and no
        // COMPLETE follow, although the sets that did load stay active.
        if (loadDataSetFileError)
        {

            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet,
                actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(),
                status = (int)Get_ARTSTATUS_STATUS.ERROR,
                message = "To be loaded DS List is null or error, donot to be continue,you should check transmitted parameters by Native Code.  ::" + UnityActionEnum.UnityAction_LoadDataSet
            });

            yield break;
        }
        if (dsLocalLoadCount <= 0)
        {
            #region
            // Only the first collected trackable is passed to this call. The full asset bundle
            // load is started further down, after the data set COMPLETE has been sent.
            if (MPABManager.Instance != null)
            {
                // Null when no trackable was collected, for example if every behaviour was skipped
                // as a preset; the load then does nothing.
                MPABManager.Instance.LoadAssetBundleWithAssetMemoryManager(DSABGlobalVariables.DynamicTrackableBehaviourList.FirstOrDefault());
            }
            #endregion
            Debug.LogWarning("DataSet动态加载完成=======================");


            //发送发行DS加载完成
            NativeInteraction.SendNativeAction(new UnityActionSerialzer()
            {
                actionNameIndex = (int)UnityActionEnum.UnityAction_LoadDataSet,
                actionNameString = UnityActionEnum.UnityAction_LoadDataSet.ToString(),
                message = "DS load complete...",
                status = (int)Get_ARTSTATUS_STATUS.COMPLETE

            });
            // Without an MPABManager instance, the data set COMPLETE is still sent, but no asset
            // bundle UPDATE or load follows.
            if (MPABManager.Instance != null)
            {
                NativeInteraction.SendNativeAction(new UnityActionSerialzer()
                {
                    actionNameIndex = (int)UnityActionEnum.UnityAction_LoadAssetBundle,
                    actionNameString = UnityActionEnum.UnityAction_LoadAssetBundle.ToString(),
                    message = "prepareing to load prefabricated Asset...",
                    status = (int)Get_ARTSTATUS_STATUS.UPDATE
                });
                MPABManager.Instance.LoadAllLocalAssetBundlesWithAssetMemoryManager();
            }
        }
        else
        {
        }
    }

  

    private IEnumerator dynamicLoadDataSet(string dataSetPath, DataSetModel dataSetModel)
    {
        // The path always ends in ".xml" here, so dropping four characters and adding ".dat" gives
        // the data file beside it; for example folder/Shop.xml becomes folder/Shop.dat. Both files
        // must exist, or the set counts as failed.
        string dataFilePath = dataSetPath.Substring(0, dataSetPath.Length - 4) + ".dat";
        if (!File.Exists(dataSetPath) || !File.Exists(dataFilePath))
        {
            Debug.LogWarning("要加载的XML:" + dataSetPath + "  识别库文件 不存在");
            Debug.LogWarning("要加载的dat:" + dataFilePath + "  识别库文件 不存在");
            dsLocalLoadCount--;
            loadDataSetFileError = true;
            yield break;
        }

        yield return new WaitForSeconds(.01f);
        // With Vuforia disabled the set is counted as failed, in the else branch below.
        if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
        {

            DataSet mDataSet = null;

            mDataSet = Tracker.CreateDataSet();

            // STORAGE_ABSOLUTE makes Load treat dataSetPath as a full file path. A false result
            // goes to the failure branch.
            if (mDataSet.Load(dataSetPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
            {
                bool activeted = Tracker.ActivateDataSet(mDataSet);

                // Every trackable behaviour in the scene is scanned. Only the behaviours that
                // belong to the newly loaded set are renamed, given components and recorded.
                IEnumerable<TrackableBehaviour> tbs = TrackerManager.Instance.GetStateManager().GetTrackableBehaviours();
                foreach (TrackableBehaviour tb in tbs)
                {
                    if (mDataSet.Contains(tb.Trackable))
                    {

                        #region Mark code can remove
                        //判断gameobject是否有DefaultTrackableEventHandler
                        //由于其他的工程原因，每个场景的AR识别库里面有个默认的Camera.xml，他是AR入口，ARcamera的挂载组件下默认用此导入，
                        //所以，为了保证跟开发者的Prefabricates里面的gameobject组件不冲突，需要添加判断，当同{Trackable.Name}的gameobject
                        //未绑定{DefaultTrackableEventHandler}时，才进行动态绑定
                        //如果绑定了{DefaultTrackableEventHandler.preset = true;}的gameobject预制体载入场景中时，不进行动态绑定gameobject  
                        if (tb.gameObject != null)
                        {
                            DefaultTrackableEventHandler dteh = tb.GetComponent<DefaultTrackableEventHandler>();
                            if (dteh != null && dteh.Preset == true)
                            {
                                // A preset behaviour keeps its name and components and is not
                                // added to DynamicTrackableBehaviourList, so no asset is linked to
                                // it here.
                                continue;
                            }

                        }
                        #endregion

                        // Example: trackable Shop becomes the object dynamic_Shop. Each of the
                        // three components is added only if missing, so a behaviour seen again is
                        // not given duplicates.
                        tb.gameObject.name = "dynamic_" + tb.Trackable.Name;
                        DefaultTrackableEventHandler dte = tb.gameObject.GetComponent<DefaultTrackableEventHandler>();
                        if (dte == null)
                        {
                            tb.gameObject.AddComponent<DefaultTrackableEventHandler>();
                        }


                        TurnOffBehaviour tob = tb.gameObject.GetComponent<TurnOffBehaviour>();
                        if (tob == null)
                        {
                            tb.gameObject.AddComponent<TurnOffBehaviour>();
                        }

                        TrackableChildrenManager tcm = tb.gameObject.GetComponent<TrackableChildrenManager>();
                        if (tcm == null)
                        {
                            tb.gameObject.AddComponent<TrackableChildrenManager>();
                        }

                        //将解析出来的ds的数据模型下的trackable模型转化成 ARTrackableModel 以便资源加载
                        ARTrackableModel at = new ARTrackableModel();
                        at.TrackableBehaviour = tb;
                        if (dataSetModel.tracks != null)
                        {
                            // The target is matched by exact trackable name. If tracks is null or
                            // no name matches, AssetBundleModel is not assigned here.
                            // CheckAllAssetBundleState later logs such entries.
                            at.TargetModel = dataSetModel.tracks.Find(t => { return t.trackableName.Equals(tb.TrackableName); });
                            if (at.TargetModel != null)
                            {
                                at.AssetBundleModel = at.TargetModel.assetinfo;
                            }
                            if (at.AssetBundleModel == null)
                            {
                                Debug.LogError(tb.TrackableName + "AssetBundleModel == null");
                            }
                        }
                        at.DataSetModel = dataSetModel;
                        DSABGlobalVariables.DynamicTrackableBehaviourList.Add(at);
                    }
                }

                // The counter drops before the re-association and the 0.016 s wait. The waiter can
                // therefore finish before this set is added to DS_LoadList below.
                dsLocalLoadCount--;


                // Get the StateManager and force an immediate re-association.
                // Usually only desirable when programmatically creating Trackables.
                StateManager stateManager = TrackerManager.Instance.GetStateManager();
                stateManager.ReassociateTrackables();

                yield return new WaitForSeconds(.016f);
                //判断是否当前要加载的ds已经包含在已加载的ds列表中
                DataSetModel dsm = DSABGlobalVariables.DS_LoadList.Find(d => { return d.xmlPath.Equals(dataSetModel.xmlPath); });
                // DS_LoadList is keyed by the model's xmlPath, so each set is recorded once.
                // loadDSToScene compares against this list to detect a repeat load.
                if (dsm == null)
                {
                    DSABGlobalVariables.DS_LoadList.Add(dataSetModel);
                }
            }
            else
            {
                // A set that fails to load ends its wait too, and is reported as an error.
                dsLocalLoadCount--;
                loadDataSetFileError = true;
            }
        }
        else
        {
            dsLocalLoadCount--;
            loadDataSetFileError = true;
        }
    }




    /// <summary>
    /// Destroys the game object of each recorded trackable and skips null entries. The list itself
    /// is left as it is.
    /// </summary>
    private void destroyAllTrackableGameObject()
    {
        if (DSABGlobalVariables.DynamicTrackableBehaviourList == null || DSABGlobalVariables.DynamicTrackableBehaviourList.Count == 0)
        {
            return;
        }
        for (int i = 0; i < DSABGlobalVariables.DynamicTrackableBehaviourList.Count; i++)
        {
            ARTrackableModel artm = DSABGlobalVariables.DynamicTrackableBehaviourList[i];
            if (artm == null)
            {
                continue;
            }
            Destroy(artm.TrackableBehaviour.gameObject);
        }
    }

    /// <summary>
    /// 销毁 ds数据集的方法
    /// </summary>
    [ContextMenu("销毁DS测试")]
    public bool DestroyDataSets()
    {
        try
        {
            Tracker.Stop();
            // The active sets are copied first, so deactivating them does not change the list
            // being walked. For each set, every behaviour of its trackables is destroyed through
            // the state manager, along with that behaviour's children.
            List<DataSet> activatedDataSets = Tracker.GetActiveDataSets().ToList();

            for (int i = 0; i < activatedDataSets.Count; i++)
            {
                Tracker.DeactivateDataSet(activatedDataSets[i]);
                StateManager sm = TrackerManager.Instance.GetStateManager();
                List<TrackableBehaviour> trackbls = sm.GetTrackableBehaviours().ToList();

                foreach (TrackableBehaviour t_behaviour in trackbls)
                {
                    if (activatedDataSets[i].Contains(t_behaviour.Trackable))
                    {
                        sm.DestroyTrackableBehavioursForTrackable(t_behaviour.Trackable, true);
                        GameObject[] children = UnityGameObjectControl.GetAllChildren(t_behaviour, false);
                        foreach (GameObject childrenObj in children)
                        {
                            DestroyObject(childrenObj);
                        }
                    }
                }
            }
            // Once all sets are deactivated, they are destroyed and the tracker starts again with
            // nothing loaded. The memory list and shared lists are then cleared, so the repeat
            // check in loadDSToScene sees no earlier load.
            Tracker.DestroyAllDataSets(false);
            Tracker.Start();

            ABMemoryManager<ARTrackableModel>.ClearMemoryARTrackableMobelList();
            DSABGlobalVariables.DynamicTrackableBehaviourList.Clear();
            DSABGlobalVariables.DS_LoadList.Clear();
            return true;
        }
        catch (Exception ex)
        {
            // Any exception makes the method return false. Steps already done are not undone, and
            // the shared lists are not cleared.
            Debug.LogError("销毁旧的DS出错,有可能是没有拿到相机权限或相机设备不可用：" + ex);
            return false;
        }
    }



    /// <summary>
    /// 在进行下一个动作之前，指定销毁指定的dataset到某一个时间点
    /// </summary>
    /// <param name="dsPath"></param>
    /// <param name="compareName"></param>
    public void DestroyDataSetByPath(string dsPath, bool compareName = false)
    {
        if (string.IsNullOrEmpty(dsPath))
        {
            return;
        }
        // Example: "MagicPhoto" becomes "MagicPhoto.xml". The exact match on DataSet.Path is tried
        // first. With compareName, a substring match then takes the first active set whose path
        // contains the text.
        if (!dsPath.EndsWith(".xml"))
        {
            dsPath = dsPath + ".xml";
        }
        else
        {
            Debug.LogError("销毁指定的DS时传入的ds路径中最后四位不是.xml,传入的DS值为:" + dsPath);
        }

        List<DataSet> activatedAllDataSets = Tracker.GetActiveDataSets().ToList();
        DataSet dataset = null;
        //精确匹配
        dataset = activatedAllDataSets.Find(d => { return d.Path.Equals(dsPath); });
        if (dataset == null && compareName)
        {
            //模糊匹配
            dataset = activatedAllDataSets.Find(d => { return d.Path.Contains(dsPath); });

        }

        // If no active set matches, nothing is changed.
        if (dataset != null)
        {
            Tracker.DeactivateDataSet(dataset);
            StateManager sm = TrackerManager.Instance.GetStateManager();
            List<TrackableBehaviour> trackbls = sm.GetTrackableBehaviours().ToList();

            foreach (TrackableBehaviour t_behaviour in trackbls)
            {
                if (dataset.Contains(t_behaviour.Trackable))
                {
                    sm.DestroyTrackableBehavioursForTrackable(t_behaviour.Trackable, true);
                    GameObject[] children = UnityGameObjectControl.GetAllChildren(t_behaviour, false);
                    foreach (GameObject childrenObj in children)
                    {
                        DestroyObject(childrenObj);
                    }




                    //将销毁的behaviour和 实例化出来的模型集合中移除
                    ARTrackableModel arM = DSABGlobalVariables.DynamicTrackableBehaviourList.Find(d => { return d.TrackableBehaviour == t_behaviour; });
                    // The behaviour's record is taken out of both the trackable list and the asset
                    // memory list, so later asset steps no longer see it.
                    DSABGlobalVariables.DynamicTrackableBehaviourList.Remove(arM);

                    ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList.Remove(arM);
                }
            }
            DataSetModel dm = null;
            //精准匹配 
            dm = DSABGlobalVariables.DS_LoadList.Find(d => { return d.xmlPath.Equals(dsPath); });
            // The DS_LoadList entry is found the same way, exact first and then by substring if
            // allowed. Once it is removed, a later request for this set is not treated as a
            // repeat.
            if (dm == null && compareName)
            {
                //模糊匹配
                dm = DSABGlobalVariables.DS_LoadList.Find(d => { return d.xmlPath.Contains(dsPath); });
            }
            DSABGlobalVariables.DS_LoadList.Remove(dm);

        }
    }

    #endregion

    #region 解析ds的Json获取DataSetModel字段方法

    /// <summary>
    /// 通过json生成数据模型数据集
    /// </summary>
    /// <param name="jsonString"></param>
    /// <returns></returns>
    private List<DataSetModel> parseJsonToDataSetModelList(string jsonString, int resource = 0)
    {

        List<DataSetModel> dataList = new List<DataSetModel>();
        if (string.IsNullOrEmpty(jsonString))
        {
            // Null, empty and "[]" text all return the empty list without parsing.
            return dataList;
        }
        try
        {
            Debug.LogWarning((resource == 0 ? "服务器端    " : "本地端   ") + "要解析的JSON值：" + jsonString);
            if (jsonString.Equals("[]"))
            {
                return dataList;
            }
            LitJson.JsonData datasetJsonObj = LitJson.JsonMapper.ToObject(jsonString);
            if (datasetJsonObj == null || datasetJsonObj.ToString().Equals("[]"))
            {
                return dataList;
            }
            // A JSON value that is not an array is logged and yields an empty list. For an array,
            // each element becomes one model together with its tracks.
            if (datasetJsonObj != null && datasetJsonObj.IsArray)
            {
                for (int i = 0; i < datasetJsonObj.Count; i++)
                {
                    LitJson.JsonData jdata = datasetJsonObj[i];
                    DataSetModel dsm = new DataSetModel();
                    // Any missing key or wrong type throws into the outer catch, which ends
                    // parsing and returns an empty list.
                    dsm.dId = (int)jdata["datasetId"];
                    dsm.datasetName = (string)jdata["datasetName"];
                    dsm.descp = (string)jdata["descp"];
                    dsm.dataFilePath = (string)jdata["dataFilePath"];
                    dsm.xmlPath = (string)jdata["xmlPath"];
                    dsm.createTime = (string)jdata["createTime"];
                    dsm.dMd5 = (string)jdata["dMd5"];
                    dsm.tracks = new List<TargetModel>();
                    //添加随机数据集载入标识
                    #region
                    dsm.loadRandomFlag = (int)jdata["loadRandomFlag"];
                    #endregion

                    #region 解析tracks
                    LitJson.JsonData jdata2 = jdata["tracks"];
                    object tempData = jdata["tracks"];
                    // When this check matches, continue skips the whole set, so it is left out of
                    // the result rather than added with no tracks.
                    if (tempData == null || tempData.ToString().Equals("[]"))
                    {
                        continue;
                    }

                    if (jdata2 != null && jdata2.IsArray)
                    {
                        for (int j = 0; j < jdata2.Count; j++)
                        {
                            LitJson.JsonData jdata3 = jdata2[j];
                            if (jdata3 == null)
                            {
                                continue;
                            }
                            TargetModel tm = new TargetModel();
                            AssetBundleModel abm = new AssetBundleModel();
                            tm.trackableName = (string)jdata3["trackableName"];
                            tm.descp = (string)jdata3["descp"];
                            tm.tId = (int)jdata3["trackableId"];

                            try
                            {
                                // Asset info errors are caught per track. The track is still
                                // added, but assetinfo is only assigned after every required key
                                // has been read. Only abType may be absent.
                                LitJson.JsonData jdata4 = jdata3["assetinfo"];
                                abm.abAliasName = (string)jdata4["abAliasName"];
                                abm.abMaxPic = (string)jdata4["abMaxPic"];
                                abm.abMd5 = (string)jdata4["abMd5"];
                                abm.abMinPic = (string)jdata4["abMinPic"];
                                abm.abName = (string)jdata4["abName"];
                                abm.abPath = (string)jdata4["abPath"];
                                abm.abSize = (int)jdata4["abSize"];
                                abm.aId = (int)jdata4["assetId"];
                                abm.descp = (string)jdata4["descp"];
                                abm.abZipPath = (string)jdata4["abZipPath"];
                                abm.abZipMd5 = (string)jdata4["abZipMd5"];
                                if (jdata4.ContainsKey("abType"))
                                {
                                    abm.abType = (int)jdata4["abType"];
                                }

                                // The asset model copies the set id and trackable id, which link
                                // it back to both.
                                abm.dId = dsm.dId;
                                abm.tId = tm.tId;
                                tm.assetinfo = abm;
                            }
                            catch (Exception e)
                            {
                                Debug.LogError("parse AssetInfo error:" + e.Message);
                            }

                            dsm.tracks.Add(tm);
                        }
                    }
                    else
                    {
                        // A tracks value that is not an array is only logged. The set is still
                        // added, with an empty tracks list.
                        Debug.LogError("DataSet解析JSON出错：json信息中的targets解析时拿到的值为null");
                    }
                    #endregion
                    //将dataset模型加到List里面去
                    dataList.Add(dsm);
                }
            }
            else
            {
                Debug.LogError("DataSet解析JSON出错：json信息拿到的值为null");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError((resource == 0 ? "服务器端    " : "本地端   ") + "解析JSON时出错  :  " + ex.ToString() + "||" + ex.Message);
            // A list that could not be read whole is not loaded in part.
            dataList.Clear();
        }
        return dataList;
    }

    /// <summary>
    /// 检测所有本地ab包是否完整性,该方法注意，必须是在已经获取到了数据集下的里面的Track下的Asset的Model才能用
    /// </summary>
    /// <param name="checkMd5"></param>
    public void CheckAllAssetBundleState(bool checkMd5 = false)
    {
        if (DSABGlobalVariables.DynamicTrackableBehaviourList == null)
        {
            return;
        }

        for (int i = 0; i < DSABGlobalVariables.DynamicTrackableBehaviourList.Count; i++)
        {
            ARTrackableModel arModel = DSABGlobalVariables.DynamicTrackableBehaviourList[i];
            AssetBundleModel abModel = arModel.AssetBundleModel;
            if (abModel != null)
            {
                // Only the file name of abPath is used. Example: abPath "a/b/shop.bundle" is
                // checked as AssetsFolderPathRelative + "/shop.bundle". With checkMd5, the file's
                // hash computed with the "x2" format must also equal abMd5.
                string filePath = GlobalVariables.AssetsFolderPathRelative + "/" + Path.GetFileName(abModel.abPath);
                bool bundleIsValid = false;
                if (checkMd5)
                {
                    bundleIsValid = File.Exists(filePath) && (abModel.abMd5.Equals(MD5ToolKit.GetMD5FromFile(filePath, null, "x2")));
                }
                else
                {
                    bundleIsValid = File.Exists(filePath);
                }

                // The two lists stay exclusive for each model: a valid bundle moves into
                // AB_LocalExistList and out of AB_UpdateList, and an invalid one moves the other
                // way. The Contains checks stop a model from being added twice.
                if (bundleIsValid)
                {
                    if (!DSABGlobalVariables.AB_LocalExistList.Contains(abModel))
                    {
                        DSABGlobalVariables.AB_LocalExistList.Add(abModel);
                    }
                    if (DSABGlobalVariables.AB_UpdateList.Contains(abModel))
                    {
                        DSABGlobalVariables.AB_UpdateList.Remove(abModel);
                    }
                }
                else
                {
                    if (!DSABGlobalVariables.AB_UpdateList.Contains(abModel))
                    {
                        DSABGlobalVariables.AB_UpdateList.Add(abModel);
                    }
                    if (DSABGlobalVariables.AB_LocalExistList.Contains(abModel))
                    {
                        DSABGlobalVariables.AB_LocalExistList.Remove(abModel);
                    }
                }
            }
            else
            {
                // A trackable with no asset bundle model, for example one whose asset info failed
                // to parse or whose name matched no track, is only logged.
                Debug.LogError("在比对AB资源列表文件时发现 AssetBundleModel为Null:||   " + arModel.TrackableBehaviour.gameObject.name);
            }
        }
    }
    #endregion

}

/// <summary>
/// 解析DataSets得到的Targets模型，对象是：targets
/// </summary>
public class TargetModel
{
    /// <summary>
    /// asset
    /// </summary>
    public AssetBundleModel assetinfo { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string descp { get; set; }
    /// <summary>
    /// trackable 的id
    /// </summary>
    public int tId { get; set; }
    /// <summary>
    /// trakname
    /// </summary>
    public string trackableName { get; set; }
}
