using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WeaponChangeListPanel : AbstractListPanel
{
    public WeaponAttribute currentAttribute { get; set; }
    public void Initialize(WeaponData a0, string a1, WeaponChangeListPanel.DecisionDelegate a2, AbstractPanel.CloseDelegate a3) { throw new System.NotImplementedException(); }
    public uint selectedWeaponId { get; set; }
    protected virtual List<WeaponData> getWeaponList() { throw new System.NotImplementedException(); }
    public delegate void DecisionDelegate(WeaponData a0);
}
