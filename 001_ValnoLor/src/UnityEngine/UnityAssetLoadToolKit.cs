using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System;
namespace UnityEngine
{
    /// <summary>
    /// unity3d assetbundle资源工具类
    /// </summary>
    public class UnityAssetLoadToolKit : MonoBehaviour
    {

        public delegate void AssetLoadToolKitComplete(GameObject gameObject, string guid, object parms);
        public delegate void AssetLoadToolKitError(string guid, string errorMsg, Exception exception);
        public delegate void AssetLoadToolKitProgress(float progress, string progressString, bool allComplete = false);
        public static UnityAssetLoadToolKit Instance = null;
        Queue<AssetLoadInfoModel> actionQueue;
        /// <summary>
        /// 添加一个AB包加载任务
        /// </summary>
        /// <param name="action"></param>
        public void AddLoadAction(AssetLoadInfoModel action)
        {
            if (actionQueue == null) actionQueue = new Queue<AssetLoadInfoModel>();
            actionQueue.Enqueue(action);
            // actionCount is the progress denominator: the tasks of this batch, queued, loading or
            // ended. currentActionCount counts the ended ones.
            actionCount++;
        }
        /// <summary>
        /// ab资源加载完成
        /// </summary>
        public event AssetLoadToolKitComplete assetLoadToolKitComplete;
        /// <summary>
        /// 加载过程中出现的错误
        /// </summary>
        public event AssetLoadToolKitError assetLoadToolKitError;
        /// <summary>
        /// 资源进度
        /// </summary>
        public event AssetLoadToolKitProgress assetLoadToolKitProgress;
        /// <summary>
        /// ab资源加载核心方法
        /// </summary>
        /// <param name="assetPath"></param>
        /// <param name="guid"></param>
        /// <param name="count"></param>
        /// <param name="assetInfo"></param>
        /// <returns></returns>
        IEnumerator loadAssetBy(string assetPath, string guid, int count, AssetLoadInfoModel assetInfo)
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                // A task that fails ends like any other, so the batch can still complete.
                if (assetLoadToolKitError != null)
                    assetLoadToolKitError(guid, "文件名或路径不能为空", null);
                actionEnded(); yield break;
            }
            if (!File.Exists(assetPath))
            {
                if (assetLoadToolKitError != null)
                    assetLoadToolKitError(guid, "不存在要加载的文件", null);
                actionEnded(); yield break;
            }
            // Android and iOS take "file://" before the plain path; elsewhere the path becomes a file URI.
            assetPath = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ? "file://" + assetPath : new Uri(assetPath).ToString();
            using (var www = new WWW(assetPath))
            {
                yield return www;
                if (www.error != null)
                {
                    if (assetLoadToolKitError != null)
                        assetLoadToolKitError(guid, www.error, null);
                    actionEnded();
                    yield break;
                }
                if (www.isDone)
                {
                    try
                    {
                        // Instantiate copies the bundle's main asset into the scene; a
                        // non-GameObject main asset gives null, and no completion event fires.
                        GameObject obj = Instantiate(www.assetBundle.mainAsset) as GameObject;
                        if (obj != null && assetLoadToolKitComplete != null)
                        {
                            // The bundle is passed to listeners through assetInfo, but it is
                            // unloaded right after the completion event returns.
                            assetInfo.assetBundle = www.assetBundle;
                            assetLoadToolKitComplete(obj, guid, assetInfo);
                        }
                    }
                    catch (Exception exx)
                    {
                        if (assetLoadToolKitError != null)
                            assetLoadToolKitError(guid, "Instantiate GameObject error,maybe you load another platform ab...", exx);
                    }
                    // Unloading with false frees the bundle but keeps the instantiated objects.
                    www.assetBundle.Unload(false);//用来卸载assetbundle本身，但不影响加载出来的资源
                    yield return new WaitForSeconds(0.2f);
                    actionEnded();
                }
                else
                {
                    if (assetLoadToolKitError != null)
                        assetLoadToolKitError(guid, www.error, null);
                    actionEnded();
                }
            }

        }
        /// <summary>
        /// 一个任务结束（完成或出错）：未全部结束时报告进度，全部结束时报告完成并重置计数
        /// </summary>
        void actionEnded()
        {
            currentActionCount++;
            // While tasks of the batch are still queued or loading, only a partial ratio is
            // reported; the completion event comes when the last one ends.
            if (currentActionCount < actionCount)
            {
                if (assetLoadToolKitProgress != null)
                    assetLoadToolKitProgress((float)currentActionCount / actionCount, ((float)currentActionCount / actionCount).ToString());
                return;
            }
            if (assetLoadToolKitProgress != null) assetLoadToolKitProgress(1, "100.00", true);
            // Both counters are reset once the whole batch has ended, ready for the next batch.
            actionCount = 0;
            currentActionCount = 0;
        }
        /// <summary>
        /// 加载从assetbundle中获取的资源,是否加载完成的标识
        /// </summary>
        protected bool releaseAssetLoadMemory = false;
        int actionCount = 0;//所有操作数
        int currentActionCount = 0;//当前操作（已结束的任务数）
        void Awake()
        {
            awake();
        }
        /// <summary>
        /// 用于子类重写的方法
        /// </summary>
        protected void awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }


        }
        void Update()
        {
            update();
        }
        protected void update()
        {
            // At most one task is started per frame, so a batch of n tasks takes at least n frames
            // to start.
            if (actionQueue != null && actionQueue.Count() > 0)
            {
                var info = actionQueue.Dequeue();
                if (info != null)
                {
                    // The count passed in is the number of tasks of the batch that have ended.
                    StartCoroutine(loadAssetBy(info.AssetPath, info.AssetGuid, currentActionCount, info));

                }
            }


        }

    }
}
