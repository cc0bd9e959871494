using System;
using System.Collections.Generic;
using UnityEngine;

public partial class AudioManager : MonoBehaviour
{
    public void PlayBGM(string a0) { throw new System.NotImplementedException(); }
    public void PlaySE(string a0) { throw new System.NotImplementedException(); }
}
