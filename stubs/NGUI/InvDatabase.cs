// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class InvDatabase : MonoBehaviour
{
    public static InvDatabase[] list { get; set; }
    public List<InvBaseItem> items { get; set; }
    public static InvBaseItem FindByID(int a0) { throw null; }
}
