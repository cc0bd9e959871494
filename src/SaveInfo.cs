using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SaveInfo
{
    public void AddBoostCharmPC(int a0) { throw new System.NotImplementedException(); }
    public void AddCountryExp(int a0) { throw new System.NotImplementedException(); }
    public bool AddLimitSlot(int a0) { throw new System.NotImplementedException(); }
    public void AddSlotPC(int a0, SaveInfo.SlotPC a1) { throw new System.NotImplementedException(); }
    public int CurrentCountryLevel { get; set; }
    public ParliamentaryData.Policy CurrentPolicy { get; set; }
    public string DiscussionTitle { get; set; }
    public DragonData DragonData { get; set; }
    public void EnaCongraturations() { throw new System.NotImplementedException(); }
    public void FinalizeDiscussion() { throw new System.NotImplementedException(); }
    public List<ParliamentaryData.BoardMessage> GetBulletinBoardMessage { get; set; }
    public HumanData GetSlotWrapHuman(int a0) { throw new System.NotImplementedException(); }
    public void IncPlayersGeneration() { throw new System.NotImplementedException(); }
    public bool IsBoost { get; set; }
    public bool IsChanged { get; set; }
    public bool IsEmphasisFarm { get; set; }
    public bool IsWorkFarm { get; set; }
    public KingData KingData { get; set; }
    public void KingSelectPolicy(HumanData a0) { throw new System.NotImplementedException(); }
    public int LimitSlot { get; set; }
    public List<HumanData> ListEnaMembersFemale { get; set; }
    public List<HumanData> ListEnaMembersMale { get; set; }
    public void NpcEnaVoteFemale() { throw new System.NotImplementedException(); }
    public void NpcEnaVoteMale() { throw new System.NotImplementedException(); }
    public List<ParliamentaryData.Policy> OtherPolicys { get; set; }
    public uint PlayerId { get; set; }
    public string Policy2String(ParliamentaryData.Policy a0) { throw new System.NotImplementedException(); }
    public uint PregnancyTodayID { get; set; }
    public bool ResetBoost(float a0, bool a1) { throw new System.NotImplementedException(); }
    public void Save5792() { throw new System.NotImplementedException(); }
    public void SelectPolicy(HumanData a0, ParliamentaryData.Policy a1) { throw new System.NotImplementedException(); }
    public void SelectPolicy(HumanData a0) { throw new System.NotImplementedException(); }
    public void SelectPolicyAutoNPC() { throw new System.NotImplementedException(); }
    public void SetApprovalOrDisapproval(HumanData a0, bool a1) { throw new System.NotImplementedException(); }
    public void SetApprovalOrDisapprovalAutoNPC() { throw new System.NotImplementedException(); }
    public void SetSlotAccessory(int a0, AccessoryType a1, uint a2) { throw new System.NotImplementedException(); }
    public void SetSlotCostume(int a0, uint a1) { throw new System.NotImplementedException(); }
    public void SetSlotHairColor(int a0, int a1) { throw new System.NotImplementedException(); }
    public List<MonsterData> StockMonsters { get; set; }
    public ParliamentaryData.Policy TargetPolicy { get; set; }
    public HumanData TestNewPresident { get; set; }
    public ParliamentaryData.Resolution TestResolution() { throw new System.NotImplementedException(); }
    public GameDate Today { get; set; }
    public ManID TodayBorn { get; set; }
    public ManID TodayDead { get; set; }
    public ManID TomorrowDead { get; set; }
    public partial class SlotPC
    {
        public AccessoryData Accessory { get; set; }
        public AppearanceData Appearance { get; set; }
        public uint CostumeId { get; set; }
        public uint CostumeItemId { get; set; }
        public uint DefaultWeaponId { get; set; }
        public EnchantData Enchant { get; set; }
        public ProfileData Prof { get; set; }
        public void SetEnchant(EnchantData a0) { throw new System.NotImplementedException(); }
        public SlotPC(JobTitle a0, ProfileData a1, CostumeData a2, AccessoryData a3, AnimalData.Param[] a4, PersonalityData a5, NativeAbility a6, EnchantData a7, bool a8) { throw new System.NotImplementedException(); }
    }
}
