using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class LanguageSettings
{
    public static bool IsEnglish { get; set; }
    public static bool IsJapanese { get; set; }
    public static string ResourceFooter { get; set; }
}
