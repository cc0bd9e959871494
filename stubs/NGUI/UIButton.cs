// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : UIButtonColor
{
    public static UIButton current { get; set; }
    public bool isEnabled { get; set; }
    public string normalSprite { get; set; }
}
public static class UICamera { public static void Click(UnityEngine.GameObject go) { } }
