using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterCrop
{
    public MasterCrop(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
