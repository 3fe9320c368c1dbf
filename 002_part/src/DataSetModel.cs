using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 数据集模型
/// </summary>
public class DataSetModel{

	/// <summary>
	/// Properties are set only by callers. Until assigned, tracks and clientidentifyinfo stay null,
	/// Enable and isLoaded stay false, and loadRandomFlag stays 0, the fixed-ID mode. Check tracks
	/// for null before iterating it.
	/// </summary>
	public DataSetModel(){
	}

	/// <summary>
	/// ID号
	/// </summary>
	/// <value>The d identifier.</value>
	public int dId { get; set; }

	/// <summary>
	/// 数据集名称
	/// </summary>
	/// <value>The name of the dataset.</value>
	public string datasetName{ get; set; }
	/// <summary>
	///数据集描述
	/// </summary>
	/// <value>The descp.</value>
	public string descp{ get; set; }

	/// <summary>
	/// 客户标识
	/// </summary>
	/// <value>The clientidentifyinfo.</value>
	public ClientidentifyInfo clientidentifyinfo{ get; set; }

	/// <summary>
	/// XML在PC端的存储位置（发布时）
	/// </summary>
	/// <value>The XM ltrans output path.</value>
	public string xmlPath{ get; set; }

	/// <summary>
	/// 文件在PC端的存储位置（发布时）
	/// </summary>
	/// <value>The data file transform output path.</value>
	public string dataFilePath{ get; set; }

	/// <summary>
	/// 数据集创建时间
	/// </summary>
	/// <value>The create time.</value>
	public string createTime{ get; set; }

	/// <summary>
	/// 文件的MD5值
	/// </summary>
	/// <value>The d md5.</value>
	public string dMd5{ get; set; }

	/// <summary>
	/// 是否可用标记
	/// </summary>
	/// <value>The enable.</value>
	public bool Enable{ get; set; }

	/// <summary>
	/// 数据集随机加载参数 0为固定ID,1为随机ID
	/// （对应DS_ID）
	/// </summary>
	/// <value>The load random flag.</value>
	public int loadRandomFlag{ get; set; }

	/// <summary>
	/// 本地是否加载标记
	/// </summary>
	/// <value><c>true</c> if is loaded; otherwise, <c>false</c>.</value>
	public bool isLoaded { get; set; }

	/// <summary>
	/// 数据集中拥有的识别图集合
	/// </summary>
	/// <value>The target list of this dataset.</value>
	public List<TargetModel> tracks{ get; set; }
}
