using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractListCell : AbstractWidget
{
    public virtual void OnClick() { throw new System.NotImplementedException(); }
}
