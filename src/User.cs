/*
 * Loads lazily: the first property access calls Load, which resets every list and the arena counts
 * before reading. The binary file holds a version, then count-prefixed records for items, skills,
 * weapons and dictionary ids, then the arena counts from UserArenaData. Save writes a temporary
 * file and only then replaces the real one, so an exception while writing leaves the previous file
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// ユーザー（アカウント）単位で持つもの：チャージアイテム、スキル、武器、図鑑、アリーナのチケット。
/// 端末の永続データフォルダに保存し、サーバへは UserItemWriteRequest / UserSkillWriteRequest が書き込む。
/// </summary>
public static class User
{
    private const string fileName = "user_store.dat";
    private const int fileVersion = 2;

    /// <summary>
    /// Set at the very start of Load, so a missing or wrong-version file still counts as loaded.
    /// </summary>
    private static bool loaded = false;
    private static List<UserItem> item;
    private static List<SkillData> skill;
    private static List<WeaponData> weapon;
    private static List<UserDict> dictItem;

    public static List<UserItem> Item
    {
        get { ensureLoaded(); return item; }
        // Setters load first so that a later lazy load cannot overwrite the assigned list.
        set { ensureLoaded(); item = value; }
    }
    public static List<SkillData> Skill
    {
        get { ensureLoaded(); return skill; }
        set { ensureLoaded(); skill = value; }
    }
    public static List<WeaponData> Weapon
    {
        get { ensureLoaded(); return weapon; }
        set { ensureLoaded(); weapon = value; }
    }
    public static List<UserDict> DictItem
    {
        get { ensureLoaded(); return dictItem; }
        set { ensureLoaded(); dictItem = value; }
    }

    /// <summary>指定した武器属性で装備中のスキル</summary>
    public static List<SkillData> EquippedSkill(WeaponAttribute attribute)
    {
        // Keeps existing skills that sit in a slot and whose attribute matches the given one or is
        // None.
        return Skill.FindAll(f => f.IsExist && (f.WeaponAttribute == attribute || f.WeaponAttribute == WeaponAttribute.None) && f.Slot != SkillSlot.None);
    }

    /// <summary>手に入れたアイテムを図鑑に載せる</summary>
    public static void DiscoverItem(HumanData man, uint itemId)
    {
        // Records only player characters and item ids that exist in the master.
        if (man != null && man.IsPlayer && itemId != ItemData.NoneId && Master.GetItemRecord(itemId) != null)
        {
            // An id that is already listed is not added twice, but the file is still saved.
            if (DictItem.Find(f => f.ItemId == itemId) == null)
            {
                DictItem.Add(new UserDict(itemId));
            }
            // Called after every new stack the player gets, so the user items are kept as well.
            Save();
        }
    }

    private static string filePath { get { return Path.Combine(Application.persistentDataPath, fileName); } }

    private static void ensureLoaded()
    {
        if (!loaded)
        {
            Load();
        }
    }

    /// <summary>端末の保存から読み直す（無ければ空）</summary>
    public static void Load()
    {
        loaded = true;
        item = new List<UserItem>();
        skill = new List<SkillData>();
        weapon = new List<WeaponData>();
        dictItem = new List<UserDict>();
        // Arena counts are reset as well, so a missing or old file gives zero counts.
        UserArenaData.ResetCounts();
        string path = filePath;
        if (!File.Exists(path))
        {
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            // A different version leaves every list empty, and the stored data is not read.
            if (reader.ReadInt32() != fileVersion)
            {
                return;
            }
            for (int i = reader.ReadInt32(); i > 0; --i)
            {
                item.Add(new UserItem(reader.ReadUInt32(), reader.ReadInt32()));
            }
            for (int i = reader.ReadInt32(); i > 0; --i)
            {
                uint id = reader.ReadUInt32();
                int exp = reader.ReadInt32();
                // The slot byte follows the id and exp, which is the order Save writes them in.
                skill.Add(new SkillData(id, (SkillSlot)reader.ReadByte(), exp));
            }
            for (int i = reader.ReadInt32(); i > 0; --i)
            {
                uint id = reader.ReadUInt32();
                int exp = reader.ReadInt32();
                // Weapon record order is id, exp, then the equip byte.
                weapon.Add(new WeaponData(id, exp, reader.ReadByte()));
            }
            for (int i = reader.ReadInt32(); i > 0; --i)
            {
                dictItem.Add(new UserDict(reader.ReadUInt32()));
            }
            // Must stay last, after the dictionary ids, exactly as in Save.
            UserArenaData.ReadCounts(reader);
        }
    }

    /// <summary>端末に保存する</summary>
    public static void Save()
    {
        ensureLoaded();
        string path = filePath;
        // Writing under a temporary name first keeps the existing file intact until the new one is
        // complete.
        string temp = path + ".tmp";
        using (BinaryWriter writer = new BinaryWriter(File.Create(temp)))
        {
            writer.Write(fileVersion);
            writer.Write(item.Count);
            foreach (UserItem it in item)
            {
                writer.Write(it.ItemId);
                writer.Write(it.Count);
            }
            writer.Write(skill.Count);
            foreach (SkillData sk in skill)
            {
                writer.Write(sk.SkillId);
                writer.Write(sk.Exp);
                writer.Write((byte)sk.Slot);
            }
            writer.Write(weapon.Count);
            foreach (WeaponData w in weapon)
            {
                writer.Write(w.WeaponId);
                writer.Write(w.Exp);
                writer.Write(w.EquipFlag);
            }
            writer.Write(dictItem.Count);
            foreach (UserDict d in dictItem)
            {
                writer.Write(d.ItemId);
            }
            UserArenaData.WriteCounts(writer);
        }
        // File.Move throws if the target exists, so the old file is deleted first.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        File.Move(temp, path);
    }
}
