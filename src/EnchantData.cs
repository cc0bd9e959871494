using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EnchantData
{
    public int GetEffectValue(ItemType a0) { throw new System.NotImplementedException(); }
}
