/*
 * Tracks earned achievement kinds, per-condition counters and the item IDs of dishes cooked, and
 * raises IsChanged whenever any of them actually changes. Save5792 writes three int-count-prefixed
 * blocks in order (kinds, condition and value pairs, cooked IDs), and Load5792 reads them back in
 * that same order into a fresh instance whose IsChanged starts false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 称号（実績）と、その条件になる回数、作ったことのある料理 </summary>
public partial class AchievementData
{
    List<Kind> completed = new List<Kind>();
    Dictionary<Condition, int> counts = new Dictionary<Condition, int>();
    List<uint> cooked = new List<uint>();

    public bool IsChanged { get; set; }

    public bool IsCompleted(AchievementData.Kind kind)
    {
        // None counts as always completed, so a requirement of None never blocks.
        return kind == Kind.None || completed.Contains(kind);
    }

    /// <summary> 全部取っているか </summary>
    public bool IsCompleted(List<AchievementData.Kind> kinds)
    {
        // An empty list passes because TrueForAll is true for no elements; a null list fails.
        return kinds != null && kinds.TrueForAll(IsCompleted);
    }

    /// <summary> マスターの実績ID（Kind の値） </summary>
    public bool IsCompleted(uint id)
    {
        return IsCompleted((Kind)id);
    }

    public void SetComplete(AchievementData.Kind kind)
    {
        // Unknown is ignored too, and duplicates are skipped so the list stays unique and
        // IsChanged is raised only on a real addition.
        if (kind == Kind.None || kind == Kind.Unknown || completed.Contains(kind)) { return; }
        completed.Add(kind);
        IsChanged = true;
    }

    /// <summary> 渡された実績を全部付ける。付ける物が無ければ false </summary>
    public bool SetCompletes(List<AchievementData.Kind> kinds)
    {
        if (kinds == null || kinds.Count == 0) { return false; }
        foreach (Kind k in kinds) { SetComplete(k); }
        // Returns true even when every kind was already held.
        return true;
    }

    public int GetCount(AchievementData.Condition cond)
    {
        int n;
        return counts.TryGetValue(cond, out n) ? n : 0;
    }

    public void UpdateCount(AchievementData.Condition cond, int add)
    {
        // Missing counters start from 0, and a negative add lowers the count; IsChanged is raised
        // even when add is 0.
        counts[cond] = GetCount(cond) + add;
        IsChanged = true;
    }

    public bool IsCooked(uint itemId)
    {
        return cooked.Contains(itemId);
    }

    public void SetCooked(uint itemId)
    {
        if (!cooked.Contains(itemId)) { cooked.Add(itemId); IsChanged = true; }
    }

    public void Save5792()
    {
        SaveManager.Write(completed.Count);
        foreach (Kind k in completed) { SaveManager.Write((int)k); }
        SaveManager.Write(counts.Count);
        foreach (var c in counts) { SaveManager.Write((int)c.Key); SaveManager.Write(c.Value); }
        SaveManager.Write(cooked.Count);
        foreach (uint id in cooked) { SaveManager.Write(id); }
    }

    public static AchievementData Load5792()
    {
        AchievementData a = new AchievementData();
        // Entries are appended as read; nothing here removes duplicates.
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) { a.completed.Add((Kind)SaveManager.ReadInt()); }
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) { Condition c = (Condition)SaveManager.ReadInt(); a.counts[c] = SaveManager.ReadInt(); }
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) { a.cooked.Add(SaveManager.ReadUInt()); }
        return a;
    }

    public enum Kind
    {
        None,
        Unknown,
        Knight,
        Farmer,
        Gunner,
        Rich,
        Royal,
        Monarch,
        Disguise,
        TestKing,
        TestKnight,
        TestStriker,
        TestGunner,
        TestFarmer,
        TestPriest,
        FarmerMVP,
        MartialArtsOrg,
        DDCWinner,
        TopSeat,
        FishingExpert,
        Assemblyman,
        Butterfly,
        Generation,
        BuyWeapon,
        Summon,
        EnaChild,
        DragonSlayer,
    }
    public enum Condition
    {
        Gold,
        MatchWin,
        Kiss,
    }
}
