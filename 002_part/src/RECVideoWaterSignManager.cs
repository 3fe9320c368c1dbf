/*
 * Loads a watermark image from a local path or URL into a UITexture, shows it, and hides it on
 * request. The texture object is set false in Awake, so it stays hidden until a load succeeds.
 */
using UnityEngine;
using System;
using System.Collections;

public class RECVideoWaterSignManager : MonoBehaviour {

    public static RECVideoWaterSignManager Instance;

    public UITexture WaterTexture;
    public string WaterPicPath;

    void Awake()
    {
        Instance = this;
        if (WaterTexture != null)
        {
            this.SetGameObjectState(WaterTexture.gameObject,false);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("加载视频水印图测试")]
    public void loadWaterPicTest()
    {
        if (CaptuerScreen.Instance!=null)
        {
            LoadWaterPic(CaptuerScreen.CurrentImagePath);
        }
    }

    public void LoadWaterPic(string picPath) {
        StartCoroutine(loadWaterPic(picPath));
    }

    public void HideRECWaterSign()
    {
        if (WaterTexture != null)
        {
            this.SetGameObjectState(WaterTexture.gameObject, false);
        }
    }

    IEnumerator loadWaterPic(string picPath) {
        if (string.IsNullOrEmpty(picPath))
        {
            yield break;
        }
        if (!picPath.Contains("http"))
        {
            if ((Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                && !picPath.Contains("file://"))
            {
                picPath = "file://" + picPath;
            }
            else
            {
                picPath = new System.Uri(picPath).ToString();
            }
        }
        // WaterPicPath records the final URL before the download starts, whether or not the load
        // succeeds.
        WaterPicPath = picPath;
        using (WWW www = new WWW(picPath))
        {
            yield return www;
            // On error, the log line is the only outcome and the texture keeps its current state.
            if (www.error != null)
            {
                Debug.LogError("water sign pic's path load error...PATH:" + picPath + "  error:" + www.error);
                yield break;
            }
            if (www.isDone&& WaterTexture!=null)
            {
                WaterTexture.mainTexture = www.texture;
                this.SetGameObjectState(WaterTexture.gameObject, true);
            }
        }
    }
}
