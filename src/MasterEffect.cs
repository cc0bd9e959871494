using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterEffect
{
    public MasterEffect(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
