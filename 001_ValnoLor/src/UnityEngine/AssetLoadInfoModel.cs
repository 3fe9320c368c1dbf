/*
 * Describes one asset-bundle load task. UnityAssetLoadToolKit reads AssetPath and AssetGuid to
 * start the load, and it stores the bundle here on success; the other members are free slots for
 * callers.
 */
using UnityEngine;

namespace UnityEngine
{
    public class AssetLoadInfoModel
    {
        /// <summary>
        /// Holds any caller data; the loader passes the whole model to its completion handler as
        /// parms.
        /// </summary>
        public object Object;//自定义任意参数属性
        string assetPath;
        /// <summary>
        /// 要加载资源的Assetpath
        /// </summary>
        public string AssetPath
        {
            get
            {
                return assetPath;
            }
            set
            {
                assetPath = value;
            }
        }
        string assetGuid;
        /// <summary>
        /// 要加载资源include的guid,用于加载时过滤
        /// </summary>
        public string AssetGuid
        {
            get
            {
                return assetGuid;
            }
            set
            { assetGuid = value; }
        }
        GameObject gameObject;
        /// <summary>
        /// 要加载的要克隆出来的GameObject
        /// </summary>
        public GameObject ActionGameObject
        {
            get
            {
                return gameObject;
            }
            set
            {
                gameObject = value;
            }
        }
        /// <summary>
        /// The loader sets this just before the completion event, then calls Unload(false) on this
        /// same bundle.
        /// </summary>
        AssetBundle assetbundle;
        public AssetBundle assetBundle
        {
            get { return assetbundle; }
            set { assetbundle = value; }
        }
        bool isLoaded = false;
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                isLoaded = value;
            }
        }
    }
}
