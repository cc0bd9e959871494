using System;
using System.Collections.Generic;
using UnityEngine;

public partial class HappyData
{
    public enum Type
    {
        BrokenHeart,
    }
}
