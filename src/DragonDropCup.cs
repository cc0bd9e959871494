using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DragonDropCup
{
    public bool IsChanged { get; set; }
    public static DragonDropCup Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public List<HumanData> Fighters { get; set; }
    public List<HumanData> GetPairFighter(int a0) { throw new System.NotImplementedException(); }
    public bool IsDisableCostumePeople(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsEntry(HumanData a0) { throw new System.NotImplementedException(); }
    public HumanData TournamentWinner { get; set; }
}
