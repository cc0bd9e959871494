using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MasterDungeonStage
{
    public MasterDungeonStage(Dictionary<string, object> a0) { throw new System.NotImplementedException(); }
}
