using UnityEngine;
using Vuforia;
using LitJson;
using System;
using System.IO;
using ValnoLor;

/// <summary>
/// ARTrackable对象模型
/// </summary>
public class ARTrackableModel{
	/// <summary>
	/// 关联的AB包描述
	/// </summary>
	private AssetBundleModel assetBundleModel;
	public ARTrackableModel(){

	}

	/// <summary>
	/// 获取识别图模型绑定的AB包信息
	/// </summary>
	/// <value>The asset bundle model.</value>
	public AssetBundleModel AssetBundleModel{
		// Always derived from TargetModel.assetinfo; null while TargetModel is unset.
		get{
			if(TargetModel!=null){
				return TargetModel.assetinfo;
			}
			return null;
		}

		set{
			assetBundleModel = value;
		}
	}

	/// <summary>
	/// 加载此AB包的AssetBundle（用来最后销毁使用）
	/// </summary>
	/// <value>The m asset bundle.</value>
	public AssetBundle mAssetBundle{
		get;
		set;
	}

	/// <summary>
	/// 数据集信息模型
	/// </summary>
	/// <value>The data set model.</value>
	public DataSetModel DataSetModel{
		get;
		set;
	}

	/// <summary>
	/// 识别图模型对象
	/// </summary>
	/// <value>The target model.</value>
	public TargetModel TargetModel{
		get;
		set;
	}

	/// <summary>
	/// 绑定的追踪对象
	/// </summary>
	/// <value>The trackable behaviour.</value>
	public TrackableBehaviour TrackableBehaviour{
		get;
		set;
	}

	/// <summary>
	/// 上一次被摄像头捕获时间
	/// </summary>
	/// <value>The activity time.</value>
	public DateTime ActivityTime{
		// Each read goes to memoryCacheManager.cfg, and it may write there when no valid time is
		// stored.
		get{
			return	getActivityTime();
		}
		set{
			setActivityTime(value);
		}
	}

	/// <summary>
	/// 获取或设置此物体的收藏次数（用于排名）
	/// </summary>
	/// <value>The favorite count.</value>
	public int FavoriteCount{
		get{
			return getFavoriteCount();
		}
		set{
			setFavoriteCount(value);
		}
	}

	/// <summary>
	/// 获取上一次被摄像头捕获时间
	/// </summary>
	/// <returns>The activity time.</returns>
	private DateTime getActivityTime(){
		// When there is no entry or the time will not parse, the current time is saved and
		// returned, so the first read counts as a sighting.
		string cfgJsonInfo = getFavoriteConfigJsonInfo ();
		if (string.IsNullOrEmpty (cfgJsonInfo)) {
			setActivityTime (System.DateTime.Now);
			return System.DateTime.Now;
		}
		JsonData cfgJsonData = JsonMapper.ToObject (cfgJsonInfo);
		DateTime tempDt;
		if (DateTime.TryParse ((string)cfgJsonData ["dateTime"], out tempDt)) {
			return tempDt;
		} else {
			setActivityTime (System.DateTime.Now);
			return System.DateTime.Now;
		}
	}

	/// <summary>
	/// 设置上一次被摄像头捕获的时间
	/// </summary>
	/// <param name="dateTime">Date time.</param>
	private void setActivityTime (DateTime dateTime)
	{
		XMLToolKit xmltoolkit = getXMLToolKit ();
		if (xmltoolkit != null && TrackableBehaviour != null) {
			
			// Rewrites the whole entry, so the stored fCount is read first and kept, e.g.
			// {"fCount":"3","dateTime":"..."}. The time is written in the current culture's
			// default format and read back by DateTime.TryParse under that culture. Nothing is
			// written without a TrackableBehaviour.
			xmltoolkit.SetInnerTextValue (TrackableBehaviour.TrackableName, "{\"fCount\":\"" + this.getFavoriteCount ().ToString () + "\",\"dateTime\":\"" + dateTime.ToLocalTime ().ToString () + "\"}", true);
		}
	}

	/// <summary>
	/// 获取收藏次数
	/// </summary>
	/// <returns>The favorite count.</returns>
	private int getFavoriteCount(){
		string cfgJsonInfo = getFavoriteConfigJsonInfo ();
		if (string.IsNullOrEmpty (cfgJsonInfo)) {
			return 0;
		}
		JsonData cfgJsonData = JsonMapper.ToObject (cfgJsonInfo);

		int _count;
		// A missing entry or an unparseable count gives 0.
		int.TryParse ((string)cfgJsonData ["fCount"], out _count);
		return _count;
	}
	/// <summary>
	/// 设置收藏次数
	/// </summary>
	/// <param name="count">Count.</param>
	private void setFavoriteCount(int count){
		XMLToolKit xmltoolkit = getXMLToolKit ();
		if (xmltoolkit != null && TrackableBehaviour != null) {
			
			// Reading the time first may itself store the current time when none is saved yet.
			xmltoolkit.SetInnerTextValue (TrackableBehaviour.TrackableName, "{\"fCount\":\"" + count.ToString () + "\",\"dateTime\":\"" + this.getActivityTime ().ToLocalTime ().ToString () + "\"}", true);
		}
	}

	/// <summary>
	/// 获取文件信息
	/// </summary>
	/// <returns>The favorite config json info.</returns>
	private string getFavoriteConfigJsonInfo(){
		string result = string.Empty;
		
		XMLToolKit xmltoolkit = getXMLToolKit ();
		if (xmltoolkit != null && TrackableBehaviour != null) {
			
			// Entries are keyed by TrackableName, so targets with the same name share one count
			// and one time.
			result = xmltoolkit.GetInnerTextValue (TrackableBehaviour.TrackableName);
		}

		return result;
	}
	/// <summary>
	/// 获取操作XML的工具类实例（如果文件不存在则创建之）
	/// </summary>
	/// <returns>The xM ltool kit.</returns>
	private XMLToolKit getXMLToolKit(){
		XMLToolKit xmltoolkit = XMLToolKit.getInstance (GlobalVariables.AssetsFolderPathRelative + "/" + "memoryCacheManager.cfg");
		// Creates the file when it is missing, so later reads and writes have a document to work
		// on.
		if (!File.Exists (GlobalVariables.AssetsFolderPathRelative + "/" + "memoryCacheManager.cfg")) {
			xmltoolkit.CreateXML (GlobalVariables.AssetsFolderPathRelative, "memoryCacheManager.cfg");
		}
		return xmltoolkit;
	}
}
