// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Message
{
    public double delivered_at { get; set; }
    public string message_id { get; set; }
    public int read { get; set; }
    public string title { get; set; }
    public string url { get; set; }
}
