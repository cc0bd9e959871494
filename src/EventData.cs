using System;
using System.Collections.Generic;
using UnityEngine;

public partial class EventData
{
    public AreaName CurrentArea { get; set; }
    public HumanData GetActorHuman(string a0) { throw new System.NotImplementedException(); }
    public List<HumanData> GetHomeMember() { throw new System.NotImplementedException(); }
    public bool IsTodayBirthday(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsTodayFuneralFamily() { throw new System.NotImplementedException(); }
    public List<HumanData> ScanFamilyHome(AreaName a0) { throw new System.NotImplementedException(); }
}
