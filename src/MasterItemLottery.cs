using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterItemLottery
{
    public MasterItemLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
