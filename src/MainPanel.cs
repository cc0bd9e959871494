using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MainPanel : AbstractPanel
{
    public void RefleshButton() { throw new System.NotImplementedException(); }
}
