using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleStatusDrawer : MonoBehaviour
{
    public void Initialize(BattlePanel a0, BattleMember a1, bool a2) { throw new System.NotImplementedException(); }
}
