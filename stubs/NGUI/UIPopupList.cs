// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIPopupList : UIWidgetContainer
{
    public List<string> items { get; set; }
    public string value { get; set; }
    public void AddItem(string a0) { throw null; }
    public void Clear() { throw null; }
}
