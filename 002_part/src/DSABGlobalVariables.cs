using UnityEngine;
using System.Collections.Generic;
using ValnoLor;

/// <summary>
/// 和数据集、AB包相关的全局静态变量,方便在任何地方访问
/// </summary>
public abstract class DSABGlobalVariables{
	/// <summary>
	/// 本地AB包手机列表
	/// </summary>
	private static List<AssetBundleModel> ab_LocalExistList;
	/// <summary>
	/// 全局共有的AB包手机列表
	/// </summary>
	private static List<AssetBundleModel> ab_ServerList;
	/// <summary>
	/// 需要更新的AB包列表
	/// </summary>
	private static List<AssetBundleModel> ab_UpdateList;

	/// <summary>
	/// 本地存在的数据集列表
	/// </summary>
	/// <value>The DS local exist list.</value>
	private static List<DataSetModel> ds_LocalExistList;
	/// <summary>
	/// 每次加载时需要加载的数据集集会
	/// </summary>
	private static List<DataSetModel> ds_LoadList;
	/// <summary>
	/// 全局数据集信息，这是一个缓存列表
	/// </summary>
	private static List<DataSetModel> ds_ServerList;
	/// <summary>
	/// 需要更新的新的数据集列表
	/// </summary>
	private static List<DataSetModel> ds_UpdateList;


	/// <summary>
	/// 本地存在的识别目标
	/// </summary>
	/// <value>The target local exist list.</value>
	private static List<TargetModel> target_LocalExistList;
	/// <summary>
	/// 全局识别图对象集合
	/// </summary>
	private static List<TargetModel> target_ServerList;
	/// <summary>
	/// 需要更新的新的识别目标集合
	/// </summary>
	private static List<TargetModel> target_UpdateList;


	/// <summary>
	/// 需要动态跟踪的识别图对象列表（让AR）
	/// </summary>
	/// <value>The target aRMD ynamic list.</value>
	private static List<TargetModel> target_DynamicSceneList;


	/// <summary>
	/// 需要动态追踪的识别图对象行为列表（和targetDynamicSceneList是对应的）。
	/// </summary>
	/// <value>The dynamic trackable behaviour list.</value>
	private static List<ARTrackableModel> dynamicTrackableBehaviourList;

	#region AB包S表关联变量
	/// <summary>
	/// 本地AB包手机列表
	/// </summary>
	public static List<AssetBundleModel> AB_LocalExistList {
		// Every list here follows the same rule. The getter creates an empty list on first read,
		// so callers never get null, and a null assigned through the setter is replaced by a fresh
		// empty list on the next read.
		get {
			if (ab_LocalExistList == null) {
				ab_LocalExistList = new List<AssetBundleModel> ();
			}
			return ab_LocalExistList;
		}
		// Assigning swaps the instance; code that still holds the old list keeps reading the old
		// contents.
		set {
			ab_LocalExistList = value;
		}
	}
	/// <summary>
	/// 全局共有的AB包手机列表
	/// </summary>
	public static List<AssetBundleModel> AB_ServerList {
		get {
			if (ab_ServerList == null) {
				ab_ServerList = new List<AssetBundleModel> ();
			}
			return ab_ServerList;
		}
		set {
			ab_ServerList = value;
		}
	}
	/// <summary>
	/// 需要更新的AB包列表
	/// </summary>
	public static List<AssetBundleModel> AB_UpdateList {
		get {
			if (ab_UpdateList == null) {
				ab_UpdateList = new List<AssetBundleModel> ();
			}
			return ab_UpdateList;
		}
		set {
			ab_UpdateList = value;
		}
	}

	/// <summary>
	/// 根据数据集ID获取AB包信息(已经匹配完成的列表信息)
	/// </summary>
	/// <returns>The AB model by data set ID.</returns>
	/// <param name="dataSetId">Data set identifier.</param>
	public static List<AssetBundleModel> Get_AB_UpdateListByDataSetID(int dataSetId){
		// FindAll returns a new list, empty when nothing matches; changing it does not touch
		// AB_UpdateList.
		return DSABGlobalVariables.AB_UpdateList.FindAll (a => a.dId == dataSetId);
	}
	#endregion


	#region 数据集相关变量
	/// <summary>
	/// 本地存在的数据集列表
	/// </summary>
	/// <value>The DS local exist list.</value>
	public static List<DataSetModel> DS_LocalExistList {
		get {
			if (ds_LocalExistList == null) {
				ds_LocalExistList = new List<DataSetModel> ();
			}
			return ds_LocalExistList;
		}
		set {
			ds_LocalExistList = value;
		}
	}
	/// <summary>
	/// 每次加载时需要加载的数据集集会
	/// </summary>
	/// <value>The DS load list.</value>
	public static List<DataSetModel> DS_LoadList {
		get {
			if (ds_LoadList == null) {
				ds_LoadList = new List<DataSetModel> ();
			}
			return ds_LoadList;
		}
		set {
			ds_LoadList = value;
		}
	}
	/// <summary>
	/// 全局数据集信息，这是一个缓存列表
	/// </summary>
	/// <value>The DS server list.</value>
	public static List<DataSetModel> DS_ServerList {
		get {
			if (ds_ServerList == null) {
				ds_ServerList = new List<DataSetModel> ();
			}
			return ds_ServerList;
		}
		set {
			ds_ServerList = value;
		}
	}
	/// <summary>
	/// 需要更新的新的数据集列表
	/// </summary>
	/// <value>The DS update list.</value>
	public static List<DataSetModel> DS_UpdateList {
		get {
			if (ds_UpdateList == null) {
				ds_UpdateList = new List<DataSetModel> ();
			}
			return ds_UpdateList;
		}
		set {
			ds_UpdateList = value;
		}
	}
	#endregion

	#region 识别目标对象
	/// <summary>
	/// 本地存在的识别目标
	/// </summary>
	/// <value>The target local exist list.</value>
	public static List<TargetModel> Target_LocalExistList {
		get {
			if (target_LocalExistList == null) {
				target_LocalExistList = new List<TargetModel> ();
			}
			return target_LocalExistList;
		}
		set {
			target_LocalExistList = value;
		}
	}
	/// <summary>
	/// 全局识别图对象集合
	/// </summary>
	/// <value>The target server list.</value>
	public static List<TargetModel> Target_ServerList {
		get {
			if (target_ServerList == null) {
				target_ServerList = new List<TargetModel> ();
			}
			return target_ServerList;
		}
		set {
			target_ServerList = value;
		}
	}
	/// <summary>
	/// 需要更新的新的识别目标集合
	/// </summary>
	/// <value>The target update list.</value>
	public static List<TargetModel> Target_UpdateList {
		get {
			if (target_UpdateList == null) {
				target_UpdateList = new List<TargetModel> ();
			}
			return target_UpdateList;
		}
		set {
			target_UpdateList = value;
		}
	}

	/// <summary>
	/// 识别目标动态场景列表
	/// </summary>
	/// <value>The target DS list.</value>
	public static List<TargetModel> Target_DynamicSceneList {
		get {
			if (target_DynamicSceneList == null) {
				target_DynamicSceneList = new List<TargetModel> ();
			}
			return target_DynamicSceneList;
		}
		set {
			target_DynamicSceneList = value;
		}
	}
	#endregion
	/// <summary>
	/// 识别图绑定的追踪类变量
	/// </summary>
	/// <value>The aRMD ynamic list.</value>
	public static List<ARTrackableModel> DynamicTrackableBehaviourList {
		// ABMemoryManager fills its cache from this list whenever its own list is empty, so
		// entries should be present before the cache is first read.
		get {
			if (dynamicTrackableBehaviourList == null) {
				dynamicTrackableBehaviourList = new List<ARTrackableModel> ();
			}
			return dynamicTrackableBehaviourList;
		}
		set {
			dynamicTrackableBehaviourList = value;
		}
	}


	/// <summary>
	/// 通过绑定的追踪对象名称查找一个ARTrackableModel
	/// </summary>
	/// <returns>The AR trackable model by name.</returns>
	public static ARTrackableModel GetARTrackableModelByTrackableName(string trackablename){
		// A null or empty name gives null without searching.
		if (string.IsNullOrEmpty (trackablename)) {
			return null;
		}
		// Exact, case-sensitive match that returns the first entry found. Every entry must have a
		// TrackableBehaviour, or the search throws NullReferenceException.
		return DynamicTrackableBehaviourList.Find (ar => ar.TrackableBehaviour.TrackableName.Equals (trackablename));
	}
	/// <summary>
	/// 当前一次跟踪到的ARTrakable对象，主要方便OnTrackableStateChange同步访问
	/// </summary>
	/// <value>The current AR trackable model.</value>
	public static ARTrackableModel CurrentARTrackableModel{
		// Plain static value; it is null until set, and nothing here clears it.
		get;
		set;
	}
}
