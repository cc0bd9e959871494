/*
 * Holds a global change flag for garden data; ChangeCancel clears it without saving anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 畑（菜園）の変更フラグ。中身は FarmData と一つのファイルに入る </summary>
public static partial class GardenData
{
    public static bool IsChanged { get; set; }

    public static void ChangeCancel()
    {
        IsChanged = false;
    }
}
