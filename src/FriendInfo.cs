using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FriendInfo
{
    public AnimalData Data { get; set; }
    public bool IsExist { get; set; }
    public bool IsFiance { get; set; }
    public bool IsHusband { get; set; }
    public bool IsLover { get; set; }
    public string MyLabel { get; set; }
    public FriendRank Rank { get; set; }
}
