using System;
using System.Collections.Generic;
using UnityEngine;

public enum ItemSortFlags
{
    All,
    Costume,
    Fitment,
}
