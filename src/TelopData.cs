using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TelopData
{
    public void Append(string a0) { throw new System.NotImplementedException(); }
    public bool IsChanged { get; set; }
    public void Save5792() { throw new System.NotImplementedException(); }
}
