using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterEnemyLottery
{
    public MasterEnemyLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
