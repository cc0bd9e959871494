using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CallbackParams
{
    public string id { get; set; }
}
