// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial struct Color
{
    public float a { get; set; }
    public static Color white { get; set; }
    public static Color red { get; set; }
    public static Color yellow { get; set; }
    public static Color clear { get; set; }
}
}
