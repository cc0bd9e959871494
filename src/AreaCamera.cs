using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AreaCamera : MonoBehaviour
{
    public bool CameraEnabled { get; set; }
}
