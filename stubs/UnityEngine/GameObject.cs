// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class GameObject : Object
{
    public Transform transform { get; set; }
    public bool activeSelf { get; set; }
    public int layer { get; set; }
    public void SetActive(bool a0) { throw null; }
    public T GetComponent<T>() { throw null; }
    public T GetComponentInChildren<T>() { throw null; }
    public T[] GetComponentsInChildren<T>() { throw null; }
    public T AddComponent<T>() { throw null; }
    public static GameObject Find(string a0) { throw null; }
    public static GameObject FindWithTag(string a0) { throw null; }
    public static GameObject FindGameObjectWithTag(string a0) { throw null; }
    public static GameObject[] FindGameObjectsWithTag(string a0) { throw null; }
}
}
