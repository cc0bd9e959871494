using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GemCountLabel : MonoBehaviour
{
    public void Initialize(string a0, Action a1) { throw new System.NotImplementedException(); }
}
