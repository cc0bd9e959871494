using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ActionData
{
    public ActionData.ActionCode Action { get; set; }
    public AnimalData TalkTarget { get; set; }
    public uint TalkWho { get; set; }
    public AreaName TargetArea { get; set; }
    public enum ActionCode
    {
        FreeRandom,
        DateChase,
    }
}
