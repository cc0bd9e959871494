using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterLocalNotice
{
    public MasterLocalNotice(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
    public enum CategoryType
    {
        ShopCharges,
        Shop6,
    }
}
