// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial struct Color32
{
    public Color32(byte a0, byte a1, byte a2, byte a3) { throw null; }
}
}
