// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class WWW
{
    public WWW(string a0) { throw null; }
    public static WWW LoadFromCacheOrDownload(string a0, Hash128 a1) { throw null; }
    public AssetBundle assetBundle { get; set; }
    public string error { get; set; }
    public bool isDone { get; set; }
    public void Dispose() { throw null; }
}
}
