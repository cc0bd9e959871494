using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ResourceLoad
{
    public static GameObject Camera(string a0) { throw new System.NotImplementedException(); }
    public static Dictionary<string, object> Json(string a0) { throw new System.NotImplementedException(); }
    public static GameObject Particle(string a0) { throw new System.NotImplementedException(); }
    public static string[] Textlines(string a0) { throw new System.NotImplementedException(); }
}
