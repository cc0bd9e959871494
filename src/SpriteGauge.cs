using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SpriteGauge : AbstractGauge
{
}
