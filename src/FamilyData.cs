using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>世帯：家、親（夫婦）と子</summary>
[Serializable]
public partial class FamilyData
{
	private static bool changeFlag = false;

	private uint familyId;
	private string familyName;
	private AreaName homeArea;
	private uint leader;
	private List<uint> parents = new List<uint>();
	private List<uint> children = new List<uint>();
	private GameDate marriageDay = null;

	/// <summary>新しい世帯（leader が世帯主）</summary>
	public FamilyData(uint leader, string familyName, AreaName home)
	{
		this.familyId = newFamilyId();
		this.familyName = familyName;
		this.homeArea = home;
		this.leader = leader;
		parents.Add(leader);
		changeFlag = true;
	}

	private FamilyData() { }

	private static uint newFamilyId()
	{
		uint id = 0;
		foreach (List<FamilyData> list in new List<FamilyData>[] { WorldData.ListFamilys, WorldData.ListDelFamilys }) {
			if (list == null) { continue; }
			foreach (FamilyData f in list) {
				if (f != null && f.familyId > id) { id = f.familyId; }
			}
		}
		return id + 1;
	}

	public static bool IsChanged
	{
		get { return changeFlag; }
		set { changeFlag = value; }
	}

	public static void ChangeCancel()
	{
		changeFlag = false;
	}

	public uint FamilyId { get { return familyId; } }
	public string FamilyName { get { return familyName; } }
	public uint Leader { get { return leader; } }

	public AreaName HomeArea
	{
		get { return homeArea; }
		set { homeArea = value; changeFlag = true; }
	}

	public GameDate MarriageDay
	{
		get { return marriageDay; }
		set { marriageDay = value; changeFlag = true; }
	}

	public int CountChildren { get { return children.Count; } }

	/// <summary>親と子の全員</summary>
	public List<uint> ListFamilys
	{
		get {
			List<uint> list = new List<uint>(parents);
			list.AddRange(children);
			return list;
		}
	}

	public List<uint> Parents { get { return parents; } }
	public List<uint> Children { get { return children; } }

	public void AddChild(uint id)
	{
		if (!children.Contains(id)) {
			children.Add(id);
			changeFlag = true;
		}
	}

	public void AddParent(uint id)
	{
		if (!parents.Contains(id)) {
			parents.Add(id);
			changeFlag = true;
		}
	}

	public bool IsParentZone(uint id) { return parents.Contains(id); }
	public bool IsChildZone(uint id) { return children.Contains(id); }

	public void Save5792()
	{
		SaveManager.Write(familyId);
		AnimalData.WriteString(familyName);
		SaveManager.Write((ushort)homeArea);
		SaveManager.Write(leader);
		AnimalData.WriteIds(parents);
		AnimalData.WriteIds(children);
		AnimalData.WriteDate(marriageDay);
	}

	public static FamilyData Load5792()
	{
		FamilyData f = new FamilyData();
		f.familyId = SaveManager.ReadUInt();
		f.familyName = AnimalData.ReadString();
		f.homeArea = (AreaName)SaveManager.ReadUShort();
		f.leader = SaveManager.ReadUInt();
		f.parents = AnimalData.ReadIds() ?? new List<uint>();
		f.children = AnimalData.ReadIds() ?? new List<uint>();
		f.marriageDay = AnimalData.ReadDate();
		return f;
	}
}
