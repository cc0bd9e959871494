/*
 * Holds one job title as an Index, turns it into display text and saves it as a single byte. King
 * is shown as "Queen" for Female or Girl.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>肩書き</summary>
[Serializable]
public partial class JobTitle
{
	/// <summary>
	/// The numeric order is both the index into labels and the saved byte. New members go at the
	/// end with a matching label, and values must stay below 256.
	/// </summary>
	public enum Index
	{
		People,
		Baby,
		King,
		KingHusband,
		KingHusbandOld,
		KingChildOld,
		KnightCaptain,
		KnightHeavy,
		KnightLight,
		StrikerCaptain,
		StrikerLeader,
		GunnerMaster,
		GunnerLeader,
		Gunner,
		FarmerLeader,
		FarmerSubLeader,
		FarmerCaretakers,
		PriestMaster,
		Priest,
		MikoMaster,
		Miko,
	}

	private Index value;

	public JobTitle(Index value)
	{
		this.value = value;
	}

	public Index Value
	{
		get { return value; }
		set { this.value = value; }
	}

	public bool IsTitle(Index index)
	{
		return value == index;
	}

	/// <summary>肩書きの表示名（Index の順）</summary>
	private static readonly string[] labels = {
		"Citizen", "Baby", "King", "Prince Consort", "Former Prince Consort", "Former Royal Child",
		"Knight Captain", "Heavy Knight", "Light Knight", "Striker Captain", "Striker Leader",
		"Gunner Master", "Gunner Leader", "Gunner", "Farm Leader", "Farm Subleader", "Caretaker",
		"High Priest", "Priest", "Head Miko", "Miko",
	};

	/// <summary>肩書きの表示（女性の王は女王）</summary>
	public string GetIndexLabel(ProfileData.SexCode sex)
	{
		bool female = (sex == ProfileData.SexCode.Female || sex == ProfileData.SexCode.Girl);
		if (female && value == Index.King) {
			return "Queen";
		}
		// labels must hold one entry per Index in the same order, or this lookup gives the wrong
		// name or goes out of range.
		return labels[(int)value];
	}

	/// <summary>元の肩書き（Old の付く肩書きは元の肩書きで）</summary>
	public string GetOldIndexLabel(ProfileData.SexCode sex)
	{
		switch (value) {
		// Each Old title shows the title it came from: KingHusbandOld shows as "Prince Consort"
		// and KingChildOld as "Citizen".
		case Index.KingHusbandOld:	return new JobTitle(Index.KingHusband).GetIndexLabel(sex);
		case Index.KingChildOld:	return new JobTitle(Index.People).GetIndexLabel(sex);
		}
		return GetIndexLabel(sex);
	}

	public void Save5792()
	{
		SaveManager.Write((byte)value);
	}

	public static JobTitle Load5792()
	{
		// Reads the one byte that Save5792 writes and casts it back to Index.
		return new JobTitle((Index)SaveManager.ReadByte());
	}
}
