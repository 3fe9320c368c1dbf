/*
 * Checks the launch messages: the engine version, and the folder names and paths, where the data
 * set folder must exist. It also checks that the first-use message is sent on the first launch
 * only, and that a second launch with the config kept and the network off reports it unreachable.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void Launch_ReportsVersionFoldersAndFirstUseOnlyOnce()
    {
        Assert.Equal("5.6.0f3", (string)Sent("UnityAction_LaunchComplete")[0]["objects"]["unityVersion"]);
        var folders = Sent("UnityAction_SetFolders")[0]["objects"];
        Assert.True(Directory.Exists((string)folders["DataSetFolderPath"]));
        Assert.Equal("assetbs", (string)folders["AssetsFoldername"]);
        Assert.Equal("artars", (string)folders["ARTargetInfoFoldername"]);
        Assert.Single(Sent("UnityAction_FirstUse"));
        Assert.Empty(Sent("UnityAction_NetWorkNotReachable"));

        // A second launch with the config kept, now offline.
        EngineLoop.Reset();
        // The second launch is checked through log lines collected by this handler, added after
        // the reset.
        Application.logMessageReceived += (c, s, t) => Logs.Add(c);
        Application.internetReachability = NetworkReachability.NotReachable;
        try
        {
            Messages.Clear();
            Logs.Clear();
            HostScene.Build();
            EngineLoop.Step();
        }
        finally
        {
            // Restores reachability in finally, so a failed assertion doesn't leave later tests
            // offline.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
        Assert.DoesNotContain(Logs, l => l.Contains("UnityAction_FirstUse"));
        Assert.Contains(Logs, l => l.Contains("UnityAction_NetWorkNotReachable"));
    }
}
