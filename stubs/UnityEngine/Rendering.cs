// Part of the stand-in for the Unity engine: renderers, cameras, lights, animation, audio, particles, colliders, GUI (they hold values and draw nothing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal static readonly List<Renderer> allList = new List<Renderer>();
        Material shared;
        bool instanced;
        internal bool visible;
        public bool enabled { get; set; } = true;
        public bool isVisible => visible;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
        public Material material
        {
            get
            {
                if (shared != null && !instanced) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public Material[] sharedMaterials { get => shared != null ? new[] { shared } : new Material[0]; set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        public Material[] materials { get => material != null ? new[] { material } : new Material[0]; set => material = value != null && value.Length > 0 ? value[0] : null; }
        /// <summary>
        /// Unlike Unity, which encloses the mesh in world space, this stub's bounds is centred on
        /// the transform position and sized by its lossy scale, whatever the mesh.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        internal override void EngineAdded() { if (shared == null) shared = new Material(Shader.Find("Standard")) { name = "Default-Material" }; allList.Add(this); }
        internal override void EngineRemoved() => allList.Remove(this);
        internal override void ResetExtra() { instanced = false; visible = false; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } public Transform rootBone { get; set; } public Transform[] bones { get; set; } = new Transform[0]; }
    public class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; public bool flipX { get; set; } public bool flipY { get; set; } }
    /// <summary>
    /// This stub ignores SetPosition and stores no points; Unity stores the position at that index.
    /// </summary>
    public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } }
    public class TrailRenderer : Renderer { public float time { get; set; } = 5f; public void Clear() { } }
    public sealed class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get => mesh; set => mesh = value; } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        internal static readonly List<Camera> allList = new List<Camera>();
        float? aspectSet;
        public static Camera main => allList.FirstOrDefault(c => !c.destroyed && c.go.inScene && c.isActiveAndEnabled && c.go.CompareTag("MainCamera"));
        public static Camera current { get; internal set; }
        public static Camera[] allCameras => allList.Where(c => !c.destroyed && c.go.inScene && c.isActiveAndEnabled).ToArray();
        public static int allCamerasCount => allCameras.Length;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int cullingMask { get; set; } = -1;
        public int eventMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; } = true;
        public DepthTextureMode depthTextureMode { get; set; }
        public float aspect { get => aspectSet ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); set => aspectSet = value; }
        public void ResetAspect() => aspectSet = null;
        int TargetW => targetTexture != null ? targetTexture.width : Screen.width;
        int TargetH => targetTexture != null ? targetTexture.height : Screen.height;
        public Rect pixelRect { get => new Rect(rect.x * TargetW, rect.y * TargetH, rect.width * TargetW, rect.height * TargetH); set => rect = new Rect(value.x / TargetW, value.y / TargetH, value.width / TargetW, value.height / TargetH); }
        public int pixelWidth => (int)(rect.width * TargetW);
        public int pixelHeight => (int)(rect.height * TargetH);
        /// <summary>
        /// Camera velocity is always zero in this stub; Unity reports the camera's world-space
        /// velocity.
        /// </summary>
        public Vector3 velocity => Vector3.zero;

        float HalfH(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var t = transform; var l = Quaternion.Inverse(t.rotation) * (p - t.position);
            float hh = HalfH(l.z); if (hh == 0) hh = 1e-6f;
            return new Vector3(l.x / (hh * aspect) * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfH(v.z);
            var l = new Vector3((v.x - 0.5f) * 2f * hh * aspect, (v.y - 0.5f) * 2f * hh, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) { var pr = pixelRect; return new Vector3(pr.x + v.x * pr.width, pr.y + v.y * pr.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { var pr = pixelRect; return new Vector3(pr.width != 0 ? (s.x - pr.x) / pr.width : 0, pr.height != 0 ? (s.y - pr.y) / pr.height : 0, s.z); }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Ray ViewportPointToRay(Vector3 v)
        {
            if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
            var o = transform.position; return new Ray(o, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - o);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
        /// <summary>
        /// This stub draws nothing: Render only sets current and sends OnPreCull, OnPreRender and
        /// OnPostRender, in that order, to active behaviours on the camera's own GameObject.
        /// </summary>
        public void Render()
        {
            current = this;
            foreach (var n in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                foreach (var c in go.comps.ToList()) if (c is MonoBehaviour mb && mb.isActiveAndEnabled && !mb.destroyed) PlayerLoop.CallMessage(mb, n);
        }
        internal bool Sees(Renderer r)
        {
            if ((cullingMask & (1 << r.go.layer)) == 0) return false;
            var v = WorldToViewportPoint(r.transform.position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
        }
        internal override void EngineAdded() => allList.Add(this);
        internal override void EngineRemoved() => allList.Remove(this);
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public float shadowStrength { get; set; } = 1f;
        public LightShadows shadows { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static Color ambientSkyColor { get => ambientLight; set => ambientLight = value; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static float ambientIntensity { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
        public static Material skybox { get; set; }
        public static Light sun { get; set; }
        internal static void ResetAll()
        {
            ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f); ambientEquatorColor = ambientGroundColor = ambientLight; ambientIntensity = 1f;
            fog = false; fogColor = Color.gray; fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; fogMode = FogMode.ExponentialSquared; skybox = null; sun = null;
        }
        static RenderSettings() => ResetAll();
    }

    // ---- animation ----
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips { get; set; } = new AnimationClip[0]; }
    public class AnimatorOverrideController : RuntimeAnimatorController { public RuntimeAnimatorController runtimeAnimatorController { get; set; } }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public struct AnimatorStateInfo
    {
        internal int hash; internal float time, len;
        public bool IsName(string name) => Animator.StringToHash(name) == hash;
        /// <summary>
        /// This stub gives fullPathHash and shortNameHash the same value, the hash passed to Play.
        /// In Unity these differ, because the full path includes the layer name.
        /// </summary>
        public int fullPathHash => hash;
        public int shortNameHash => hash;
        public int nameHash => hash;
        public float normalizedTime => len > 0 ? time / len : time;
        public float length => len;
        public float speed => 1f;
        public bool loop => false;
    }
    /// <summary>Keeps its parameters and the state last played; no state machine runs.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly HashSet<string> triggers = new HashSet<string>();
        int stateHash; float stateTime;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool isInitialized => true;
        public int layerCount => 1;
        public Avatar avatar { get; set; }
        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (char c in name ?? "") h = (h ^ c) * 16777619; return h; } }
        public void SetFloat(string name, float value) => floats[name] = value;
        /// <summary>
        /// This stub sets the value at once and ignores dampTime and deltaTime; Unity moves toward
        /// it over time.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public bool GetTrigger(string name) => triggers.Contains(name);
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { stateHash = StringToHash(stateName); stateTime = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime; }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { stateHash = stateNameHash; stateTime = normalizedTime; }
        /// <summary>
        /// In this stub, CrossFade switches state at once with no blend, so IsInTransition is
        /// always false.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
        public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) => Play(stateName);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = stateHash, time = stateTime, len = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();
        public bool IsInTransition(int layerIndex) => false;
        /// <summary>
        /// HasState is always true in this stub, and SetLayerWeight is ignored; Unity checks that
        /// the state exists in the controller.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => true;
        public void Rebind() { floats.Clear(); ints.Clear(); bools.Clear(); triggers.Clear(); }
        /// <summary>
        /// Update is empty in this stub: no state machine is evaluated, and triggers are never
        /// consumed.
        /// </summary>
        public void Update(float deltaTime) { }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) => 1f;
        internal override void OnCloned(Object original) { }
    }
    public class Avatar : Object { }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public class AnimationEvent { public string functionName; public string stringParameter; public float floatParameter; public int intParameter; public Object objectReferenceParameter; public float time; }
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
        public bool isLooping => wrapMode == WrapMode.Loop;
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent e) => events = events.Concat(new[] { e }).ToArray();
    }
    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 0f;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        public float normalizedSpeed { get => length > 0 ? speed / length : 0; set => speed = value * length; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }
    /// <summary>Legacy animation: keeps its clip states; a playing state's time runs with the frames, and the clip's events are sent by name as that time passes them.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationClip clipField;
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationClip clip { get => clipField; set { clipField = value; if (value != null && this[value.name] == null) AddClip(value, value.name); } }
        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying => states.Any(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled ?? false;
        public int GetClipCount() => states.Count;
        public void AddClip(AnimationClip clip, string newName)
        {
            var s = this[newName];
            if (s == null) states.Add(s = new AnimationState { name = newName });
            s.clip = clip; s.wrapMode = clip.wrapMode;
        }
        /// <summary>
        /// This stub ignores firstFrame and lastFrame and registers the whole clip; Unity cuts the
        /// clip to that frame range.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);
        public void RemoveClip(AnimationClip clip) => states.RemoveAll(s => s.clip == clip);
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public bool Play() => clipField != null && Play(clipField.name);
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>
        /// Here the mode is ignored: playing a state stops and rewinds every other state, on any
        /// layer. In Unity, StopSameLayer stops only states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            var s = this[animation]; if (s == null) return false;
            foreach (var o in states) if (o != s) { o.enabled = false; o.time = 0; }
            s.enabled = true; return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);
        public void Blend(string animation) { var s = this[animation]; if (s != null) s.enabled = true; }
        /// <summary>
        /// PlayQueued starts the animation at once in this stub instead of waiting for the current
        /// one to finish.
        /// </summary>
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } }
        public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0; } }
        public void Rewind() { foreach (var s in states) s.time = 0; }
        public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => states.ToList().GetEnumerator();
        internal override void ResetExtra() { states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, time = s.time, speed = s.speed, enabled = s.enabled, wrapMode = s.wrapMode, weight = s.weight }).ToList(); }
        internal override void EngineAdded() { PlayerLoop.ticked.Add(this); }
        internal override void EngineRemoved() { PlayerLoop.ticked.Remove(this); }
        internal override void EngineActivated() { if (playAutomatically && enabled && clipField != null) Play(); }
        internal override void EngineTick(float dt)
        {
            if (!isActiveAndEnabled || !go.inScene) return;
            foreach (var s in states.Where(s => s.enabled).ToList())
            {
                float before = s.time; s.time += dt * s.speed;
                if (s.clip != null) foreach (var e in s.clip.events)
                    if (e.time >= before && (e.time < s.time || s.time >= s.length && e.time <= s.length)) go.SendMessage(e.functionName, e.stringParameter);
                var wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if ((wm == WrapMode.Once || wm == WrapMode.Default) && s.length > 0 && s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }
    }

    // ---- audio (silent) ----
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        internal AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { objName = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
        /// <summary>
        /// GetData leaves the array untouched and SetData stores nothing in this stub, yet both
        /// return true.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
    }
    /// <summary>Plays nothing; isPlaying stays true for the clip's length (or until Stop when looping).</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public int timeSamples { get => (int)(time * (clip?.frequency ?? 44100)); set => time = (float)value / (clip?.frequency ?? 44100); }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => playing && !paused && isActiveAndEnabled;
        public void Play() { playing = true; paused = false; time = 0; }
        /// <summary>
        /// This stub ignores the delay and starts at once; Unity waits before playing.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        /// <summary>
        /// PlayOneShot is empty in this stub and does not change isPlaying.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { playing = false; paused = false; time = 0; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        /// <summary>
        /// Unity creates a temporary GameObject with an AudioSource here; this stub creates
        /// nothing.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
        internal override void EngineAdded() { PlayerLoop.ticked.Add(this); }
        internal override void EngineRemoved() { PlayerLoop.ticked.Remove(this); }
        internal override void EngineActivated() { if (playOnAwake && enabled && clip != null) Play(); }
        internal override void EngineTick(float dt)
        {
            if (!go.inScene || !isActiveAndEnabled) return;
            if (!playing || paused) return;
            time += dt * Math.Abs(pitch);
            if (clip != null && time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else Stop(); }
            if (clip == null) Stop();
        }
    }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    /// <summary>Emits nothing; keeps its playing state (a non-looping system stops after its duration).</summary>
    public sealed class ParticleSystem : Component
    {
        bool playing, paused; float t;
        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public float time { get => t; set => t = value; }
        public float startDelay { get; set; }
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float playbackSpeed { get; set; } = 1f;
        /// <summary>
        /// particleCount here is 1 while playing and 0 otherwise, not a count of live particles.
        /// </summary>
        public int particleCount => playing ? 1 : 0;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing;
        public bool isEmitting => playing && !paused;
        IEnumerable<ParticleSystem> Self(bool withChildren) => withChildren ? go.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (var p in Self(withChildren)) { p.playing = true; p.paused = false; p.t = 0; } }
        public void Stop() => Stop(true);
        /// <summary>
        /// In this stub, Stop clears the playing flag at once, so IsAlive is false right away. In
        /// Unity, IsAlive stays true until emitted particles die.
        /// </summary>
        public void Stop(bool withChildren) { foreach (var p in Self(withChildren)) { p.playing = false; p.paused = false; } }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (var p in Self(withChildren)) p.paused = true; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        /// <summary>
        /// Simulate only sets the time here; withChildren is ignored, and no particles are
        /// advanced.
        /// </summary>
        public void Simulate(float t) { this.t = t; }
        public void Simulate(float t, bool withChildren) { this.t = t; }
        /// <summary>
        /// The no-argument IsAlive checks only this system in this stub; in Unity it includes
        /// children by default.
        /// </summary>
        public bool IsAlive() => playing;
        public bool IsAlive(bool withChildren) => Self(withChildren).Any(p => p.playing);
        internal override void EngineAdded() { PlayerLoop.ticked.Add(this); }
        internal override void EngineRemoved() { PlayerLoop.ticked.Remove(this); }
        internal override void EngineActivated() { if (playOnAwake) { playing = true; paused = false; t = 0; } }
        internal override void EngineTick(float dt)
        {
            if (!go.inScene || !go.activeInHierarchy) return;
            if (!playing || paused) return;
            t += dt * playbackSpeed;
            if (!loop && t >= duration + startDelay + startLifetime) playing = false;
        }
    }

    // ---- physics stand-ins (no simulation) ----
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public class CapsuleCollider : Collider { public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public Vector3 center { get; set; } public int direction { get; set; } = 1; }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
    public class Collider2D : Behaviour { public bool isTrigger { get; set; } }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// This stub sets the transform at once; Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Only Impulse and VelocityChange change velocity here. Force and Acceleration are
        /// ignored, because nothing is simulated.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += mass > 0 && mode == ForceMode.Impulse ? force / mass : force; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    // ---- immediate-mode GUI (OnGUI is never called) ----
    public sealed class GUILayoutOption { }
    /// <summary>
    /// The copy constructor in this stub ignores other and copies no settings; Unity copies them.
    /// </summary>
    public class GUIStyle { public GUIStyle() { } public GUIStyle(GUIStyle other) { } public int fontSize { get; set; } public FontStyle fontStyle { get; set; } public TextAnchor alignment { get; set; } public bool wordWrap { get; set; } public GUIStyleState normal { get; set; } = new GUIStyleState(); }
    public class GUIStyleState { public Color textColor { get; set; } = Color.white; public Texture2D background { get; set; } }
    public class GUIContent { public string text; public Texture image; public string tooltip; public GUIContent() { } public GUIContent(string text) { this.text = text; } public GUIContent(Texture image) { this.image = image; } }
    public class GUISkin : Object { public GUIStyle label { get; set; } = new GUIStyle(); public GUIStyle button { get; set; } = new GUIStyle(); public GUIStyle box { get; set; } = new GUIStyle(); }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        /// <summary>
        /// Buttons always return false, and TextField and Toggle return their input unchanged, so
        /// no GUI interaction ever occurs in this stub.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) => false;
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;
        public static string TextField(string text, params GUILayoutOption[] options) => text;
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
    }
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static GUISkin skin { get; set; } = new GUISkin();
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Label(Rect position, GUIContent content) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, string text, GUIStyle style) => false;
        public static string TextField(Rect position, string text) => text;
        public static void DrawTexture(Rect position, Texture image) { }
    }
}
