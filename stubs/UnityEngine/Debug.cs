// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class Debug
{
    public static void Log(string a0) { throw null; }
    public static void LogWarning(string a0) { throw null; }
}
}
