using System;
using System.Collections.Generic;
using UnityEngine;

public partial class NumInputPanel : AbstractPanel
{
    public enum Mode
    {
        ItemSelectAmber,
        ItemSelectJobPoint,
        ItemFusion,
        NormalShop,
        ChargesShop,
    }
}
