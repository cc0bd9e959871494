/*
 * Holds telop messages in first-in, first-out order. Append and Pop set IsChanged so a caller can
 * notice that the queue changed. Save5792 and Load5792 store the queue as a count followed by the
 * strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 画面上を流れるお知らせ（テロップ）の待ち行列 </summary>
public partial class TelopData
{
    List<string> messages = new List<string>();

    /// <summary>
    /// Set by Append and Pop and never cleared inside this class.
    /// </summary>
    public bool IsChanged { get; set; }

    public int Count { get { return messages.Count; } }

    public void Append(string message)
    {
        messages.Add(message);
        IsChanged = true;
    }

    /// <summary> 次に流すお知らせを取り出す。無ければ null </summary>
    public string Pop()
    {
        if (messages.Count == 0) { return null; }
        string m = messages[0];
        messages.RemoveAt(0);
        IsChanged = true;
        return m;
    }

    public void Save5792()
    {
        SaveManager.Write(messages.Count);
        foreach (string m in messages) { SaveManager.Write(m); }
    }

    public static TelopData Load5792()
    {
        TelopData t = new TelopData();
        // Reads the count once, then that many strings, in the order Save5792 wrote them.
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) { t.messages.Add(SaveManager.ReadString()); }
        return t;
    }
}
