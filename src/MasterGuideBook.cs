using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterGuideBook
{
    public uint FinishedAchievement { get; set; }
    public uint FinishedQuestId { get; set; }
    public uint GuideId { get; set; }
    public int Id { get; set; }
    public string Title { get; set; }
    public MasterGuideBook(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
