/*
 * Keeps a small static cache of recently tracked ARTrackableModel entries, and evicts the entries
 * with the lowest FavoriteCount (oldest first on ties) once the list grows past a cap. The list is
 * built lazily from DSABGlobalVariables.DynamicTrackableBehaviourList, keeping only models whose
 * bundle file is present locally with a matching MD5. Callers add entries through one of two
 * AddMemoryARTrackableList overloads. One passes each evicted model to a caller callback; the
 * other destroys the evicted model's child objects and unloads its bundle itself. Static fields
 * belong to each closed generic type, so each T has its own list and cap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public abstract class ABMemoryManager<T> where T : class, new()
{
    /// <summary>
    /// Cap on cached entries, 2 by default. The first-launch Take and both eviction checks compare
    /// against it, and the setter accepts any value.
    /// </summary>
    private static int memoryListCount = 2;

    /// <summary>
    /// 缓存中虚拟物体最大数目
    /// </summary>
    public static int MemoryListMaxCount
    {
        get
        {
            return memoryListCount;
        }
        set
        {
            memoryListCount = value;
        }
    }

    /// <summary>
    /// 虚拟物体缓存列表
    /// </summary>
    private static List<ARTrackableModel> memoryARTrackableModelList;

    /// <summary>
    /// 虚拟物体缓存列表
    /// </summary>
    public static List<ARTrackableModel> MemoryARTrackableMobelList
    {
        get
        {
            //当缓存列表为空的时候初始化缓存列表数据
            if (memoryARTrackableModelList == null || memoryARTrackableModelList.Count == 0)
            {
                // Rebuilds whenever the list is null or empty, so after
                // ClearMemoryARTrackableMobelList the next read repopulates it from the tracked
                // models.
                memoryARTrackableModelList = GetMemoryARTrackableModelListByFirstLaunch();
            }

            return memoryARTrackableModelList;
        }

        private set
        {
            memoryARTrackableModelList = value;
        }

    }
    /// <summary>
    /// 清除内存中缓存的物体
    /// </summary>
    public static void ClearMemoryARTrackableMobelList()
    {
        // Only empties the list; the models' GameObjects and bundles are left untouched.
        if (memoryARTrackableModelList != null)
        {
            memoryARTrackableModelList.Clear();
        }
    }
    /// <summary>
    /// 获取初始物体缓存列表
    /// </summary>
    /// <returns></returns>
    public static List<ARTrackableModel> GetMemoryARTrackableModelListByFirstLaunch()
    {
        //最近使用过的物体列表
        // Keeps only models whose bundle file exists locally with a matching MD5, newest
        // ActivityTime first. With a cap of 2 and five such models, this returns the two most
        // recently seen.
        return
        (
            from ar in DSABGlobalVariables.DynamicTrackableBehaviourList.Where(canLoadLocalAB).OrderByDescending(ar => ar.ActivityTime)
            select ar
        ).Take(memoryListCount).ToList();
    }



    /// <summary>
    /// 添加到虚拟物体列表中
    /// </summary>
    /// <param name="addAction"></param>
    /// <param name="addCallBack"></param>
    public static void AddMemoryARTrackableList(MemoryListAddAction addAction, MemoryListAddCallBack addCallBack)
    {
        ARTrackableModel artm = null;

        if (addAction != null)
        {
            artm = addAction.Invoke();
            if (artm != null)
            {
                artm.ActivityTime = 	System.DateTime.Now;
            }
        }

        // A null result is not cached, as in the overload without a callback.
        if (artm != null)
            MemoryARTrackableMobelList.Add(artm);
        // Runs even when nothing was added, so it also trims a list that is already over the cap,
        // invoking addCallBack for each removed entry.
        removeARTMFromList(addCallBack);
    }
    /// <summary>
    /// 添加到虚拟物体列表中
    /// </summary>
    /// <param name="addAction"></param>
    public static void AddMemoryARTrackableList(MemoryListAddAction addAction)
    {
        ARTrackableModel artm = null;

        if (addAction != null)
        {
            artm = addAction.Invoke();

            if (artm == null)
            {
                return;
            }

            if (!MemoryARTrackableMobelList.Contains(artm))
            {
                MemoryARTrackableMobelList.Add(artm);
            }

            if (artm != null)
            {
                // Setting ActivityTime writes it to the per-trackable config entry, which the
                // eviction order later reads back.
                artm.ActivityTime = System.DateTime.Now;
            }

            // Evicts at most one entry per add, so a list more than one over the cap (for example
            // after lowering MemoryListMaxCount) stays above it.
            if (MemoryARTrackableMobelList.Count > MemoryListMaxCount)
            {
                destoryARtrackable(getRemoveARTrackableModel());
            }
        }

    }

    /// <summary>
    /// 将物体从列表中移除,再执行一遍检查，便于查看效果
    /// </summary>
    /// <param name="addCallBack"></param>
    private static void removeARTMFromList(MemoryListAddCallBack addCallBack)
    {
        if (MemoryARTrackableMobelList.Count > memoryListCount)
        {
            // The inner query sorts by ActivityTime and the outer one by FavoriteCount. LINQ
            // ordering is stable, so the result is FavoriteCount ascending with ties broken oldest
            // first. With A (0, 10:00), B (0, 09:00) and C (1, 08:00), B is removed first.
            ARTrackableModel artm =
            (
                from ar in (from ar in MemoryARTrackableMobelList
							orderby ar.ActivityTime
                    select ar)
				orderby ar.FavoriteCount ascending
						//最近使用的排在最下面，favoriteCount值越小优先级越小
				select ar)
                .FirstOrDefault();

            var list = (from ar in (from ar in MemoryARTrackableMobelList
									orderby ar.ActivityTime
                    select ar)
				orderby ar.FavoriteCount ascending
						//最近使用的排在最下面，favoriteCount值越小优先级越小
				select ar).ToList ();

            for (int i = 0; i < list.Count; i++)
            {
                Debug.LogError("倒序查询出识别物体识别时间：" + list[i].ActivityTime + "||  物体名称:" + list[i].TrackableBehaviour.gameObject.name);
            }

            if (artm != null)
            {
                MemoryARTrackableMobelList.Remove(artm);

                if (addCallBack != null)
                {
                    Debug.LogError("开始执行销毁物体的方法：" + artm.TrackableBehaviour.gameObject.name + "==========================================================");
                    // The callback receives the model after it has been removed from the list.
                    addCallBack.Invoke(artm);
                    Debug.LogError("结束执行销毁物体的方法：" + artm.TrackableBehaviour.gameObject.name + "==========================================================");
                }

                if (MemoryARTrackableMobelList.Count > memoryListCount)
                {
                    // Removes one entry per call and recurses until the count is back at the cap,
                    // re-sorting the remaining entries at each step.
                    removeARTMFromList(addCallBack);
                }
            }
        }
    }


    /// <summary>
    /// 获取将要被移除的物体
    /// </summary>
    /// <returns></returns>
    private static ARTrackableModel getRemoveARTrackableModel()
    {
        // Same ordering as in removeARTMFromList: lowest FavoriteCount first, then oldest
        // ActivityTime.
        return
        (
            from ar in (from ar in MemoryARTrackableMobelList
                    orderby ar.ActivityTime
                    select ar)
				orderby ar.FavoriteCount ascending
				select ar)
            .FirstOrDefault();
    }

    /// <summary>
    /// 销毁物体
    /// </summary>
    /// <param name="artm"></param>
    private static void destoryARtrackable(ARTrackableModel artm)
    {

        if (artm == null || artm.TrackableBehaviour == null)
        {
            return;
        }

        // Destroys each object returned for the trackable's GameObject immediately rather than at
        // frame end.
        GameObject[] childrens = UnityGameObjectControl.GetChildrens(artm.TrackableBehaviour.gameObject, false);

        for (int i = 0; i < childrens.Length; i++)
        {
            UnityEngine.Object.DestroyImmediate(childrens[i]);
        }

        if (artm.mAssetBundle != null)
        {
            // Unload(true) also destroys objects loaded from this bundle; UnloadUnusedAssets and
            // GC.Collect then release what is no longer referenced.
            artm.mAssetBundle.Unload(true);
        }

        Resources.UnloadUnusedAssets();
        GC.Collect();

        MemoryARTrackableMobelList.Remove(artm);
        Debug.LogError("ABMemoryManager-销毁物体：" + artm.TrackableBehaviour.gameObject.name + "==========================================================");
    }


    /// <summary>
    /// 本地存储的包，名称相同，但是MD5值不同，要介入MD5校验，也可以单边进行MD5校验
    ///  入过描述不匹配，则返回false代表不能加载本地的数据，需要重新加载
    /// </summary>
    /// <param name="artm"></param>
    /// <returns></returns>
    private static bool canLoadLocalAB(ARTrackableModel artm)
    {
        if (artm == null || artm.AssetBundleModel == null || artm.TargetModel == null)
        {
            return false;
        }

        // The file is looked up in the assets folder by abPath's file name only, ignoring any
        // directories in abPath. The computed MD5 must equal abMd5 exactly as a string.
        if (System.IO.File.Exists(GlobalVariables.AssetsFolderPathRelative + "/" + System.IO.Path.GetFileName(artm.AssetBundleModel.abPath))
            &&
            ValnoLor.MD5ToolKit.GetMD5FromFile(GlobalVariables.AssetsFolderPathRelative + "/" + System.IO.Path.GetFileName(artm.AssetBundleModel.abPath), null, "x2").Equals(artm.AssetBundleModel.abMd5)
        )
        {
            return true;
        }

        else
        {
            return false;
        }
    }


    /// <summary>
    /// MemoryListAddAction supplies the model to add, and a null result adds nothing.
    /// MemoryListAddCallBack, below, receives each model evicted by the callback overload.
    /// </summary>
    public delegate ARTrackableModel MemoryListAddAction();

    //删除时回调方法
    public delegate void MemoryListAddCallBack(ARTrackableModel artm);
}
