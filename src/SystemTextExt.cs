using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SystemTextExt
{
    public static string GetText(this SystemText a0) { throw new System.NotImplementedException(); }
}
