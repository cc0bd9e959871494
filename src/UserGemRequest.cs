using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserGemRequest : HttpRequest
{
    public bool IsFinished { get; set; }
    public UserGemRequest(Dictionary<string, object> a0, int a1) { throw new System.NotImplementedException(); }
}
