using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class AreaNameExt
{
    public static bool IsUnknown(this AreaName a0) { throw new System.NotImplementedException(); }
    public static bool IsEqual(this AreaName a0, AreaName a1) { throw new System.NotImplementedException(); }
    public static bool IsEnable(this AreaName a0) { throw new System.NotImplementedException(); }
}
