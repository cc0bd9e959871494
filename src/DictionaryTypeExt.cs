using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class DictionaryTypeExt
{
    public static string GetText(this DictionaryType a0) { throw new System.NotImplementedException(); }
}
