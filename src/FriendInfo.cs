/*
 * Holds one entry of a person's friend list: the other party's id and the rank between them. It
 * also has helpers that group ranks and a two-field save record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>友達リストの一件</summary>
[Serializable]
public partial class FriendInfo
{
	private uint who;
	private FriendRank rank;

	public FriendInfo(uint who, FriendRank rank)
	{
		this.who = who;
		this.rank = rank;
	}

	public uint Who { get { return who; } }

	public FriendRank Rank
	{
		get { return rank; }
		set { rank = value; }
	}

	/// <summary>
	/// An id of 0 means the entry refers to no one.
	/// </summary>
	public bool IsExist { get { return who != 0; } }

	public AnimalData Data { get { return WorldData.FindAnimal(who); } }

	/// <summary>
	/// OldLover also counts, so a former lover still passes IsLover.
	/// </summary>
	public bool IsLover { get { return rank == FriendRank.Lover || rank == FriendRank.OldLover; } }
	public bool IsFiance { get { return rank == FriendRank.Fiance; } }
	public bool IsHusband { get { return rank == FriendRank.Husband; } }

	/// <summary>相手との間柄の表示</summary>
	public string MyLabel { get { return rank.ToString(); } }

	public void Save5792()
	{
		SaveManager.Write(who);
		SaveManager.Write((byte)rank);
	}

	public static FriendInfo Load5792()
	{
		// The id is read before the rank byte, matching the order in which Save5792 writes them.
		uint id = SaveManager.ReadUInt();
		return new FriendInfo(id, (FriendRank)SaveManager.ReadByte());
	}
}
