// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Animator : Behaviour
{
    public float speed { get; set; }
    public void SetFloat(string a0, float a1) { throw null; }
}
}
