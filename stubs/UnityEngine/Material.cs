// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Material : Object
{
    public Vector2 mainTextureOffset { get; set; }
    public void SetTextureOffset(string a0, Vector2 a1) { throw null; }
    public void SetVector(string a0, Vector4 a1) { throw null; }
}
}
