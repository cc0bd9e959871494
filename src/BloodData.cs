/*
 * Works out how one profile is related to another by checking, in a fixed order, parents,
 * children, siblings, grandparents through each parent, then the husband's parents and
 * grandparents. The first match wins, and anything else is Unknown. TestSpeakFamily builds on it
 * and also counts the husband link in either direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>血縁の関係</summary>
public partial class BloodData
{
	/// <summary>me から見た you の続柄</summary>
	public enum Relation
	{
		Unknown,
		GrandFather,
		GrandMother,
		GrandmotherInLaw,
		Father,
		Mother,
		FatherInLaw,
		MotherInLaw,
		Son,
		Daughter,
		Child,
		OldestBrother,
		LittleBrother,
		OldestSister,
		LittleSister,
	}

	private static bool contains(List<uint> list, uint id)
	{
		return list != null && list.Contains(id);
	}

	public static Relation GetRelation(ProfileData me, ProfileData you)
	{
		// Missing profiles, and a profile compared with itself, have no relation.
		if (me == null || you == null || me.ManId == you.ManId) {
			return Relation.Unknown;
		}
		uint id = you.ManId;
		if (contains(me.Parents, id)) {
			return you.IsMale ? Relation.Father : Relation.Mother;
		}
		if (contains(me.Children, id)) {
			// A child who is neither male nor female falls back to the neutral Child.
			return you.IsMale ? Relation.Son : you.IsFemale ? Relation.Daughter : Relation.Child;
		}
		if (contains(me.Brothers, id)) {
			if (you.IsMale) {
				// Elder or younger is judged by IsElder against me.
				return you.IsElder(me) ? Relation.OldestBrother : Relation.LittleBrother;
			}
			return you.IsElder(me) ? Relation.OldestSister : Relation.LittleSister;
		}
		// Grandparents are found by looking up each parent's profile and searching its parent
		// list; parents that cannot be found are skipped.
		if (me.Parents != null) {
			foreach (uint pid in me.Parents) {
				ProfileData parent = WorldData.FindProfile(pid);
				if (parent != null && contains(parent.Parents, id)) {
					return you.IsMale ? Relation.GrandFather : Relation.GrandMother;
				}
			}
		}
		// A HusbandID of 0 means no spouse, so no lookup is made.
		ProfileData spouse = (me.HusbandID == 0) ? null : WorldData.FindProfile(me.HusbandID);
		if (spouse != null) {
			if (contains(spouse.Parents, id)) {
				return you.IsMale ? Relation.FatherInLaw : Relation.MotherInLaw;
			}
			foreach (uint pid in spouse.Parents) {
				ProfileData parent = WorldData.FindProfile(pid);
				// Only a female grandparent of the spouse gives a result here.
				if (parent != null && contains(parent.Parents, id) && you.IsFemale) {
					return Relation.GrandmotherInLaw;
				}
			}
		}
		return Relation.Unknown;
	}

	/// <summary>家族として話すか（血縁か配偶者）</summary>
	public static bool TestSpeakFamily(HumanData me, HumanData you)
	{
		if (me == null || you == null) {
			return false;
		}
		if (me.IsHusband(you) || you.IsHusband(me)) {
			return true;
		}
		return GetRelation(me.Profile, you.Profile) != Relation.Unknown;
	}
}
