// Part of the engine stand-in (no engine counterpart): the real HTTP and file:// reads behind
// UnityWebRequest and WWW. Downloads run in the background; PlayerLoop.Poll hands finished ones
// back on the main thread, once a frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal class WebResult
    {
        public byte[] data;
        public long code;
        public string error;
        public bool networkError;
    }

    internal static class WebFetch
    {
        private static readonly HttpClient client = new HttpClient();
        private static readonly List<(Task<WebResult> task, Action<WebResult> done)> pending = new List<(Task<WebResult>, Action<WebResult>)>();

        internal static Task<WebResult> Fetch(string url)
        {
            return Task.Run(async () =>
            {
                WebResult r = new WebResult();
                try
                {
                    Uri uri = new Uri(url);
                    if (uri.IsFile)
                    {
                        r.data = await File.ReadAllBytesAsync(uri.LocalPath);
                        r.code = 200;
                    }
                    else
                    {
                        using (HttpResponseMessage resp = await client.GetAsync(uri))
                        {
                            r.data = await resp.Content.ReadAsByteArrayAsync();
                            r.code = (long)resp.StatusCode;
                            if (!resp.IsSuccessStatusCode) r.error = "HTTP/1.1 " + r.code + " " + resp.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    r.networkError = true;
                    r.error = e.Message;
                }
                return r;
            });
        }

        /// <summary>Calls done on the main thread in the first frame's poll after the task has finished.</summary>
        internal static void Start(Task<WebResult> task, Action<WebResult> done)
        {
            pending.Add((task, done));
            PlayerLoop.Poll -= Poll;
            PlayerLoop.Poll += Poll;
        }

        private static void Poll()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                if (!pending[i].task.IsCompleted) continue;
                var p = pending[i];
                pending.RemoveAt(i--);
                p.done(p.task.Result);
            }
        }
    }
}
