// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class Time
{
    public static float deltaTime { get; set; }
    public static float fixedDeltaTime { get; set; }
    public static float timeSinceLevelLoad { get; set; }
}
}
