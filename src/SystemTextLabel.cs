using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SystemTextLabel : MonoBehaviour
{
    public static string ParseText(string a0) { throw new System.NotImplementedException(); }
}
