// Stand-in for the iTween tween plugin: MoveTo / LookTo / RotateTo / ScaleTo with easing, as a component on the target that runs in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }
    public enum LoopType { none, loop, pingPong }
    public static class Defaults { public static float time = 1f; public static float delay = 0f; public static EaseType easeType = EaseType.easeOutExpo; public static LoopType loopType = LoopType.none; public static float lookSpeed = 3f; }

    public string id = "", type = "", method = "";
    public EaseType easeType;
    public float time, delay;
    public LoopType loopType;
    public bool isRunning, isPaused;
    Hashtable args;
    float elapsed;
    bool begun, reverse;
    Vector3 fromV, toV;
    Quaternion fromQ, toQ;
    bool isLocal;
    Vector3? lookTarget;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("Tween Error: Hash requires an even number of arguments!"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) h.Add(args[i], args[i + 1]);
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) => MoveTo(target, Hash("position", position, "time", time));
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move", "to");
    public static void MoveBy(GameObject target, Vector3 amount, float time) => MoveBy(target, Hash("amount", amount, "time", time));
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, "move", "by");
    public static void LookTo(GameObject target, Vector3 looktarget, float time) => LookTo(target, Hash("looktarget", looktarget, "time", time));
    public static void LookTo(GameObject target, Hashtable args) => Launch(target, args, "look", "to");
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => RotateTo(target, Hash("rotation", rotation, "time", time));
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate", "to");
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale", "to");

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null || args == null) return;
        foreach (var old in target.GetComponents<iTween>()) if (old.type == type) { old.isRunning = false; old.enabled = false; Destroy(old); }
        var t = target.AddComponent<iTween>();
        t.type = type; t.method = method; t.args = args;
        t.id = args.Contains("name") ? args["name"].ToString() : Guid.NewGuid().ToString("N");
        t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : Defaults.time;
        t.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : Defaults.delay;
        t.easeType = !args.Contains("easetype") ? Defaults.easeType : args["easetype"] is EaseType e ? e : (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
        t.loopType = !args.Contains("looptype") ? Defaults.loopType : args["looptype"] is LoopType l ? l : (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
        t.isLocal = args.Contains("islocal") && (bool)args["islocal"];
        // Only Begin's move case turns speed into a time, using the travel distance. For rotate
        // and scale tweens speed has no effect here, whereas iTween also converts it for those.
        if (args.Contains("speed") && !args.Contains("time")) t.speed = Convert.ToSingle(args["speed"]);
        t.isRunning = true;
    }
    float speed = -1;

    public static void Stop() { foreach (var t in FindObjectsOfType<iTween>()) t.Dispose(); }
    public static void Stop(string type) { foreach (var t in FindObjectsOfType<iTween>()) if (t.type == type) t.Dispose(); }
    public static void Stop(GameObject target) { if (target != null) foreach (var t in target.GetComponents<iTween>()) t.Dispose(); }
    public static void Stop(GameObject target, bool includechildren) { if (target == null) return; foreach (var t in includechildren ? target.GetComponentsInChildren<iTween>() : target.GetComponents<iTween>()) t.Dispose(); }
    public static void Stop(GameObject target, string type) { if (target != null) foreach (var t in target.GetComponents<iTween>()) if (t.type == type) t.Dispose(); }
    public static void StopByName(string name) { foreach (var t in FindObjectsOfType<iTween>()) if (t.id == name) t.Dispose(); }
    public static int Count(GameObject target) => target != null ? target.GetComponents<iTween>().Length : 0;
    public static void Pause(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.isPaused = true; }
    public static void Resume(GameObject target) { foreach (var t in target.GetComponents<iTween>()) t.isPaused = false; }
    void Dispose() { isRunning = false; enabled = false; Destroy(this); }

    static Vector3 V(object o, Vector3 fallback) => o is Vector3 v ? v : o is Transform tr ? tr.position : o is Vector2 v2 ? (Vector3)v2 : fallback;
    static float F(Hashtable a, string k, float fallback) => a.Contains(k) ? Convert.ToSingle(a[k]) : fallback;

    Vector3 CurrentPos => isLocal ? transform.localPosition : transform.position;
    void SetPos(Vector3 p) { if (isLocal) transform.localPosition = p; else transform.position = p; }

    void Begin()
    {
        begun = true;
        switch (type)
        {
            case "move":
                fromV = CurrentPos;
                // The amount is added to the world position, or to the local position with
                // islocal, and no "space" key is read. iTween's MoveBy moves along the object's
                // own axes by default.
                if (method == "by") toV = fromV + V(args["amount"], Vector3.zero);
                else
                {
                    // Keys such as "path" and "orienttopath" are not read, so a MoveTo given a
                    // path goes straight to "position", or stays put if there is none. iTween
                    // follows the path.
                    toV = args.Contains("position") ? V(args["position"], fromV) : fromV;
                    toV = new Vector3(F(args, "x", toV.x), F(args, "y", toV.y), F(args, "z", toV.z));
                }
                if (speed > 0) time = Vector3.Distance(fromV, toV) / speed;
                if (args.Contains("looktarget")) lookTarget = V(args["looktarget"], Vector3.zero);
                break;
            case "look":
                fromQ = transform.rotation;
                var lt = V(args["looktarget"], transform.position + transform.forward);
                var dir = lt - transform.position;
                // Only an axis of "y" has an effect, by flattening the direction. Other axis
                // values are ignored, while iTween also restricts rotation to x or z.
                if (args.Contains("axis") && args["axis"].ToString() == "y") dir.y = 0;
                toQ = dir.sqrMagnitude > 1e-10f ? Quaternion.LookRotation(dir) : fromQ;
                break;
            case "rotate":
                fromQ = isLocal ? transform.localRotation : transform.rotation;
                var e = args.Contains("rotation") ? V(args["rotation"], Vector3.zero) : (isLocal ? transform.localEulerAngles : transform.eulerAngles);
                toQ = Quaternion.Euler(F(args, "x", e.x), F(args, "y", e.y), F(args, "z", e.z));
                break;
            case "scale":
                fromV = transform.localScale;
                toV = args.Contains("scale") ? V(args["scale"], fromV) : fromV;
                toV = new Vector3(F(args, "x", toV.x), F(args, "y", toV.y), F(args, "z", toV.z));
                break;
        }
        // The onstart callback always gets a null parameter because "onstartparams" is never read;
        // iTween passes it along.
        Callback("onstart", null);
    }

    void Update()
    {
        if (!isRunning || isPaused) return;
        if (!begun)
        {
            if (delay > 0) { delay -= Time.deltaTime; if (delay > 0) return; }
            Begin();
        }
        elapsed += Time.deltaTime;
        float p = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(easeType, reverse ? 1f - p : p));
        // Likewise, onupdate always gets null because "onupdateparams" is not read, unlike iTween.
        Callback("onupdate", null);
        if (p < 1f) return;
        if (loopType == LoopType.none)
        {
            Apply(reverse ? 0f : 1f);
            isRunning = false;
            Callback("oncomplete", args.Contains("oncompleteparams") ? args["oncompleteparams"] : null);
            Destroy(this);
        }
        else { elapsed = 0; if (loopType == LoopType.pingPong) reverse = !reverse; }
    }

    void Apply(float k)
    {
        switch (type)
        {
            case "move":
                SetPos(k >= 1f ? toV : k <= 0f && reverse ? fromV : Vector3.LerpUnclamped(fromV, toV, k));
                if (lookTarget.HasValue) transform.LookAt(lookTarget.Value);
                break;
            case "look": transform.rotation = k >= 1f ? toQ : Quaternion.SlerpUnclamped(fromQ, toQ, k); break;
            case "rotate": { var q = k >= 1f ? toQ : Quaternion.SlerpUnclamped(fromQ, toQ, k); if (isLocal) transform.localRotation = q; else transform.rotation = q; } break;
            case "scale": transform.localScale = k >= 1f ? toV : Vector3.LerpUnclamped(fromV, toV, k); break;
        }
    }

    void Callback(string key, object param)
    {
        if (args == null || !args.Contains(key)) return;
        var target = args.Contains(key + "target") ? args[key + "target"] as GameObject : gameObject;
        if (target == null) return;
        var v = args[key];
        if (v is string s) target.SendMessage(s, param, SendMessageOptions.DontRequireReceiver);
        else if (v is Action a) a();
        else if (v is Action<object> ao) ao(param);
    }

    /// <summary>Robert Penner's easing equations over 0..1.</summary>
    public static float Ease(EaseType e, float t)
    {
        const float s = 1.70158f;
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1; return u * u * u + 1; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4 * t * t * t : (t - 1) * (2 * t - 2) * (2 * t - 2) + 1;
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: { float u = t - 1; return 1 - u * u * u * u; }
            case EaseType.easeInOutQuart: { if (t < 0.5f) return 8 * t * t * t * t; float u = t - 1; return 1 - 8 * u * u * u * u; }
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: { float u = t - 1; return 1 + u * u * u * u * u; }
            case EaseType.easeInOutQuint: { if (t < 0.5f) return 16 * t * t * t * t * t; float u = t - 1; return 1 + 16 * u * u * u * u * u; }
            case EaseType.easeInSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
            case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeInOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? 0.5f * Mathf.Pow(2, 20 * t - 10) : 1 - 0.5f * Mathf.Pow(2, -20 * t + 10);
            case EaseType.easeInCirc: return 1 - Mathf.Sqrt(1 - t * t);
            case EaseType.easeOutCirc: { float u = t - 1; return Mathf.Sqrt(1 - u * u); }
            case EaseType.easeInOutCirc: return t < 0.5f ? 0.5f * (1 - Mathf.Sqrt(1 - 4 * t * t)) : 0.5f * (Mathf.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
            case EaseType.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case EaseType.easeInBounce: return 1 - Bounce(1 - t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) * 0.5f : Bounce(2 * t - 1) * 0.5f + 0.5f;
            case EaseType.easeInBack: return t * t * ((s + 1) * t - s);
            case EaseType.easeOutBack: { float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
            case EaseType.easeInOutBack: { float s2 = s * 1.525f; if (t < 0.5f) return 0.5f * (4 * t * t * ((s2 + 1) * 2 * t - s2)); float u = 2 * t - 2; return 0.5f * (u * u * ((s2 + 1) * u + s2) + 2); }
            case EaseType.easeInElastic: return t <= 0 ? 0 : t >= 1 ? 1 : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * (2 * Mathf.PI / 3));
            case EaseType.easeOutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * (2 * Mathf.PI / 3)) + 1;
            case EaseType.easeInOutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * (2 * Mathf.PI / 4.5f))) / 2 : Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * (2 * Mathf.PI / 4.5f)) / 2 + 1;
            case EaseType.punch: return t >= 1 ? 0 : Mathf.Sin(t * Mathf.PI * 6) * (1 - t);
            default: return t;
        }
    }
    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
    }
}
