using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserItemWriteRequest : HttpRequest
{
    public static void SaveChages(bool a0) { throw new System.NotImplementedException(); }
}
