using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class NotificateData
{
    public static void AddFinishCaravan(int a0) { throw new System.NotImplementedException(); }
}
