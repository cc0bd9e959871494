using System;
using System.Collections.Generic;
using UnityEngine;

public enum TypePullDownCostume
{
    Costume,
    Head,
    Face,
    Back,
    Hip,
}
