using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CoupleDate
{
    public HumanData Data { get; set; }
    public static CoupleDate Load5792() { throw new System.NotImplementedException(); }
    public AreaName Rendezvous { get; set; }
    public object When { get; set; }
    public uint Who { get; set; }
    public CoupleDate(HumanData a0, object a1, AreaName a2) { throw new System.NotImplementedException(); }
}
