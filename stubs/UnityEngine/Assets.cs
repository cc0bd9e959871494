// Part of the stand-in for the Unity engine: Resources, textures, materials, asset placeholders for prefabs that no file provides.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes; objName = name; }
        public string text { get { var s = Encoding.UTF8.GetString(data); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, PVRTC_RGBA4 = 33 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, Default = 7, DefaultHDR = 9 }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get => w; set => w = value; }
        public virtual int height { get => h; set => h = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public Vector2 texelSize => new Vector2(w > 0 ? 1f / w : 0, h > 0 ? 1f / h : 0);
        protected Texture() { }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public int mipmapCount => 1;
        internal Texture2D() { w = h = 2; }
        public Texture2D(int width, int height) { w = width; h = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }
        public static Texture2D whiteTexture => Filled("white", Color.white);
        public static Texture2D blackTexture => Filled("black", Color.black);
        static Texture2D Filled(string n, Color c) { var t = new Texture2D(4, 4) { name = n }; for (int i = 0; i < 16; i++) t.SetPixel(i % 4, i / 4, c); return t; }
        Color[] Px => pixels ??= Enumerable.Repeat(Color.clear, Math.Max(0, w * h)).ToArray();
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) Px[y * w + x] = c; }
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < w && y < h ? Px[y * w + x] : Color.clear;
        public Color GetPixelBilinear(float u, float v) => GetPixel((int)(Mathf.Repeat(u, 1) * w), (int)(Mathf.Repeat(v, 1) * h));
        public Color[] GetPixels() => (Color[])Px.Clone();
        public void SetPixels(Color[] c) { if (c != null && c.Length == w * h) pixels = (Color[])c.Clone(); }
        public Color32[] GetPixels32() => Px.Select(c => (Color32)c).ToArray();
        public void SetPixels32(Color32[] c) { if (c != null && c.Length == w * h) pixels = c.Select(x => (Color)x).ToArray(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int width, int height) { w = width; h = height; pixels = null; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        /// <summary>Reads the size from a PNG or JPEG header; the picture itself is not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24) return false;
            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                pixels = null; return true;
            }
            if (data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 8 < data.Length;)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte m = data[i + 1];
                    if (m >= 0xC0 && m <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; pixels = null; return true; }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            return false;
        }
        public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
        internal override void OnCloned(Object original) { if (pixels != null) pixels = (Color[])pixels.Clone(); }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool enableRandomWrite { get; set; }
        public RenderTextureFormat format { get; set; } = RenderTextureFormat.Default;
        public bool useMipMap { get; set; }
        bool created;
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() => created;
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        internal Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, objName = texture?.name ?? "" };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, objName = texture?.name ?? "" };
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal Shader() { }
        public static Shader Find(string name) { lock (shaders) { if (!shaders.TryGetValue(name ?? "", out var s)) shaders[name ?? ""] = s = new Shader { objName = name ?? "" }; return s; } }
        public static int PropertyToID(string name) { lock (ids) { if (!ids.TryGetValue(name, out var i)) ids[name] = i = ids.Count + 1; return i; } }
        internal static string IdToName(int id) { lock (ids) return ids.FirstOrDefault(kv => kv.Value == id).Key ?? ("#" + id); }
        public bool isSupported => true;
        public int renderQueue => 2000;
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalVector(string name, Vector4 value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
    }

    /// <summary>Holds its properties by name; draws nothing.</summary>
    public class Material : Object
    {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        HashSet<string> keywords = new HashSet<string>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Material(Shader shader) { this.shader = shader; objName = shader?.name ?? ""; }
        public Material(Material source) { if (source != null) { objName = source.name; CopyPropertiesFromMaterial(source); shader = source.shader; } }
        internal Material() : this(Shader.Find("Standard")) { }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public bool HasProperty(string name) => vectors.ContainsKey(name) || floats.ContainsKey(name) || textures.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public bool HasProperty(int id) => HasProperty(Shader.IdToName(id));
        public void SetColor(string name, Color c) => vectors[name] = c;
        public void SetColor(int id, Color c) => SetColor(Shader.IdToName(id), c);
        public Color GetColor(string name) => vectors.TryGetValue(name, out var v) ? (Color)v : (name == "_Color" ? Color.white : Color.clear);
        public Color GetColor(int id) => GetColor(Shader.IdToName(id));
        public void SetVector(string name, Vector4 v) => vectors[name] = v;
        public void SetVector(int id, Vector4 v) => SetVector(Shader.IdToName(id), v);
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : Vector4.zero;
        public Vector4 GetVector(int id) => GetVector(Shader.IdToName(id));
        public void SetFloat(string name, float f) => floats[name] = f;
        public void SetFloat(int id, float f) => SetFloat(Shader.IdToName(id), f);
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0f;
        public float GetFloat(int id) => GetFloat(Shader.IdToName(id));
        public void SetInt(string name, int i) => floats[name] = i;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetTexture(string name, Texture t) => textures[name] = t;
        public void SetTexture(int id, Texture t) => SetTexture(Shader.IdToName(id), t);
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
        public Texture GetTexture(int id) => GetTexture(Shader.IdToName(id));
        public void SetTextureOffset(string name, Vector2 o) => offsets[name] = o;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out var o) ? o : Vector2.zero;
        public void SetTextureScale(string name, Vector2 s) => scales[name] = s;
        public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out var s) ? s : Vector2.one;
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m)
        {
            vectors = new Dictionary<string, Vector4>(m.vectors); floats = new Dictionary<string, float>(m.floats);
            textures = new Dictionary<string, Texture>(m.textures); offsets = new Dictionary<string, Vector2>(m.offsets);
            scales = new Dictionary<string, Vector2>(m.scales); keywords = new HashSet<string>(m.keywords); renderQueue = m.renderQueue;
        }
        internal override void OnCloned(Object original) => CopyPropertiesFromMaterial((Material)original);
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount => vertices.Length;
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class ResourceRequest : AsyncOperation { internal Object result; public Object asset => result; }

    /// <summary>
    /// Loads from the folder Root (the game's Resources copied beside the build). A text file gives a TextAsset;
    /// anything else is a blank placeholder standing for the prefab or asset (see Placeholders).
    /// </summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] imageExt = { ".png", ".jpg", ".jpeg" };
        internal static void ClearCache() { lock (prefabs) { prefabs.Clear(); assets.Clear(); } }

        static string FindFile(string path, string[] exts)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full); var file = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var e in exts) { var p = Path.Combine(dir, file + e); if (File.Exists(p)) return p; }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var type = systemTypeInstance ?? typeof(Object);
            path = path.Trim('/');
            var name = Path.GetFileName(path);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var f = FindFile(path, textExt);
                if (f != null) return new TextAsset(File.ReadAllBytes(f), name);
                if (type == typeof(TextAsset)) return null;
            }
            lock (prefabs)
            {
                if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    if (!prefabs.TryGetValue(path, out var go) || go == null) prefabs[path] = go = Placeholders.MakePrefab(name, null);
                    if (type == typeof(Object) || type == typeof(GameObject)) return go;
                    return go.GetComponent(type) ?? Placeholders.AddTo(go, type);
                }
                var key = path + "|" + type.FullName;
                if (assets.TryGetValue(key, out var a) && a != null) return a;
                if (typeof(Texture).IsAssignableFrom(type))
                {
                    var img = FindFile(path, imageExt);
                    if (img != null && type.IsAssignableFrom(typeof(Texture2D))) { var t = new Texture2D(2, 2) { name = name }; t.LoadImage(File.ReadAllBytes(img)); return assets[key] = t; }
                }
                var o = Placeholders.MakeAsset(name, type);
                if (o != null) assets[key] = o;
                return o;
            }
        }
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).OfType<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => textExt.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => (Object)new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f)))
                .Where(o => type.IsInstanceOfType(o)).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest { result = Load(path) };
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { result = Load<T>(path) };
        public static ResourceRequest LoadAsync(string path, Type type) => new ResourceRequest { result = Load(path, type) };
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { GC.Collect(); return new AsyncOperation(); }
    }

    /// <summary>
    /// Blank stand-ins for prefabs and assets that no file provides. A prefab named after a component type carries
    /// that component; its serialized reference fields get blank child objects (lists and unsized arrays stay empty).
    /// Placeholders are assets: they are not in the scene and run nothing until instantiated.
    /// </summary>
    internal static class Placeholders
    {
        static Dictionary<string, Type> componentTypes;
        static int assemblyCount;
        // The widget kit and plugins find their own references at run time (as NGUI does), so they are not filled.
        static readonly HashSet<string> KitAssemblies = new HashSet<string> { "NGUI", "Plugins" };
        public static Type FindComponentType(string simpleName)
        {
            lock (typeof(Placeholders))
            {
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                if (componentTypes == null || asms.Length != assemblyCount)
                {
                    assemblyCount = asms.Length;
                    componentTypes = new Dictionary<string, Type>();
                    foreach (var a in asms.OrderBy(a => a == typeof(Object).Assembly ? 1 : 0))
                    {
                        Type[] ts;
                        try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(t => t != null).ToArray(); } catch { continue; }
                        foreach (var t in ts)
                            if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && !componentTypes.ContainsKey(t.Name))
                                componentTypes[t.Name] = t;
                    }
                }
                return simpleName != null && componentTypes.TryGetValue(simpleName, out var r) ? r : null;
            }
        }

        public static GameObject MakePrefab(string name, Type component)
        {
            PlayerLoop.assetMode++;
            try
            {
                var go = new GameObject(name);
                var t = FindComponentType(name);
                if (t != null) AddTo(go, t);
                if (component != null && go.GetComponent(component) == null) AddTo(go, component);
                return go;
            }
            finally { PlayerLoop.assetMode--; }
        }

        public static Component AddTo(GameObject go, Type type) => AddTo(go, type, 1);
        static Component AddTo(GameObject go, Type type, int depth)
        {
            if (type.IsAbstract || type.IsInterface) { type = FindComponentType(type.Name); if (type == null) return null; }
            PlayerLoop.assetMode++;
            try
            {
                var before = go.comps.ToList();
                var c = go.AddComponent(type);
                foreach (var added in go.comps.Except(before).ToList())
                    if (added.GetType().Assembly != typeof(Object).Assembly) Fill(added, go, depth);
                return c;
            }
            finally { PlayerLoop.assetMode--; }
        }

        static void Fill(Component c, GameObject owner, int depth)
        {
            foreach (var f in Object.InstanceFields(c.GetType()))
            {
                if (f.IsNotSerialized || f.IsInitOnly || f.DeclaringType.Assembly == typeof(Object).Assembly || KitAssemblies.Contains(f.DeclaringType.Assembly.GetName().Name)) continue;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                var ft = f.FieldType; var v = f.GetValue(c);
                if (ft.IsArray)
                {
                    // A sized array of components (new T[5]) stands for slots the prefab fills: each gets a child Name1..n.
                    if (v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(Component).IsAssignableFrom(ft.GetElementType()) && !ft.GetElementType().IsAbstract && depth <= 3)
                        for (int i = 0; i < ((Array)v).Length; i++)
                            if (((Array)v).GetValue(i) == null) ((Array)v).SetValue(AddTo(Child(owner, f.Name.TrimEnd('s') + (i + 1)), ft.GetElementType(), depth + 1), i);
                    continue;
                }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { if (v == null) f.SetValue(c, Activator.CreateInstance(ft)); continue; }
                if (v is Object o && o != null) continue;
                if (ft == typeof(GameObject)) f.SetValue(c, Child(owner, f.Name));
                else if (ft == typeof(Transform)) f.SetValue(c, Child(owner, f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(ft) && depth <= 3)
                {
                    var ct = ft.IsAbstract ? FindComponentType(f.Name.TrimStart('_')) : ft;
                    if (ct == null || !ft.IsAssignableFrom(ct) || ct.IsAbstract) continue;
                    var child = Child(owner, f.Name);
                    f.SetValue(c, AddTo(child, ct, depth + 1));
                }
            }
        }
        static GameObject Child(GameObject owner, string name)
        {
            var g = new GameObject(name);
            g.transform.SetParentRaw(owner.transform);
            return g;
        }

        public static Object MakeAsset(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = MakePrefab(name, null);
                if (type == typeof(Object) || type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? AddTo(go, type);
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (type == typeof(AudioClip)) o = AudioClip.Create(name, 44100, 1, 44100, false);
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch { return null; }
            }
            o.name = name;
            return o;
        }
    }
}
