/*
 * One fusion recipe: the finished item and up to two material items with their counts, a tab and
 * rank, and the place where it is made. The properties ending in Item look the rows up through
 * Master on every access. They therefore reflect whatever Master holds at that moment rather than
 * a copy made at load.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター アイテム合成行 (レシピ)
/// </summary>
[Serializable]
public partial class MasterItemFusion
{
	private int id;
	private int tab;
	private FusionRank rank;
	private uint finishedItemId;
	private uint materialItemId_1;
	private int materialNum_1;
	private uint materialItemId_2;
	private int materialNum_2;

	public int Id { get { return id; } }
	public int Tab { get { return tab; } }
	public FusionRank Rank { get { return rank; } }
	public uint FinishedItemId { get { return finishedItemId; } }
	/// <summary>
	/// A blank id column reads as 0, and the lookup is then made with id 0.
	/// </summary>
	public MasterItem FinishedItem { get { return Master.GetItemRecord(finishedItemId); } }
	public uint MaterialItemId_1 { get { return materialItemId_1; } }
	public int MaterialNum_1 { get { return materialNum_1; } }
	public MasterItem MaterialItem_1 { get { return Master.GetItemRecord(materialItemId_1); } }
	public uint MaterialItemId_2 { get { return materialItemId_2; } }
	public int MaterialNum_2 { get { return materialNum_2; } }
	public MasterItem MaterialItem_2 { get { return Master.GetItemRecord(materialItemId_2); } }

	public MasterItemFusion(Dictionary<string, object> json)
	{
		id = MasterRow.Int(json, "fusion_id");
		tab = MasterRow.Int(json, "tab");
		// A blank rank defaults to None.
		rank = MasterRow.Enum(json, "rank", FusionRank.None);
		finishedItemId = MasterRow.UInt(json, "finished_item_id");
		materialItemId_1 = MasterRow.UInt(json, "material_item_id_1");
		materialNum_1 = MasterRow.Int(json, "material_num_1");
		materialItemId_2 = MasterRow.UInt(json, "material_item_id_2");
		materialNum_2 = MasterRow.Int(json, "material_num_2");
		// A blank place defaults to Kitchen.
		Place = MasterRow.Enum(json, "place", FusionPlace.Kitchen);
	}

	/// <summary>調合する場所（列 place）</summary>
	public FusionPlace Place { get; private set; }
}
