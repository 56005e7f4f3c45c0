// Stand-in for the Unity engine's downloads: WWW (file:// reads and real HTTP GETs, and its bundle cache) and AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        // URL prefix mapping, applied first: from BOOP_URL_MAP ("from=to;from2=to2") on start and on
        // Engine.Reset(); the host may replace it. A target without "://" is a local folder.
        public static List<KeyValuePair<string, string>> UrlMap = ReadMap();

        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<WWW> s_Pending = new List<WWW>();

        readonly string m_Url;
        readonly object m_Lock = new object();
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        AssetBundle m_Bundle;
        // Where LoadFromCacheOrDownload keeps what this request downloads (null: not kept)
        string m_CacheFile;

        public WWW(string url) : this(url, null)
        {
        }

        WWW(string url, string cacheFile)
        {
            m_Url = url;
            string target = cacheFile != null && File.Exists(cacheFile) ? cacheFile : Map(url);
            m_CacheFile = target == cacheFile ? null : cacheFile;
            if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || !target.Contains("://"))
                ReadFile(target);
            else
                StartGet(target);
        }

        // Like Unity's cache: a bundle downloaded once for that URL and version is kept in the data folder,
        // and later loads read the kept copy without the network.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Path.Combine(Application.persistentDataPath, "Bundles", BundleName(url) + "." + version));
        }

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            // Jumps straight from 0 to 1 when the request ends. Unity's WWW reports fractional
            // progress while a download runs.
            get { return m_Done ? 1f : 0f; }
        }

        // Null on success; a message on failure or an HTTP error status.
        public string error
        {
            get
            {
                lock (m_Lock)
                    return m_Done ? m_Error : null;
            }
        }

        public byte[] bytes
        {
            get
            {
                lock (m_Lock)
                    return m_Done && m_Bytes != null ? m_Bytes : new byte[0];
            }
        }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public override bool keepWaiting
        {
            get { return !m_Done; }
        }

        // The bundle named by the URL's last path segment (without extension); null until done or on error.
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || error != null)
                    return null;
                if (m_Bundle == null)
                    m_Bundle = new AssetBundle(BundleName(m_Url), bytes);
                return m_Bundle;
            }
        }

        public void Dispose()
        {
            if (!m_Done)
                m_Cancel.Cancel();
        }

        static string BundleName(string url)
        {
            string path = url;
            int cut = path.IndexOfAny(new[] { '?', '#' });
            if (cut >= 0)
                path = path.Substring(0, cut);
            string last = path.TrimEnd('/');
            last = last.Substring(last.LastIndexOf('/') + 1);
            int dot = last.LastIndexOf('.');
            return dot > 0 ? last.Substring(0, dot) : last;
        }

        static string Map(string url)
        {
            foreach (KeyValuePair<string, string> pair in UrlMap)
            {
                if (!string.IsNullOrEmpty(pair.Key) && url.StartsWith(pair.Key, StringComparison.Ordinal))
                    return pair.Value + url.Substring(pair.Key.Length);
            }
            return url;
        }

        void ReadFile(string target)
        {
            string path = target;
            if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { path = new Uri(target).LocalPath; }
                catch (UriFormatException) { path = target.Substring("file://".Length); }
            }
            try
            {
                m_Bytes = File.ReadAllBytes(path);
                Keep(m_Bytes);
            }
            catch (Exception)
            {
                m_Error = "Couldn't open file " + path;
            }
            m_Done = true;
        }

        void StartGet(string target)
        {
            lock (s_Pending)
                s_Pending.Add(this);
            Task.Run(async () =>
            {
                byte[] body = null;
                string err = null;
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(target, m_Cancel.Token))
                    {
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                            err = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException) when (!m_Cancel.IsCancellationRequested)
                {
                    err = "Request timeout";
                }
                catch (OperationCanceledException)
                {
                    err = "Request aborted";
                }
                catch (Exception e)
                {
                    err = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                if (err == null)
                    Keep(body);
                lock (m_Lock)
                {
                    m_Bytes = body;
                    m_Error = err;
                    m_Done = true;
                }
                lock (s_Pending)
                    s_Pending.Remove(this);
            });
        }

        void Keep(byte[] body)
        {
            if (m_CacheFile == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
            File.WriteAllBytes(m_CacheFile, body);
        }

        // Like Unity: spaces become '+', letters, digits and -_.~ are kept, every other UTF-8 byte is %XX.
        public static string EscapeURL(string s)
        {
            return EscapeURL(s, Encoding.UTF8);
        }

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if (c == ' ')
                    sb.Append('+');
                else if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~')
                    sb.Append(c);
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        static List<KeyValuePair<string, string>> ReadMap()
        {
            List<KeyValuePair<string, string>> map = new List<KeyValuePair<string, string>>();
            string setting = Environment.GetEnvironmentVariable("BOOP_URL_MAP");
            if (string.IsNullOrEmpty(setting))
                return map;
            foreach (string entry in setting.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0)
                    map.Add(new KeyValuePair<string, string>(entry.Substring(0, eq).Trim(), entry.Substring(eq + 1).Trim()));
            }
            return map;
        }

        internal static void ResetSettings()
        {
            UrlMap = ReadMap();
        }
    }

    // A downloaded bundle: its file is real, its assets are the ones the host registered under its name.
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>();

        readonly byte[] m_Bytes;

        internal AssetBundle(string bundleName, byte[] bytes)
        {
            name = bundleName;
            m_Bytes = bytes ?? new byte[0];
        }

        // Host: what a downloaded bundle of that name holds (a GameObject becomes a prefab).
        public static void RegisterAsset(string bundleName, Object asset)
        {
            if (asset is GameObject go)
                Engine.MakeAsset(go);
            if (!s_Registered.TryGetValue(bundleName, out List<Object> list))
                s_Registered[bundleName] = list = new List<Object>();
            list.Add(asset);
        }

        internal static void ResetRegistry()
        {
            s_Registered.Clear();
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            return (T)LoadAsset(assetName, typeof(T));
        }

        // A registered asset of that name and type; for a TextAsset with none registered, the file's text.
        public Object LoadAsset(string assetName, Type type)
        {
            if (s_Registered.TryGetValue(name, out List<Object> list))
            {
                foreach (Object asset in list)
                {
                    if (asset != null && asset.name == assetName && type.IsInstanceOfType(asset))
                        return asset;
                }
            }
            // Unlike a real AssetBundle, which only returns assets stored in it, this stub answers
            // any TextAsset request it has nothing registered for with the whole downloaded file,
            // whatever the name asked for.
            if (type == typeof(TextAsset))
                return new TextAsset(assetName, m_Bytes);
            return null;
        }
    }
}
