using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AlertPanel : AbstractPanel
{
    public partial class ButtonParam
    {
        public ButtonParam(string a0, GameObject a1, string a2, bool a3, AtlasImage a4) { throw new System.NotImplementedException(); }
        public ButtonParam(string a0, GameObject a1, string a2) { throw new System.NotImplementedException(); }
        public ButtonParam(string a0) { throw new System.NotImplementedException(); }
    }
}
