using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractGauge : MonoBehaviour
{
    public void SetValue(float a0, float a1, bool a2 = true) { throw new System.NotImplementedException(); }
}
