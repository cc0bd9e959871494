using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AreaRoot : AbstractRoot
{
    public void AddAngelPanel(string a0, AbstractPanel.CloseDelegate a1, bool a2) { throw new System.NotImplementedException(); }
    public static AreaRoot FindAreaRoot() { throw new System.NotImplementedException(); }
    public void StartMisisonProgressAnimation() { throw new System.NotImplementedException(); }
    public MainPanel MainPanel { get; set; }
}
