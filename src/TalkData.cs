using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class TalkData
{
    public static void AddEmotionEffect(AnimalData a0, int a1, bool a2) { throw new System.NotImplementedException(); }
    public enum Tags
    {
        emo_Broken,
    }
}
