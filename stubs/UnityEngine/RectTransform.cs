// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class RectTransform : Transform
{
    public void SetParent(Transform a0, bool a1) { throw null; }
}
}
