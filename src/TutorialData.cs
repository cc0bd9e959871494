using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TutorialData
{
    public bool IsChanged { get; set; }
    public void Panel(HumanData a0, TutorialData.ID a1, object a2, bool a3) { throw new System.NotImplementedException(); }
    public void Panel(HumanData a0, TutorialData.ID a1) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public enum ID
    {
        AttackSP,
        UsedLoom,
        UsedPharmacy,
        UseCraft,
        MakeCheese,
        MakeBottle,
        FinishedCheese,
        FinishedBottle,
        SellNode,
        BuyItem,
        WarningGEM,
    }
}
