using System;
using System.Collections.Generic;
using UnityEngine;

public enum ItemPointType
{
    Amber,
    Delivery,
}
