/*
 * Lists the crop kinds a field can hold; FarmData saves the value as a byte.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GardenType
{
    Wheat,
    Fruit,
}
