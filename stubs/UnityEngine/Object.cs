// Part of the stand-in for the Unity engine: Object (fake null, Destroy, Instantiate with reference remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        int instanceId;
        internal bool destroyed;
        internal string objName = "";
        public HideFlags hideFlags { get; set; }

        public Object() { instanceId = System.Threading.Interlocked.Increment(ref nextId); }

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v ?? "";
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); if (an || bn) return an && bn; return ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (IsNull(obj)) return; PlayerLoop.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored, so assets are destroyed either way; Unity
        /// refuses to destroy assets unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) PlayerLoop.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The whole root hierarchy of a child object is marked, with no warning. Unity, by
            // contrast, accepts only root GameObjects and warns for any other object.
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var go in PlayerLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (var c in go.comps) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        internal object ShallowCopy() => MemberwiseClone();

        // ---- cloning ----
        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneGameObject(g, parent, worldStays, pos, rot);
            if (original is Component c)
            {
                var go = CloneGameObject(c.gameObject, parent, worldStays, pos, rot);
                int i = c.gameObject.comps.IndexOf(c);
                return i >= 0 && i < go.comps.Count ? go.comps[i] : go.GetComponent(c.GetType());
            }
            // This is a shallow copy, so reference-type fields stay shared with the original,
            // while Unity copies the serialized data.
            var o = (Object)original.MemberwiseClone();
            o.instanceId = System.Threading.Interlocked.Increment(ref nextId);
            o.objName = original.name + "(Clone)";
            o.OnCloned(original);
            return o;
        }
        internal virtual void OnCloned(Object original) { }

        static GameObject CloneGameObject(GameObject original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = CopyTree(original, map, null);
            clone.objName = original.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Value is Component cc && !(cc is Transform)) RemapFields(cc, map);
            var t = clone.transform;
            if (parent != null)
            {
                t.SetParentRaw(parent);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (worldStays) { t.position = original.transform.position; t.rotation = original.transform.rotation; }
            }
            else
            {
                t.localPosition = pos ?? original.transform.position;
                t.localRotation = rot ?? original.transform.rotation;
            }
            if (clone.activeInHierarchy) PlayerLoop.Activate(clone);
            return clone;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            var go = new GameObject(src.name, true, src.transform.GetType());
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go.activeSelfField = src.activeSelfField;
            var st = src.transform; var t = go.transform;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            if (st is RectTransform srt && t is RectTransform rt) srt.CopyRectTo(rt);
            map[st] = t;
            if (parent != null) t.SetParentRaw(parent);
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, serialized or not. Unity's Instantiate
                // resets fields it does not serialize; here they keep the original's values.
                var cc = (Component)c.MemberwiseClone();
                cc.instanceId = System.Threading.Interlocked.Increment(ref nextId);
                cc.ResetEngineState(go);
                go.comps.Add(cc);
                map[c] = cc;
                cc.EngineAdded();
            }
            foreach (var ch in st.children.ToList()) if (!ch.destroyed) CopyTree(ch.gameObject, map, t);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] InstanceFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                return fieldCache[type] = list.ToArray();
            }
        }

        static void RemapFields(object target, Dictionary<object, object> map)
        {
            foreach (var f in InstanceFields(target.GetType()))
            {
                var v = f.GetValue(target);
                var nv = CopyValue(v, map, 0);
                if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : v;
            // Below this depth, nested values stay shared with the original rather than being
            // copied.
            if (depth > 4) return v;
            var type = v.GetType();
            if (v is Array arr)
            {
                if (arr.Rank != 1) return arr.Clone();
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)v; var nl = (IList)Activator.CreateInstance(type, src.Count);
                foreach (var e in src) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (v is IEnumerable)
            {
                var ctor = type.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1 && c.GetParameters()[0].ParameterType.IsAssignableFrom(type) && c.GetParameters()[0].ParameterType != typeof(int));
                try { return ctor != null ? ctor.Invoke(new[] { v }) : v; } catch { return v; }
            }
            if (type.IsSerializable && type.Namespace != "System" && !type.FullName.StartsWith("System."))
            {
                var copy = CloneObj(v);
                for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var fv = f.GetValue(copy); var nf = CopyValue(fv, map, depth + 1);
                    if (!ReferenceEquals(fv, nf)) f.SetValue(copy, nf);
                }
                return copy;
            }
            return v;
        }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneObj(object o) => memberwise.Invoke(o, null);
    }
}
