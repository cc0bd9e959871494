/*
 * Keeps the list of parties waiting at dungeon entrances, each made of a leader ID, an area and
 * member IDs. Add builds a party around a leader, ReadyList filters by area, and GoneDungeon
 * removes a person and disbands any party they lead. Any real change raises IsChanged, which
 * callers read and reset. Save5792 and Load5792 write and read the same sequence of values through
 * SaveManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> ダンジョンの前で出発を待つパーティ </summary>
public partial class PartyManager
{
    List<PartyData> parties = new List<PartyData>();

    public bool IsChanged { get; set; }

    public List<PartyData> Parties { get { return parties; } }

    public PartyData Add(HumanData leader, AreaName area)
    {
        // The new party has no member IDs; the leader is held only in LeaderId, not in MemberIds.
        PartyData p = new PartyData(leader.ManId, area);
        parties.Add(p);
        IsChanged = true;
        return p;
    }

    /// <summary> その場所で準備中のパーティ </summary>
    public List<PartyManager.PartyData> ReadyList(AreaName area)
    {
        // FindAll returns a new list, so callers can reorder it without touching the stored
        // parties; an area with no parties gives an empty list.
        return parties.FindAll(p => p.Area.IsEqual(area));
    }

    /// <summary> いなくなった人をパーティから外す。リーダーならパーティごと解散 </summary>
    public void GoneDungeon(HumanData man)
    {
        // Comparing the count before and after RemoveAll shows whether a party led by this person
        // was disbanded.
        int before = parties.Count;
        parties.RemoveAll(p => p.LeaderId == man.ManId);
        bool changed = before != parties.Count;
        foreach (PartyData p in parties) {
            // Remove returns true only when the ID was present, so IsChanged is raised only for an
            // actual change.
            if (p.MemberIds.Remove(man.ManId)) { changed = true; }
        }
        if (changed) { IsChanged = true; }
    }

    public void Save5792()
    {
        // Layout is the party count, then for each party the leader ID, the area as a ushort, the
        // member count and each member ID; Load5792 must read in exactly this order.
        SaveManager.Write(parties.Count);
        foreach (PartyData p in parties) {
            SaveManager.Write(p.LeaderId);
            SaveManager.Write((ushort)p.Area);
            SaveManager.Write(p.MemberIds.Count);
            foreach (uint id in p.MemberIds) { SaveManager.Write(id); }
        }
    }

    public static PartyManager Load5792()
    {
        PartyManager m = new PartyManager();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            // C# evaluates arguments left to right, so the leader ID is read before the area,
            // matching the write order.
            PartyData p = new PartyData(SaveManager.ReadUInt(), (AreaName)SaveManager.ReadUShort());
            for (int j = 0, k = SaveManager.ReadInt(); j < k; j++) { p.MemberIds.Add(SaveManager.ReadUInt()); }
            m.parties.Add(p);
        }
        return m;
    }

    public partial class PartyData
    {
        public uint LeaderId;
        public AreaName Area;
        public List<uint> MemberIds = new List<uint>();

        public PartyData(uint leaderId, AreaName area)
        {
            LeaderId = leaderId;
            Area = area;
        }

        /// <summary>
        /// Looked up on every access rather than stored, so it always reflects WorldData's current
        /// record for LeaderId.
        /// </summary>
        public HumanData Leader { get { return WorldData.FindHuman(LeaderId); } }
    }
}
