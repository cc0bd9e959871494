using System;
using System.Collections.Generic;
using UnityEngine;

public enum CurrencyUnit
{
    Gem,
    Gold,
    Item,
    Nothing,
}
