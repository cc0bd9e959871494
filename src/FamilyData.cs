using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FamilyData
{
    public void AddChild(uint a0) { throw new System.NotImplementedException(); }
    public static void ChangeCancel() { throw new System.NotImplementedException(); }
    public int CountChildren { get; set; }
    public uint FamilyId { get; set; }
    public AreaName HomeArea { get; set; }
    public static bool IsChanged { get; set; }
    public uint Leader { get; set; }
    public List<uint> ListFamilys { get; set; }
    public GameDate MarriageDay { get; set; }
    public FamilyData(uint a0, string a1, AreaName a2) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public bool IsChildZone(uint a0) { throw new System.NotImplementedException(); }
    public bool IsParentZone(uint a0) { throw new System.NotImplementedException(); }
}
