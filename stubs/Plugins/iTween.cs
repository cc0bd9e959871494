// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class iTween
{
    public static System.Collections.Hashtable Hash(params object[] a0) { throw null; }
    public static void MoveTo(GameObject a0, System.Collections.Hashtable a1) { throw null; }
    public static void LookTo(GameObject a0, Vector3 a1, float a2) { throw null; }
    public enum EaseType
    {
        easeInOutQuad,
    }
}
