using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserItem
{
    public int Count { get; set; }
    public uint ItemId { get; set; }
    public void UseGachaTicket(int a0) { throw new System.NotImplementedException(); }
    public UserItem(uint a0, int a1) { throw new System.NotImplementedException(); }
}
