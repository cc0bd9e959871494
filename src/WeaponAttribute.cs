using System;
using System.Collections.Generic;
using UnityEngine;

public enum WeaponAttribute
{
    None,
    Slash,
    Blow,
    Shoot,
}
