/*
 * Saves a screenshot as a new PNG in the Shots folder under persistent data. It keeps the path in
 * CurrentImagePath and sends that path to the native app through NativeInteraction as a ShotScreen
 * message with COMPLETE status.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// 截屏：截图保存到Application.persistentDataPath/Shots，并把路径发给原生
/// </summary>
public class CaptuerScreen : MonoBehaviour
{
    public static CaptuerScreen Instance;

    /// <summary>
    /// 最近一次截图的路径
    /// </summary>
    public static string CurrentImagePath = string.Empty;

    void Awake()
    {
        // Each Awake overwrites Instance, so with several components it points at the last one
        // awoken.
        Instance = this;
    }

    /// <summary>
    /// 截屏方法，每次保存为新文件
    /// </summary>
    public void ShotScreen()
    {
        string shotFolder = Application.persistentDataPath + "/Shots";
        if (!Directory.Exists(shotFolder))
        {
            Directory.CreateDirectory(shotFolder);
        }
        // The 17-digit timestamp runs to milliseconds, so each call gets a new name unless two
        // calls fall in the same millisecond.
        string imagePath = shotFolder + "/Shot_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";
        ScreenCapture.CaptureScreenshot(imagePath);
        CurrentImagePath = imagePath;

        NativeInteraction.SendNativeAction(new UnityActionSerialzer()
        {
            actionNameIndex = (int)UnityActionEnum.UnityAction_ShotScreen,
            actionNameString = UnityActionEnum.UnityAction_ShotScreen.ToString(),
            status = (int)Get_ARTSTATUS_STATUS.COMPLETE,
            message = "shot screen complete...",
            objects = new { imagePath = imagePath },
        });
    }
}
