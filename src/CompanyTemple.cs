using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyTemple
{
    public int CalcPayroll(HumanData a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public static CompanyTemple Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public void ChangeNextGeneration(HumanData a0, HumanData a1) { throw new System.NotImplementedException(); }
    public HumanData GetMikoMaster { get; set; }
    public HumanData GetMikoSlave { get; set; }
    public HumanData GetPriestMaster { get; set; }
    public HumanData GetPriestSlave { get; set; }
    public bool IsMiko(uint a0) { throw new System.NotImplementedException(); }
    public bool IsPriest(uint a0) { throw new System.NotImplementedException(); }
    public uint WhoMikoMaster { get; set; }
    public uint WhoMikoSlave { get; set; }
    public uint WhoPriestMaster { get; set; }
    public uint WhoPriestSlave { get; set; }
}
