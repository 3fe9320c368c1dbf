using UnityEngine;

/// <summary>
/// Adds a static Instance to UnityAssetDownLoadFromURL; the last one to wake takes it.
/// </summary>
public class ABDownTool : UnityAssetDownLoadFromURL {

    public static ABDownTool Instance;

    void Awake() {
        Instance = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
