using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>旅のおみやげの売値</summary>
public partial class TravelPrice
{
}
