using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterTrap
{
    public MasterTrap(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
