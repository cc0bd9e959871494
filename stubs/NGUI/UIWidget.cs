// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIWidget : UIRect
{
    public float alpha { get; set; }
    public int depth { get; set; }
    public Color color { get; set; }
}
