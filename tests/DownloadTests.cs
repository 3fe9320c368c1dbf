/*
 * Tests downloading asset bundles from a local HTTP server that the app's server root points at.
 * The constructor takes a free port, starts an HttpListener on it, and answers requests on a
 * background task, recording each requested path. LoadTargets loads a data set in which one bundle
 * is missing locally and one is kept, and then clears messages. Tests start downloads through the
 * piped host program or directly through MPABManager. They then step frames until the download
 * messages arrive and check the requested paths, the files on disk and the statuses reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DownloadTests : SceneTest, IDisposable
{
    readonly HttpListener server = new HttpListener();
    readonly List<string> requested = new List<string>();

    /// <summary>Serves "/ab/t1.assetbundle" with "one" (anything else is 404) on 127.0.0.1; the app's server root points at it.</summary>
    public DownloadTests()
    {
        // Binding to port 0 lets the OS choose a free port; that listener is stopped at once so
        // the HttpListener can take the same port.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The accept loop runs on a pool thread; GetContext throws once Dispose closes the server,
        // and that ends the loop.
        Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = server.GetContext(); } catch (Exception) { return; }
                // Locked because the listener thread adds to this list while the test thread holds
                // it.
                lock (requested) requested.Add(ctx.Request.Url.AbsolutePath);
                byte[] body = Encoding.UTF8.GetBytes("one");
                if (ctx.Request.Url.AbsolutePath == "/ab/t1.assetbundle") ctx.Response.OutputStream.Write(body, 0, body.Length);
                else ctx.Response.StatusCode = 404;
                ctx.Response.Close();
            }
        });
        // Points the app's server root at this listener, so the app sends its bundle requests
        // here.
        GlobalVariables.ServerRootURL = "http://127.0.0.1:" + port;
    }

    /// <summary>
    /// Because the class lists IDisposable again, the interface call maps to this method: it closes
    /// the server, then runs the base cleanup.
    /// </summary>
    public new void Dispose()
    {
        server.Close();
        base.Dispose();
    }

    static string BundlePath(string target) => GlobalVariables.AssetsFolderPathRelative + "/" + target + ".assetbundle";

    /// <summary>Data set with t1 (served, not kept locally) and t2 (kept locally with its right MD5).</summary>
    void LoadTargets()
    {
        WriteDataSet("Books", "t1", "t2");
        // t1's bundle is written only to get the MD5 of "one" and then deleted, so the JSON has
        // the MD5 the served file will match but no local copy.
        string md5One = WriteBundle("t1.assetbundle", "one");
        File.Delete(BundlePath("t1"));
        string md5Two = WriteBundle("t2.assetbundle", "two");
        Call("UnityCallBackLoadDSToScene", DataSetJson(5, "Books", ("t1", md5One), ("t2", md5Two)));
        EngineLoop.Run(1f);
        Messages.Clear();
    }

    void RunUntilSent(int count)
    {
        // Polls at most 500 times with a 10 ms sleep, about 5 s, stepping a frame each time
        // because the download finishes off the main thread.
        for (int i = 0; i < 500 && Sent("UnityAction_DownAssetBundle").Count < count; i++)
        {
            Thread.Sleep(10);
            EngineLoop.Step();
        }
    }

    [Fact]
    public void DownLoadAll_FetchesOnlyTheMissingBundle_ReportsAndItLoadsByPath()
    {
        LoadTargets();
        // As a piped host session runs it: the wait lets the download's time pass.
        Program.Run("NativeInteraction DownLoadAllAssetBundleFromServer");
        Program.Run("wait 2");

        // Only t1 is requested; t2, kept locally with its right MD5, is not fetched.
        Assert.Equal(new[] { "/ab/t1.assetbundle" }, requested);
        Assert.Equal("one", File.ReadAllText(BundlePath("t1")));
        var done = Assert.Single(Sent("UnityAction_DownAssetBundle"));
        // Exactly one download message, with status 1 and the bundle's aId of 1.
        Assert.Equal(1, (int)done["status"]);
        Assert.Equal(1, (int)done["objects"]["aId"]);

        MPABManager.Instance.LoadAssetBundle(BundlePath("t1"));
        EngineLoop.Run(0.5f);
        Assert.Single(Target("t1").gameObject.GetChildrens(false));
    }

    [Fact]
    public void DownLoadAssetBundlerFromServer_ReportsStartAndEnd_ErrorReportedToo()
    {
        LoadTargets();
        ARTrackableModel t1 = DSABGlobalVariables.GetARTrackableModelByTrackableName("t1");
        MPABManager.Instance.DownLoadAssetBundlerFromServer(t1);
        RunUntilSent(2);
        // Two messages are sent, both with status 1.
        Assert.Equal(new[] { 1, 1 }, Statuses("UnityAction_DownAssetBundle"));
        // A null entry in the list is passed along with t1, and t1's bundle still loads under its
        // target.
        MPABManager.Instance.LoadAssetBundles(new List<ARTrackableModel> { null, t1 });
        EngineLoop.Run(0.5f);
        Assert.Single(Target("t1").gameObject.GetChildrens(false));

        // t2's bundle is not on the server.
        Messages.Clear();
        // With t2's local file deleted and the server answering 404, the second message names t2
        // and no file is created.
        File.Delete(BundlePath("t2"));
        MPABManager.Instance.DownLoadAssetBundlerFromServer(DSABGlobalVariables.GetARTrackableModelByTrackableName("t2"));
        RunUntilSent(2);
        var sent = Sent("UnityAction_DownAssetBundle");
        Assert.Equal(2, sent.Count);
        Assert.Contains("t2", (string)sent[1]["message"]);
        Assert.False(File.Exists(BundlePath("t2")));
    }
}
