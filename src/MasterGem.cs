using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterGem
{
    public MasterGem(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
