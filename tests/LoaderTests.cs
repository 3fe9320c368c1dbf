/*
 * Tests two MonoBehaviour helpers, each added to a new GameObject. UnityAssetLoadToolKit loads
 * queued bundle files over frames and raises complete, error and progress events.
 * UnityAssetDownLoadFromURL saves a URL's body to a file and reports progress or an error. Events
 * are logged as strings in the order they arrive, so both their content and their sequence can be
 * checked. The download test uses LocalHttp and StepUntil because the request finishes on another
 * thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class LoaderTests : SceneTest
{
    readonly List<string> events = new List<string>();

    public LoaderTests() : base(false) { }

    /// <summary>Steps frames until done, at most 5 s of real time (downloads run on other threads).</summary>
    static void StepUntil(Func<bool> done)
    {
        // At most 250 frames with a 20 ms sleep each, about 5 s.
        for (int i = 0; i < 250 && !done(); i++)
        {
            EngineLoop.Step();
            Thread.Sleep(20);
        }
        Assert.True(done(), "not done within 5 s");
    }

    [Fact]
    public void AssetLoadToolKit_LoadsQueuedBundlesAndReportsErrorsThenAllComplete()
    {
        var loader = new GameObject("loader").AddComponent<UnityAssetLoadToolKit>();
        loader.assetLoadToolKitComplete += (obj, guid, parms) =>
            events.Add("complete " + guid + " " + obj.name + " " + (parms is AssetLoadInfoModel m && m.assetBundle != null && m.Object.Equals(guid + "!")));
        loader.assetLoadToolKitError += (guid, msg, ex) => events.Add("error " + guid + " " + msg);
        loader.assetLoadToolKitProgress += (p, text, all) => events.Add("progress " + p + " " + text + " " + all);
        foreach (string name in new[] { "cat", "dog" }) File.WriteAllText(Path.Combine(DataPath, name + ".assetbundle"), name);
        // Four tasks: two existing files, one missing file and one empty path.
        foreach (var (guid, path) in new[] { ("1", "cat.assetbundle"), ("2", "missing.assetbundle"), ("3", ""), ("4", "dog.assetbundle") })
            loader.AddLoadAction(new AssetLoadInfoModel { AssetGuid = guid, AssetPath = path == "" ? "" : Path.Combine(DataPath, path), Object = guid + "!" });

        EngineLoop.Run(2f);

        // Sorted by ordinal comparison, so the order of completions and errors among themselves is
        // not asserted.
        Assert.Equal(new[] { "complete 1 cat(Clone) True", "complete 4 dog(Clone) True", "error 2 不存在要加载的文件", "error 3 文件名或路径不能为空" },
            events.Where(e => !e.StartsWith("progress")).OrderBy(e => e, StringComparer.Ordinal));
        // Each ended task moves the progress on; the batch completes once, when its last task ends.
        Assert.Equal(new[] { "progress 0.25 0.25 False", "progress 0.5 0.5 False", "progress 0.75 0.75 False", "progress 1 100.00 True" },
            events.Where(e => e.StartsWith("progress")));
        // For four tasks progress reads 0.25, 0.5, 0.75, then 1 with text "100.00" and true, and
        // that final event comes after every complete and error event.
        Assert.Equal("progress 1 100.00 True", events.Last());
        Assert.NotNull(GameObject.Find("cat(Clone)"));
        Assert.NotNull(GameObject.Find("dog(Clone)"));

        // A batch whose last task fails completes too; on iOS the file URL takes one scheme.
        events.Clear();
        loader.AddLoadAction(new AssetLoadInfoModel { AssetGuid = "5", AssetPath = Path.Combine(DataPath, "missing.assetbundle") });
        EngineLoop.Run(1f);
        Application.platform = RuntimePlatform.IPhonePlayer;
        loader.AddLoadAction(new AssetLoadInfoModel { AssetGuid = "6", AssetPath = Path.Combine(DataPath, "cat.assetbundle"), Object = "6!" });
        EngineLoop.Run(1f);
        // The platform is set back so later tests run as the default player.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Assert.Equal(new[] { "error 5 不存在要加载的文件", "progress 1 100.00 True", "complete 6 cat(Clone) True", "progress 1 100.00 True" }, events);
    }

    [Fact]
    public void DownLoadFromURL_SavesTheFileAndReportsProgressThenSavedOrTheError()
    {
        var down = new GameObject("down").AddComponent<UnityAssetDownLoadFromURL>();
        down.assetDownloadFromURLProgress += (p, para, saved) => events.Add(p + " " + para + " " + saved);
        down.assetDownLoadError += (msg, para) => events.Add("error " + msg + " " + para);
        string file = Path.Combine(DataPath, "d.bin");

        // "p" comes back in every event; progress 1 is reported first unsaved, then saved.
        down.StartDownLoadFrom(LocalHttp.Url + "file", file, "p");
        StepUntil(() => events.Count == 2);
        Assert.Equal(new[] { "1 p False", "1 p True" }, events);
        Assert.Equal("hello file", File.ReadAllText(file));

        events.Clear();
        down.StartDownLoadFrom(LocalHttp.Url + "missing", file + ".2");
        StepUntil(() => events.Count == 1);
        // The error text holds the status line, then the URL followed by a space, and no file is
        // created.
        Assert.Equal("error 404 Not Found ==> URL:" + LocalHttp.Url + "missing ", events.Single());
        Assert.False(File.Exists(file + ".2"));
    }
}
