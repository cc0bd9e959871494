using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterFishLottery
{
    public MasterFishLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
