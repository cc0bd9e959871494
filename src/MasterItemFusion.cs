using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterItemFusion
{
    public MasterItem FinishedItem { get; set; }
    public uint FinishedItemId { get; set; }
    public int Id { get; set; }
    public MasterItem MaterialItem_1 { get; set; }
    public MasterItem MaterialItem_2 { get; set; }
    public uint MaterialItemId_1 { get; set; }
    public uint MaterialItemId_2 { get; set; }
    public int MaterialNum_1 { get; set; }
    public int MaterialNum_2 { get; set; }
    public MasterItemFusion(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
    public FusionRank Rank { get; set; }
    public int Tab { get; set; }
}
