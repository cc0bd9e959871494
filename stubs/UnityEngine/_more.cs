// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System.Collections.Generic;
namespace UnityEngine {
public class AudioClip : Object { }
public class AudioSource : Behaviour { public AudioClip clip; public bool loop; public void Play() { } public void PlayOneShot(AudioClip c) { } }
public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
public static class Screen { public static int sleepTimeout; }
public class TextAsset : Object { public string text; }
public class Camera2 { }
public class WaitForEndOfFrame : YieldInstruction { }
public static class Resources { public static T Load<T>(string p) where T : Object { throw null; } public static AsyncOperation UnloadUnusedAssets() { throw null; } }
public static class PlayerLoop { public static void Frame(float d) { } public static void Run(float s, float d = 0.03f) { } public static void Reset() { } public static IEnumerable<GameObject> SceneRoots { get { throw null; } } }
public partial class Object { public static T FindObjectOfType<T>() where T : Object { throw null; } public static void DontDestroyOnLoad(Object o) { } }
public partial class Component { public void SendMessage(string m, SendMessageOptions o) { } public void SendMessageUpwards(string m, object v, SendMessageOptions o) { } }
public partial class Transform { public void SetParent(Transform p, bool w) { } public int childCount { get { return 0; } } public Transform GetChild(int i) { throw null; } }
public partial class Animator { public void SetTrigger(string t) { } }
public class Camera3 { }
}
