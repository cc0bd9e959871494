using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ItemLabel
{
    public static List<uint> ListCostumeLicences { get; set; }
}
