using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FadePanel : AbstractPanel
{
    public void FadeOut(FadeFinishDelegate a0, float a1) { throw new System.NotImplementedException(); }
    public void Initialize(Color a0) { throw new System.NotImplementedException(); }
}
