/*
 * Tests loading data sets into the scene through the host callback and destroying them again.
 * Loads should build dynamic targets, send status messages, and load only locally kept bundles.
 * Preset targets should be left alone. Empty, missing, unloadable and repeated loads, and a load
 * with no AR camera, should each be reported. Destroying all sets or one set should clear targets
 * and the global lists. Each test writes data set files and bundles to disk, sends JSON through
 * Load, and then asserts on the targets, the global lists and the status values sent under each
 * action name.
 */
using System.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class DataSetTests : SceneTest
{
    /// <summary>
    /// Sends the JSON under the same callback name the host uses, then runs the engine loop for one
    /// second of frames so that work spread over frames can finish before the test asserts.
    /// </summary>
    static void Load(string json)
    {
        Call("UnityCallBackLoadDSToScene", json);
        EngineLoop.Run(1f);
    }

    static string[] TargetNames()
    {
        // Names of every trackable behaviour the state manager holds, in its order; tests compare
        // this list to see which targets exist after a load or a destroy.
        return TrackerManager.Instance.GetStateManager().GetTrackableBehaviours().Select(t => t.TrackableName).ToArray();
    }

    [Fact]
    public void LoadDSToScene_WiresTargetsReportsAndLoadsKeptBundles()
    {
        WriteDataSet("Books", "cat", "dog");
        string md5 = WriteBundle("cat.assetbundle");
        // Only cat's bundle file is written, and dog's entry carries "x" as its MD5, so cat is the
        // only target with a kept bundle.
        Load(DataSetJson(7, "Books", ("cat", md5), ("dog", "x")));

        // A status of 1 followed by 2 is what the tests expect from a completed load; the failure
        // cases below end in -1 instead of 2.
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadDataSet"));
        foreach (string name in new[] { "cat", "dog" })
        {
            GameObject target = Target(name).gameObject;
            // Each dynamic target is renamed with the "dynamic_" prefix and gets the event
            // handler, the turn-off behaviour and the children manager.
            Assert.Equal("dynamic_" + name, target.name);
            Assert.NotNull(target.GetComponent<DefaultTrackableEventHandler>());
            Assert.NotNull(target.GetComponent<TurnOffBehaviour>());
            Assert.NotNull(target.GetComponent<TrackableChildrenManager>());
        }
        // The trackable model links back to data set id 7 from the JSON and to its bundle model.
        ARTrackableModel cat = DSABGlobalVariables.GetARTrackableModelByTrackableName("cat");
        Assert.Equal(7, cat.DataSetModel.dId);
        Assert.Equal(1, cat.AssetBundleModel.aId);
        // One set in the JSON gives exactly one entry in the load list.
        Assert.Single(DSABGlobalVariables.DS_LoadList);
        // The object tracker must be running again once the load is done.
        Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
        // The kept bundle (cat, right MD5) is loaded under its target; dog's is not.
        Assert.Single(Target("cat").gameObject.GetChildrens(false));
        Assert.Empty(Target("dog").gameObject.GetChildrens(false));
    }

    [Fact]
    public void LoadDSToScene_PresetTargetsAreLeftAsTheyAre()
    {
        // A scene object that already has an image target behaviour and a handler marked Preset,
        // named like the set's only target.
        GameObject cow = new GameObject("cow");
        cow.AddComponent<ImageTargetBehaviour>();
        cow.AddComponent<DefaultTrackableEventHandler>().Preset = true;
        WriteDataSet("Farm", "cow");
        Load(DataSetJson(3, "Farm", ("cow", "")));

        // The preset object is reused as is: not renamed, not given a children manager, and not
        // added to the dynamic list.
        Assert.Same(cow, Target("cow").gameObject);
        Assert.Equal("cow", cow.name);
        Assert.Null(cow.GetComponent<TrackableChildrenManager>());
        Assert.Empty(DSABGlobalVariables.DynamicTrackableBehaviourList);
        // A set of preset targets only still completes.
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadDataSet"));
    }

    [Fact]
    public void LoadDSToScene_EmptyMissingRepeatedAndNoCamera_EachReported()
    {
        Load("");
        Load("[]");
        // An empty string and an empty array are each reported by a single -1, with no 1 before
        // it.
        Assert.Equal(new[] { -1, -1 }, Statuses("UnityAction_LoadDataSet"));

        // "Gone" was never written, so the load sends 1 and then -1, leaves no targets, and still
        // leaves the tracker active.
        Load(DataSetJson(1, "Gone", ("t", "")));
        Assert.Equal(new[] { -1, -1, 1, -1 }, Statuses("UnityAction_LoadDataSet"));
        Assert.Empty(TargetNames());
        Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);
        // A set the AR SDK cannot load is reported too.
        WriteDataSet("Bad");
        // Overwrites the set's XML with text that is not XML, so the SDK's load fails after the
        // start status has been sent.
        System.IO.File.WriteAllText(GlobalVariables.DataSetFolderPathRelative + "/Bad.xml", "not xml");
        Load(DataSetJson(2, "Bad", ("t", "")));
        Assert.Equal(new[] { -1, -1, 1, -1, 1, -1 }, Statuses("UnityAction_LoadDataSet"));

        WriteDataSet("Books", "cat");
        string json = DataSetJson(7, "Books", ("cat", ""));
        Load(json);
        Messages.Clear();
        // The identical JSON a second time reports only 2 for both the data set and the bundle,
        // and the target is not duplicated.
        Load(json);
        Assert.Equal(new[] { 2 }, Statuses("UnityAction_LoadDataSet"));
        Assert.Equal(new[] { 2 }, Statuses("UnityAction_LoadAssetBundle"));
        Assert.Equal(new[] { "cat" }, TargetNames());

        // Without the AR camera the old sets cannot be destroyed.
        Messages.Clear();
        // With the camera object found by name destroyed, the next load reports only -1, not even
        // the starting 1.
        Object.DestroyImmediate(GameObject.Find("ARCamera"));
        Load(DataSetJson(8, "Other", ("t", "")));
        Assert.Equal(new[] { -1 }, Statuses("UnityAction_LoadDataSet"));
    }

    [Fact]
    public void LoadDSTest_LoadsNamedSetOnceEvenAfterAFailedLoad()
    {
        WriteDataSet("MagicPhoto", "m1");
        // A failed load runs first, so LoadDSTest must succeed even after a failure.
        Load(DataSetJson(1, "Gone", ("t", "")));
        Messages.Clear();

        // LoadDSTest is expected to load the MagicPhoto set written above, which gives target m1
        // with its children manager.
        NativeInteraction.Instance.LoadDSTest();
        EngineLoop.Run(1f);
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadDataSet"));
        Assert.NotNull(Target("m1").GetComponent<TrackableChildrenManager>());

        // A name given twice is loaded once; the same list again is already loaded.
        Messages.Clear();
        // The same name twice in one call: the assertions below expect a single load-list entry
        // and only the 2 status.
        MPDSManager.Instance.LoadDSToScene(new[] { "MagicPhoto", "MagicPhoto" });
        EngineLoop.Run(1f);
        Assert.Equal(new[] { 2 }, Statuses("UnityAction_LoadDataSet"));
        // The load list records just the file name, not the folder path.
        Assert.Equal("MagicPhoto.xml", DSABGlobalVariables.DS_LoadList.Single().xmlPath);
    }

    [Fact]
    public void DestroyAllDataset_RemovesTargetsContentAndLists()
    {
        WriteDataSet("Books", "cat");
        string json = DataSetJson(7, "Books", ("cat", WriteBundle("cat.assetbundle")));
        Load(json);
        GameObject cat = Target("cat").gameObject;
        Assert.Single(cat.GetChildrens(false));

        // Calls the destroy callback by its name exactly as spelt there.
        Call("UnityCallBackDestoryAllDataset");
        // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
        // that the target object itself was destroyed.
        Assert.True(cat == null);
        Assert.Empty(TargetNames());
        Assert.Empty(DSABGlobalVariables.DynamicTrackableBehaviourList);
        Assert.Empty(DSABGlobalVariables.DS_LoadList);
        Assert.True(TrackerManager.Instance.GetTracker<ObjectTracker>().IsActive);

        // The same list now loads again in full.
        Messages.Clear();
        // Unlike the repeated load above, the same JSON after a full destroy starts over with 1
        // then 2.
        Load(json);
        Assert.Equal(new[] { 1, 2 }, Statuses("UnityAction_LoadDataSet"));
    }

    [Fact]
    public void DestroyDataSetByPath_ExactOrByName()
    {
        WriteDataSet("Alpha", "a1");
        WriteDataSet("Beta", "b1");
        // Builds one JSON array holding both sets by stripping the brackets from each single-set
        // array and joining the two with a comma.
        Load("[" + DataSetJson(1, "Alpha", ("a1", "")).Trim('[', ']') + "," + DataSetJson(2, "Beta", ("b1", "")).Trim('[', ']') + "]");
        Assert.Equal(new[] { "a1", "b1" }, TargetNames());

        // A bare name without the second argument matches no set, so both targets stay.
        MPDSManager.Instance.DestroyDataSetByPath("Alpha");
        // One frame is enough for the destruction to show in the state manager.
        EngineLoop.Step();
        Assert.Equal(new[] { "a1", "b1" }, TargetNames());

        // With true, the name alone matches Alpha, and only Alpha's target, dynamic entry and
        // load-list entry go.
        MPDSManager.Instance.DestroyDataSetByPath("Alpha", true);
        EngineLoop.Step();
        Assert.Equal(new[] { "b1" }, TargetNames());
        Assert.Equal("b1", DSABGlobalVariables.DynamicTrackableBehaviourList.Single().TrackableBehaviour.TrackableName);
        Assert.Equal("Beta.xml", DSABGlobalVariables.DS_LoadList.Single().xmlPath);

        // The full relative path to Beta.xml matches exactly without the flag.
        MPDSManager.Instance.DestroyDataSetByPath(GlobalVariables.DataSetFolderPathRelative + "/Beta.xml");
        EngineLoop.Step();
        Assert.Empty(TargetNames());
        Assert.Empty(DSABGlobalVariables.DynamicTrackableBehaviourList);
    }
}
