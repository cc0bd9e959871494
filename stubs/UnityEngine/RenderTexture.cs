// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class RenderTexture : Texture
{
    public RenderTexture(int a0, int a1, int a2) { throw null; }
    public int antiAliasing { get; set; }
    public bool enableRandomWrite { get; set; }
    public FilterMode filterMode { get; set; }
}
}
