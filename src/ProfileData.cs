/*
 * Holds the lasting record of one person by ID: name, birth and death dates, sex, appearance,
 * parents, spouse and household IDs, all kept after death. Age and the life-stage flags are
 * computed on every read, from the birth date against WorldData's today, or against the death date
 * for the dead. Relations are stored as IDs and resolved through WorldData only when read. Every
 * mutator sets one static changeFlag shared by all profiles, which callers read through IsChanged
 * and clear with ChangeCancel. Save5792 and Load5792 must keep one fixed field order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 人物のプロフィール（生死にかかわらず残る）：名前、誕生日、性別、見た目、家族の関係
/// </summary>
[Serializable]
public partial class ProfileData
{
	/// <summary>
	/// IsMale and IsFemale accept both the adult and the child code, and ModelBaseName picks a name
	/// by age, not by which code is stored.
	/// </summary>
	public enum SexCode
	{
		Unknown,
		Male,
		Female,
		Boy,
		Girl,
	}

	public const int AgeAdult = 20;
	public const int AgeOld = 60;
	public const int AgeSchool = 6;

	/// <summary>
	/// Static, so one flag covers every ProfileData; a change to any profile marks the whole set as
	/// changed.
	/// </summary>
	private static bool changeFlag = false;

	private uint manId;
	private string name;
	private GameDate birthDay;
	/// <summary>
	/// Null means alive; IsLiving, LifeData and Age all depend on this.
	/// </summary>
	private GameDate deathDay = null;
	private SexCode sex;
	private AppearanceData appearance;
	private List<uint> parents = new List<uint>();
	/// <summary>
	/// Zero means no spouse; IsMarriaged also requires the spouse to be alive.
	/// </summary>
	private uint husbandId = 0;
	/// <summary>
	/// currentFamilyId is the household the person lives in now, and oldFamilyId is the one they
	/// were born into. oldFamilyId backs the family-name fallback and Brothers, and SetNewPerson
	/// sets it to zero.
	/// </summary>
	private uint currentFamilyId = 0;
	private uint oldFamilyId = 0;
	private bool isAdmission = false;
	private bool isGraduation = false;

	/// <summary>入植者</summary>
	public ProfileData(uint manId, string name, GameDate birthDay, int age, SexCode sex, AppearanceData appear)
	{
		this.manId = manId;
		this.name = name;
		this.birthDay = birthDay;
		this.sex = sex;
		// Settlers given no appearance get a random one, whereas the child constructor keeps
		// appear exactly as passed.
		this.appearance = appear ?? AppearanceData.CreateRandom();
		changeFlag = true;
	}

	/// <summary>familyId の家に生まれる子</summary>
	public ProfileData(uint manId, uint familyId, string name, GameDate birthDay, SexCode sex, AppearanceData appear)
	{
		this.manId = manId;
		this.name = name;
		this.birthDay = birthDay;
		this.sex = sex;
		this.appearance = appear;
		this.currentFamilyId = familyId;
		// A newborn starts with the same current and birth household.
		this.oldFamilyId = familyId;
		FamilyData family = WorldData.FindFamily(familyId);
		if (family != null) {
			// A new list is built from the family's parents, so later changes to the family's list
			// do not alter this profile. If the family is not found, parents stays empty.
			parents = new List<uint>(family.Parents);
		}
		changeFlag = true;
	}

	/// <summary>
	/// Used only by Load5792, which fills every field itself and does not raise changeFlag.
	/// </summary>
	private ProfileData() { }

	public static bool IsChanged
	{
		get { return changeFlag; }
		set { changeFlag = value; }
	}

	public static void ChangeCancel()
	{
		changeFlag = false;
	}

	/// <summary>新しく来た人として自分の世帯を持つ</summary>
	public void SetNewPerson(uint familyId)
	{
		currentFamilyId = familyId;
		// With the birth household set to zero, FamilyName and Brothers can rely only on the
		// current household.
		oldFamilyId = 0;
		changeFlag = true;
	}

	//========================================================================================
	// 名前
	//========================================================================================

	public uint ManId { get { return manId; } }
	public string Name { get { return name; } }

	public FamilyData CurFamilyData { get { return WorldData.FindFamily(currentFamilyId); } }

	public string FamilyName
	{
		get {
			// Falls back to the birth household when the current one is not found. If neither is
			// found, the result is empty and FullName is just the given name.
			FamilyData family = CurFamilyData ?? WorldData.FindFamily(oldFamilyId);
			return (family == null) ? string.Empty : family.FamilyName;
		}
	}

	public string FullName { get { return string.IsNullOrEmpty(FamilyName) ? name : name + " " + FamilyName; } }

	/// <summary>赤ん坊の名前を付け直す</summary>
	public bool BabyRename(string newName)
	{
		// Only the unborn and babies under one year can be renamed; an empty name, or anyone
		// older, returns false with no change.
		if (string.IsNullOrEmpty(newName) || !(IsBaby || IsFetus)) {
			return false;
		}
		name = newName;
		changeFlag = true;
		return true;
	}

	//========================================================================================
	// 生死と年齢
	//========================================================================================

	public GameDate BirthDay { get { return birthDay; } }
	public GameDate DeathDay { get { return deathDay; } }
	public bool IsLiving { get { return deathDay == null; } }

	public HumanData LifeData { get { return IsLiving ? WorldData.FindHuman(manId) : null; } }

	public void Kill(GameDate today)
	{
		// A new GameDate is built from today's value, so the death date is not the caller's
		// object.
		deathDay = new GameDate(today.Value);
		changeFlag = true;
	}

	/// <summary>生まれてからの年（亡くなった人は亡くなった時の年）</summary>
	public int Age
	{
		get {
			// The dead stop aging at their death date.
			GameDate now = IsLiving ? WorldData.SaveData.Today : deathDay;
			int days = GameDate.DiffDay(birthDay, now);
			// Days are capped at short.MaxValue because DayToYear takes a short. A birth date of
			// today or in the future gives 0.
			return (days <= 0) ? 0 : GameDate.DayToYear((short)Math.Min(days, short.MaxValue));
		}
	}

	/// <summary>
	/// The unborn have a birth date after today. Their Age is 0, yet they are not babies, toddlers
	/// or children.
	/// </summary>
	public bool IsFetus { get { return birthDay.Value > WorldData.SaveData.Today.Value; } }
	public bool IsBaby { get { return !IsFetus && Age < 1; } }
	public bool IsToddler { get { return !IsFetus && !IsBaby && Age < AgeSchool; } }
	/// <summary>
	/// Any born person under AgeAdult counts as a child, so babies and toddlers are included.
	/// </summary>
	public bool IsChild { get { return !IsFetus && !IsAdult; } }
	public bool IsAdult { get { return Age >= AgeAdult; } }
	public bool IsYoung { get { return Age >= 20 && Age < 30; } }
	/// <summary>
	/// Covers ages 10 to 29, so it overlaps IsYoung's 20 to 29.
	/// </summary>
	public bool IsPrime { get { return Age >= 10 && Age < 30; } }
	public bool IsOld { get { return Age >= AgeOld; } }

	public bool IsAdmission
	{
		get { return isAdmission; }
		set { isAdmission = value; changeFlag = true; }
	}

	public bool IsGraduation
	{
		get { return isGraduation; }
		set { isGraduation = value; changeFlag = true; }
	}

	/// <summary>
	/// A student has been admitted and not yet graduated; both flags start false.
	/// </summary>
	public bool IsStudent { get { return isAdmission && !isGraduation; } }

	public string AgeLevelText { get { return IsFetus ? string.Empty : Age.ToString(); } }

	/// <summary>you より先に生まれた</summary>
	public bool IsElder(ProfileData you)
	{
		// The comparison is strict, so two people born on the same day are not elder to each
		// other, and a null argument gives false.
		return you != null && birthDay.Value < you.birthDay.Value;
	}

	//========================================================================================
	// 性別
	//========================================================================================

	public SexCode Sex { get { return sex; } }
	public bool IsMale { get { return sex == SexCode.Male || sex == SexCode.Boy; } }
	public bool IsFemale { get { return sex == SexCode.Female || sex == SexCode.Girl; } }

	/// <summary>年齢と性別のモデル名</summary>
	public string ModelBaseName
	{
		get {
			if (IsAdult) {
				// Adults get the Male or Female enum name and everyone else gets Boy or Girl. An
				// Unknown sex falls to the female names because IsMale is false.
				return IsMale ? SexCode.Male.ToString() : SexCode.Female.ToString();
			}
			return IsMale ? SexCode.Boy.ToString() : SexCode.Girl.ToString();
		}
	}

	public FaceBaseType GetFaceBaseType { get { return IsBaby ? FaceBaseType.Baby : FaceBaseType.Human; } }
	/// <summary>
	/// The baby check comes first, then the adult check; everyone else, including toddlers and the
	/// unborn, gets child parts.
	/// </summary>
	public FacePartsType GetFacePartsType { get { return IsBaby ? FacePartsType.Baby : IsAdult ? FacePartsType.Adult : FacePartsType.Child; } }

	//========================================================================================
	// 家族
	//========================================================================================

	public uint CurrentFamilyId
	{
		get { return currentFamilyId; }
		set { currentFamilyId = value; changeFlag = true; }
	}

	public uint OldFamilyId
	{
		get { return oldFamilyId; }
		set { oldFamilyId = value; changeFlag = true; }
	}

	/// <summary>配偶者の ID</summary>
	public uint HusbandID
	{
		get { return husbandId; }
		set { husbandId = value; changeFlag = true; }
	}

	/// <summary>
	/// A dead spouse leaves husbandId set but makes IsMarriaged false.
	/// </summary>
	public bool IsMarriaged { get { return husbandId != 0 && WorldData.FindLifeHuman(husbandId) != null; } }

	/// <summary>
	/// Returns the stored list itself, so a caller's edits change the profile without raising
	/// changeFlag.
	/// </summary>
	public List<uint> Parents { get { return parents; } }

	/// <summary>自分が親の世帯の子</summary>
	public List<uint> Children
	{
		get {
			List<uint> list = new List<uint>();
			// Scans every family where this person is in the parent zone and merges their
			// children, skipping duplicates, so a child listed in two households appears once.
			foreach (FamilyData f in WorldData.ListFamilys) {
				if (f != null && f.IsParentZone(manId)) {
					foreach (uint id in f.Children) {
						if (!list.Contains(id)) { list.Add(id); }
					}
				}
			}
			return list;
		}
	}

	/// <summary>同じ親の世帯の他の子</summary>
	public List<uint> Brothers
	{
		get {
			// Siblings come from the birth household, not the current one; this person is removed
			// from the copied list.
			FamilyData family = WorldData.FindFamily(oldFamilyId);
			List<uint> list = (family == null) ? new List<uint>() : new List<uint>(family.Children);
			list.Remove(manId);
			return list;
		}
	}

	//========================================================================================
	// 見た目
	//========================================================================================

	public AppearanceData Appearance { get { return appearance; } }
	public AppearanceData.SkinColors SkinColor { get { return appearance.SkinColor; } }
	public int Eyes { get { return appearance.Eyes; } }
	public int Eyebrow { get { return appearance.Eyebrow; } }
	public int Mouth { get { return appearance.Mouth; } }
	public int OriginalHairColor { get { return appearance.OriginalHairColor; } }
	public int CustomHairColor { get { return appearance.CustomHairColor; } }
	public AppearanceData.HairType HairStyle { get { return appearance.HairStyle; } }
	public AppearanceData.BeardType CurrentBeard { get { return appearance.CurrentBeard; } }

	private bool changed(bool diff)
	{
		if (diff) {
			changeFlag = true;
		}
		return diff;
	}

	/// <summary>
	/// Each Change method writes the value even when it is equal, but returns true and raises
	/// changeFlag only if it differed.
	/// </summary>
	public bool ChangeSkinColor(AppearanceData.SkinColors v) { bool d = appearance.SkinColor != v; appearance.SkinColor = v; return changed(d); }
	public bool ChangeEyes(int v) { bool d = appearance.Eyes != v; appearance.Eyes = v; return changed(d); }
	public bool ChangeEyebrow(int v) { bool d = appearance.Eyebrow != v; appearance.Eyebrow = v; return changed(d); }
	public bool ChangeMouth(int v) { bool d = appearance.Mouth != v; appearance.Mouth = v; return changed(d); }
	/// <summary>
	/// Only the custom hair color changes; the original hair color is kept.
	/// </summary>
	public bool ChangeHairColor(int v) { bool d = appearance.CustomHairColor != v; appearance.CustomHairColor = v; return changed(d); }
	public bool ChangeHairStyle(AppearanceData.HairType v) { bool d = appearance.HairStyle != v; appearance.HairStyle = v; return changed(d); }
	public bool ChangeBeard(AppearanceData.BeardType v) { bool d = appearance.CurrentBeard != v; appearance.CurrentBeard = v; return changed(d); }

	//========================================================================================
	// 衣装
	//========================================================================================

	public bool IsCanEquipCostume(uint itemId)
	{
		// Item ID 0 means no costume and is always allowed.
		if (itemId == 0) {
			return true;
		}
		return IsCanEquipCostume(MasterCostume.CvtItem2Costume(itemId, IsMale));
	}

	/// <summary>赤ん坊は赤ん坊の衣装だけ、それ以外は人の衣装</summary>
	public bool IsCanEquipCostume(MasterCostume costume)
	{
		if (costume == null) {
			return false;
		}
		// Babies may wear only baby costumes; everyone else needs a human costume that is not a
		// baby one.
		return IsBaby ? costume.IsBaby : (costume.IsHuman && !costume.IsBaby);
	}

	//========================================================================================
	// セーブ
	//========================================================================================

	public void Save5792()
	{
		SaveManager.Write(manId);
		SaveManager.Write(name);
		AnimalData.WriteDate(birthDay);
		AnimalData.WriteDate(deathDay);
		SaveManager.Write((byte)sex);
		// A presence flag comes before the appearance data so that Load5792 knows whether to read
		// it.
		SaveManager.Write(appearance != null);
		if (appearance != null) {
			appearance.Save5792();
		}
		AnimalData.WriteIds(parents);
		SaveManager.Write(husbandId);
		SaveManager.Write(currentFamilyId);
		SaveManager.Write(oldFamilyId);
		SaveManager.Write(isAdmission);
		SaveManager.Write(isGraduation);
	}

	public static ProfileData Load5792()
	{
		ProfileData p = new ProfileData();
		// Fields are read in the same order Save5792 writes them; a change on one side needs the
		// matching change on the other.
		p.manId = SaveManager.ReadUInt();
		p.name = SaveManager.ReadString();
		p.birthDay = AnimalData.ReadDate();
		p.deathDay = AnimalData.ReadDate();
		p.sex = (SexCode)SaveManager.ReadByte();
		p.appearance = SaveManager.ReadBool() ? AppearanceData.Load5792() : null;
		// A null ID list is replaced with an empty one, so Parents is never null after loading.
		p.parents = AnimalData.ReadIds() ?? new List<uint>();
		p.husbandId = SaveManager.ReadUInt();
		p.currentFamilyId = SaveManager.ReadUInt();
		p.oldFamilyId = SaveManager.ReadUInt();
		p.isAdmission = SaveManager.ReadBool();
		p.isGraduation = SaveManager.ReadBool();
		return p;
	}
}
