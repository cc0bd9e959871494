using System;
using System.Collections.Generic;
using UnityEngine;

public partial class DamageCell : MonoBehaviour
{
    public bool IsBeginning { get; set; }
    public Transform Target { get; set; }
    public int CorrectY { get; set; }
}
