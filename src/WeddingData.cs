using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WeddingData
{
    public bool IsChanged { get; set; }
    public void Save5792() { throw new System.NotImplementedException(); }
    public WeddingData.Info TestMarryDay(int a0, int a1) { throw new System.NotImplementedException(); }
    public WeddingData.Info Today { get; set; }
    public WeddingData.Info Tomorrow { get; set; }
    public partial class Info
    {
        public HumanData Female { get; set; }
        public HumanData Male { get; set; }
    }
}
