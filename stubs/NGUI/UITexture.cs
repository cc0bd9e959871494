// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}
