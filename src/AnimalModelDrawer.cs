using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AnimalModelDrawer : MonoBehaviour
{
    public void Initialize(uint a0, AccessoryData a1, int a2, Action<AnimalModelDrawer> a3) { throw new System.NotImplementedException(); }
    public void PlayGachaPoseMotion() { throw new System.NotImplementedException(); }
    public void RemoveModel() { throw new System.NotImplementedException(); }
    public void RotationButtonSetActive(bool a0) { throw new System.NotImplementedException(); }
}
