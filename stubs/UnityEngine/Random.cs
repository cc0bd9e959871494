// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class Random
{
    public static Vector3 insideUnitSphere { get; set; }
    public static float Range(float a0, float a1) { throw null; }
    public static int Range(int a0, int a1) { throw null; }
}
}
