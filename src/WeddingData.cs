/*
 * Keeps planned weddings by the two partners' ids and a day. It answers which wedding falls on a
 * given day, today or tomorrow, drops weddings already past, and writes and reads the list for the
 * save file. IsChanged is set by Add, and by RemovePast when it removes something. A loaded list
 * starts with IsChanged false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 結婚式の予定 </summary>
public partial class WeddingData
{
    List<Info> schedules = new List<Info>();

    public bool IsChanged { get; set; }

    /// <summary> 式の予定を入れる（同じ二人の古い予定は消す） </summary>
    public void Add(HumanData male, HumanData female, GameDate day)
    {
        // Drops any schedule sharing the groom or the bride, not only one for the same pair, so
        // each person has at most one planned wedding.
        schedules.RemoveAll(w => w.MaleId == male.ManId || w.FemaleId == female.ManId);
        // day.AddDay(0) gives the day as the int that the Info constructor takes.
        schedules.Add(new Info(male.ManId, female.ManId, day.AddDay(0)));
        IsChanged = true;
    }

    /// <summary> その年のその日の式。無ければ null </summary>
    public WeddingData.Info TestMarryDay(int year, int day)
    {
        // A wedding counts only when FindLifeHuman still finds both partners; the first match in
        // list order is returned.
        return schedules.Find(w => w.Day.ValueYear == year && w.Day.ValueDay == day && w.Male != null && w.Female != null);
    }

    public WeddingData.Info Today
    {
        get { GameDate t = WorldData.SaveData.Today; return TestMarryDay(t.ValueYear, t.ValueDay); }
    }

    public WeddingData.Info Tomorrow
    {
        get { GameDate t = new GameDate(WorldData.SaveData.Today.AddDay(1)); return TestMarryDay(t.ValueYear, t.ValueDay); }
    }

    /// <summary> 済んだ式を消す </summary>
    public void RemovePast()
    {
        // Both dates become day counts from a default GameDate so they compare as plain numbers.
        // Only days strictly before today are removed: with today at 100, a wedding at 99 goes and
        // one at 100 stays.
        int today = GameDate.DiffDay(new GameDate(), WorldData.SaveData.Today);
        if (schedules.RemoveAll(w => GameDate.DiffDay(new GameDate(), w.Day) < today) > 0) { IsChanged = true; }
    }

    public void Save5792()
    {
        SaveManager.Write(schedules.Count);
        foreach (Info w in schedules) {
            SaveManager.Write(w.MaleId);
            SaveManager.Write(w.FemaleId);
            SaveManager.Write(w.Day);
        }
    }

    public static WeddingData Load5792()
    {
        WeddingData d = new WeddingData();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            uint maleId = SaveManager.ReadUInt();
            uint femaleId = SaveManager.ReadUInt();
            // The Day is read back with ReadInt, so Write(w.Day) in Save5792 has to store it as an
            // int in this same position.
            d.schedules.Add(new Info(maleId, femaleId, SaveManager.ReadInt()));
        }
        return d;
    }

    public partial class Info
    {
        public uint MaleId;
        public uint FemaleId;
        public GameDate Day;

        public Info(uint male, uint female, int day)
        {
            MaleId = male;
            FemaleId = female;
            Day = new GameDate(day);
        }

        public HumanData Male { get { return WorldData.FindLifeHuman(MaleId); } }
        public HumanData Female { get { return WorldData.FindLifeHuman(FemaleId); } }
    }
}
