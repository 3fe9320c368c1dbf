/*
 * Bridges the Unity scene and the host native app on Android and iOS. Outbound messages are built
 * as UnityActionSerialzer objects and turned into JSON with LitJson.
 * InteractionUniformMethodInterface then passes them to the current Android activity or to the
 * linked iOS function; on any other platform they are only logged. Inbound calls arrive through
 * the public UnityCallBack methods, each taking one string, and are forwarded to scene singletons
 * such as MPDSManager, MPABManager, ShareRECToolKit and the Vuforia camera. Awake publishes the
 * static Instance and announces launch, then Start creates the local folders and reports their
 * paths, first use and network state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LitJson;
using System.IO;

public class NativeInteraction : MonoBehaviour
{
	/// <summary>
	/// Resolved against the iOS app binary itself; it is only called when the platform is
	/// IPhonePlayer, so other builds never reach it.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void IOSUniformInteraction(string actionJsonString);

	/// <summary>
	/// Set in Awake to the last instance that woke; SendNativeAction reads it, so messages sent
	/// before any Awake are dropped.
	/// </summary>
	public static NativeInteraction Instance = null;

	void Awake()
	{
		// Assigned before the launch message is sent, so static callers see this object from here
		// on.
		Instance = this;

		//unity启动完成通知app打开显示
		InteractionUniformMethodInterface(new UnityActionSerialzer()
		{
			actionNameIndex = (int)UnityActionEnum.UnityAction_LaunchComplete,
			actionNameString = UnityActionEnum.UnityAction_LaunchComplete.ToString(),
			message = "launch complete...",
			status = (int)Get_ARTSTATUS_STATUS.MESSAGE,
			objects = new { unityVersion = Application.unityVersion }
		});
	}

	// Use this for initialization
	void Start()
	{
		// Folders are created before their paths are reported to the native side; the bool result
		// is not checked, so the paths are sent even if creation failed.
		createLocalFolders();
		UnityActionSerialzer actSerialzer = new UnityActionSerialzer();
		actSerialzer.actionNameIndex = (int)UnityActionEnum.UnityAction_SetFolders;
		actSerialzer.actionNameString = UnityActionEnum.UnityAction_SetFolders.ToString();
		// Each path is sent with its last segment from Path.GetFileName, e.g. a path ending in
		// /Shots gives Shots; the screenshot entry is built directly under persistentDataPath
		// rather than taken from GlobalVariables.
		actSerialzer.objects = new
		{
			DataSetFolderPath = GlobalVariables.DataSetFolderPathRelative,
			DataSetFoldername = Path.GetFileName(GlobalVariables.DataSetFolderPathRelative),
			ARTargetInfoFolderPath = GlobalVariables.ARTargetInfoFolderPathRelative,
			ARTargetInfoFoldername = Path.GetFileName(GlobalVariables.ARTargetInfoFolderPathRelative),
			AssetsFolderPath = GlobalVariables.AssetsFolderPathRelative,
			AssetsFoldername = Path.GetFileName(GlobalVariables.AssetsFolderPathRelative),
			ScreenShotPath = Application.persistentDataPath + "/Shots",
			ScreenShotFoldername = "Shots"
		};
		InteractionUniformMethodInterface(actSerialzer);  //向原生请求文件路径地址
		// Read once and reused: the first-use message carries its inverse (true means reachable)
		// and the error message below uses it directly.
		bool netNotReachable = Application.internetReachability == NetworkReachability.NotReachable;
		//3、MELMEVIK Project统一的MagicPhoto项型程序启动完成新建完本地文件后要调用的方法
		//判断app是否是第一运行？
		if (MELMEVIKAppConfigManager.Instance != null)
		{
			// Skipped entirely when no config manager exists; UnityCallBackFirstUse is the inbound
			// handler that records the flag through SetFirestUseValue.
			bool isFirstUsed = MELMEVIKAppConfigManager.Instance.CheckIsFirstUsed();
			if (isFirstUsed == true)
			{
				actSerialzer = new UnityActionSerialzer();
				actSerialzer.actionNameIndex = (int)UnityActionEnum.UnityAction_FirstUse;
				actSerialzer.actionNameString = UnityActionEnum.UnityAction_FirstUse.ToString();
				actSerialzer.message = "First used...";
				actSerialzer.status = (int)Get_ARTSTATUS_STATUS.MESSAGE;
				// Here objects is a bool, true when the network is reachable, unlike the anonymous
				// objects sent elsewhere.
				actSerialzer.objects = !netNotReachable;

				InteractionUniformMethodInterface(actSerialzer);
			}
		}

		// Sent after the first-use message, so on a first run without network the native side
		// receives both, in that order.
		if (netNotReachable == true)
		{
			actSerialzer = new UnityActionSerialzer();
			actSerialzer.actionNameIndex = (int)UnityActionEnum.UnityAction_NetWorkNotReachable;
			actSerialzer.actionNameString = UnityActionEnum.UnityAction_NetWorkNotReachable.ToString();
			actSerialzer.message = "网络不可用";
			actSerialzer.status = (int)Get_ARTSTATUS_STATUS.ERROR;
			InteractionUniformMethodInterface(actSerialzer);
		}
	}

	/// <summary>
	/// Creates each missing folder in turn and leaves existing ones alone; any exception stops the
	/// remaining creations and yields false.
	/// </summary>
	bool createLocalFolders()
	{
		try
		{
			if (!Directory.Exists(GlobalVariables.DataSetFolderPathRelative))
			{
				Directory.CreateDirectory(GlobalVariables.DataSetFolderPathRelative);
			}
			if (!Directory.Exists(GlobalVariables.AssetsFolderPathRelative))
			{
				Directory.CreateDirectory(GlobalVariables.AssetsFolderPathRelative);
			}
			if (!Directory.Exists(GlobalVariables.ARTargetInfoFolderPathRelative))
			{
				Directory.CreateDirectory(GlobalVariables.ARTargetInfoFolderPathRelative);
			}
			return true;
		}
		catch { }
		return false;
	}
	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Test entry from the component context menu; loads the single data set named MagicPhoto.
	/// </summary>
	[ContextMenu("加载DS测试")]
	public void LoadDSTest()
	{
		if (MPDSManager.Instance != null)
		{
			string[] dataSetNames = new string[] { "MagicPhoto" };
			MPDSManager.Instance.LoadDSToScene(dataSetNames);
		}
	}

	/// <summary>
	/// 2、Loaded Data Set
	/// </summary>
	/// <param name="dsJsonString"></param>
	public void UnityCallBackLoadDSToScene(string dsJsonString)
	{
		// Needs MPDSManager.Instance to exist when called; the JSON string is passed through
		// without parsing here.
		MPDSManager.Instance.LoadDSToScene(dsJsonString);
	}

	public void UnityCallBackControlCameraDevice(string turnOn)
	{
		// Null or empty means turn on; only the exact string "1" starts the camera, and any other
		// value stops and deinitializes it.
		if (string.IsNullOrEmpty(turnOn))
		{
			turnOn = "1";
		}
		if (turnOn.Equals("1"))
		{
			// Init runs before Start when turning on, and teardown runs the other way round, Stop
			// then Deinit.
			Vuforia.CameraDevice.Instance.Init(Vuforia.CameraDevice.CameraDirection.CAMERA_DEFAULT);
			Vuforia.CameraDevice.Instance.Start();
		}
		else
		{
			Vuforia.CameraDevice.Instance.Stop();
			Vuforia.CameraDevice.Instance.Deinit();
		}
	}

	public void UnityCallBackInitialization(string msg)
	{
		if (Vuforia.VuforiaBehaviour.Instance != null)
		{
			// Starts the Tracker component found on the Vuforia behaviour's object; the message
			// text is ignored.
			Vuforia.VuforiaBehaviour.Instance.GetComponent<Vuforia.Tracker>().Start();
		}
	}

	public void UnityCallBackFirstUse(string msg)
	{
		if (MELMEVIKAppConfigManager.Instance != null)
		{
			MELMEVIKAppConfigManager.Instance.SetFirestUseValue();
		}
	}

	public void UnityCallBackSetCAMAutoFocus(string msg)
	{
		//开启关闭摄像头自动聚焦事件
		if (AutoFocus.Instance != null)
		{
			// Always enables autofocus; msg is not read, so this handler cannot turn focus off.
			AutoFocus.Instance.SwitchAutofocus(true);
		}
	}

	public void UnityCallBackFlashTorchControl(string turnOn)
	{
		//控制闪光灯
		if (string.IsNullOrEmpty(turnOn))
		{
			turnOn = "0";
		}
		// Null or empty counts as "0", which is off; only the exact "0" turns the torch off, and
		// any other text such as "1" or "yes" turns it on.
		if (turnOn.Equals("0"))
		{
			Vuforia.CameraDevice.Instance.SetFlashTorchMode(false);
		}
		else
		{
			Vuforia.CameraDevice.Instance.SetFlashTorchMode(true);
		}
	}


	public void UnityCallBackRECStart(string msg)
	{
		// The REC handlers pass through to ShareRECToolKit when it exists; only StartREC receives
		// the message text.
		if (ShareRECToolKit.Instance != null)
		{
			ShareRECToolKit.Instance.StartREC(msg);
		}
	}

	public void UnityCallBackRECPause(string msg)
	{
		if (ShareRECToolKit.Instance != null)
		{
			ShareRECToolKit.Instance.PauseREC();
		}
	}

	public void UnityCallBackRECCancel(string msg)
	{
		if (ShareRECToolKit.Instance != null)
		{
			ShareRECToolKit.Instance.CancelREC();
		}
	}

	public void UnityCallBackRECStop(string msg)
	{
		if (ShareRECToolKit.Instance != null)
		{
			ShareRECToolKit.Instance.StopREC();
		}
	}

	public void UnityCallBackRECMicphoneSwitch(string turnOn)
	{
		if (string.IsNullOrEmpty(turnOn))
		{
			turnOn = "0";
		}
		// Same rule as the torch: empty becomes "0", the exact "0" mutes the microphone and
		// anything else turns it on.
		if (turnOn.Equals("0"))
		{
			if (ShareRECToolKit.Instance != null)
			{
				ShareRECToolKit.Instance.SetMicPhoneTurnOn(false);
			}
		}
		else
		{
			if (ShareRECToolKit.Instance != null)
			{
				ShareRECToolKit.Instance.SetMicPhoneTurnOn(true);
			}
		}
	}

	public void UnityCallBackChangeCAMDirection(string direction)
	{
		//切换前/后摄像头
		if (MELMEVIKChangeCameraDirection.Instance != null)
		{
			// Toggles the camera direction; the direction argument is not read.
			MELMEVIKChangeCameraDirection.Instance.ChangeCamDirection();
		}
	}

	public void UnityCallBackGCCollect(string msg)
	{
		//触发一次unity资源的GC回收
		try
		{
			//主动调用unity释放资源方法
			Resources.UnloadUnusedAssets();
		}
		catch { }
		// Runs even if UnloadUnusedAssets throws, since that exception is swallowed;
		// UnloadUnusedAssets is asynchronous, so this collection may run before the unload
		// finishes.
		GC.Collect();
	}

	public void UnityCallBackHideRECWaterSignPic(string msg)
	{
		//隐藏屏幕右上角水印图片
		if (RECVideoWaterSignManager.Instance != null)
		{
			RECVideoWaterSignManager.Instance.HideRECWaterSign();
		}
	}


	public void UnityCallBackLoadAssetBundle(string assetjson)
	{
		if (string.IsNullOrEmpty(assetjson))
			return;
		AssetBundleModel abModel = AssetBundleModel.CreateAssetBundleModel(assetjson);
		// List.Find returns only the first trackable that has a target model and whose asset
		// bundle id and MD5 both match; with no match nothing is loaded and nothing is reported.
		var tempAR = DSABGlobalVariables.DynamicTrackableBehaviourList.Find(a => a.TargetModel != null && a.AssetBundleModel.aId == abModel.aId && a.AssetBundleModel.abMd5.Equals(abModel.abMd5));
		if (tempAR != null)
		{
			if (MPABManager.Instance != null)
			{
				MPABManager.Instance.LoadAssetBundleWithAssetMemoryManager(tempAR);
			}
		}
	}


	public void UnityCallBackLoadAssetBundleById(string assetBundleID)
	{
		if (string.IsNullOrEmpty(assetBundleID))
			return;
		int id = 0;
		// Matches on id alone, without the MD5 check; text that is not an integer, e.g. "12a", is
		// ignored with no message.
		if (int.TryParse(assetBundleID, out id))
		{
			var tempAR = DSABGlobalVariables.DynamicTrackableBehaviourList.Find(a => a.TargetModel != null && a.AssetBundleModel.aId == id);
			if (tempAR != null)
			{
				if (MPABManager.Instance != null)
				{
					MPABManager.Instance.LoadAssetBundleWithAssetMemoryManager(tempAR);
				}
			}
		}
	}


	/// <summary>
	/// 回调加载assetbundle列表
	/// </summary>
	/// <param name="assetjsonList"></param>
	public void UnityCallBackLoadAssetBundleByList(string assetjsonList)
	{
		if (string.IsNullOrEmpty(assetjsonList))
			return;
		var jsonResult = JsonMapper.ToObject<JsonData>(assetjsonList);
		// A null parse result or an empty JSON array returns early.
		if (jsonResult == null || jsonResult.ToString().Equals("[]"))
			return;
		List<ARTrackableModel> arList = new List<ARTrackableModel>();
		// Entries without a matching trackable are skipped, so the list passed on may be shorter
		// than the input, or empty.
		for (int i = 0; i < jsonResult.Count; i++)
		{
			var jsonActionResult = jsonResult[i];
			AssetBundleModel abModel = AssetBundleModel.CreateAssetBundleModel(jsonActionResult);

			var tempAR = DSABGlobalVariables.DynamicTrackableBehaviourList.Find(a => a.TargetModel != null && a.AssetBundleModel.aId == abModel.aId && a.AssetBundleModel.abMd5.Equals(abModel.abMd5));
			if (tempAR != null)
			{
				arList.Add(tempAR);
			}
		}
		if (MPABManager.Instance != null)
		{
			// All matches are handed over in one call rather than one at a time.
			MPABManager.Instance.LoadAssetBundleWithAssetMemoryManager(arList);
		}
	}

	public void UnityCallBackDestoryAssetBundleById(string idString)
	{
		if (string.IsNullOrEmpty(idString))
			return;
		int id = 0;
		if (int.TryParse(idString, out id))
		{
			// Searches the memory manager's loaded list, not DynamicTrackableBehaviourList, and
			// collects every entry with that id.
			var tempARList = ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList.FindAll(a => a.TargetModel != null && a.AssetBundleModel.aId == id);
			if (tempARList == null || tempARList.Count <= 0)
			{
				// No loaded entry for the id gives a single error reply.
				sendDestoryErroInfo(idString);
				return;
			}
			else
			{
				for (int i = 0; i < tempARList.Count; i++)
				{
					var ar = tempARList[i];
					if (ar != null && ar.AssetBundleModel != null && MPABManager.Instance != null)
					{
						MPABManager.Instance.DestoryARtrackableByMemoryManager(ar);
					}
					else
					{
						// An entry without its asset bundle model, or a missing MPABManager, sends
						// one error reply per entry while the remaining entries are still
						// processed.
						sendDestoryErroInfo(idString);
					}
				}

			}
		}
	}

	/// <summary>
	/// 释放ds  AR扫描优雅的死亡
	/// </summary>
	public void UnityCallBackDestoryAllDataset()
	{
		if (MPDSManager.Instance != null)
		{
			MPDSManager.Instance.DestroyDataSets();
		}
	}
	/// <summary>
	/// Error reply shared by the destroy handlers; it carries the raw id text so each failure names
	/// its id.
	/// </summary>
	private void sendDestoryErroInfo(string idString)
	{
		InteractionUniformMethodInterface(new UnityActionSerialzer
		{
			actionNameIndex = (int)UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory,
			actionNameString = UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory.ToString(),
			status = (int)Get_ARTSTATUS_STATUS.ERROR,
			message = "The ab not exist in memory,ID:" + idString
		});
	}

	public void UnityCallBackDestoryAssetBundleByIdArray(string idStringArray)
	{
		// Empty input gets an error reply describing the expected comma-separated format, and
		// nothing is destroyed.
		if (string.IsNullOrEmpty(idStringArray))
		{
			InteractionUniformMethodInterface(new UnityActionSerialzer
			{
				actionNameIndex = (int)UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory,
				actionNameString = UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory.ToString(),
				status = (int)Get_ARTSTATUS_STATUS.ERROR,
				message = "The Callback function params is unusable,EX: \"1,2,3,4,...\""
			});

			return;
		}
		//解析ab id的字符串数据：1,2,3,4,5,6,7,8,9
		var aIDS = idStringArray.Split(',');
		// Split always returns at least one element, so this passes for any non-empty string; an
		// empty segment, as in "1,,2", reaches UnityCallBackDestoryAssetBundleById and is ignored
		// there.
		if (aIDS != null && aIDS.Length > 0)
		{
			// The order is UPDATE, then one destroy per id, then COMPLETE; for "3,7" both messages
			// list ["3","7"], and COMPLETE is sent even if one id produced an error reply.
			InteractionUniformMethodInterface(new UnityActionSerialzer
			{
				actionNameIndex = (int)UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory,
				actionNameString = UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory.ToString(),
				status = (int)Get_ARTSTATUS_STATUS.UPDATE,
				message = "start destory the ab(s) from memory:" + JsonMapper.ToJson(aIDS)
			});
			for (int i = 0; i < aIDS.Length; i++)
			{
				string id = aIDS[i];
				UnityCallBackDestoryAssetBundleById(id);
			}
			InteractionUniformMethodInterface(new UnityActionSerialzer
			{
				actionNameIndex = (int)UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory,
				actionNameString = UnityActionEnum.UnityAction_DestoryAssetBundleFromMemory.ToString(),
				status = (int)Get_ARTSTATUS_STATUS.COMPLETE,
				message = "destory the ab(s) from memory sucessful:" + JsonMapper.ToJson(aIDS)
			});
		}
	}



	/// <summary>
	/// 截屏方法
	/// </summary>
	/// <param name="msg"></param>
	public void UnityCallBackStartShotScreen(string msg = "")
	{
		// The optional msg is not used.
		if (CaptuerScreen.Instance != null)
		{
			CaptuerScreen.Instance.ShotScreen();
		}
	}

	/// <summary>
	/// 4、大丢失控制
	/// </summary>
	public void UnityCallBackStartTrackedOutOf()
	{
		if (TrackedOutOfManager.Instance != null)
		{
			TrackedOutOfManager.Instance.StartTrackedOutOf(true);//--大丢失：检测识别状态
		}
	}

	/// <summary>
	/// 5 暂停识别丢失检测
	/// </summary>
	public void UnityCallBackStopTrackedOutOf()
	{
		if (TrackedOutOfManager.Instance != null)
		{
			TrackedOutOfManager.Instance.StopTrackedOutOf();//--大丢失：失丢检测状态
		}
	}

	/// <summary>
	/// 6 设置是否启用Tracking检测，0:未启用1:启用
	/// </summary>
	/// <param name="turnOn"></param>
	public void UnityCallBackSetAutoTrackOutOf(string turnOn = "1")
	{
		//--大丢失：自动检测,识别中跟丢失中互相检测状态

		if (turnOn.Equals("1"))
		{
			// Reached only for the exact string "1"; any other string, including "true", takes the
			// else branch and turns automatic checking off.
			if (TrackedOutOfManager.Instance != null)
			{
				TrackedOutOfManager.Instance.AutoTrackOutOf = true;
			}
		}
		else
		{
			if (TrackedOutOfManager.Instance != null)
			{
				TrackedOutOfManager.Instance.AutoTrackOutOf = false;
			}
		}
	}

	public void UnityCallBackSetTrackedImageCount(string countString)
	{
		int count;
		// A count that fails to parse leaves the current setting unchanged; parsed values,
		// including zero or negatives, are passed on as they are.
		if (int.TryParse(countString, out count))
		{
			if (VuforiaTrackManagerMelmevik.Instance != null)
			{
				VuforiaTrackManagerMelmevik.Instance.SetTrackedImageCount(count);
			}
		}
	}

	public void UnityCallBackSetTrackedObjectCount(string countString)
	{
		int count;
		// Same parsing rule as the image count.
		if (int.TryParse(countString, out count))
		{
			if (VuforiaTrackManagerMelmevik.Instance != null)
			{
				VuforiaTrackManagerMelmevik.Instance.SetTrackedObjectCount(count);
			}
		}
	}

	/// <summary>
	/// 重启TrackerStart控制转屏后扫描问题
	/// </summary>
	public void UnityCallBackSetTrackerStart(string msg)
	{
		// Static call with no instance check; msg is ignored.
		MELMEVIKTrackableManager.TrackerStart();
	}

	/// <summary>
	/// 暂停TrackerStop控制转屏后扫描问题
	/// </summary>
	public void UnityCallBackSetTrackerStop(string msg)
	{
		MELMEVIKTrackableManager.TrackerStop();
	}

	/// <summary>
	/// 重启检测
	/// </summary>
	/// <param name="msg"></param>
	public void UnityCallBackSetTrackerRestart(string msg)
	{
		// Stop is called before Start; in the reverse order the tracker would end up stopped.
		MELMEVIKTrackableManager.TrackerStop();
		MELMEVIKTrackableManager.TrackerStart();
	}

	/// <summary>
	/// 2018.8.29 添加可开关的扫描线特效
	/// </summary>
	/// <param name="enable"></param>
	public void UnityCallBackSetEdgeScanEffet(string enable = "1")
	{
		if (VideoBackgroundShaderController.Instance != null)
		{
			// Only the exact string "1" turns the scan effect on; anything else turns it off.
			VideoBackgroundShaderController.Instance.EnalbeScanEffect(enable.Equals("1"));
		}
	}


	#region 和原生交互的方法[Android]

	/// <summary>
	/// 请求统一交互方法 Started by the Unity2a_request_unified_interface_method
	/// </summary>
	/// <param name="actionJsonString">Action json string.</param>
	public void AndroidUniformInteraction(string actionJsonString)
	{
		// Sends a ready-made JSON string without wrapping it in UnityActionSerialzer; does nothing
		// on other platforms.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.androidInteraction("AndroidUniformInteraction", actionJsonString);
		}
	}

	private void androidInteraction(string methodName, string Params)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Gets the current activity through UnityPlayer and calls the named Java method on it
			// with one string argument; the using blocks release both Java references.
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call(methodName, Params);
				}
			}
		}
	}

	#endregion


	#region 统一和原生交互的方法[android&ios]

	public static void SendNativeAction(UnityActionSerialzer actionSerialzer)
	{
		// Static entry for other scripts; a call made before any NativeInteraction has run Awake
		// is silently dropped.
		if (Instance != null)
		{
			Instance.InteractionUniformMethodInterface(actionSerialzer);
		}
	}

	/// <summary>
	/// 统一Native(Android or ios) 反馈交互方法
	/// </summary>
	/// <param name="actionSerialzer">Action serializer.</param>
	public void InteractionUniformMethodInterface(UnityActionSerialzer actionSerialzer)
	{
		if (actionSerialzer == null)
			return;

		// The property names of UnityActionSerialzer become the JSON keys.
		string json = JsonMapper.ToJson(actionSerialzer);
		Debug.LogWarning("NativeInteraction方法里序列方法JSON串值：" + json);

		// The two platform checks are separate ifs, but only one can be true; in the editor or on
		// desktop the message is only logged.
		if (Application.platform == RuntimePlatform.Android)
		{
			this.androidInteraction("AndroidUniformInteraction", json);
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUniformInteraction(json);
		}
	}
	#endregion
}



/// <summary>
/// Envelope for every outbound message: actionNameIndex and actionNameString carry the same
/// UnityActionEnum value as a number and as a name, status holds a Get_ARTSTATUS_STATUS value, and
/// objects holds any extra payload.
/// </summary>
public class UnityActionSerialzer
{
	public string actionNameString { get; set; }

	public int actionNameIndex { get; set; }

	public string message { get; set; }

	public int status { get; set; }

	public object objects { get; set; }

	public string callback { get; set; }
}
