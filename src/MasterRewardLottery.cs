using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterRewardLottery
{
    public MasterRewardLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
