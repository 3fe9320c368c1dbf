using System;
using UnityEngine;
using LitJson;

/// <summary>
/// 用来表示AB包的实体
/// </summary>
public class AssetBundleModel{

	public AssetBundleModel(){}
	/// <summary>
	/// AB包ID
	/// </summary>
	/// <value>The a identifier.</value>
	public int aId{
		get;
		set;
	}
	/// <summary>
	/// 数据集ID
	/// </summary>
	/// <value>The d identifier.</value>
	public int dId{
		get;
		set;
	}

	/// <summary>
	/// 目标对象Id
	/// </summary>
	/// <value>The identifier of the t.</value>
	public int tId{ get; set; }
	/// <summary>
	/// 资产别名
	/// </summary>
	/// <value>The ab alias name.</value>
	public string abAliasName{
		get;
		set;
	}
	/// <summary>
	/// 素材上传图片最大尺寸
	/// </summary>
	/// <value>The ab max pic.</value>
	public string abMaxPic{
		get;
		set;
	}
	/// <summary>
	/// AB包的MD5值
	/// </summary>
	/// <value>The ab md5.</value>
	public string abMd5{
		get;
		set;
	}
	/// <summary>
	/// AB包素材上传图片
	/// </summary>
	/// <value>The ab water pic.</value>
	public string abWaterPic{
		get;
		set;
	}
	/// <summary>
	/// AB包素材上传原始尺寸
	/// </summary>
	/// <value>The ab minimum pic.</value>
	public string abMinPic{
		get;
		set;
	}
	/// <summary>
	/// AB包名称
	/// </summary>
	/// <value>The name of the ab.</value>
	public string abName{
		get;
		set;
	}
	/// <summary>
	/// AB包本地路径
	/// </summary>
	/// <value>The ab path.</value>
	public string abPath{
		get;
		set;
	}
	/// <summary>
	/// AB包大小
	/// </summary>
	/// <value>The ab size.</value>
	public long abSize{
		get;
		set;
	}
	/// <summary>
	/// 描述
	/// </summary>
	/// <value>The descp.</value>
	public string descp{
		get;
		set;
	}
	/// <summary>
	/// 识别目标压缩包相对路径
	/// </summary>
	/// <value>The ab zip path.</value>
	public string abZipPath{
		get;
		set;
	}
	/// <summary>
	/// 识别目标压缩包MD5值
	/// </summary>
	/// <value>The ab zip md5.</value>
	public string abZipMd5{
		get;
		set;
	}
	/// <summary>
	/// 识别目标压缩包大小
	/// </summary>
	/// <value>The ab zip size.</value>
	public long abZipSize{
		get;
		set;
	}
	/// <summary>
	/// az包ID别名
	/// </summary>
	/// <value>The asset identifier.</value>
	public int assetId{
		get{
			// Read-only alias that always follows aId.
			return aId;
		}
	}

	/// <summary>
	///数据集随机加载
	/// </summary>
	/// <value>The load random with DS serialize.</value>
	public int loadRandomWithDSSerialize{get;set;}


    /// <summary>
    /// 联动DS数据集标记，1为跳转
    /// </summary>
    /// <value>The link DS dService.</value>
    public int linKDSserialize{
        get;
        set;
    }

	/// <summary>
	/// 素材类型，1为3D素材，2为动态2D素材 
	/// </summary>
	/// <value>The type of the ab.</value>
	public int abType{
		get{ 
			return abtype;
		}
		set{ 
			this.abtype = value;
		}
	}
	/// <summary>
	/// Defaults to 1 (3D). CreateAssetBundleModel never sets it, so models built there always have
	/// abType 1.
	/// </summary>
	private int abtype = 1;

	/// <summary>
	/// 是否用于测试
	/// </summary>
	/// <value>The ab test.</value>
	public int abTest{ get; set; }

	/// <summary>
	/// 根据json字符串创建一个assetBundleModel对象
	/// </summary>
	/// <returns>The asset bundle model.</returns>
	/// <param name="assetJsonString">Asset json string.</param>
	public static AssetBundleModel CreateAssetBundleModel (string assetJsonString)
	{
		// Null or empty text gives null instead of a parse attempt.
		if (string.IsNullOrEmpty (assetJsonString)) {
			return null;
		}
		JsonData assetJsonData = JsonMapper.ToObject<JsonData> (assetJsonString);
		// An empty JSON array or object also gives null; this is tested on its serialized text
		// (ToJson; ToString gives a type name, and an empty object serializes to "").
		if (assetJsonData == null || assetJsonData.ToJson ().Equals (string.Empty) || assetJsonData.ToJson ().Equals ("[]") || assetJsonData.ToJson ().Equals ("{}")) {
			return null;
		}

		AssetBundleModel abModel = new AssetBundleModel ();

		abModel.abAliasName = (string)assetJsonData ["abAliasName"];
		abModel.abMaxPic = (string)assetJsonData ["abMaxPic"];
		abModel.abMd5 = (string)assetJsonData ["abMd5"];
		abModel.abMinPic = (string)assetJsonData ["abMinPic"];
		abModel.abName = (string)assetJsonData ["abName"];
		abModel.abPath = (string)assetJsonData ["abPath"];
		// abSize is read through an int cast even though the property is long. Only these nine
		// fields are filled; dId, tId, the zip fields, descp and the flags keep their defaults.
		abModel.abSize = (int)assetJsonData ["abSize"];
		abModel.abWaterPic = (string)assetJsonData ["abWaterPic"];
		abModel.aId = (int)assetJsonData ["aId"];

		return abModel;
	}

	/// <summary>
	/// 根据json对象创建一个assetBundleModel对象
	/// </summary>
	/// <returns>The asset bundle model.</returns>
	/// <param name="assetJsonData">Asset json data.</param>
	public static AssetBundleModel CreateAssetBundleModel (JsonData assetJsonData)
	{

		// Same checks and mapping as the string overload; keep the two in step when adding fields.
		if (assetJsonData == null || assetJsonData.ToJson ().Equals (string.Empty) || assetJsonData.ToJson ().Equals ("[]") || assetJsonData.ToJson ().Equals ("{}")) {
			return null;
		}

		AssetBundleModel abModel = new AssetBundleModel ();

		abModel.abAliasName = (string)assetJsonData ["abAliasName"];
		abModel.abMaxPic = (string)assetJsonData ["abMaxPic"];
		abModel.abMd5 = (string)assetJsonData ["abMd5"];
		abModel.abMinPic = (string)assetJsonData ["abMinPic"];
		abModel.abName = (string)assetJsonData ["abName"];
		abModel.abPath = (string)assetJsonData ["abPath"];
		abModel.abSize = (int)assetJsonData ["abSize"];
		abModel.abWaterPic = (string)assetJsonData ["abWaterPic"];
		abModel.aId = (int)assetJsonData ["aId"];

		return abModel;
	}
}
