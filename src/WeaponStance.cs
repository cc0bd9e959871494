using System;
using System.Collections.Generic;
using UnityEngine;

public enum WeaponStance
{
    None,
    OneHand,
    TwoHand,
    DuelWield,
}
