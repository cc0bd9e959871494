using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FishingCompetition : CompanyFishBattle
{
    public bool IsChanged { get; set; }
    public static FishingCompetition Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public List<FishingCompetition.FishInfo> FishRanking { get; set; }
    public partial class FishInfo
    {
        public HumanData Human { get; set; }
    }
}
