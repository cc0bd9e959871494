using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WinLossRecord
{
    public int All { get; set; }
    public void Entry() { throw new System.NotImplementedException(); }
    public void IncLoss() { throw new System.NotImplementedException(); }
    public void IncWin() { throw new System.NotImplementedException(); }
    public static WinLossRecord Load5792() { throw new System.NotImplementedException(); }
    public WinLossRecord.ResultCode Result { get; set; }
    public void Seed() { throw new System.NotImplementedException(); }
    public int Win { get; set; }
    public enum ResultCode
    {
        FirstWin,
        SecondWin,
        SemifinalWin,
        Champion,
        FirstLose,
        SecondLose,
        SemifinalLose,
        FinishSecond,
    }
}
