// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Animation : Behaviour
{
    public AnimationClip clip { get; set; }
    public bool Play() { throw null; }
    public void Stop() { throw null; }
    public System.Collections.IEnumerator GetEnumerator() { throw null; }
}
}
