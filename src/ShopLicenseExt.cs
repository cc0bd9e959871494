using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class ShopLicenseExt
{
    public static string GetWarningText(this ShopLicense a0) { throw new System.NotImplementedException(); }
}
