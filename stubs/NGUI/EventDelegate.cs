// Part of the replacement for the NGUI widget kit: EventDelegate (a callback or a target's method called by name).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCachedCallback;
    public bool oneShot;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get => mTarget; set { mTarget = value; mCachedCallback = null; } }
    public string methodName { get => mMethodName; set { mMethodName = value; mCachedCallback = null; } }
    public bool isValid => mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
    public bool isEnabled => mCachedCallback != null && !(mCachedCallback.Target is MonoBehaviour) || (mTarget != null && mTarget.enabled) || mCachedCallback?.Target is MonoBehaviour mb && mb != null && mb.enabled;

    public void Set(Callback call)
    {
        Clear();
        if (call == null) return;
        mCachedCallback = call;
        if (call.Target is MonoBehaviour mb) { mTarget = mb; mMethodName = call.Method.Name; }
    }
    public void Set(MonoBehaviour target, string methodName) { Clear(); mTarget = target; mMethodName = methodName; }
    public void Clear() { mTarget = null; mMethodName = null; mCachedCallback = null; }

    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            if (mCachedCallback.Target is MonoBehaviour owner && owner == null) return false;
            mCachedCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        for (var t = mTarget.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            // Only methods that take no arguments are found and invoked. This stub keeps no
            // parameter list, unlike NGUI's EventDelegate, which can pass its stored parameters to
            // a named method that takes them.
            var m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null); return true; }
        }
        Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
        return false;
    }

    public bool Equals(Callback call) => mCachedCallback != null && mCachedCallback.Equals(call);
    public override bool Equals(object obj)
    {
        if (obj == null) return !isValid;
        if (obj is Callback c) return Equals(c);
        if (obj is EventDelegate d) return ReferenceEquals(this, d) || (d.mCachedCallback != null ? Equals(d.mCachedCallback) : mCachedCallback == null && mTarget == d.mTarget && mMethodName == d.mMethodName);
        return false;
    }
    public override int GetHashCode() => 0;
    public override string ToString() => mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : mCachedCallback != null ? "[delegate]" : null;

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }
    public static bool IsValid(List<EventDelegate> list) { if (list != null) foreach (var d in list) if (d != null && d.isValid) return true; return false; }
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var d = new EventDelegate(callback); list.Clear(); list.Add(d); return d;
    }
    public static void Set(List<EventDelegate> list, EventDelegate del) { if (list == null) return; list.Clear(); list.Add(del); }
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) => Add(list, callback, false);
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (var d in list) if (d != null && d.Equals(callback)) return d;
        var ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed); return ed;
    }
    public static void Add(List<EventDelegate> list, EventDelegate ev) => Add(list, ev, ev != null && ev.oneShot);
    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null) return;
        foreach (var d in list) if (d != null && d.Equals(ev)) return;
        ev.oneShot = oneShot; list.Add(ev);
    }
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++) if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }
    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++) if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}
