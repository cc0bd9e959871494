// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(System.Collections.IEnumerator a0) { throw null; }
    public void Invoke(string a0, float a1) { throw null; }
}
}
