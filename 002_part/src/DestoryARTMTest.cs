using UnityEngine;

public class DestoryARTMTest : MonoBehaviour 
{
    public string AID;

	// Use this for initialization
	void Start () 
	{
        
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}

    /// <summary>
    /// Context-menu entry with an empty body. AID is not read here.
    /// </summary>
    [ContextMenu("删除加载到内存中的资源测试")]
    public void DestoryArtmTest()
    {
    }
}
