// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine.Events {

public partial class UnityEvent
{
    public void AddListener(UnityAction a0) { throw null; }
}
}
