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
    /// Destroys from memory the bundle whose id is AID, as the native app does.
    /// </summary>
    [ContextMenu("删除加载到内存中的资源测试")]
    public void DestoryArtmTest()
    {
        if (NativeInteraction.Instance != null)
        {
            NativeInteraction.Instance.UnityCallBackDestoryAssetBundleById(AID);
        }
    }
}
