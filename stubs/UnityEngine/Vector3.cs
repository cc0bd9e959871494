// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial struct Vector3
{
    public float x { get; set; }
    public float y { get; set; }
    public float z { get; set; }
    public Vector3(float a0, float a1, float a2) { throw null; }
    public static Vector3 zero { get; set; }
    public static Vector3 one { get; set; }
    public static Vector3 up { get; set; }
    public static Vector3 forward { get; set; }
    public static Vector3 right { get; set; }
    public static float Distance(Vector3 a0, Vector3 a1) { throw null; }
}
}
