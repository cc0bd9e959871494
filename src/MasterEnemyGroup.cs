using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterEnemyGroup
{
    public MasterEnemyGroup(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
