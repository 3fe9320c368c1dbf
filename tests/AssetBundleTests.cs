using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Vuforia;
using Xunit;

public class AssetBundleTests : SceneTest
{
    string md5;

    static ObjectTracker Tracker => TrackerManager.Instance.GetTracker<ObjectTracker>();
    static GameObject[] Children(string target) => Target(target).gameObject.GetChildrens(false);
    static ARTrackableModel Model(string target) => DSABGlobalVariables.GetARTrackableModelByTrackableName(target);

    /// <summary>Data set "Books" with targets t1..t3 (asset ids 1..3) loaded, then their bundles written.</summary>
    void LoadTargets()
    {
        WriteDataSet("Books", "t1", "t2", "t3");
        // The md5 of the t0 bundle is given as the expected md5 of all three targets. The t1..t3
        // bundle files are written only after the data set has loaded.
        md5 = WriteBundle("t0.assetbundle");
        Call("UnityCallBackLoadDSToScene", DataSetJson(5, "Books", ("t1", md5), ("t2", md5), ("t3", md5)));
        EngineLoop.Run(1f);
        foreach (string t in new[] { "t1", "t2", "t3" }) WriteBundle(t + ".assetbundle");
        Messages.Clear();
    }

    static void LoadById(string id)
    {
        Call("UnityCallBackLoadAssetBundleById", id);
        EngineLoop.Run(0.5f);
    }

    string AbJson(int id, string abMd5)
    {
        // The id picks the alias, name and path, so AbJson(2, m) describes t2 at
        // /ab/t2.assetbundle with md5 m.
        return "{\"aId\":" + id + ",\"abAliasName\":\"t" + id + "\",\"abMaxPic\":\"\",\"abMd5\":\"" + abMd5 + "\",\"abMinPic\":\"\",\"abName\":\"t" + id
            + "\",\"abPath\":\"/ab/t" + id + ".assetbundle\",\"abSize\":1,\"abWaterPic\":\"\"}";
    }

    [Fact]
    public void LoadAssetBundleById_PlacesModelUnderTargetWithItsAssetConfig()
    {
        LoadTargets();
        // The bundle's prefab carries an AssetConfig: added to the loaded copy before the app's handler sees it.
        UnityAssetLoadToolKit tool = UnityAssetLoadToolKit.Instance;
        // Reflection empties the private delegate and re-adds the app's handler after the test's
        // own. Delegates invoke in subscription order, so the AssetConfig already exists when the
        // app's handler places the model.
        FieldInfo complete = typeof(UnityAssetLoadToolKit).GetField("assetLoadToolKitComplete", BindingFlags.Instance | BindingFlags.NonPublic);
        var app = (UnityAssetLoadToolKit.AssetLoadToolKitComplete)complete.GetValue(tool);
        complete.SetValue(tool, null);
        tool.assetLoadToolKitComplete += (g, guid, p) =>
        {
            AssetConfig ac = g.AddComponent<AssetConfig>();
            ac.Position = new Vector3(1, 2, 3);
            ac.Scale = new Vector3(2, 2, 2);
        };
        tool.assetLoadToolKitComplete += app;

        Call("UnityCallBackLoadAssetBundleById", "1");
        Assert.False(Tracker.IsActive);
        EngineLoop.Run(0.5f);

        Assert.True(Tracker.IsActive);
        // One load request is expected to report status 1 and then 2.
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadAssetBundle"));
        GameObject model = Assert.Single(Children("t1"));
        Assert.Equal("t1(Clone)", model.name);
        Assert.Equal(new Vector3(1, 2, 3), model.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), model.transform.localScale);
        Assert.NotNull(Model("t1").mAssetBundle);
        Assert.Contains(Model("t1"), ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList);
    }

    [Fact]
    public void LoadAssetBundleJsonAndList_SkipOtherMd5AndMissingFile()
    {
        LoadTargets();
        File.Delete(GlobalVariables.AssetsFolderPathRelative + "/t3.assetbundle");
        Call("UnityCallBackLoadAssetBundle", AbJson(1, md5));
        // t2 is given an md5 that differs from its data set entry, and t3's file was deleted. The
        // test expects only t1 to get a model and only one 1, 2 pair of statuses.
        Call("UnityCallBackLoadAssetBundleByList", "[" + AbJson(2, "other") + "," + AbJson(3, md5) + "]");
        EngineLoop.Run(0.5f);

        Assert.Single(Children("t1"));
        Assert.Empty(Children("t2"));
        Assert.Empty(Children("t3"));
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadAssetBundle"));

        // Each bundle of one batch is recorded on its model.
        WriteBundle("t3.assetbundle");
        Call("UnityCallBackLoadAssetBundleByList", "[" + AbJson(2, md5) + "," + AbJson(3, md5) + "]");
        EngineLoop.Run(0.5f);
        Assert.NotNull(Model("t2").mAssetBundle);
        Assert.NotNull(Model("t3").mAssetBundle);
    }

    [Fact]
    public void MemoryCap_EvictsLeastFavouriteThenLongestUnused()
    {
        LoadTargets();
        LoadById("1");
        LoadById("2");
        // t1 is older than t2 (two hours against one) but has a favourite count of 1 against t2's
        // 0. Loading t3 is then expected to evict t2, which shows that the favourite count
        // outranks idle time and that two models fit.
        Model("t1").FavoriteCount = 1;
        Model("t1").ActivityTime = DateTime.Now.AddHours(-2);
        Model("t2").ActivityTime = DateTime.Now.AddHours(-1);
        LoadById("3");

        Assert.Single(Children("t1"));
        Assert.Empty(Children("t2"));
        Assert.Single(Children("t3"));
        Assert.Equal(new[] { Model("t1"), Model("t3") }, ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList);
        // An add with an eviction callback caches no missing model.
        ABMemoryManager<ARTrackableModel>.AddMemoryARTrackableList(() => null, m => { });
        Assert.Equal(new[] { Model("t1"), Model("t3") }, ABMemoryManager<ARTrackableModel>.MemoryARTrackableMobelList);
        Assert.Contains("\"fCount\":\"1\"", File.ReadAllText(GlobalVariables.AssetsFolderPathRelative + "/memoryCacheManager.cfg"));
    }

    [Fact]
    public void LoadError_ReportedByLoaderAndLogCatcher_TrackerRestarted()
    {
        LoadTargets();
        string path = GlobalVariables.AssetsFolderPathRelative + "/t1.assetbundle";
        MPABManager.Instance.LoadAssetBundle(path, Target("t1").gameObject);
        // The file is deleted after the request but before the engine runs, so the read fails. The
        // test expects two -1 statuses, the LogCatcher's first and then the loader's, and the
        // tracker active again.
        File.Delete(path);
        EngineLoop.Run(0.5f);

        var sent = Sent("UnityAction_LoadAssetBundle");
        Assert.Equal(new[] { -1, -1 }, Statuses("UnityAction_LoadAssetBundle"));
        Assert.StartsWith("LogCatcher", (string)sent[0]["message"]);
        Assert.StartsWith("load ab error", (string)sent[1]["message"]);
        Assert.True(Tracker.IsActive);
        Assert.Empty(Children("t1"));

        // Other error logs do not match the catcher's condition.
        Tracker.Stop();
        Debug.LogError("some other error");
        Assert.False(Tracker.IsActive);
        Assert.Equal(2, Sent("UnityAction_LoadAssetBundle").Count);

        // A model whose load failed loads at its next request.
        WriteBundle("t1.assetbundle");
        GameObject.Find("NativeInteraction").SendMessage("UnityCallBackLoadAssetBundleById", "1");
        // This second attempt fails the same way. The next load, after the file is rewritten, must
        // still succeed, so a failed model is not left marked as loaded.
        File.Delete(path);
        EngineLoop.Run(0.5f);
        WriteBundle("t1.assetbundle");
        LoadById("1");
        Assert.Single(Children("t1"));
    }

    [Fact]
    public void DestroyById_RemovesLoadedModel_UnknownIdOrEmptyReportsMinusOne()
    {
        LoadTargets();
        LoadById("1");
        LoadById("2");
        Messages.Clear();

        // Id 9 matches no target. Across the three calls the test expects the statuses 1, -1, 2,
        // -1, -1 in that order.
        Call("UnityCallBackDestoryAssetBundleByIdArray", "1,9");
        Assert.Empty(Children("t1"));
        Assert.Single(Children("t2"));
        Call("UnityCallBackDestoryAssetBundleById", "1");
        Call("UnityCallBackDestoryAssetBundleByIdArray", "");
        Assert.Equal(new[] { 1, -1, 2, -1, -1 }, Statuses("UnityAction_DestoryAssetBundleFromMemory"));

        DestoryARTMTest test = new GameObject("test").AddComponent<DestoryARTMTest>();
        test.AID = "2";
        test.DestoryArtmTest();
        EngineLoop.Step();
        Assert.Empty(Children("t2"));
    }
}
