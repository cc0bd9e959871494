using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterFish
{
    public MasterFish(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
