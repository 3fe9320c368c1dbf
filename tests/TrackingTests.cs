/*
 * Tests tracking state and native messages for data set 7 "Books", loaded through the native call.
 * One test follows found and lost reports through MELMEVIKTrackableManager's events, its tracked
 * list and its current handler. Two tests check what a sighting leads to: loading a local bundle
 * whose MD5 matches, asking for a download when the bundle is missing or wrong, or handing an
 * external asset on. Each of these sightings is recorded in a statistics message that
 * AssertStatistics checks.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Vuforia;
using Xunit;

public class TrackingTests : SceneTest
{
    /// <summary>Loads data set 7 "Books" whose targets carry the given MD5s; no bundle file is written.</summary>
    static void LoadBooks(params (string target, string md5)[] tracks)
    {
        WriteDataSet("Books", System.Array.ConvertAll(tracks, t => t.target));
        Call("UnityCallBackLoadDSToScene", DataSetJson(7, "Books", tracks));
        // Gives the data set load a second of engine time before any sighting.
        EngineLoop.Run(1f);
    }

    static DefaultTrackableEventHandler Handler(string name)
    {
        return Target(name).GetComponent<DefaultTrackableEventHandler>();
    }

    [Fact]
    public void FoundAndLost_UpdateCurrentHandlerTrackedListAndEvents()
    {
        // Empty MD5s are enough here, since only the events and lists are checked.
        LoadBooks(("cat", ""), ("dog", ""));
        var events = new List<string>();
        var counts = new List<int>();
        MELMEVIKTrackableManager.trackEvent += h => events.Add(h.TrackableName + h.TrackableState);
        MELMEVIKTrackableManager.trackedListEvent += (n, list) => counts.Add(n);

        See("cat", true);
        See("cat", true); // a status refresh
        See("dog", true);
        See("cat", false);

        // Every report raises trackEvent, the repeated found report included.
        Assert.Equal(new[] { "catTrue", "catTrue", "dogTrue", "catFalse" }, events);
        // The tracked list holds no duplicates, so the repeated report leaves its size at 1; dog
        // raises it to 2 and losing cat drops it back to 1.
        Assert.Equal(new[] { 1, 1, 2, 1 }, counts);
        // The current handler is the last one that reported, here cat, even though cat has been
        // lost.
        Assert.Same(Handler("cat"), MELMEVIKTrackableManager.CurrentTrackedEventHandler);
        Assert.Equal(new[] { Handler("dog") }, MELMEVIKTrackableManager.trackedEventList);
        Assert.Same(Handler("dog"), MELMEVIKTrackableManager.GetTrackedEventHandlerFromList("dog"));
        Assert.Null(MELMEVIKTrackableManager.GetTrackedEventHandlerFromList("cat"));
        Assert.True(MELMEVIKTrackableManager.ExistInTrackedEventList("dog"));
        Assert.False(MELMEVIKTrackableManager.ExistInTrackedEventList("cat"));
        // The handler overload gives the same answer as the name lookup.
        Assert.False(MELMEVIKTrackableManager.ExistInTrackedEventList(Handler("cat")));
    }

    static void AssertStatistics(JsonData stat, int assetId, int trackId, bool local, bool unityLoad)
    {
        JsonData o = stat["objects"];
        Assert.True((bool)o["Trackable"]);
        Assert.Equal(assetId, (int)o["AssetId"]);
        // Every test here loads data set id 7, so that value is fixed.
        Assert.Equal(7, (int)o["DataSetId"]);
        Assert.Equal(trackId, (int)o["TargetTrackId"]);
        Assert.Equal(local, (bool)o["ExistLocal"]);
        Assert.Equal(unityLoad, (bool)o["UnityEngineLoad"]);
    }

    [Fact]
    public void FoundTarget_LocalBundleWithRightMD5_IsLoadedAndRecorded()
    {
        // The bundle arrives after the data set loaded, so it is loaded on the first sighting.
        string md5 = ValnoLor.MD5ToolKit.GetMD5FromString("bundle");
        LoadBooks(("cat", md5));
        WriteBundle("cat.assetbundle");
        Messages.Clear();

        See("cat", true);
        EngineLoop.Run(0.5f);
        // aId 1 is the asset id that DataSetJson gives the first track.
        Assert.Equal(1, (int)Sent("UnityAction_LoadAssetBundle")[0]["objects"]["aId"]);
        // The loaded bundle puts exactly one child under the target.
        Assert.Single(Target("cat").gameObject.GetChildrens(false));
        Assert.Equal("cat", DSABGlobalVariables.CurrentARTrackableModel.TrackableBehaviour.TrackableName);
        AssertStatistics(Sent("UnityAction_TrackStatistics")[0], 1, 1, true, true);

        // Seen again with its content in place: recorded only.
        See("cat", false);
        Messages.Clear();
        See("cat", true);
        Assert.Empty(Sent("UnityAction_LoadAssetBundle"));
        AssertStatistics(Sent("UnityAction_TrackStatistics")[0], 1, 1, true, true);
    }

    [Fact]
    public void FoundTarget_MissingOrWrongBundleAskedForDownload_ExternalAssetHandedOn()
    {
        WriteDataSet("Books", "cat", "dog", "owl");
        // The asset id 3 text occurs only in owl's assetinfo, so abType 2 is added to that asset
        // alone.
        Call("UnityCallBackLoadDSToScene", DataSetJson(7, "Books", ("cat", "1"), ("dog", "2"), ("owl", "3")).Replace("\"assetId\":3,", "\"assetId\":3,\"abType\":2,"));
        EngineLoop.Run(1f);
        WriteBundle("dog.assetbundle");
        // dog's file holds "bundle", whose MD5 does not match "2", and the check re-reads the
        // bundle state after the file was written.
        MPDSManager.Instance.CheckAllAssetBundleState(true);
        Messages.Clear();

        See("cat", true);
        See("dog", true);
        See("owl", true);
        EngineLoop.Run(0.5f);

        List<JsonData> down = Sent("UnityAction_DownAssetBundle");
        // cat's bundle is missing and dog's is wrong, so both are asked for download in sighting
        // order. owl, with abType 2, is asked for nothing.
        Assert.Equal(2, down.Count);
        for (int i = 0; i < 2; i++)
        {
            JsonData o = down[i]["objects"];
            Assert.Equal(i + 1, (int)o["asset"]["aId"]);
            Assert.Equal(7, (int)o["datasetId"]);
            // Each request carries the full data set: three updates and all three assets not found
            // locally.
            Assert.Equal(3, o["datasetUpdateList"].Count);
            Assert.Equal(3, o["allNotExistAssetList"].Count);
            Assert.Equal("UnityCallBackLoadAssetBundleById", (string)down[i]["callback"]);
        }
        Assert.Equal(3, (int)Sent("UnityAction_ExternalLoadAsset")[0]["objects"]["aId"]);
        Assert.Empty(Sent("UnityAction_LoadAssetBundle"));
        Assert.Empty(Target("dog").gameObject.GetChildrens(false));

        List<JsonData> stats = Sent("UnityAction_TrackStatistics");
        AssertStatistics(stats[0], 1, 1, false, true);
        AssertStatistics(stats[1], 2, 2, false, true);
        // owl is reported as neither local nor loaded by the engine, while cat and dog count as
        // engine loads.
        AssertStatistics(stats[2], 3, 3, false, false);
    }
}
