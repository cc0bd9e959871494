// Stand-in for the native UUID plugin: the device id is made once and kept in PlayerPrefs; the
// gem-purchase report to the platform's analytics is recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class UuidPlugin
{
    const string Key = "uuid_plugin_uuid";

    /// <summary>Gem purchases reported through KpiGemBuy.</summary>
    public static readonly List<int> ReportedGemBuys = new List<int>();

    public static string GetUUID()
    {
        string id = PlayerPrefs.GetString(Key);
        if (string.IsNullOrEmpty(id))
        {
            id = Guid.NewGuid().ToString();
            PlayerPrefs.SetString(Key, id);
        }
        return id;
    }

    public static void KpiGemBuy(int gem) { ReportedGemBuys.Add(gem); }
}
