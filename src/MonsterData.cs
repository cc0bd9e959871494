using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MonsterData : AnimalData
{
}
