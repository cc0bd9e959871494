using System;
using System.Collections.Generic;
using UnityEngine;

public partial class PersonalityData
{
    public bool Copy(PersonalityData a0) { throw new System.NotImplementedException(); }
    public static PersonalityData CreateRandom() { throw new System.NotImplementedException(); }
    public int DiligenceValue { get; set; }
    public int GentleValue { get; set; }
    public bool IsCruel { get; set; }
    public bool IsDiligence { get; set; }
    public bool IsDiligent0 { get; set; }
    public bool IsDiligent1 { get; set; }
    public bool IsDiligent2 { get; set; }
    public bool IsDiligent3 { get; set; }
    public bool IsGentle { get; set; }
    public bool IsInactive { get; set; }
    public bool IsPassive { get; set; }
    public bool IsPositive { get; set; }
    public bool IsPositive0 { get; set; }
    public bool IsPositive1 { get; set; }
    public bool IsPositive2 { get; set; }
    public bool IsPositive3 { get; set; }
    public int PositiveValue { get; set; }
    public bool TestApprovalOrDisapproval { get; set; }
    public bool TestChangeDiscussion { get; set; }
    public void UseToyA() { throw new System.NotImplementedException(); }
    public void UseToyB() { throw new System.NotImplementedException(); }
    public void UseToyC() { throw new System.NotImplementedException(); }
    public void UseToyD() { throw new System.NotImplementedException(); }
}
