/*
 * Maps an item to the outfit worn by a given kind of wearer, read from a costume row with its
 * target, licence and period. The target drives the IsHuman, IsMale and IsFemale tests.
 * CvtItem2Costume uses those tests to choose among all rows that share an item id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター コスチューム行 (アイテムと性別ごとの衣装)
/// </summary>
[Serializable]
public partial class MasterCostume
{
	/// <summary>
	/// 着る対象
	/// </summary>
	public enum Targets
	{
		None,
		Man,
		Woman,
		Boy,
		Girl,
		Baby,
		Imu,
	}

	private uint id;
	private uint itemId;
	private Targets target;
	private HumanData.Group licence;
	private int period;

	public uint Id { get { return id; } }
	public uint ItemId { get { return itemId; } }
	public Targets Target { get { return target; } }
	public bool IsImu { get { return target == Targets.Imu; } }
	public bool IsBaby { get { return target == Targets.Baby; } }
	/// <summary>
	/// None and Imu are not human, so Man, Woman, Boy, Girl and Baby all pass.
	/// </summary>
	public bool IsHuman { get { return target != Targets.Imu && target != Targets.None; } }
	public bool IsMale { get { return target == Targets.Man || target == Targets.Boy; } }
	public bool IsFemale { get { return target == Targets.Woman || target == Targets.Girl; } }
	public HumanData.Group Licence { get { return licence; } }
	public int Period { get { return period; } }

	public static FaceBaseType CostumeTargetToFaceBaseType(Targets target)
	{
		FaceBaseType result;
		// Matches by the target's member name; any target whose name is not a FaceBaseType member
		// yields FaceBaseType.None.
		return Enum.TryParse<FaceBaseType>(target.ToString(), out result) ? result : FaceBaseType.None;
	}

	public static FacePartsType CostumeTargetToFacePartsType(Targets target)
	{
		FacePartsType result;
		// Same name match as above against FacePartsType, falling back to FacePartsType.None.
		return Enum.TryParse<FacePartsType>(target.ToString(), out result) ? result : FacePartsType.None;
	}

	/// <summary>
	/// アイテムから衣装へ (性別の合うもの、なければ性別なしのもの)
	/// </summary>
	public static MasterCostume CvtItem2Costume(uint itemId, bool isMale)
	{
		List<MasterCostume> list = Master.GetCostumeRecords().FindAll(f => f.itemId == itemId);
		// A male request takes the first Man or Boy row and a female request the first Woman or
		// Girl row, in record order.
		MasterCostume rec = list.Find(f => isMale ? f.IsMale : f.IsFemale);
		// Failing that, it takes the first row that is neither male nor female, such as Baby, Imu
		// or None. It returns null when no row has the item id at all.
		return rec != null ? rec : list.Find(f => !f.IsMale && !f.IsFemale);
	}

	public MasterCostume(Dictionary<string, object> json)
	{
		id = MasterRow.UInt(json, "costume_id");
		itemId = MasterRow.UInt(json, "item_id");
		target = MasterRow.Enum(json, "target", Targets.None);
		licence = MasterRow.Enum(json, "licence", HumanData.Group.Unknown);
		period = MasterRow.Int(json, "period");
	}
}
