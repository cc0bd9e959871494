using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HumanModelDrawer : MonoBehaviour
{
    public void Initialize(AppearanceData a0, uint a1, AccessoryData a2, FaceBaseType a3, FacePartsType a4, Action<AnimalModelDrawer> a5) { throw new System.NotImplementedException(); }
    public bool IsLoadedModel { get; set; }
    public void LoadAccessoryModel(MasterCostume a0, AccessoryData a1) { throw new System.NotImplementedException(); }
    public void RemoveModel() { throw new System.NotImplementedException(); }
    public void RotationButtonSetActive(bool a0) { throw new System.NotImplementedException(); }
    public void SetEnabled(bool a0) { throw new System.NotImplementedException(); }
}
