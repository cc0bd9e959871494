/*
 * Keeps one steward per Group as a world animal whose name and home area come from its group. The
 * group is saved as a single byte, and Find creates and places a missing steward the first time it
 * is asked for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>酒場・図書館の支配人（組ごとに一人、世界の生き物として保存される）</summary>
public partial class StewardData : AnimalData
{
	public enum Group
	{
		Tavern,
		Library,
	}

	private Group company;

	public StewardData(Group company)
	{
		Tribe = TribeCode.Steward;
		this.company = company;
	}

	/// <summary>ロード</summary>
	public StewardData(TribeCode code) : base(code)
	{
	}

	public Group Company { get { return company; } }

	public override string Name { get { return company.ToString(); } }

	/// <summary>支配人のいる場所</summary>
	public override AreaName HomeArea { get { return company == Group.Tavern ? AreaName.area_tavern1 : AreaName.area_library; } }

	protected override void save5792Extra()
	{
		SaveManager.Write((byte)company);
	}

	protected override void load5792Extra()
	{
		// Reads back the single byte written by save5792Extra, so the two must stay in step.
		company = (Group)SaveManager.ReadByte();
	}

	/// <summary>その組の支配人。まだいなければ自分の場所に置く（簡易セーブには入らないので次は全体セーブ）</summary>
	public static StewardData Find(Group company)
	{
		// Matches through GetSteward on animals flagged IsSteward, comparing the private company
		// field.
		AnimalData steward = WorldData.ListAnimals.Find(a => a.IsSteward && a.GetSteward.company == company);
		if (steward == null) {
			steward = new StewardData(company);
			steward.ChangeCurrentArea(steward.HomeArea, true);
			WorldData.ListAnimals.Add(steward);
			WorldData.SetDisableSimleSavePC();
		}
		return steward.GetSteward;
	}
}
