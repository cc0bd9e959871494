using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class LinkAreaData
{
    public static AreaName[] GetAdjoin(AreaName a0) { throw new System.NotImplementedException(); }
}
