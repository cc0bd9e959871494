using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserDict
{
    public MasterItem MasterItem { get; set; }
}
