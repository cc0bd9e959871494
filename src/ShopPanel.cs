using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ShopPanel : AbstractPanel
{
    public void RefleshMoneyLabel() { throw new System.NotImplementedException(); }
    public ShopData ShopData { get; set; }
}
