// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class Object
{
    public string name { get; set; }
    public static void Destroy(Object a0) { throw null; }
    public static T Instantiate<T>(T a0) { throw null; }
}
}
