// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial struct Quaternion
{
    public float x { get; set; }
    public float y { get; set; }
    public float z { get; set; }
    public float w { get; set; }
    public Quaternion(float a0, float a1, float a2, float a3) { throw null; }
    public static Quaternion identity { get; set; }
    public static Quaternion Euler(Vector3 a0) { throw null; }
    public static Quaternion Slerp(Quaternion a0, Quaternion a1, float a2) { throw null; }
}
}
