using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EquipItemListPanel : ItemListPanel
{
    public void Initialize(ItemBagPanel a0) { throw new System.NotImplementedException(); }
}
