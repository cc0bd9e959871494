using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacePartsType
{
    None,
}
