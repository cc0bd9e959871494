// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class NGUITools
{
    public static int RandomRange(int a0, int a1) { throw null; }
}
