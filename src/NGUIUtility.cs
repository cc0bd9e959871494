using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class NGUIUtility
{
    public static void UIButtonChangeColor(GameObject a0, Color a1, bool a2 = true) { throw new System.NotImplementedException(); }
    public static void UIButtonSetEnabled(UIButton a0, bool a1) { throw new System.NotImplementedException(); }
}
