/*
 * Tests HttpToolKit's upload, download, POST and GET calls against LocalHttp, a listener in the
 * same process. LocalHttp's static constructor takes a free port and serves /file, /text and
 * /echo. It keeps the last request body in Received so that tests can compare it with what the kit
 * sent. Each test resets the kit's shared instance by reflection and adds every event to a queue
 * as a tagged string. Next takes one event with a five-second timeout, since the answers may come
 * on other threads. Upload and download tests run once synchronously and once asynchronously
 * through Theory data.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using ValnoLor;
using Xunit;

/// <summary>An HttpListener on 127.0.0.1 on a free port: /file gives Body, /echo answers
/// "METHOD?query:body" then a second line, anything else 404.</summary>
static class LocalHttp
{
    public static readonly string Url;
    public static readonly byte[] Body = Encoding.UTF8.GetBytes("hello file");
    /// <summary>/text's reply: three-byte characters over more than one 4096-byte read.</summary>
    public static readonly string Text = new string('值', 3000);
    /// <summary>
    /// Volatile because the listener task writes it and the test thread reads it.
    /// </summary>
    public static volatile string Received;

    static LocalHttp()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                // The loop never ends; the listener lives as long as the test process.
                HttpListenerContext ctx = await listener.GetContextAsync();
                try
                {
                    // The whole request body is read before replying, even for a GET, where it is
                    // empty.
                    using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) Received = reader.ReadToEnd();
                    string path = ctx.Request.Url.AbsolutePath;
                    // For example, a GET of /echo with q=1 and no body replies "GET?q=1:\nmore".
                    byte[] reply = path == "/file" ? Body : path == "/text" ? Encoding.UTF8.GetBytes(Text)
                        : path == "/echo" ? Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + ctx.Request.Url.Query + ":" + Received + "\nmore") : null;
                    if (reply == null) ctx.Response.StatusCode = 404;
                    else { ctx.Response.ContentLength64 = reply.Length; ctx.Response.OutputStream.Write(reply, 0, reply.Length); }
                    ctx.Response.Close();
                }
                catch (Exception) { } // a client that went away
            }
        });
    }
}

public class HttpToolKitTests : SceneTest
{
    readonly HttpToolKit kit;
    readonly BlockingCollection<string> events = new BlockingCollection<string>();

    public HttpToolKitTests() : base(false)
    {
        // The shared instance keeps its listeners; each test starts with a fresh one.
        typeof(HttpToolKit).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        kit = HttpToolKit.getInstance();
        kit.httpUploadError += (e, m) => events.Add("upload error " + m);
        kit.httpDownloadError += (e, m) => events.Add("download error " + m);
        kit.uploadResponseMessage += m => events.Add("reply " + m);
        kit.httpPostResponse += (m, b) => events.Add("post " + m);
        kit.httpGetResponse += (m, b) => events.Add("get " + m);
        kit.httpPostError += (e, m) => events.Add("post error " + m);
        kit.httpGetError += (e, m) => events.Add("get error " + m);
    }

    string Next()
    {
        // Waits up to 5000 ms for one event and fails the test if none arrives.
        Assert.True(events.TryTake(out string e, 5000), "no event within 5 s");
        return e;
    }

    void Upload(bool async, string url, string file, string name = "a.bin")
    {
        if (async) kit.UploadFileAsync(url, file, name); else kit.UploadFile(url, file, name);
    }

    void Download(bool async, string url, string name)
    {
        if (async) kit.DownloadFileAsync(url, DataPath, name); else kit.DownloadFile(url, DataPath, name);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void Upload_SendsTheFileAsMultipartWithProgressAndTheReplysFirstLine(bool async)
    {
        string file = Path.Combine(DataPath, "up.bin");
        File.WriteAllText(file, "file content");
        var progress = new ConcurrentQueue<float>();
        kit.httpUploadProgress += (p, hash) => progress.Enqueue(p);

        // A file name with non-ASCII characters, checked below to arrive unescaped in the
        // multipart header.
        Upload(async, LocalHttp.Url + "echo", file, "保存.bin");

        string reply = Next();
        // The echo's reply begins with "POST:" and the boundary line sent by the kit, and the
        // reply event carries only that first line, not the rest of the echo.
        Assert.Equal("reply POST:" + LocalHttp.Received.Split('\r')[0], reply);
        Assert.Contains("filename=\"保存.bin\"", LocalHttp.Received);
        // The part ends with a blank line, the content, CRLF, then the boundary line followed by
        // "--" and CRLF.
        Assert.EndsWith("\r\n\r\nfile content\r\n" + LocalHttp.Received.Split('\r')[0] + "--\r\n", LocalHttp.Received);
        Assert.NotEmpty(progress);
        // Every progress value lies between 0.01 and 1.
        Assert.All(progress, p => Assert.InRange(p, 0.01f, 1f));
    }

    [Theory, InlineData(false), InlineData(true)]
    public void Download_SavesTheFileOverAnOlderOneThenReportsDone(bool async)
    {
        string file = Path.Combine(DataPath, "d.bin");
        // An older, longer file: any bytes left over from it would show in the text read at
        // completion.
        File.WriteAllText(file, "an older and longer file");
        string url = LocalHttp.Url + "file";
        var progress = new ConcurrentQueue<(float, int, bool)>();
        kit.httpDownloadProgress += (p, hash, completed) =>
        {
            progress.Enqueue((p, hash, completed));
            // The file is read inside the completed event, so the saved content must already be on
            // disk then.
            if (completed) events.Add("done " + File.ReadAllText(file));
        };

        Download(async, url, "d.bin");

        Assert.Equal("done hello file", Next());
        // The first progress event is 1 and not completed, the last is 1 and completed; both carry
        // the URL's hash code.
        Assert.Equal((1f, url.GetHashCode(), false), progress.First());
        Assert.Equal((1f, url.GetHashCode(), true), progress.Last());
    }

    [Theory, InlineData(false), InlineData(true)]
    public void UploadAndDownload_ReportBadArgumentsAndServerErrors(bool async)
    {
        string file = Path.Combine(DataPath, "up.bin");
        File.WriteAllText(file, "x");
        // An empty path, a missing file, a 404 and a malformed URL each raise one error event:
        // fixed texts for the first two, exception text for the others.
        Upload(async, LocalHttp.Url + "echo", "");
        Assert.Equal("upload error 文件路径名称不能为空！", Next());
        Upload(async, LocalHttp.Url + "echo", file + ".missing");
        Assert.Equal("upload error 没有找到要上传的文件！", Next());
        Upload(async, LocalHttp.Url + "missing", file);
        Assert.StartsWith("upload error System.Net.WebException", Next());
        Upload(async, "not a url", file);
        Assert.StartsWith("upload error System.UriFormatException", Next());

        Download(async, "", "x");
        Assert.Equal("download error 要下载的文件URL不能为空!", Next());
        Download(async, LocalHttp.Url + "missing", "x");
        Assert.StartsWith("download error System.Net.WebException", Next());
        Download(async, "not a url", "x");
        Assert.StartsWith("download error System.UriFormatException", Next());
        // Nothing is left over, so each bad call raised exactly one event.
        Assert.Empty(events);
    }

    [Fact]
    public void PostAndGet_RaiseTheWholeReplyOrAnError()
    {
        // The non-ASCII body echoes back unchanged, and the whole reply, second line included, is
        // raised.
        kit.PostRequest(LocalHttp.Url + "echo", "a=1&名=值");
        Assert.Equal("post POST:a=1&名=值\nmore", Next());
        kit.GetRequest(LocalHttp.Url + "echo", "q=1");
        Assert.Equal("get GET?q=1:\nmore", Next());
        // /text checks that a reply longer than one read comes back whole, with its multibyte
        // characters intact.
        kit.PostRequest(LocalHttp.Url + "text", "a=1");
        Assert.Equal("post " + LocalHttp.Text, Next());
        kit.GetRequest(LocalHttp.Url + "text", "q=1");
        Assert.Equal("get " + LocalHttp.Text, Next());

        // A 404 gives a different fixed text for POST and for GET.
        kit.PostRequest(LocalHttp.Url + "missing", "a=1");
        Assert.Equal("post error 服务器无响应，或请求地址出错！", Next());
        kit.GetRequest(LocalHttp.Url + "missing", "q=1");
        Assert.Equal("get error 获取服务器响应失败!", Next());
    }
}
