using System;
using System.Collections.Generic;
using UnityEngine;

public enum ArticleType
{
    Item,
    Weapon,
    Skill,
    Money,
}
