using System;
using System.Collections.Generic;
using UnityEngine;

public partial class JobPointData
{
    public static int Value(JobPointData.Type a0) { throw new System.NotImplementedException(); }
    public enum Type
    {
        None,
    }
}
