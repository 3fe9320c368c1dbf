using UnityEngine;

public class ClientidentifyInfo{
	
	/// <summary>
	/// Plain holder: cId is 0 and clientIdentify is null until set.
	/// </summary>
	public ClientidentifyInfo(){
	}


	/// <summary>
	/// Client标识ID
	/// </summary>
	/// <value>The c identifier.</value>
	public int cId{ get; set; }

	/// <summary>
	/// 客户端唯一标识
	/// </summary>
	/// <value>The client identify.</value>
	public string clientIdentify{ get; set; }
}
