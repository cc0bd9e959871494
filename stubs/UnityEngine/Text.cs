// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;using UnityEngine.Events;
namespace UnityEngine.UI {

public partial class Text : Graphic
{
    public string text { get; set; }
}
}
