// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
public partial class RequireComponent : System.Attribute
{
    public RequireComponent(Type a0) { throw null; }
}
}
