// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UITweener : MonoBehaviour
{
    public void PlayForward() { throw null; }
    public void PlayReverse() { throw null; }
    public void ResetToBeginning() { throw null; }
}
