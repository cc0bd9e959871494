// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InvGameItem
{
    public InvGameItem(int a0, InvBaseItem a1) { throw null; }
    public int itemLevel { get; set; }
    public InvGameItem.Quality quality { get; set; }
    public enum Quality
    {
        None,
    }
}
