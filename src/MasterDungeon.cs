/*
 * Describes one dungeon row: its area, the category it belongs to, an entry license with display
 * text, and an optional real-time open window. IsActiveDate reads the game's current time on every
 * call. GetCategoryAreas scans every dungeon row that Master holds.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// マスター ダンジョン行
/// </summary>
[Serializable]
public partial class MasterDungeon
{
	public enum Categories
	{
		None,
		NorthForest,
		OldCity,
		Mountain,
	}

	private AreaName area;
	private Categories category;
	private DungeonLicense license;
	private string licenseText;
	private DateTime beginDate;
	private DateTime endDate;

	public AreaName Area { get { return area; } }
	public Categories Category { get { return category; } }
	public DungeonLicense License { get { return license; } }
	public string LicenseText { get { return licenseText; } }

	/// <summary>
	/// 開放期間内か (実時間、日付なしは常時)
	/// </summary>
	public bool IsActiveDate
	{
		get {
			DateTime now = GameSystem.Instance.GetNowDateTime;
			// DateTime.MinValue is what MasterRow.Date returns for a blank cell, so a missing
			// begin means already open and a missing end means never closing. Begin is inclusive
			// and end is exclusive.
			return (beginDate == DateTime.MinValue || beginDate <= now) && (endDate == DateTime.MinValue || now < endDate);
		}
	}

	public static AreaName[] GetCategoryAreas(Categories category)
	{
		// Returns areas in record order; a category that no row uses gives an empty array.
		return Master.GetDungeonRecords().FindAll(f => f.category == category).ConvertAll(f => f.area).ToArray();
	}

	public MasterDungeon(Dictionary<string, object> json)
	{
		// Area has no default: the text goes straight to the parser, unlike the other enum
		// columns, which fall back to a default when blank.
		area = EnumUtility.Parse<AreaName>(MasterRow.Str(json, "area"));
		category = MasterRow.Enum(json, "category", Categories.None);
		license = MasterRow.Enum(json, "license", DungeonLicense.All);
		licenseText = MasterRow.Str(json, "license_text");
		beginDate = MasterRow.Date(json, "begin_date");
		endDate = MasterRow.Date(json, "end_date");
	}
}
