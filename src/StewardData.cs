using System;
using System.Collections.Generic;
using UnityEngine;

public partial class StewardData : AnimalData
{
    public StewardData.Group Company { get; set; }
    public enum Group
    {
        Tavern,
        Library,
    }
}
