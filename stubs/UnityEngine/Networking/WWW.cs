// Stand-in for UnityEngine.WWW, AssetBundle and Caching: the constructor starts a real download
// (file:// URLs read the file); yielding the WWW waits until it is done. An AssetBundle here is the
// downloaded bytes only, and the cache is kept in memory for the run.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        private AssetBundle bundle;

        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, null) { }

        private WWW(string url, string cacheKey)
        {
            this.url = url;
            byte[] cached;
            Task<WebResult> task = cacheKey != null && cache.TryGetValue(cacheKey, out cached)
                ? Task.FromResult(new WebResult { data = cached, code = 200 })
                : WebFetch.Fetch(url);
            WebFetch.Start(task, r =>
            {
                bytes = r.data ?? new byte[0];
                error = r.error;
                if (cacheKey != null && error == null) cache[cacheKey] = bytes;
                isDone = true;
            });
        }

        /// <summary>A new texture of the downloaded image on each read, as the engine does.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                ImageConversion.LoadImage(t, bytes);
                return t;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && error == null)
                    bundle = new AssetBundle { name = System.IO.Path.GetFileName(new Uri(url).AbsolutePath), bytes = bytes };
                return bundle;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, url + "#" + version); }

        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        internal byte[] bytes;
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
