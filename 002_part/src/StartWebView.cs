/*
 * When a model is clicked, asks the native side to open a web view with WebUrl and WebTitle,
 * unless StartWebviewOnClickFlag is false.
 */
using UnityEngine;

/// <summary>
/// 触发开启Webview
/// </summary>
public class StartWebView : MonoBehaviour, IModelButton, IModelAction
{
    /// <summary>
    /// 当前是否可以触发启动
    /// </summary>
    public bool StartWebviewOnClickFlag = true;
    public string WebUrl = string.Empty;
    public string WebTitle = string.Empty;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// 当用户点击模型时触发webview接口
    /// </summary>
    public void onClickModel(params object[] objs)
    {
        if (StartWebviewOnClickFlag) {
            // The arguments of onClickModel are not read. The URL and title travel both in message
            // and as urlKey and titleKey in an anonymous object.
            NativeInteraction.SendNativeAction(new UnityActionSerialzer(){
                actionNameIndex=(int)UnityActionEnum.UnityAction_StartWebView,
				actionNameString = UnityActionEnum.UnityAction_StartWebView.ToString(),
				status=(int)Get_ARTSTATUS_STATUS.MESSAGE,
				message="start webView...URL:"+WebUrl+"webTitle: "+WebTitle,
				objects=new {urlKey=WebUrl,titleKey=WebTitle},
				
			});
		}
    }

    public void onModelEnable()
    {
    }

    public void onModelDisable()
    {
    }
}
