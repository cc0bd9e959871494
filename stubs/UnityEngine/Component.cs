// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Component : Object
{
    public GameObject gameObject { get; set; }
    public Transform transform { get; set; }
    public T GetComponent<T>() { throw null; }
    public T[] GetComponentsInChildren<T>() { throw null; }
    public T[] GetComponentsInChildren<T>(bool a0) { throw null; }
    public T GetComponentInChildren<T>() { throw null; }
    public T GetComponentInParent<T>() { throw null; }
    public void SendMessage(string a0) { throw null; }
}
}
