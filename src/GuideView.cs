using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GuideView : MonoBehaviour
{
    public void ChangeData(GuideCharacter a0, string a1, Action a2) { throw new System.NotImplementedException(); }
    public void ChangeData(GuideCharacter a0, string a1) { throw new System.NotImplementedException(); }
    public GameObject GetCharacterObject() { throw new System.NotImplementedException(); }
    public bool isLoadedCurrentCharacter() { throw new System.NotImplementedException(); }
}
