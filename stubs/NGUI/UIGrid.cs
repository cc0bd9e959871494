// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UIGrid : UIWidgetContainer
{
}
