using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class TalkMessage
{
    public static string Convert(string a0, HumanData a1, HumanData a2) { throw new System.NotImplementedException(); }
}
