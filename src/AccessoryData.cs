/*
 * Holds one item ID per accessory slot, indexed by the slot's enum value, with 0 meaning nothing
 * worn. Equipping by item resolves the slot through the accessory master record, and the save and
 * load pair use a length-prefixed list of IDs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>部位ごとのアクセサリ（アイテムID）</summary>
[Serializable]
public partial class AccessoryData
{
	/// <summary>
	/// Sized from the four wearable slots, so NoType falls outside the range and always reads as 0.
	/// </summary>
	private uint[] equips = new uint[AccessoryTypeExt.Types.Length];

	public AccessoryData() { }

	public AccessoryData(AccessoryData src)
	{
		if (src != null) {
			equips = (uint[])src.equips.Clone();
		}
	}

	public uint GetCurrentEquip(AccessoryType type)
	{
		int i = (int)type;
		return (i >= 0 && i < equips.Length) ? equips[i] : 0u;
	}

	/// <summary>装着する。前に付けていたアイテムIDを返す</summary>
	public uint SetEquip(AccessoryType type, uint itemId)
	{
		int i = (int)type;
		if (i < 0 || i >= equips.Length) {
			return 0;
		}
		uint old = equips[i];
		equips[i] = itemId;
		return old;
	}

	public uint SetEquip(MasterItem item)
	{
		if (item == null || !item.IsAccessory) {
			return 0;
		}
		// The item's EffectValue is the accessory record ID, and that record's Type picks the
		// slot.
		MasterAccessory acc = Master.GetAccessoryRecord((uint)item.EffectValue);
		if (acc == null || acc.Type == AccessoryType.NoType) {
			return 0;
		}
		return SetEquip(acc.Type, item.Id);
	}

	public string ModelName(AccessoryType type)
	{
		uint id = GetCurrentEquip(type);
		if (id == 0) {
			return null;
		}
		MasterItem item = Master.GetItemRecord(id);
		return (item == null) ? null : item.PictureName;
	}

	public void Save5792()
	{
		SaveManager.Write((byte)equips.Length);
		foreach (uint id in equips) {
			SaveManager.Write(id);
		}
	}

	public static AccessoryData Load5792()
	{
		AccessoryData data = new AccessoryData();
		// Extra entries are read and dropped, and missing ones leave their slots at 0, so the
		// stream stays aligned either way.
		int count = SaveManager.ReadByte();
		for (int i = 0; i < count; i++) {
			uint id = SaveManager.ReadUInt();
			if (i < data.equips.Length) {
				data.equips[i] = id;
			}
		}
		return data;
	}
}
