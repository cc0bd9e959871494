using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractWidget : MonoBehaviour
{
    public static string GetKinsokuText(UILabel a0, string a1) { throw new System.NotImplementedException(); }
    public HumanData playerData { get; set; }
    public void playSE(string a0) { throw new System.NotImplementedException(); }
    public AbstractRoot Root { get; set; }
}
