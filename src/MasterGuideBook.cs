/*
 * One help contents entry: a title and the id of its first guide page, plus the
 * finished_achievement and finished_quest_id columns read as ids. Blank ids read as 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ガイドブック行 (ヘルプ目次)
/// </summary>
[Serializable]
public partial class MasterGuideBook
{
	private int id;
	private string title;
	private uint guideId;
	private uint finishedAchievement;
	private uint finishedQuestId;

	public int Id { get { return id; } }
	public string Title { get { return title; } }
	public uint GuideId { get { return guideId; } }
	public uint FinishedAchievement { get { return finishedAchievement; } }
	public uint FinishedQuestId { get { return finishedQuestId; } }

	public MasterGuideBook(Dictionary<string, object> json)
	{
		// The id is read as a signed int, unlike the uint ids of most other rows.
		id = MasterRow.Int(json, "id");
		title = MasterRow.Str(json, "title");
		guideId = MasterRow.UInt(json, "guide_id");
		finishedAchievement = MasterRow.UInt(json, "finished_achievement");
		finishedQuestId = MasterRow.UInt(json, "finished_quest_id");
	}
}
