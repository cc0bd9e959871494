// Stand-in for the FelloPush push-notice service: on UpdateMessages it fetches the service's notices
// (the server stand-in serves them from the notices file in its data folder), keeps them, counts the
// unread ones, marks them read, and then tells the scene object named in CallbackObjectName (by
// SendMessage "onUpdateMessages"), as the SDK does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

public partial class FelloPush : MonoBehaviour
{
    readonly List<Message> stored = new List<Message>();

    public string CallbackObjectName = "MessageController";

    /// <summary>The service's address (the scene points it at the game server).</summary>
    public string ServiceUrl;

    /// <summary>A notice arrives from the service; one already kept keeps its read mark.</summary>
    void deliver(string id, string title, string url, DateTime deliveredAt)
    {
        if (GetMessage(id) == null)
            stored.Add(new Message { message_id = id, title = title, url = url, delivered_at = new DateTimeOffset(deliveredAt).ToUnixTimeSeconds() });
    }

    public Message GetMessage(string id) { return stored.FirstOrDefault(m => m.message_id == id); }

    public IList<Message> GetStoredMessages() { return stored.OrderByDescending(m => m.delivered_at).ToList(); }

    public int GetUnreadMessageCount() { return stored.Count(m => m.read == 0); }

    public void MarkMessagesRead(List<string> ids)
    {
        foreach (var m in stored) if (ids.Contains(m.message_id)) m.read = 1;
    }

    public void UpdateMessages() { StartCoroutine(updateMessages()); }

    IEnumerator updateMessages()
    {
        // The notices rows: message_id, title, url (from the service's address) and update_date (when it went out).
        var www = new WWW(ServiceUrl + "load.php?table_name=notices");
        yield return www;
        if (www.error == null)
            foreach (var row in JsonNode.Parse(www.text).AsObject().Select(r => r.Value))
                deliver((string)row["message_id"], (string)row["title"], new Uri(new Uri(ServiceUrl), (string)row["url"]).ToString(),
                    DateTime.Parse((string)row["update_date"], CultureInfo.InvariantCulture));
        GameObject target = GameObject.Find(CallbackObjectName);
        if (target != null) target.transform.SendMessage("onUpdateMessages");
    }
}
