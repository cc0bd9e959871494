using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class AccessoryTypeExt
{
    public static AccessoryType[] Types { get; set; }
}
