using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserDictInfoDrawer : MonoBehaviour
{
    public UserDict Dict { get; set; }
    public void Initialize(UserDict a0) { throw new System.NotImplementedException(); }
}
