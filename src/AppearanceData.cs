/*
 * Holds a character's skin, face and hair choices and builds them in three ways: by copying
 * another instance, by rolling random values, or by taking each part from one of two parents.
 * Random and inherited instances always start with the custom hair colour equal to the original
 * and with no beard. Save5792 and Load5792 write and read the fields in one fixed order and width,
 * so the two must change together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>見た目</summary>
[Serializable]
public partial class AppearanceData
{
	public enum SkinColors
	{
		Light,
		Medium,
		Dark,
	}

	public enum HairType
	{
		Type0,
		Type1,
		Type2,
		Type3,
		Type4,
		Type5,
		Type6,
		Type7,
	}

	public enum BeardType
	{
		None,
		Mustache,
		Full,
	}

	/// <summary>
	/// These counts are the upper bounds passed to RangeRandom when a random face is rolled.
	/// </summary>
	public const int CountEyes = 8;
	public const int CountEyebrow = 8;
	public const int CountMouth = 8;
	public const int CountHairColor = 8;

	public SkinColors SkinColor;
	public int Eyes;
	public int Eyebrow;
	public int Mouth;
	public int OriginalHairColor;
	public int CustomHairColor;
	public HairType HairStyle;
	public BeardType CurrentBeard;

	public AppearanceData() { }

	public AppearanceData(AppearanceData src)
	{
		SkinColor = src.SkinColor;
		Eyes = src.Eyes;
		Eyebrow = src.Eyebrow;
		Mouth = src.Mouth;
		OriginalHairColor = src.OriginalHairColor;
		CustomHairColor = src.CustomHairColor;
		HairStyle = src.HairStyle;
		CurrentBeard = src.CurrentBeard;
	}

	/// <summary>
	/// Picks one defined member of enum T by drawing an index into Enum.GetValues, so adding an
	/// enum member widens the roll with no other change.
	/// </summary>
	private static T randomOf<T>()
	{
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(UnityUtility.RangeRandom(0, values.Length));
	}

	public static AppearanceData CreateRandom()
	{
		AppearanceData a = new AppearanceData();
		a.SkinColor = randomOf<SkinColors>();
		a.Eyes = UnityUtility.RangeRandom(0, CountEyes);
		a.Eyebrow = UnityUtility.RangeRandom(0, CountEyebrow);
		a.Mouth = UnityUtility.RangeRandom(0, CountMouth);
		a.OriginalHairColor = UnityUtility.RangeRandom(0, CountHairColor);
		// A new character's custom hair colour starts out matching its natural one.
		a.CustomHairColor = a.OriginalHairColor;
		a.HairStyle = randomOf<HairType>();
		a.CurrentBeard = BeardType.None;
		return a;
	}

	/// <summary>両親のどちらかから部位ごとに受け継ぐ</summary>
	public AppearanceData(HumanData mama, HumanData papa)
	{
		AppearanceData m = mama.Appearance;
		AppearanceData p = papa.Appearance;
		SkinColor = pick(m.SkinColor, p.SkinColor);
		Eyes = pick(m.Eyes, p.Eyes);
		Eyebrow = pick(m.Eyebrow, p.Eyebrow);
		Mouth = pick(m.Mouth, p.Mouth);
		OriginalHairColor = pick(m.OriginalHairColor, p.OriginalHairColor);
		CustomHairColor = OriginalHairColor;
		HairStyle = pick(m.HairStyle, p.HairStyle);
		CurrentBeard = BeardType.None;
	}

	private static T pick<T>(T a, T b)
	{
		// Each part is chosen on its own, so a child may take its eyes from one parent and its
		// mouth from the other.
		return (UnityUtility.RangeRandom(0, 2) == 0) ? a : b;
	}

	public void Save5792()
	{
		// Skin, eyes, eyebrow, mouth, hair style and beard are cast to a byte, so their values
		// must stay within 0–255. Both hair colours are written as full ints.
		SaveManager.Write((byte)SkinColor);
		SaveManager.Write((byte)Eyes);
		SaveManager.Write((byte)Eyebrow);
		SaveManager.Write((byte)Mouth);
		SaveManager.Write(OriginalHairColor);
		SaveManager.Write(CustomHairColor);
		SaveManager.Write((byte)HairStyle);
		SaveManager.Write((byte)CurrentBeard);
	}

	public static AppearanceData Load5792()
	{
		AppearanceData a = new AppearanceData();
		a.SkinColor = (SkinColors)SaveManager.ReadByte();
		a.Eyes = SaveManager.ReadByte();
		a.Eyebrow = SaveManager.ReadByte();
		a.Mouth = SaveManager.ReadByte();
		// The read order and widths mirror Save5792 exactly. The enum casts do not check that a
		// stored byte is a defined member.
		a.OriginalHairColor = SaveManager.ReadInt();
		a.CustomHairColor = SaveManager.ReadInt();
		a.HairStyle = (HairType)SaveManager.ReadByte();
		a.CurrentBeard = (BeardType)SaveManager.ReadByte();
		return a;
	}
}
