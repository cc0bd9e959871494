using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AbstractController : MonoBehaviour
{
    public void ReloadMapParts() { throw new System.NotImplementedException(); }
}
