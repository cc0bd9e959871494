using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionListCell : AbstractListCell
{
    public void Initialize(MissionListPanel a0, QuestData.Current a1) { throw new System.NotImplementedException(); }
    public QuestData.Current Quest { get; set; }
}
