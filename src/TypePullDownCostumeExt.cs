using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class TypePullDownCostumeExt
{
    public static string GetLabelText(this TypePullDownCostume a0) { throw new System.NotImplementedException(); }
}
