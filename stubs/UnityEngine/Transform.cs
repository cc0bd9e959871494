// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Transform : Component
{
    public Vector3 position { get; set; }
    public Vector3 localPosition { get; set; }
    public Vector3 eulerAngles { get; set; }
    public Vector3 localEulerAngles { get; set; }
    public Quaternion rotation { get; set; }
    public Quaternion localRotation { get; set; }
    public Vector3 localScale { get; set; }
    public Transform parent { get; set; }
    public Transform Find(string a0) { throw null; }
    public Transform FindChild(string a0) { throw null; }
    public void LookAt(Vector3 a0) { throw null; }
    public void Rotate(Vector3 a0) { throw null; }
    public void Translate(Vector3 a0) { throw null; }
    public Vector3 TransformDirection(Vector3 a0) { throw null; }
    public System.Collections.IEnumerator GetEnumerator() { throw null; }
}
}
