using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CharacterSlotCostumeChangePanel : AbstractPanel
{
    public enum Modes
    {
        HairColor,
        Costume,
        Glass,
        Shoulder,
        Head,
        Hip,
    }
}
