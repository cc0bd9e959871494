using System;
using System.Collections.Generic;
using UnityEngine;

public enum FusionPlace
{
    Kitchen,
    Loom,
    Craft,
    Medicine,
    Cheese,
    Perfume,
}
