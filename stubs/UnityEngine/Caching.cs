// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class Caching
{
    public static bool ready { get; set; }
    public static bool CleanCache() { throw null; }
}
}
