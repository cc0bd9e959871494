using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class EnumUtility
{
    public static bool IsEnumError { get; set; }
    public static int Length<T0>() { throw new System.NotImplementedException(); }
    public static T0 Parse<T0>(string a0) { throw new System.NotImplementedException(); }
}
