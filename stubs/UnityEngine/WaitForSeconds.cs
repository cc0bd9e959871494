// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class WaitForSeconds : YieldInstruction
{
    public WaitForSeconds(float a0) { throw null; }
}
}
