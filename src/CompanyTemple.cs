/*
 * Tracks who holds four temple posts: the head and next-generation priest, and the head and
 * next-generation miko. Each post is stored as a person id. An id of 0, or one that no longer
 * resolves to a living record, falls back to whoever in the Temple group holds that post's title.
 * The Who* and Get* properties resolve through who(), and IsPriest and IsMiko build on them.
 * ChangeNextGeneration and Kill rewrite the stored ids and raise changed so the owner knows to
 * save.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 神殿：司祭と巫女、それぞれの長と次代
/// </summary>
[System.Serializable]
public partial class CompanyTemple
{
	/// <summary>
	/// Dirty flag. It is not serialized: a new temple starts true and a loaded one starts false.
	/// </summary>
	[NonSerialized]
	private bool changed;

	private uint priestMaster;
	private uint priestSlave;
	private uint mikoMaster;
	private uint mikoSlave;

	public CompanyTemple()
	{
		changed = true;
	}

	protected CompanyTemple(bool load)
	{
		// Reads the four ids in the same order that Save5792 writes them.
		priestMaster	= SaveManager.ReadUInt();
		priestSlave		= SaveManager.ReadUInt();
		mikoMaster		= SaveManager.ReadUInt();
		mikoSlave		= SaveManager.ReadUInt();
		changed			= false;
	}

	public bool IsChanged
	{
		get { return changed; }
		set { changed = value; }
	}

	// 任命された人、いなければその肩書きを持つ神殿の人
	private static uint who(uint id, JobTitle.Index title)
	{
		// A stored id counts only while WorldData still finds that person. A dead holder whose
		// record is gone therefore falls through to the title search.
		if (0 != id && null != WorldData.FindHuman(id))
		{
			return id;
		}
		// Fallback: the first Temple-group member who holds the title, or 0 if none does.
		HumanData man = RankManager.FindTitleHolder(RankManager.GroupMembers(HumanData.Group.Temple), title);
		return null == man ? 0 : man.ManId;
	}

	public uint WhoPriestMaster	{ get { return who(priestMaster,	JobTitle.Index.PriestMaster); } }
	public uint WhoPriestSlave	{ get { return who(priestSlave,		JobTitle.Index.Priest); } }
	public uint WhoMikoMaster	{ get { return who(mikoMaster,		JobTitle.Index.MikoMaster); } }
	public uint WhoMikoSlave	{ get { return who(mikoSlave,		JobTitle.Index.Miko); } }

	public HumanData GetPriestMaster	{ get { return WorldData.FindHuman(WhoPriestMaster); } }
	public HumanData GetPriestSlave		{ get { return WorldData.FindHuman(WhoPriestSlave); } }
	public HumanData GetMikoMaster		{ get { return WorldData.FindHuman(WhoMikoMaster); } }
	public HumanData GetMikoSlave		{ get { return WorldData.FindHuman(WhoMikoSlave); } }

	public bool IsPriest(uint id)
	{
		// Id 0 is rejected first. Otherwise an empty post that resolves to 0 would make
		// IsPriest(0) true.
		return 0 != id && (id == WhoPriestMaster || id == WhoPriestSlave);
	}

	public bool IsMiko(uint id)
	{
		return 0 != id && (id == WhoMikoMaster || id == WhoMikoSlave);
	}

	public int CalcPayroll(HumanData man)
	{
		return RankManager.CalcPayrollByRank(man);
	}

	/// <summary>
	/// 代替わり：old の務めを next が継ぐ（next が元いた務めは空く）
	/// </summary>
	public void ChangeNextGeneration(HumanData next, HumanData old)
	{
		// Nothing changes when either person is missing.
		if (null == next || null == old)
		{
			return;
		}
		changed = true;
		uint o = old.ManId;
		uint n = next.ManId;
		// Works on the resolved holders, not the raw fields, so fallback holders get written back
		// as stored ids below.
		uint pm = WhoPriestMaster, ps = WhoPriestSlave, mm = WhoMikoMaster, ms = WhoMikoSlave;
		// Clears every post that next already holds, so next never ends up in two posts. For
		// example, if next is the priest successor (ps == n) and old is the head priest, ps
		// becomes 0 and pm becomes n.
		if (pm == n) { pm = 0; }
		if (ps == n) { ps = 0; }
		if (mm == n) { mm = 0; }
		if (ms == n) { ms = 0; }

		// 務めは記録から、亡くなって記録が消えていれば肩書きから
		if (pm == o || old.IsHandTitle(JobTitle.Index.PriestMaster))	{ pm = n; next.CurrentJob = JobTitle.Index.PriestMaster; }
		else if (ps == o || old.IsHandTitle(JobTitle.Index.Priest))		{ ps = n; next.CurrentJob = JobTitle.Index.Priest; }
		else if (mm == o || old.IsHandTitle(JobTitle.Index.MikoMaster))	{ mm = n; next.CurrentJob = JobTitle.Index.MikoMaster; }
		else if (ms == o || old.IsHandTitle(JobTitle.Index.Miko))		{ ms = n; next.CurrentJob = JobTitle.Index.Miko; }
		else
		{
			// Old held none of the four posts, so the stored fields stay as they were.
			return;
		}
		next.Company = HumanData.Group.Temple;
		// All four fields are written together only after a post has been chosen.
		priestMaster = pm; priestSlave = ps; mikoMaster = mm; mikoSlave = ms;
	}

	public void Kill(HumanData man)
	{
		if (null != man)
		{
			// Clears only the stored ids. A post emptied here still resolves through the title
			// fallback in who().
			changed = true;
			uint id = man.ManId;
			if (priestMaster == id)	{ priestMaster = 0; }
			if (priestSlave == id)	{ priestSlave = 0; }
			if (mikoMaster == id)	{ mikoMaster = 0; }
			if (mikoSlave == id)	{ mikoSlave = 0; }
		}
	}

	public void Save5792()
	{
		// Field order is the file format and must match the loading constructor.
		SaveManager.Write(priestMaster);
		SaveManager.Write(priestSlave);
		SaveManager.Write(mikoMaster);
		SaveManager.Write(mikoSlave);
	}

	public static CompanyTemple Load5792()
	{
		return new CompanyTemple(true);
	}
}
