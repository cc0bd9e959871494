using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemSortFlagsExt
{
    public static string GetLabelText(this ItemSortFlags a0) { throw new System.NotImplementedException(); }
}
