using System;
using System.Collections.Generic;
using UnityEngine;

public enum FusionRank
{
    None,
    A,
    B,
    C,
    D,
}
