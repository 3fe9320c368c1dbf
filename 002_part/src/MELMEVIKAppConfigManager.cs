/*
 * Keeps a first-use flag and a camera focus mode as values in an XML file under
 * Application.persistentDataPath, through XMLToolKit. Awake builds the path, so the other calls
 * need it to have run first. Each method fetches the toolkit for that path and, before writing,
 * creates the file if it is missing. CheckIsFirstUsed both reads and sets the flag, so once the
 * flag has been saved, later calls return false.
 */
using UnityEngine;
using System.IO;
using ValnoLor;

public class MELMEVIKAppConfigManager : MonoBehaviour
{
    public static MELMEVIKAppConfigManager Instance;

    // XMLToolKit is one instance whose file path others change, so it is pointed at the config
    // before each use.
    private XMLToolKit xmlToolKit;
    private string configPath;
    private string configFileName = "mp_config.xml";

    void Awake()
    {
        configPath = Application.persistentDataPath + "/" + configFileName;
        Instance = this;
        Debug.Log(configPath);
    }

    private bool judgeIfFirstUse()
    {
        xmlToolKit = XMLToolKit.getInstance(configPath);
        if (!File.Exists(configPath))
        {
            xmlToolKit.CreateXML(Application.persistentDataPath, configFileName);
            return false;
        }
        // Only the exact value "1" counts as used; empty or any other text is treated as first
        // use.
        if (string.IsNullOrEmpty(xmlToolKit.GetValue("firstUse")) || xmlToolKit.GetValue("firstUse") != "1")
        {
            return false;
        }
        return true;
    }
    [ContextMenu("设置为已使用过")]
    public void SetFirestUseValue()
    {
        xmlToolKit = XMLToolKit.getInstance(configPath);
        if (!File.Exists(configPath))
        {
            xmlToolKit.CreateXML(Application.persistentDataPath, configFileName);
        }
        xmlToolKit.SetValue("firstUse", "1", true);
    }

    public void SetCameraFocusModel(int modelInt)
    {
        xmlToolKit = XMLToolKit.getInstance(configPath);
        if (!File.Exists(configPath))
        {
            xmlToolKit.CreateXML(Application.persistentDataPath, configFileName);
        }
        xmlToolKit.SetValue("focusmodel", modelInt.ToString(), true);
    }

    /// <summary>
    /// 返回值为-1代表没有取到对应值，非-1代表成功
    /// </summary>
    /// <returns></returns>
    public int GetCameraFocusModelInt()
    {
        // Without the config file there is no saved value.
        if (!File.Exists(configPath))
        {
            return -1;
        }
        xmlToolKit = XMLToolKit.getInstance(configPath);
         string focusMode=xmlToolKit.GetValue("focusmodel");
        if (string.IsNullOrEmpty(focusMode))
        {
            return -1;
        }
        int tempFocusModeInt;
        // Returns -1 for a missing file, an empty value or text that is not an integer, so a
        // stored -1 cannot be told apart from no value.
        if (int.TryParse(focusMode, out tempFocusModeInt))
        {
            return tempFocusModeInt;
        }
        return -1;
    }

    void Start()
    {


    }

    /// <summary>
    /// 检测当前应用是否第一次使用，如果是返回true，反之 返回false
    /// </summary>
    /// <returns></returns>
    public bool CheckIsFirstUsed()
    {
        // ifload is true when the flag was not yet "1"; the flag is then written so the next check
        // returns false.
        bool ifload = !judgeIfFirstUse();
        if (ifload)
        {
            SetFirestUseValue();
        }
        return ifload;
    }
    void Update()
    {

    }
}
