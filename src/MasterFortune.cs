using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterFortune
{
    public MasterFortune(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
