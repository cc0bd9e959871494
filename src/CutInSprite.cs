using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CutInSprite : MonoBehaviour
{
    public void StartAnimation(CutInSprite.Type a0, float a1) { throw new System.NotImplementedException(); }
    public enum Type
    {
        Right,
        Left,
    }
}
