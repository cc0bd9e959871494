/*
 * Enum of license levels. No values are assigned, so PlayerOnly is 0 and Gunner is 8.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum DungeonLicense
{
    PlayerOnly,
    DragonSlayer,
    All,
    Adult,
    AdultNotTraveler,
    Fighter,
    Knight,
    Striker,
    Gunner,
}
