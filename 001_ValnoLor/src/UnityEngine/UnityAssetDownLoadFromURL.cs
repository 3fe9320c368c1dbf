/*
 * Downloads a file with a WWW request inside a coroutine, writes its bytes to a local path and
 * reports through two events. StartDownLoadFrom runs loadFileFromUrl on this component, so the
 * component must sit on an active GameObject. If the request fails, assetDownLoadError is raised
 * and the coroutine stops. Otherwise progress is reported and saveFile replaces any existing file,
 * then reports progress 1 with saveFileComplete set to true. The optional obj is passed to the
 * request-error handler and to both progress calls.
 */
using System;
using System.Collections;
using UnityEngine;
namespace UnityEngine
{
    /// <summary>
    /// 根据Url从服务器获取Assetbundle文件
    /// </summary>
    public class UnityAssetDownLoadFromURL : MonoBehaviour
    {
        /// <summary>
        /// 文件下载回调委托
        /// </summary>
        /// <param name="progress">下载进度值</param>
        /// <param name="para">用户参数</param>
        /// <param name="saveFileComplete">是否已经保存文件</param>
        public delegate void AssetDownLoadFromURLProgress(float progress, object para = null, bool saveFileComplete = false);
        /// <summary>
        /// 资源下载回调委托
        /// </summary>
        public event AssetDownLoadFromURLProgress assetDownloadFromURLProgress;
        /// <summary>
        /// The para argument carries the caller's obj only for request errors; errors raised in
        /// saveFile leave it null.
        /// </summary>
        public delegate void AssetDownLoadError(string errorMsg, object para = null);
        public event AssetDownLoadError assetDownLoadError;
        /// <summary>
        /// Holds the first component that wakes; components that wake later leave it unchanged.
        /// </summary>
        static UnityAssetDownLoadFromURL Instance = null;
        /// <summary>
        /// 基本方法，根据url从url获取Assetbundle文件到指定的目录
        /// </summary>
        /// <param name="urlPath">网络路径</param>
        /// <param name="savePath">要保存的本地路径</param>
        public void StartDownLoadFrom(string urlPath, string savePath)
        {
            // Each call runs its own coroutine, so several downloads can run at the same time.
            StartCoroutine(loadFileFromUrl(urlPath, savePath));
        }
        /// <summary>
        /// 基本方法，根据url从url获取Assetbundle文件到指定的目录,携带额外参数obj
        /// </summary>
        /// <param name="urlPath">网络路径</param>
        /// <param name="savePath">要保存的本地路径</param>
        /// <param name="obj">额外参数，可为返回出来的进度值</param>
        public void StartDownLoadFrom(string urlPath, string savePath, object obj)
        {
            StartCoroutine(loadFileFromUrl(urlPath, savePath, obj));
        }
        /// <summary>
        /// 从URL获取数据
        /// </summary>
        /// <param name="urlPath"></param>
        /// <param name="savePath"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        IEnumerator loadFileFromUrl(string urlPath, string savePath, object obj = null)
        {
            using (WWW www = new WWW(urlPath))
            {
                // Suspends the coroutine until the request has finished or failed.
                yield return www;
                if (www.error != null)
                {
                    if (assetDownLoadError != null) assetDownLoadError((www.error + " ==> URL:" + urlPath),obj);
                    yield break;
                }
                // Waits 0.01 seconds before the progress report.
                yield return new WaitForSeconds(0.01f);
                if (assetDownloadFromURLProgress != null)
                    this.assetDownloadFromURLProgress(www.progress, obj, false);
                if (www.isDone)
                    saveFile(savePath, www.bytes, obj);
            }
        }
        /// <summary>
        /// 文件保存到磁盘
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="bytes"></param>
        void saveFile(string savePath, byte[] bytes, object obj = null)
        {
            try
            {
                // Any existing file is removed first, and FileMode.Create then writes the new one.
                if (System.IO.File.Exists(savePath))
                {
                    System.IO.File.Delete(savePath);
                }

                using (System.IO.FileStream fs = new System.IO.FileStream(savePath, System.IO.FileMode.Create))
                {
                    using (System.IO.BinaryWriter write = new System.IO.BinaryWriter(fs))
                    {

                        // The inner catch reports failures while writing. The outer catch reports
                        // failures while deleting or opening the file, such as a missing
                        // directory.
                        try
                        {
                            write.Write(bytes);

                            if (assetDownloadFromURLProgress != null)
                                assetDownloadFromURLProgress(1, obj, true);//写入文件完成后的进度说明

                        }
                        catch (Exception exx)
                        {

                            if (assetDownLoadError != null)
                                assetDownLoadError(exx.Message);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                if (assetDownLoadError != null)
                    assetDownLoadError(exp.Message);
            }
        }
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


    }
}
