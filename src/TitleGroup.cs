using System;
using System.Collections.Generic;
using UnityEngine;

public enum TitleGroup
{
    Fight,
    Temple,
    Job,
    Other,
    Unknown,
}
