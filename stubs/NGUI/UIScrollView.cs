// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { throw null; }
    public void UpdatePosition() { throw null; }
    public void UpdateScrollbars() { throw null; }
    public void MoveRelative(Vector3 a0) { throw null; }
}
