using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PartyManager
{
    public void GoneDungeon(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public List<PartyManager.PartyData> ReadyList(AreaName a0) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public partial class PartyData
    {
    }
}
