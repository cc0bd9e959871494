using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterGuide
{
    public GuideCharacter Character { get; set; }
    public string Image { get; set; }
    public string Message { get; set; }
    public uint NextId { get; set; }
    public MasterGuide(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
