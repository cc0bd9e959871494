// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class Mathf
{
    public const float Deg2Rad = 0.0174532924f;
    public static float Abs(float a0) { throw null; }
    public static float Sin(float a0) { throw null; }
    public static float Cos(float a0) { throw null; }
}
}
