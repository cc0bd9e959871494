using System;
using System.Collections.Generic;
using UnityEngine;

public partial class WeaponInfoDrawer : MonoBehaviour
{
    public void Initialize(WeaponData a0) { throw new System.NotImplementedException(); }
}
