using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AnimalView : MonoBehaviour
{
    public Transform CenterTarget { get; set; }
    public bool IsInitialized { get; set; }
    public void ReloadModel() { throw new System.NotImplementedException(); }
    public void SetEnableModel(bool a0) { throw new System.NotImplementedException(); }
    public void DieAnimation(bool a0) { throw new System.NotImplementedException(); }
}
