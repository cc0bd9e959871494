// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class UuidPlugin
{
    public static string GetUUID() { throw new System.NotImplementedException(); }
    public static void KpiGemBuy(int a0) { throw new System.NotImplementedException(); }
}
