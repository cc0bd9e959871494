using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterDungeonLottery
{
    public MasterDungeonLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
