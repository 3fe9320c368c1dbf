using UnityEngine;
using Vuforia;

/// <summary>
/// Holds a camera direction and an AR target value. Its own methods do nothing with them.
/// </summary>
public class UIShowTag: MonoBehaviour
{
    public MELMEVIKCameraDirectionEnum CameraTag;

    public ARTrackableEnum ARTag;

 	// Use this for initialization
	public  void Start () 
	{
    }
	
	// Update is called once per frame
	void Update () 
	{
        
	}
}
