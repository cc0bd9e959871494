using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Effect : MonoBehaviour
{
    public static Effect Create(string a0, int a1) { throw new System.NotImplementedException(); }
}
