// Stand-in for the Unity engine (UnityEngine): WWW (file URLs and paths read from disk; http(s) fetched
// with HttpClient in the background), AssetBundle, Resources, Texture2D and ScreenCapture (a blank PNG).
// Not Unity's source.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using SkiaSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;
        volatile bool done;
        AssetBundle bundle;

        public bool isDone => done;
        /// <summary>0 while loading, 1 when done.</summary>
        public float progress => done ? 1f : 0f;
        /// <summary>Null on success; the reason on failure (a missing file, an HTTP status other than 2xx).</summary>
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public Texture2D texture => new Texture2D(bytes);

        /// <summary>One AssetBundle per WWW; its mainAsset is a GameObject named after the URL's file name.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle is null && done && error == null)
                {
                    string path = Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.LocalPath : url;
                    bundle = new AssetBundle(new GameObject(Path.GetFileNameWithoutExtension(path), true)) { name = Path.GetFileName(path) };
                }
                return bundle;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Task.Run(Fetch);
                return;
            }
            string path = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception) { error = "Couldn't open file " + path; }
            done = true;
        }

        async Task Fetch()
        {
            try
            {
                using (var resp = await http.GetAsync(url))
                {
                    bytes = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        public void Dispose() { }
    }

    /// <summary>A plain bundle: its content is not read; mainAsset is an asset GameObject (not in the scene) to Instantiate.</summary>
    public class AssetBundle : Object
    {
        public Object mainAsset { get; private set; }
        internal AssetBundle(GameObject main) { mainAsset = main; }
        /// <summary>Unload(true) also destroys the bundle's loaded assets (its mainAsset), not the copies in the scene.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset != null) mainAsset.destroyed = true;
            destroyed = true;
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() => Debug.Log("Resources.UnloadUnusedAssets");
    }

    public class Texture : Object { }

    /// <summary>A picture loaded by WWW; its bytes are kept, not decoded.</summary>
    public class Texture2D : Texture
    {
        internal readonly byte[] data;
        internal Texture2D(byte[] bytes) { data = bytes; }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank (black) PNG of Screen.width x Screen.height to the file at once.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, BlankPng(Screen.width, Screen.height));
            Debug.Log("Screenshot " + filename);
        }

        static byte[] BlankPng(int w, int h)
        {
            using (var bitmap = new SKBitmap(w, h))
            {
                bitmap.Erase(SKColors.Black);
                using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100)) return png.ToArray();
            }
        }
    }
}
