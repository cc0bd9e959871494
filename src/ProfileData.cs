using System;
using System.Collections.Generic;
using UnityEngine;

public partial class ProfileData
{
    public int Age { get; set; }
    public static int AgeAdult { get; set; }
    public string AgeLevelText { get; set; }
    public static int AgeOld { get; set; }
    public AppearanceData Appearance { get; set; }
    public bool BabyRename(string a0) { throw new System.NotImplementedException(); }
    public GameDate BirthDay { get; set; }
    public List<uint> Brothers { get; set; }
    public bool ChangeBeard(AppearanceData.BeardType a0) { throw new System.NotImplementedException(); }
    public static void ChangeCancel() { throw new System.NotImplementedException(); }
    public bool ChangeEyebrow(int a0) { throw new System.NotImplementedException(); }
    public bool ChangeEyes(int a0) { throw new System.NotImplementedException(); }
    public bool ChangeHairColor(int a0) { throw new System.NotImplementedException(); }
    public bool ChangeHairStyle(AppearanceData.HairType a0) { throw new System.NotImplementedException(); }
    public bool ChangeMouth(int a0) { throw new System.NotImplementedException(); }
    public bool ChangeSkinColor(AppearanceData.SkinColors a0) { throw new System.NotImplementedException(); }
    public List<uint> Children { get; set; }
    public FamilyData CurFamilyData { get; set; }
    public AppearanceData.BeardType CurrentBeard { get; set; }
    public uint CurrentFamilyId { get; set; }
    public int CustomHairColor { get; set; }
    public GameDate DeathDay { get; set; }
    public int Eyebrow { get; set; }
    public int Eyes { get; set; }
    public string FamilyName { get; set; }
    public string FullName { get; set; }
    public FaceBaseType GetFaceBaseType { get; set; }
    public FacePartsType GetFacePartsType { get; set; }
    public AppearanceData.HairType HairStyle { get; set; }
    public uint HusbandID { get; set; }
    public bool IsAdmission { get; set; }
    public bool IsAdult { get; set; }
    public bool IsBaby { get; set; }
    public bool IsCanEquipCostume(uint a0) { throw new System.NotImplementedException(); }
    public static bool IsChanged { get; set; }
    public bool IsChild { get; set; }
    public bool IsElder(ProfileData a0) { throw new System.NotImplementedException(); }
    public bool IsFemale { get; set; }
    public bool IsFetus { get; set; }
    public bool IsGraduation { get; set; }
    public bool IsLiving { get; set; }
    public bool IsMale { get; set; }
    public bool IsMarriaged { get; set; }
    public bool IsOld { get; set; }
    public bool IsPrime { get; set; }
    public bool IsStudent { get; set; }
    public bool IsToddler { get; set; }
    public bool IsYoung { get; set; }
    public void Kill(GameDate a0) { throw new System.NotImplementedException(); }
    public HumanData LifeData { get; set; }
    public string ModelBaseName { get; set; }
    public int Mouth { get; set; }
    public string Name { get; set; }
    public uint OldFamilyId { get; set; }
    public int OriginalHairColor { get; set; }
    public List<uint> Parents { get; set; }
    public void SetNewPerson(uint a0) { throw new System.NotImplementedException(); }
    public ProfileData.SexCode Sex { get; set; }
    public AppearanceData.SkinColors SkinColor { get; set; }
    public ProfileData(uint a0, string a1, GameDate a2, int a3, ProfileData.SexCode a4, AppearanceData a5) { throw new System.NotImplementedException(); }
    public ProfileData(uint a0, uint a1, string a2, GameDate a3, ProfileData.SexCode a4, AppearanceData a5) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public bool IsCanEquipCostume(MasterCostume a0) { throw new System.NotImplementedException(); }
    public enum SexCode
    {
        Unknown,
        Girl,
        Boy,
        Male,
        Female,
    }
}
