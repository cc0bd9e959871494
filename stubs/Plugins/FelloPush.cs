// Stand-in for the FelloPush push-notice service: it keeps the messages given to it (Deliver), counts
// the unread ones, marks them read, and on UpdateMessages tells the scene object named in
// CallbackObjectName (by SendMessage "onUpdateMessages"), as the SDK does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class FelloPush : MonoBehaviour
{
    static readonly List<Message> stored = new List<Message>();

    public string CallbackObjectName = "MessageController";

    /// <summary>A notice arrives from the service.</summary>
    public static Message Deliver(string id, string title, string url, DateTime deliveredAt)
    {
        var m = new Message { message_id = id, title = title, url = url, delivered_at = new DateTimeOffset(deliveredAt).ToUnixTimeSeconds() };
        stored.RemoveAll(x => x.message_id == id);
        stored.Add(m);
        return m;
    }

    public static void ClearAll() { stored.Clear(); }

    public Message GetMessage(string id) { return stored.FirstOrDefault(m => m.message_id == id); }

    public IList<Message> GetStoredMessages() { return stored.OrderByDescending(m => m.delivered_at).ToList(); }

    public int GetUnreadMessageCount() { return stored.Count(m => m.read == 0); }

    public void MarkMessagesRead(List<string> ids)
    {
        foreach (var m in stored) if (ids.Contains(m.message_id)) m.read = 1;
    }

    public void UpdateMessages()
    {
        GameObject target = GameObject.Find(CallbackObjectName);
        if (target != null) target.transform.SendMessage("onUpdateMessages");
    }
}
