using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CompanyLeaders
{
    public static CompanyLeaders.Groups ConvertGroup(HumanData.Group a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Kill(HumanData a0) { throw new System.NotImplementedException(); }
    public HumanData Leader { get; set; }
    public static CompanyLeaders Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public List<HumanData> EventMembers { get; set; }
    public bool IsMember(HumanData a0) { throw new System.NotImplementedException(); }
    public List<HumanData> Members { get; set; }
    public bool TestPresident(HumanData a0) { throw new System.NotImplementedException(); }
    public enum Groups
    {
        Knight,
        Striker,
        Farmer,
        Gunner,
    }
}
