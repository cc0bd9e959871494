// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WebViewObject : MonoBehaviour
{
    public void Init(Action<string> a0) { throw null; }
    public void LoadURL(string a0) { throw null; }
    public void SetMargins(int a0, int a1, int a2, int a3) { throw null; }
    public void SetVisibility(bool a0) { throw null; }
}
