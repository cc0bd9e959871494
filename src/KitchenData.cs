using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class KitchenData
{
    public static bool CheckRank(HumanData a0, FusionRank a1, FusionPlace a2) { throw new System.NotImplementedException(); }
    public static bool Cooking(HumanData a0, MasterItemFusion a1, int a2) { throw new System.NotImplementedException(); }
    public static List<MasterItemFusion> FindAll(FusionPlace a0, HumanData a1) { throw new System.NotImplementedException(); }
    public static bool TestCooking(HumanData a0, MasterItemFusion a1, int a2) { throw new System.NotImplementedException(); }
}
