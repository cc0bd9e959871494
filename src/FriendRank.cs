using System;
using System.Collections.Generic;
using UnityEngine;

public enum FriendRank
{
    Know,
    GoodFriend,
    Husband,
    DontLike,
    OldLover,
}
