using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterEnemy
{
    public MasterEnemy(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
