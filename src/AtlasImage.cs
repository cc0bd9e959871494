using System;
using System.Collections.Generic;
using UnityEngine;

public enum AtlasImage
{
    None,
    button_foot_green,
    break_mark,
    counter_mark,
    critical_mark,
    miss_mark,
    button_foot_red,
    icon_skill_long,
    icon_skill_middle,
    icon_skill_short,
    icon_skill_multi,
    icon_skill_single,
}
