using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ToggleController : MonoBehaviour
{
    public int ActiveToggleIndex { get; set; }
    public void SetActiveToggle(int a0) { throw new System.NotImplementedException(); }
}
