using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CharacterSlotInfoDrawer : MonoBehaviour
{
    public void Initialize(SaveInfo.SlotPC a0) { throw new System.NotImplementedException(); }
    public void RefleshAccessoryInfo() { throw new System.NotImplementedException(); }
    public void RefleshCostumeInfo() { throw new System.NotImplementedException(); }
    public void RefleshEnchantInfo() { throw new System.NotImplementedException(); }
}
