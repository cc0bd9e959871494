// SCRATCH placeholder of the stand-in (compile-only); replaced by the real stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class FelloPush : MonoBehaviour
{
    public Message GetMessage(string a0) { throw null; }
    public IList<Message> GetStoredMessages() { throw null; }
    public int GetUnreadMessageCount() { throw null; }
    public void MarkMessagesRead(List<string> a0) { throw null; }
    public void UpdateMessages() { throw null; }
}
