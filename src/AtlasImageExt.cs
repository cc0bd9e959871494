using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class AtlasImageExt
{
    public static string GetName(this AtlasImage a0) { throw new System.NotImplementedException(); }
}
