using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AppearanceData
{
    public static AppearanceData CreateRandom() { throw new System.NotImplementedException(); }
    public AppearanceData(HumanData a0, HumanData a1) { throw new System.NotImplementedException(); }
    public int CustomHairColor { get; set; }
    public enum SkinColors
    {
        None,
    }
    public enum HairType
    {
        None,
    }
    public enum BeardType
    {
        None,
    }
}
