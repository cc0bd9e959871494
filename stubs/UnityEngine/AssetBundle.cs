// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
namespace UnityEngine {

public partial class AssetBundle : Object
{
    public Object LoadAsset(string a0) { throw null; }
    public AssetBundleRequest LoadAssetAsync(string a0) { throw null; }
    public void Unload(bool a0) { throw null; }
}
}
