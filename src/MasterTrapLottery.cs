using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterTrapLottery
{
    public MasterTrapLottery(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
