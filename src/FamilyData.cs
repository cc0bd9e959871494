/*
 * Describes one household: id, name, home area, leader, members, children and wedding date. Every
 * member is in members, and children is the subset that are children, so parents are members minus
 * children. Any change to any household raises the one static changeFlag. Save5792 and Load5792
 * must keep the same field order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>世帯：家、親（夫婦）と子</summary>
[Serializable]
public partial class FamilyData
{
	/// <summary>
	/// Static, so it is shared by every household and one flag covers all of them.
	/// </summary>
	private static bool changeFlag = false;

	private uint familyId;
	private string familyName;
	private AreaName homeArea;
	private uint leader = 0;
	private List<uint> members = new List<uint>();
	private List<uint> children = new List<uint>();
	private GameDate marriageDay = null;

	/// <summary>新しい世帯。入植者の世帯は ID がその人の ID で、その人が世帯主</summary>
	public FamilyData(uint familyId, string familyName, AreaName home)
	{
		this.familyId = familyId;
		this.leader = familyId;
		// The new household starts with one member, its id holder.
		this.members.Add(familyId);
		this.familyName = familyName;
		this.homeArea = home;
		changeFlag = true;
	}

	/// <summary>
	/// Used only by Load5792, so loading does not raise changeFlag.
	/// </summary>
	private FamilyData() { }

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
	/// <summary>世帯主</summary>
	public uint Leader
	{
		get { return leader; }
		set {
			// 世帯主を決め直す時は、ID で仮に置いた世帯主を外す
			if (leader == familyId && value != familyId) {
				members.Remove(familyId);
			}
			leader = value;
			changeFlag = true;
		}
	}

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

	/// <summary>世帯の全員（親と子）</summary>
	public List<uint> ListFamilys { get { return members; } }

	/// <summary>子以外の世帯員</summary>
	public List<uint> Parents { get { return members.FindAll(id => !children.Contains(id)); } }
	public List<uint> Children { get { return children; } }

	public void AddChild(uint id)
	{
		// Adds the id to children and to members without duplicating it in either.
		if (!children.Contains(id)) {
			children.Add(id);
		}
		if (!members.Contains(id)) {
			members.Add(id);
		}
		changeFlag = true;
	}

	public bool IsParentZone(uint id) { return members.Contains(id) && !children.Contains(id); }
	public bool IsChildZone(uint id) { return children.Contains(id); }

	public void Save5792()
	{
		SaveManager.Write(familyId);
		SaveManager.Write(familyName);
		SaveManager.Write((ushort)homeArea);
		SaveManager.Write(leader);
		// The id lists and the date go through AnimalData's helpers. Load5792 reads them back with
		// the matching helpers in the same order.
		AnimalData.WriteIds(members);
		AnimalData.WriteIds(children);
		AnimalData.WriteDate(marriageDay);
	}

	public static FamilyData Load5792()
	{
		FamilyData f = new FamilyData();
		f.familyId = SaveManager.ReadUInt();
		f.familyName = SaveManager.ReadString();
		f.homeArea = (AreaName)SaveManager.ReadUShort();
		f.leader = SaveManager.ReadUInt();
		// A list that cannot be read becomes empty, never null.
		f.members = AnimalData.ReadIds() ?? new List<uint>();
		f.children = AnimalData.ReadIds() ?? new List<uint>();
		f.marriageDay = AnimalData.ReadDate();
		return f;
	}
}
