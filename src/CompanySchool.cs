/*
 * School roster kept as two parallel lists, student ids and the year each was admitted, always
 * changed at the same index. Admission enrolls waiting children and moves them into the School
 * group. Each lesson adds a fixed number of points. Graduation removes students, returns them to
 * People and gives the top scorer a title. Saving writes a count followed by id and year pairs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 学校：入学から三年目の卒業まで
/// </summary>
[System.Serializable]
public partial class CompanySchool
{
	/// <summary>
	/// Third-year students are those admitted Years - 1 or more years ago.
	/// </summary>
	public const int Years = 3;

	// 一回の授業で得る学力ポイント
	public const int LessonPoint = 100;

	[NonSerialized]
	private bool changed;

	// 在校生と入学年
	private List<uint>	students;
	private List<int>	admissionYears;

	public CompanySchool()
	{
		changed			= true;
		students		= new List<uint>();
		admissionYears	= new List<int>();
	}

	protected CompanySchool(bool load)
	{
		students		= new List<uint>();
		admissionYears	= new List<int>();
		// Reads the count, then each id and year pair, in the same order Save5792 writes them.
		int n = SaveManager.ReadInt();
		for (int i = 0; i < n; i++)
		{
			students.Add(SaveManager.ReadUInt());
			admissionYears.Add(SaveManager.ReadInt());
		}
		changed = false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	/// <summary>
	/// 在校生（毎回新しいリスト）
	/// </summary>
	public List<HumanData> AllStudents
	{
		get { return RankManager.ToHumans(students); }
	}

	/// <summary>
	/// 三年生
	/// </summary>
	public List<HumanData> Student3rd
	{
		get
		{
			int year = WorldData.SaveData.Today.ValueYear;
			List<uint> ls = new List<uint>();
			for (int i = 0; i < students.Count; i++)
			{
				// With Years = 3, a student admitted in year 10 counts as third-year from year 12
				// on, since 12 - 10 = 2 >= 2.
				if (year - admissionYears[i] >= Years - 1)
				{
					ls.Add(students[i]);
				}
			}
			return RankManager.ToHumans(ls);
		}
	}

	/// <summary>
	/// 入学を待つ子供：まだ入学していない、幼児・赤ん坊でない子供
	/// </summary>
	public List<HumanData> Kindergarten()
	{
		List<HumanData> ls = WorldData.Companys.ListHumans;
		if (null == ls)
		{
			return new List<HumanData>();
		}
		// Leaves out hidden and PvP-enemy people, toddlers, babies, fetuses, anyone ever admitted
		// before and anyone on the roster now.
		return ls.FindAll(h => h.IsLiving && !h.IsHide && !h.IsEnemyPvP && h.IsChild && !h.IsToddler && !h.IsBaby && !h.IsFetus
							&& !h.Profile.IsAdmission && !students.Contains(h.ManId));
	}

	/// <summary>
	/// 今日の先生：神殿の司祭（長が務まらなければ次代）
	/// </summary>
	public HumanData GetTodayTeacher
	{
		get
		{
			HumanData man = WorldData.Companys.Temples.GetPriestMaster;
			// Falls back to GetPriestSlave when the master is not fit, and returns null if neither
			// can teach.
			if (!RankManager.IsFit(man))
			{
				man = WorldData.Companys.Temples.GetPriestSlave;
			}
			return RankManager.IsFit(man) ? man : null;
		}
	}

	/// <summary>
	/// 入学（null なら入学を待つ子供全員）
	/// </summary>
	public void Admission(List<HumanData> list)
	{
		if (null == list)
		{
			list = Kindergarten();
		}
		int year = WorldData.SaveData.Today.ValueYear;
		foreach (HumanData man in list)
		{
			// Children already enrolled are skipped, so a repeated call adds no duplicates.
			if (students.Contains(man.ManId))
			{
				continue;
			}
			changed = true;
			students.Add(man.ManId);
			// The year goes in at the same index as the id, keeping the parallel lists aligned.
			admissionYears.Add(year);
			man.Profile.IsAdmission = true;
			man.ResetSchoolPoint();
			man.Company = HumanData.Group.School;
			WorldData.Companys.Distribution(man, MasterDistribution.CategoryIDs.Student);
		}
	}

	/// <summary>
	/// 授業を受ける
	/// </summary>
	public void GetExpSchool(HumanData man)
	{
		// People not on the roster get no points.
		if (null != man && students.Contains(man.ManId))
		{
			changed = true;
			man.AddSchoolPoint(LessonPoint);
		}
	}

	/// <summary>
	/// 卒業（null なら三年生全員）。首席には称号。卒業生を返す
	/// </summary>
	public List<HumanData> Graduation(List<HumanData> list)
	{
		if (null == list)
		{
			list = Student3rd;
		}
		HumanData top = null;
		foreach (HumanData man in list)
		{
			// People not on the roster are skipped and do not compete for the top title.
			int idx = students.IndexOf(man.ManId);
			if (idx < 0)
			{
				continue;
			}
			changed = true;
			students.RemoveAt(idx);
			admissionYears.RemoveAt(idx);
			man.Profile.IsGraduation = true;
			// Only graduates still in the School group move back to People; anyone who joined
			// another group keeps it.
			if (man.Company == HumanData.Group.School)
			{
				man.Company = HumanData.Group.People;
			}
			// Strict greater-than means the first-listed student wins a tie.
			if (null == top || man.SchoolPointLocal > top.SchoolPointLocal)
			{
				top = man;
			}
		}
		if (null != top)
		{
			top.SetTitles(HumanData.Titles.TopStudent);
		}
		// Returns the input list, or the third-year list, including anyone skipped as not
		// enrolled.
		return list;
	}

	public void Kill(HumanData man)
	{
		if (null != man)
		{
			int idx = students.IndexOf(man.ManId);
			if (idx >= 0)
			{
				changed = true;
				students.RemoveAt(idx);
				admissionYears.RemoveAt(idx);
			}
		}
	}

	public void Save5792()
	{
		SaveManager.Write(students.Count);
		for (int i = 0; i < students.Count; i++)
		{
			SaveManager.Write(students[i]);
			SaveManager.Write(admissionYears[i]);
		}
	}

	public static CompanySchool Load5792()
	{
		return new CompanySchool(true);
	}
}
