using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterVersion
{
    public MasterVersion(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
