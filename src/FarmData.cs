/*
 * Records which area each person uses as their field for each crop type, keyed by ManId and crop
 * type. Set replaces entries and raises IsChanged, and Save5792 and Load5792 share one record
 * layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 人ごとの畑（作物の種類と場所） </summary>
public partial class FarmData
{
    class Field
    {
        public uint Owner;
        public GardenType Type;
        public AreaName Area;
    }

    List<Field> fields = new List<Field>();

    public bool IsChanged { get; set; }

    /// <summary> その人のその作物の畑。無ければ unknown </summary>
    public AreaName Find(HumanData man, GardenType type)
    {
        Field f = fields.Find(x => x.Owner == man.ManId && x.Type == type);
        return f == null ? AreaName.unknown : f.Area;
    }

    public void Set(HumanData man, GardenType type, AreaName area)
    {
        // Any existing entry for this person and type is removed first, so Set keeps at most one
        // per pair. An area that is not enabled only deletes the entry.
        fields.RemoveAll(x => x.Owner == man.ManId && x.Type == type);
        if (area.IsEnable()) { fields.Add(new Field { Owner = man.ManId, Type = type, Area = area }); }
        IsChanged = true;
    }

    public void Save5792()
    {
        // The layout is an int count, then for each entry a uint owner, a byte type and a ushort
        // area. Load5792 reads them back in that order and width.
        SaveManager.Write(fields.Count);
        foreach (Field f in fields) {
            SaveManager.Write(f.Owner);
            SaveManager.Write((byte)f.Type);
            SaveManager.Write((ushort)f.Area);
        }
    }

    public static FarmData Load5792()
    {
        FarmData d = new FarmData();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            d.fields.Add(new Field { Owner = SaveManager.ReadUInt(), Type = (GardenType)SaveManager.ReadByte(), Area = (AreaName)SaveManager.ReadUShort() });
        }
        return d;
    }
}
