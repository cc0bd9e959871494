using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class StringExt
{
    public static T0 Parse<T0>(this string a0) { throw new System.NotImplementedException(); }
}
