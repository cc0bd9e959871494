using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HistoryData
{
    public void AddHistoryMissionComplete(uint a0) { throw new System.NotImplementedException(); }
    public void AddHistoryString(HistoryData.Kind a0, string a1) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Save5792() { throw new System.NotImplementedException(); }
    public enum Kind
    {
        LoseDragon,
    }
}
