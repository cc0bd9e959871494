using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Unity5Purchase
{
    public static List<Unity5Purchase.GemPack> ListGems { get; set; }
    public partial class GemPack
    {
        public string Name { get; set; }
        public void OnBuy() { throw new System.NotImplementedException(); }
        public string StringPrice { get; set; }
    }
}
