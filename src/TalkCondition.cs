using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TalkCondition
{
    public delegate bool funcDelegate();
}
