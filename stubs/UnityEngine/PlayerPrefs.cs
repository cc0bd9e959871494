// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class PlayerPrefs
{
    public static string GetString(string a0) { throw null; }
    public static void SetString(string a0, string a1) { throw null; }
}
}
