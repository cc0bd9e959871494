using System;
using System.Collections.Generic;
using UnityEngine;

public partial class RivalData
{
    public void InitialyzeRivals() { throw new System.NotImplementedException(); }
    public static RivalData Load5792() { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
}
