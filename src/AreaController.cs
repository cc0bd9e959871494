using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AreaController : AbstractController
{
    public void AddQuestList(uint a0) { throw new System.NotImplementedException(); }
    public static AreaController Instance { get; set; }
    public AreaCamera Camera { get; set; }
    public void MakeEvent(string a0, object a1, object a2) { throw new System.NotImplementedException(); }
    public void PlayerDeadEnding() { throw new System.NotImplementedException(); }
}
