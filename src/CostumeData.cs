/*
 * Holds one worn costume item id and turns it into a costume model id for a person's sex. Male and
 * Boy count as male. An id of 0, or an item with no costume match, falls back to the default
 * costume for that sex. ModelName and TextureName build the same asset name from BaseName and the
 * padded costume id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>着ている衣装（アイテムID、0 は普段着）</summary>
[Serializable]
public partial class CostumeData
{
	private uint current;

	public CostumeData(uint itemId)
	{
		current = itemId;
	}

	public uint Current { get { return current; } }

	public MasterItem Item { get { return (current == 0) ? null : Master.GetItemRecord(current); } }

	private static bool isMale(ProfileData.SexCode sex)
	{
		return sex == ProfileData.SexCode.Male || sex == ProfileData.SexCode.Boy;
	}

	public static MasterCostume GetItemCostume(MasterItem item, ProfileData.SexCode sex)
	{
		return (item == null) ? null : MasterCostume.CvtItem2Costume(item.Id, isMale(sex));
	}

	public static uint GetItemCostumeId(uint itemId, ProfileData.SexCode sex)
	{
		MasterCostume costume = (itemId == 0) ? null : MasterCostume.CvtItem2Costume(itemId, isMale(sex));
		// Both an item id of 0 and a failed item-to-costume conversion give 0. GetCostumeID treats
		// 0 as "use the default".
		return (costume == null) ? 0u : costume.Id;
	}

	/// <summary>普段着（男 1、女 2）</summary>
	public uint DefaultCostumeId(HumanData man)
	{
		return man.IsMale ? 1u : 2u;
	}

	public uint RoomCostumeId(HumanData man)
	{
		return DefaultCostumeId(man);
	}

	/// <summary>表示する衣装。イベントでは普段着</summary>
	public uint GetCostumeID(HumanData man, bool isView)
	{
		if (isView) {
			// Only the viewed appearance looks at the worn item. With isView false the default is
			// always returned.
			uint id = GetItemCostumeId(current, man.Sex);
			if (id != 0) {
				return id;
			}
		}
		return DefaultCostumeId(man);
	}

	public bool IsShowAccessory(HumanData man, AccessoryType type)
	{
		return man.GetCurrentAccessory(type) != 0;
	}

	public string ModelName(HumanData man)
	{
		// The costume id is zero-padded to four digits: id 1 gives "_0001" after the base name.
		// View mode is always used here.
		return string.Format("{0}_{1:D4}", man.BaseName, GetCostumeID(man, true));
	}

	public string TextureName(HumanData man)
	{
		return ModelName(man);
	}

	public void Save5792()
	{
		SaveManager.Write(current);
	}

	public static CostumeData Load5792()
	{
		return new CostumeData(SaveManager.ReadUInt());
	}
}
