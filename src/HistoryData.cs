/*
 * Keeps an append-only log of kingdom events, each stamped with the current date, and saves and
 * loads it in one shared record layout. add is the single path that creates records and raises
 * IsChanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 王国の歴史（出来事の記録） </summary>
public partial class HistoryData
{
    public class Record
    {
        public GameDate Date;
        public Kind What;
        public string Text;
        public uint Id;
    }

    List<Record> records = new List<Record>();

    public bool IsChanged { get; set; }

    /// <summary>
    /// Returns the live list, so edits made through it change the saved history.
    /// </summary>
    public List<Record> Records { get { return records; } }

    void add(Kind what, string text, uint id)
    {
        // The date is a new GameDate built from today's value, so later advances of Today do not
        // move the record.
        records.Add(new Record { Date = new GameDate(WorldData.SaveData.Today.Value), What = what, Text = text, Id = id });
        IsChanged = true;
    }

    public void AddHistoryMissionComplete(uint questId)
    {
        add(Kind.MissionComplete, null, questId);
    }

    public void AddHistoryString(HistoryData.Kind what, string text)
    {
        add(what, text, 0);
    }

    public void Save5792()
    {
        // The layout is an int count, then for each record the date, a byte kind, the text and a
        // uint id; Load5792 reads them in that order.
        SaveManager.Write(records.Count);
        foreach (Record r in records) {
            SaveManager.Write(r.Date);
            SaveManager.Write((byte)r.What);
            SaveManager.Write(r.Text);
            SaveManager.Write(r.Id);
        }
    }

    public static HistoryData Load5792()
    {
        HistoryData h = new HistoryData();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            h.records.Add(new Record { Date = SaveManager.ReadGameDate(), What = (Kind)SaveManager.ReadByte(), Text = SaveManager.ReadString(), Id = SaveManager.ReadUInt() });
        }
        return h;
    }

    public enum Kind
    {
        MissionComplete,
        LoseDragon,
    }
}
