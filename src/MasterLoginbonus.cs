using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterLoginbonus
{
    public MasterLoginbonus(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
