using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterHistory
{
    public MasterHistory(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
