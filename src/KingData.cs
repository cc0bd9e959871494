using System;
using System.Collections.Generic;
using UnityEngine;

public partial class KingData
{
    public void CompleteCoronation() { throw new System.NotImplementedException(); }
    public HumanData Data { get; set; }
    public bool IsCoronation { get; set; }
    public bool IsKingPC { get; set; }
    public void KillKing(HumanData a0) { throw new System.NotImplementedException(); }
    public uint KingId { get; set; }
    public HumanData PrinceData { get; set; }
    public uint SuccessorId { get; set; }
}
