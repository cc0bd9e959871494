using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterDistribution
{
    public uint ArticleId { get; set; }
    public ArticleType ArticleType { get; set; }
    public int Num { get; set; }
    public MasterDistribution(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
    public enum CategoryIDs
    {
        Adult,
        Student,
        KnightLeader,
        Knight,
        StrikerLeader,
        Striker,
        GunnerLeader,
        Gunner,
        King,
        Traveler,
        DDWinKnight,
        DDWinStriker,
        DDWinGunner,
        DDCupSecond,
        HeroKnight,
        HeroStriker,
        HeroGunner,
        InitializePC_1,
        NoneHuman,
        StrikersLeagueChamp,
        StrikersLeagueSecond,
    }
}
