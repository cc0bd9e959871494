using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyFishBattle
{
    public FishingCompetition.FishInfo GetInfo(HumanData a0) { throw new System.NotImplementedException(); }
}
