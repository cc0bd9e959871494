// Part of the stand-in for the Unity engine: WWW (real HTTP), WWWForm, AssetBundle (blank placeholder assets), Caching, Hash128.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>, IComparable<Hash128>
    {
        readonly uint u0, u1, u2, u3;
        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3) { u0 = u32_0; u1 = u32_1; u2 = u32_2; u3 = u32_3; }
        public bool isValid => u0 != 0 || u1 != 0 || u2 != 0 || u3 != 0;
        public static Hash128 Parse(string hashString)
        {
            var s = (hashString ?? "").Trim().PadRight(32, '0');
            uint P(int i) { uint.TryParse(s.Substring(i * 8, 8), System.Globalization.NumberStyles.HexNumber, null, out var v); return v; }
            return new Hash128(P(0), P(1), P(2), P(3));
        }
        public static Hash128 Compute(string data)
        {
            // This is an MD5 of the UTF-8 text, so the values differ from those Unity's
            // Hash128.Compute gives for the same string.
            var b = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(data ?? ""));
            return new Hash128(BitConverter.ToUInt32(b, 0), BitConverter.ToUInt32(b, 4), BitConverter.ToUInt32(b, 8), BitConverter.ToUInt32(b, 12));
        }
        public override string ToString() => $"{u0:x8}{u1:x8}{u2:x8}{u3:x8}";
        public bool Equals(Hash128 o) => u0 == o.u0 && u1 == o.u1 && u2 == o.u2 && u3 == o.u3;
        public override bool Equals(object o) => o is Hash128 h && Equals(h);
        public override int GetHashCode() => (int)(u0 ^ u1 ^ u2 ^ u3);
        public int CompareTo(Hash128 o) => string.CompareOrdinal(ToString(), o.ToString());
        public static bool operator ==(Hash128 a, Hash128 b) => a.Equals(b);
        public static bool operator !=(Hash128 a, Hash128 b) => !a.Equals(b);
        public static bool operator <(Hash128 a, Hash128 b) => a.CompareTo(b) < 0;
        public static bool operator >(Hash128 a, Hash128 b) => a.CompareTo(b) > 0;
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object result;
        public Object asset => result;
        public Object[] allAssets => result != null ? new[] { result } : new Object[0];
    }
    public class AssetBundleCreateRequest : AsyncOperation { internal AssetBundle bundle; public AssetBundle assetBundle => bundle; }

    /// <summary>
    /// The bundle's assets are blank placeholders named after the asset: a GameObject unless another type is asked
    /// for. If the bundle's bytes are text, lines "assetName: TypeName" choose an asset's type, and in a manifest
    /// bundle lines "bundleName: hash" give the bundle hashes (otherwise the hash is computed from name and bytes).
    /// </summary>
    public class AssetBundle : Object
    {
        readonly byte[] data;
        readonly Dictionary<string, string> lines = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        AssetBundleManifest manifest;
        bool unloaded;
        internal AssetBundle(byte[] bytes, string name)
        {
            data = bytes ?? new byte[0]; objName = name ?? "";
            try
            {
                if (data.Length > 0 && !data.Take(512).Any(b => b == 0))
                    foreach (var l in Encoding.UTF8.GetString(data).Split('\n'))
                    {
                        int i = l.IndexOf(':');
                        if (i > 0) lines[l.Substring(0, i).Trim()] = l.Substring(i + 1).Trim();
                    }
            }
            catch { }
        }
        internal byte[] Bytes => data;
        public bool isStreamedSceneAssetBundle => false;
        public Object mainAsset => LoadAsset(name);
        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : new AssetBundle(binary, "bundle");
        /// <summary>
        /// The crc argument is ignored, so a mismatched checksum never makes the load fail, unlike
        /// Unity.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) => LoadFromMemory(binary);
        /// <summary>
        /// The bundle is already loaded when the request is returned, whereas Unity finishes the
        /// load over later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { bundle = LoadFromMemory(binary) };
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path)) : null;
        /// <summary>
        /// The crc argument is ignored, so a mismatched checksum never makes the load fail, unlike
        /// Unity.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { bundle = LoadFromFile(path) };
        [Obsolete] public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => LoadFromMemory(binary);

        /// <summary>
        /// This gives true for any name until the bundle is unloaded. Unity gives true only for
        /// assets the bundle really holds.
        /// </summary>
        public bool Contains(string name) => !unloaded;
        public string[] GetAllAssetNames() => lines.Keys.Concat(loaded.Keys.Select(k => k.Split('|')[0])).Distinct().ToArray();
        public string[] GetAllScenePaths() => new string[0];
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        public Object LoadAsset(string name, Type type)
        {
            if (unloaded || string.IsNullOrEmpty(name)) return null;
            type ??= typeof(Object);
            if (type == typeof(AssetBundleManifest) || (name == "AssetBundleManifest" && type == typeof(Object)))
                return manifest ??= new AssetBundleManifest(this) { name = "AssetBundleManifest" };
            var simple = Path.GetFileNameWithoutExtension(name);
            if (type == typeof(Object) && lines.TryGetValue(simple, out var tn))
            {
                var t = Placeholders.FindComponentType(tn) ?? typeof(Object).Assembly.GetType("UnityEngine." + tn);
                if (t != null && typeof(Object).IsAssignableFrom(t)) type = t;
            }
            var key = simple + "|" + type.FullName;
            if (loaded.TryGetValue(key, out var o) && o != null) return o;
            o = Placeholders.MakeAsset(simple, type);
            if (o != null) loaded[key] = o;
            return o;
        }
        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { result = LoadAsset(name) };
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { result = LoadAsset<T>(name) };
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { result = LoadAsset(name, type) };
        /// <summary>
        /// Only assets already made by LoadAsset are returned, while Unity returns every asset in
        /// the bundle.
        /// </summary>
        public Object[] LoadAllAssets() => loaded.Values.Where(v => v != null).ToArray();
        public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets().OfType<T>().ToArray();
        public Object[] LoadAllAssets(Type type) => LoadAllAssets().Where(type.IsInstanceOfType).ToArray();
        /// <summary>
        /// The request holds at most one asset, the first one already loaded, while Unity's request
        /// lists all of them.
        /// </summary>
        public AssetBundleRequest LoadAllAssetsAsync() => new AssetBundleRequest { result = LoadAllAssets().FirstOrDefault() };
        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) if (o != null) o.destroyed = true;
            loaded.Clear();
        }
        internal string Line(string key) => lines.TryGetValue(key, out var v) ? v : null;
        internal IEnumerable<string> LineKeys => lines.Keys;
    }

    public class AssetBundleManifest : Object
    {
        readonly AssetBundle owner;
        internal AssetBundleManifest(AssetBundle owner) { this.owner = owner; }
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            var l = owner?.Line(assetBundleName);
            if (l != null && l.Length >= 32 && l.Take(32).All(Uri.IsHexDigit)) return Hash128.Parse(l.Substring(0, 32));
            return Hash128.Compute(assetBundleName + ":" + Convert.ToBase64String(System.Security.Cryptography.MD5.HashData(owner?.Bytes ?? new byte[0])));
        }
        public string[] GetAllAssetBundles() => owner?.LineKeys.ToArray() ?? new string[0];
        public string[] GetAllAssetBundlesWithVariant() => new string[0];
        /// <summary>
        /// This is always empty in this stub, unlike Unity, which reads the dependencies from the
        /// manifest.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
        public string[] GetDirectDependencies(string assetBundleName) => new string[0];
    }

    /// <summary>Downloads kept by LoadFromCacheOrDownload, in memory, per URL and version.</summary>
    public static class Caching
    {
        internal static readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();
        public static bool ready => true;
        public static bool enabled { get; set; } = true;
        public static bool compressionEnabled { get; set; } = true;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static long spaceOccupied { get { lock (cache) return cache.Values.Sum(b => (long)b.Length); } }
        public static long spaceFree => maximumAvailableDiskSpace - spaceOccupied;
        /// <summary>
        /// Nothing in this stub reads this value, so cached downloads never expire.
        /// </summary>
        public static int expirationDelay { get; set; } = 12960000;
        public static bool CleanCache() { lock (cache) cache.Clear(); return true; }
        public static bool ClearCache() => CleanCache();
        public static bool IsVersionCached(string url, Hash128 hash) { lock (cache) return cache.ContainsKey(url + "#" + hash); }
        public static bool IsVersionCached(string url, int version) { lock (cache) return cache.ContainsKey(url + "#" + version); }
    }

    public sealed class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        bool binary;
        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, e.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, "application/octet-stream");
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { binary = true; fields.Add((fieldName, contents ?? new byte[0], fileName, mimeType)); }
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" };
        public byte[] data
        {
            get
            {
                if (!binary)
                    return Encoding.ASCII.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(f.data)))));
                var ms = new MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\n");
                    W("Content-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"" : "") + "\r\n");
                    W("Content-Type: " + (f.mime ?? "text/plain; charset=utf-8") + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length); W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    /// <summary>Real HTTP through System.Net.Http on a background task; isDone turns true when the answer arrived, not before the next frame.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        volatile bool finished;
        // Every request is done from the next frame on at the earliest, as in the engine.
        readonly int doneFrame = Time.frameCount + 1;
        bool done => finished && Time.frameCount >= doneFrame;
        byte[] body = new byte[0];
        string err;
        Dictionary<string, string> headersIn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        AssetBundle bundle;
        readonly string cacheKey;
        public string url { get; }
        /// <summary>
        /// The value is only stored and has no effect on the request.
        /// </summary>
        public ThreadPriority threadPriority { get; set; }

        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, null) { }
        [Obsolete] public WWW(string url, byte[] postData, System.Collections.Hashtable headers)
            : this(url, postData, headers?.Cast<System.Collections.DictionaryEntry>().ToDictionary(e => e.Key.ToString(), e => e.Value?.ToString()), null) { }
        WWW(string url, byte[] post, Dictionary<string, string> headers, string cacheKey)
        {
            this.url = url; this.cacheKey = cacheKey;
            if (cacheKey != null) { lock (Caching.cache) if (Caching.cache.TryGetValue(cacheKey, out var b)) { body = b; finished = true; return; } }
            Task.Run(() => Send(post, headers));
        }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash) => new WWW(url, null, null, url + "#" + hash);
        /// <summary>
        /// The crc argument is ignored, unlike Unity, which checks it against the download.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) => LoadFromCacheOrDownload(url, hash);
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, null, null, url + "#" + version);
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => LoadFromCacheOrDownload(url, version);

        async Task Send(byte[] post, Dictionary<string, string> headers)
        {
            try
            {
                using var req = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (post != null)
                {
                    req.Content = new ByteArrayContent(post);
                    if (headers == null || !headers.Keys.Any(k => k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var kv in headers)
                    {
                        if (kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) { req.Content.Headers.Remove(kv.Key); req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value); } }
                        else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                using var resp = await client.SendAsync(req, cts.Token).ConfigureAwait(false);
                var b = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
                foreach (var x in resp.Headers.Concat(resp.Content.Headers)) h[x.Key] = string.Join(", ", x.Value);
                headersIn = h; body = b;
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                else if (cacheKey != null) lock (Caching.cache) Caching.cache[cacheKey] = b;
            }
            catch (OperationCanceledException) { err = "Aborted"; }
            catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
            finally { finished = true; }
        }

        public bool isDone => done;
        public override bool keepWaiting => !done;
        /// <summary>
        /// Progress is fixed at 0.5 until the request is done, while Unity reports the real
        /// fraction transferred.
        /// </summary>
        public float progress => done ? 1f : 0.5f;
        public float uploadProgress => done ? 1f : 0.5f;
        public int bytesDownloaded => done ? body.Length : 0;
        public string error => done ? err : null;
        public byte[] bytes => done ? body : new byte[0];
        public int size => bytes.Length;
        public string text { get { var s = Encoding.UTF8.GetString(bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public Dictionary<string, string> responseHeaders => done ? headersIn : new Dictionary<string, string>();
        public AssetBundle assetBundle
        {
            get
            {
                if (!done || err != null) return null;
                return bundle ??= new AssetBundle(body, Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url));
            }
        }
        public Texture2D texture { get { var t = new Texture2D(2, 2) { name = url }; t.LoadImage(bytes); return t; } }
        public Texture2D textureNonReadable => texture;
        public void LoadImageIntoTexture(Texture2D tex) => tex?.LoadImage(bytes);
        /// <summary>
        /// This makes a clip from the URL's file name and never decodes the downloaded bytes,
        /// unlike Unity.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD = false, bool stream = false) => AudioClip.Create(Path.GetFileNameWithoutExtension(url), 44100, 1, 44100, stream);
        public AudioClip audioClip => GetAudioClip();
        public void Dispose() { if (!done) cts.Cancel(); }
        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
        /// <summary>
        /// The encoding argument is ignored and UTF-8 escaping is always used.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString((s ?? "").Replace("+", " "));
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
    }
}
