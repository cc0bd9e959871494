using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterDungeon
{
    public static AreaName[] GetCategoryAreas(MasterDungeon.Categories a0) { throw new System.NotImplementedException(); }
    public bool IsActiveDate { get; set; }
    public DungeonLicense License { get; set; }
    public string LicenseText { get; set; }
    public MasterDungeon(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
    public enum Categories
    {
        NorthForest,
        OldCity,
        Mountain,
    }
}
