using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty data folder and a fresh scene as the host builds it; the
/// messages to the native app are caught from the log.
/// </summary>
public abstract class SceneTest : IDisposable
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "arscripts-tests-" + Environment.ProcessId);
    protected readonly List<JsonData> Messages = new List<JsonData>();
    protected readonly List<string> Logs = new List<string>();

    static SceneTest()
    {
        Application.persistentDataPath = DataPath;
    }

    protected SceneTest(bool buildScene = true)
    {
        EngineLoop.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        ClearStatics();
        Application.logMessageReceived += OnLog;
        if (buildScene)
        {
            HostScene.Build();
            EngineLoop.Step();
        }
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    /// <summary>The app's statics outlive a scene; a test starts with them as at launch.</summary>
    static void ClearStatics()
    {
        foreach (Type type in typeof(NativeInteraction).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
                    || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && !f.IsInitOnly && type.Name != "PinYinLetterToolKit"))
                    f.SetValue(null, null);
        ABMemoryManager<ARTrackableModel>.ClearMemoryARTrackableMobelList();
        ABMemoryManager<ARTrackableModel>.MemoryListMaxCount = 2;
        DSABGlobalVariables.CurrentARTrackableModel = null;
        MELMEVIKTrackableManager.CurrentTrackedEventHandler = null;
        // A closed port on this machine, so that no test reaches the address built into GlobalVariables.
        GlobalVariables.ServerRootURL = "http://127.0.0.1:1";
        MELMEVIKCameraManager.CurrentCameraDirection = MELMEVIKCameraDirectionEnum.CAMERA_BACK;
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        Logs.Add(condition);
        int at = condition.IndexOf("JSON串值：", StringComparison.Ordinal);
        if (at >= 0) Messages.Add(JsonMapper.ToObject(condition.Substring(at + "JSON串值：".Length)));
    }

    /// <summary>The messages to the native app with that action name, in order.</summary>
    protected List<JsonData> Sent(string actionName)
    {
        return Messages.Where(m => (string)m["actionNameString"] == actionName).ToList();
    }

    protected int[] Statuses(string actionName)
    {
        return Sent(actionName).Select(m => (int)m["status"]).ToArray();
    }

    protected static void Call(string method, string arg = null)
    {
        GameObject gobj = GameObject.Find("NativeInteraction");
        if (arg == null) gobj.SendMessage(method); else gobj.SendMessage(method, arg);
        EngineLoop.Step();
    }

    protected static TrackableBehaviour Target(string name)
    {
        return TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().First(t => t.TrackableName == name);
    }

    protected static void See(string name, bool found)
    {
        Target(name).ReportCameraStatus(found);
        EngineLoop.Step();
    }

    /// <summary>Writes a data set's .xml and .dat with the given image targets into the datasets folder.</summary>
    protected static void WriteDataSet(string dsName, params string[] targets)
    {
        Directory.CreateDirectory(GlobalVariables.DataSetFolderPathRelative);
        string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><QCARConfig><Tracking>"
            + string.Concat(targets.Select(t => "<ImageTarget name=\"" + t + "\" size=\"1 1\" />"))
            + "</Tracking></QCARConfig>";
        File.WriteAllText(GlobalVariables.DataSetFolderPathRelative + "/" + dsName + ".xml", xml);
        File.WriteAllText(GlobalVariables.DataSetFolderPathRelative + "/" + dsName + ".dat", "dat");
    }

    /// <summary>Writes a bundle file into the assets folder and returns its lowercase hex MD5.</summary>
    protected static string WriteBundle(string fileName, string content = "bundle")
    {
        Directory.CreateDirectory(GlobalVariables.AssetsFolderPathRelative);
        string path = GlobalVariables.AssetsFolderPathRelative + "/" + fileName;
        File.WriteAllText(path, content);
        return ValnoLor.MD5ToolKit.GetMD5FromFile(path, null, "x2");
    }

    /// <summary>The native app's data set list: one set, one track per target, target i with asset id i + 1 in "target.assetbundle".</summary>
    protected static string DataSetJson(int dsId, string dsName, params (string target, string md5)[] tracks)
    {
        string trackJson = string.Join(",", tracks.Select((t, i) =>
            "{\"trackableName\":\"" + t.target + "\",\"descp\":\"\",\"trackableId\":" + (i + 1) + ",\"assetinfo\":{\"abAliasName\":\"" + t.target
            + "\",\"abMaxPic\":\"\",\"abMd5\":\"" + t.md5 + "\",\"abMinPic\":\"\",\"abName\":\"" + t.target + "\",\"abPath\":\"/ab/" + t.target
            + ".assetbundle\",\"abSize\":1,\"assetId\":" + (i + 1) + ",\"descp\":\"\",\"abZipPath\":\"\",\"abZipMd5\":\"\"}}"));
        return "[{\"datasetId\":" + dsId + ",\"datasetName\":\"" + dsName + "\",\"descp\":\"\",\"dataFilePath\":\"" + dsName + ".dat\",\"xmlPath\":\""
            + dsName + ".xml\",\"createTime\":\"\",\"dMd5\":\"\",\"loadRandomFlag\":0,\"tracks\":[" + trackJson + "]}]";
    }
}
