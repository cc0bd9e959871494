/*
 * Small predicates on AreaName: whether it is the unknown marker, whether it equals another area,
 * and whether it names a real place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class AreaNameExt
{
    public static bool IsUnknown(this AreaName area)
    {
        return area == AreaName.unknown;
    }

    public static bool IsEqual(this AreaName area, AreaName other)
    {
        return area == other;
    }

    /// <summary> 実在する場所か </summary>
    public static bool IsEnable(this AreaName area)
    {
        // Unlike IsUnknown, this also rejects integers cast to AreaName that match no defined
        // member.
        return area != AreaName.unknown && Enum.IsDefined(typeof(AreaName), area);
    }
}
