using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GardenData
{
    public static void ChangeCancel() { throw new System.NotImplementedException(); }
    public static bool IsChanged { get; set; }
}
