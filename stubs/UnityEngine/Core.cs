// Part of the stand-in for the Unity engine: Time, Debug, PlayerPrefs, Application, SystemInfo, Screen, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, deltaTimeD, fixedTimeD, levelLoadTimeD;
        static float delta, unscaledDelta, savedDelta;
        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledTimeD;
        public static float deltaTime => delta;
        public static float unscaledDeltaTime => unscaledDelta;
        /// <summary>
        /// smoothDeltaTime returns the raw scaled deltaTime in this stub. Unity returns a smoothed
        /// value taken over recent frames.
        /// </summary>
        public static float smoothDeltaTime => delta;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float fixedTime => (float)fixedTimeD;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; private set; }
        public static int renderedFrameCount => frameCount;
        public static float realtimeSinceStartup => (float)unscaledTimeD;
        public static double realtimeSinceStartupAsDouble => unscaledTimeD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadTimeD);
        public static bool inFixedTimeStep { get; private set; }
        public static int captureFramerate { get; set; }

        /// <summary>
        /// The stub never clamps dt by maximumDeltaTime. Unity caps deltaTime at that value, so one
        /// long frame here gives a large step to time and deltaTime.
        /// </summary>
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt; delta = dt * timeScale; deltaTimeD = (double)dt * timeScale;
            unscaledTimeD += dt; timeD += deltaTimeD;
        }
        internal static void BeginFixed() { savedDelta = delta; delta = fixedDeltaTime; fixedTimeD += fixedDeltaTime; inFixedTimeStep = true; }
        internal static void EndFixed() { delta = savedDelta; inFixedTimeStep = false; }
        internal static void LevelLoaded() => levelLoadTimeD = timeD;
        internal static void ResetAll()
        {
            timeD = unscaledTimeD = deltaTimeD = fixedTimeD = levelLoadTimeD = 0;
            delta = unscaledDelta = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixedTimeStep = false;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>
        /// The stub always returns true. Unity returns true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static bool developerConsoleVisible { get; set; }
        static void Write(LogType type, string msg, string stack = "")
        {
            Console.Error.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + msg);
            Application.RaiseLog(msg, stack, type);
        }
        static string S(object o) => o == null ? "Null" : o.ToString();
        public static void Log(object message) => Write(LogType.Log, S(message));
        public static void Log(object message, Object context) => Write(LogType.Log, S(message));
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, S(message));
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, S(message));
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogWarningFormat(Object context, string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, S(message));
        public static void LogError(object message, Object context) => Write(LogType.Error, S(message));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception?.ToString() ?? "Null", exception?.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, S(message)); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, S(message)); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }
        /// <summary>
        /// The DrawLine and DrawRay overloads have empty bodies here, so nothing is drawn. Unity
        /// draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Break does nothing in this stub. Unity pauses the editor when it is called.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }

    /// <summary>Key/value store kept as a file (PlayerPrefs.txt) in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Data
        {
            get
            {
                var path = FilePath;
                if (data != null && loadedFrom == path) return data;
                data = new Dictionary<string, string>(); loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) data[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                    }
                return data;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Each Set rewrites the whole file at once, and so do DeleteKey and DeleteAll. Unity keeps
        /// changes in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string v) { lock (typeof(PlayerPrefs)) { Data[key] = v; Save(); } }
        static string Get(string key) { lock (typeof(PlayerPrefs)) return Data.TryGetValue(key, out var v) ? v : null; }
        public static void SetString(string key, string value) => Set(key, "s" + (value ?? ""));
        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) { var v = Get(key); return v != null && v[0] == 's' ? v.Substring(1) : defaultValue; }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) { var v = Get(key); return v != null && v[0] == 'i' && int.TryParse(v.Substring(1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var r) ? r : defaultValue; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) { var v = Get(key); return v != null && v[0] == 'f' && float.TryParse(v.Substring(1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var r) ? r : defaultValue; }
        public static bool HasKey(string key) => Get(key) != null;
        public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) { if (Data.Remove(key)) Save(); } }
        public static void DeleteAll() { lock (typeof(PlayerPrefs)) { Data.Clear(); Save(); } }
        public static void Save()
        {
            lock (typeof(PlayerPrefs))
                File.WriteAllLines(FilePath, Data.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Afrikaans = 0, Arabic = 1, Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        static string persistent;
        /// <summary>Host setting: the platform the game believes it runs on.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// This is a fixed string. Unity reports the version of the engine that is running.
        /// </summary>
        public static string unityVersion => "5.6.0f3";
        public static string identifier { get; set; } = "com.example.game";
        public static string bundleIdentifier => identifier;
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        /// <summary>Host setting: what Application.internetReachability answers.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The last URL the game asked to open (the host may show it).</summary>
        public static string LastOpenedURL;
        public static bool QuitRequested;
        public static event Action<string, string, LogType> logMessageReceived;
        public static event Action quitting;
        internal static void RaiseLog(string m, string s, LogType t) => logMessageReceived?.Invoke(m, s, t);

        public static string persistentDataPath
        {
            get
            {
                var p = persistent ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "SaveData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static void SetPersistentDataPath(string path) => persistent = path;
        public static string dataPath => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath { get { var p = Path.Combine(Path.GetTempPath(), "GameCache"); Directory.CreateDirectory(p); return p; } }
        /// <summary>
        /// OpenURL only records the URL and logs it. Unity opens the URL with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedURL = url; Debug.Log("Application.OpenURL: " + url); }
        /// <summary>
        /// Quit sets QuitRequested and raises OnApplicationQuit and quitting straight away. The
        /// overload that takes exitCode drops it, while Unity uses it as the process exit code.
        /// </summary>
        public static void Quit() { QuitRequested = true; PlayerLoop.Broadcast("OnApplicationQuit", null); quitting?.Invoke(); }
        public static void Quit(int exitCode) => Quit();
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        [Obsolete] public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public static class SystemInfo
    {
        static string uid;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => Environment.MachineName;
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "Stand-in";
        public static int graphicsMemorySize => 512;
        public static bool supportsRenderTextures => true;
        /// <summary>Stable per machine and data folder: kept in a file beside the saved data.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uid != null) return uid;
                var f = Path.Combine(Application.persistentDataPath, "device_id.txt");
                if (File.Exists(f)) uid = File.ReadAllText(f).Trim();
                // Unity takes this identifier from the device. The stub makes a random GUID and
                // keeps it in device_id.txt, so deleting that file or changing persistentDataPath
                // gives a new identifier.
                if (string.IsNullOrEmpty(uid)) { uid = Guid.NewGuid().ToString("N"); File.WriteAllText(f, uid); }
                return uid;
            }
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
    public struct Resolution { public int width, height, refreshRate; }
    public static class Screen
    {
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static float dpi => 326f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool fullScreen { get; set; }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> doneCheck;
        internal bool doneFlag = true;
        public bool isDone => doneCheck != null ? doneCheck() : doneFlag;
        /// <summary>
        /// progress is only ever 0 or 1, and allowSceneActivation is never read. Unity reports
        /// fractional progress and stops at 0.9 while activation is not allowed.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public struct Scene
    {
        internal string sceneName; internal int index;
        public string name => sceneName ?? "";
        public int buildIndex => index;
        public bool isLoaded => true;
        public bool IsValid() => sceneName != null;
        public string path => "Assets/Scenes/" + name + ".unity";
        public GameObject[] GetRootGameObjects() => PlayerLoop.SceneRoots.ToArray();
        public int rootCount => PlayerLoop.SceneRoots.Count();
        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => !(a == b);
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name.GetHashCode();
    }

    /// <summary>
    /// No scenes are written: LoadScene destroys every scene object not kept by DontDestroyOnLoad (at the end of
    /// the frame, as Unity loads at the next frame), makes the named scene active and raises sceneLoaded so a host
    /// can build it. Scene names by build index come from the public BuildScenes list the host may fill.
    /// </summary>
    public static class SceneManager
    {
        public static List<string> BuildScenes = new List<string>();
        static Scene active = new Scene { sceneName = "Main", index = 0 };
        static string pending; static int pendingIndex;
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => BuildScenes.Count;
        public static Scene GetActiveScene() => active;
        public static bool SetActiveScene(Scene s) { active = s; return true; }
        public static Scene GetSceneByName(string name) => name == active.name ? active : new Scene { sceneName = name, index = BuildScenes.IndexOf(name) };
        public static Scene GetSceneAt(int i) => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode argument is ignored, so an Additive load also destroys every scene root not
        /// marked dontDestroy. In Unity, only Single mode unloads the current scene.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { pending = sceneName; pendingIndex = BuildScenes.IndexOf(sceneName); if (!PlayerLoop.InFrame) ProcessPending(); }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            // An index outside BuildScenes still loads a scene, named "Scene" followed by the
            // index. Unity logs an error for such an index and loads nothing.
            pending = sceneBuildIndex >= 0 && sceneBuildIndex < BuildScenes.Count ? BuildScenes[sceneBuildIndex] : "Scene" + sceneBuildIndex;
            pendingIndex = sceneBuildIndex;
            if (!PlayerLoop.InFrame) ProcessPending();
        }
        /// <summary>
        /// The mode overload forwards here without its mode, so async loads are always treated as
        /// Single.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation { doneCheck = () => pending == null }; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(int index) { LoadScene(index); return new AsyncOperation { doneCheck = () => pending == null }; }
        internal static void ProcessPending()
        {
            if (pending == null) return;
            var old = active;
            active = new Scene { sceneName = pending, index = pendingIndex };
            pending = null;
            foreach (var g in PlayerLoop.SceneRoots) if (!g.dontDestroy) PlayerLoop.DestroyNow(g);
            Time.LevelLoaded();
            sceneUnloaded?.Invoke(old);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void ResetAll() { pending = null; active = new Scene { sceneName = "Main", index = 0 }; }
    }
}
