/*
 * Stores three personality scores, clamps them on construction, and derives trait flags and random
 * tests from them. Every path that changes a score raises AnimalData.changeFlag so the owner is
 * marked changed. Save5792 writes the three scores as bytes, and Load5792 reads them back in the
 * same order and passes them through the constructor, which clamps them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 性格：前向き・勤勉・やさしさ の三つを 0～3 で持つ。2 以上がその性格、0 が反対の性格
/// </summary>
[Serializable]
public partial class PersonalityData
{
	public const int LimitValue = 3;

	private int positive;
	private int diligence;
	private int gentle;

	public PersonalityData(int positive, int diligence, int gentle)
	{
		this.positive = clamp(positive);
		this.diligence = clamp(diligence);
		this.gentle = clamp(gentle);
	}

	private static int clamp(int v)
	{
		return UnityUtility.Range(0, LimitValue, v);
	}

	public static PersonalityData CreateRandom()
	{
		return new PersonalityData(UnityUtility.RangeRandom(0, LimitValue + 1), UnityUtility.RangeRandom(0, LimitValue + 1), UnityUtility.RangeRandom(0, LimitValue + 1));
	}

	public bool Copy(PersonalityData pd)
	{
		// Returns false and leaves the flag alone when pd is null or holds the same three scores,
		// so callers can tell whether anything changed.
		if (pd == null || (pd.positive == positive && pd.diligence == diligence && pd.gentle == gentle)) {
			return false;
		}
		positive = pd.positive;
		diligence = pd.diligence;
		gentle = pd.gentle;
		AnimalData.changeFlag = true;
		return true;
	}

	public int PositiveValue { get { return positive; } }
	public int DiligenceValue { get { return diligence; } }
	public int GentleValue { get { return gentle; } }

	/// <summary>
	/// A value of 1 sits on neither side of a trait pair: positive 1 makes both IsPositive and
	/// IsPassive false.
	/// </summary>
	public bool IsPositive { get { return positive >= 2; } }
	public bool IsPassive { get { return positive == 0; } }
	public bool IsDiligence { get { return diligence >= 2; } }
	public bool IsInactive { get { return diligence == 0; } }
	public bool IsGentle { get { return gentle >= 2; } }
	public bool IsCruel { get { return gentle == 0; } }

	public bool IsPositive0 { get { return positive == 0; } }
	public bool IsPositive1 { get { return positive == 1; } }
	public bool IsPositive2 { get { return positive == 2; } }
	public bool IsPositive3 { get { return positive == 3; } }
	public bool IsDiligent0 { get { return diligence == 0; } }
	public bool IsDiligent1 { get { return diligence == 1; } }
	public bool IsDiligent2 { get { return diligence == 2; } }
	public bool IsDiligent3 { get { return diligence == 3; } }

	/// <summary>話し合いで意見を変えるか（前向きなほど変えない）</summary>
	public bool TestChangeDiscussion { get { return UnityUtility.RangeRandom(0, LimitValue + 1) > positive; } }

	/// <summary>演説を承認するか（やさしいほど承認する）</summary>
	public bool TestApprovalOrDisapproval { get { return UnityUtility.RangeRandom(0, LimitValue + 1) < gentle + 1; } }

	// おもちゃで性格が変わる
	public void UseToyA() { positive = clamp(positive + 1); AnimalData.changeFlag = true; }
	/// <summary>
	/// Each toy raises one score by one, stopping at the clamp, and raises the change flag even
	/// when the score was already at the top.
	/// </summary>
	public void UseToyB() { diligence = clamp(diligence + 1); AnimalData.changeFlag = true; }
	public void UseToyC() { gentle = clamp(gentle + 1); AnimalData.changeFlag = true; }
	/// <summary>
	/// Goes through Copy, so the flag is raised only when the random roll differs from the current
	/// scores.
	/// </summary>
	public void UseToyD() { Copy(CreateRandom()); }

	public override string ToString()
	{
		List<string> list = new List<string>();
		// The else-if skips the opposite word, and a middle value adds no word. For example,
		// scores 1,1,1 give an empty string, and 3,1,0 give "Positive Cruel".
		if (IsPositive) { list.Add("Positive"); } else if (IsPassive) { list.Add("Passive"); }
		if (IsDiligence) { list.Add("Diligence"); } else if (IsInactive) { list.Add("Inactive"); }
		if (IsGentle) { list.Add("Gentle"); } else if (IsCruel) { list.Add("Cruel"); }
		return string.Join(" ", list.ToArray());
	}

	public void Save5792()
	{
		SaveManager.Write((byte)positive);
		SaveManager.Write((byte)diligence);
		SaveManager.Write((byte)gentle);
	}

	public static PersonalityData Load5792()
	{
		// The reads come off the stream in the order positive, diligence, gentle, the same order
		// Save5792 writes them.
		int positive = SaveManager.ReadByte();
		int diligence = SaveManager.ReadByte();
		return new PersonalityData(positive, diligence, SaveManager.ReadByte());
	}
}
