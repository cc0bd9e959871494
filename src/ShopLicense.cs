using System;
using System.Collections.Generic;
using UnityEngine;

public enum ShopLicense
{
    None,
    OnlyKnight,
    OnlyStriker,
    OnlyGunner,
    OnlyFarmer,
    DisableTraveler,
    DisableChild,
    DisableAdult,
    OnlyPlayer,
    OnlyAdultPC,
    OnlyChildPC,
}
