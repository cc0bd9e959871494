// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public static partial class GUILayout
{
    public static void Label(string a0) { throw null; }
}
}
