using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Master
{
    public static string GetName(Master.Type a0) { throw new System.NotImplementedException(); }
    public static void AddAccessoryRecord(MasterAccessory a0) { throw new System.NotImplementedException(); }
    public static void AddBookRecord(MasterBook a0) { throw new System.NotImplementedException(); }
    public static void AddCostumeRecord(MasterCostume a0) { throw new System.NotImplementedException(); }
    public static void AddCropRecord(MasterCrop a0) { throw new System.NotImplementedException(); }
    public static void AddDistributionRecord(MasterDistribution a0) { throw new System.NotImplementedException(); }
    public static void AddDungeonLotteryRecord(MasterDungeonLottery a0) { throw new System.NotImplementedException(); }
    public static void AddDungeonRecord(MasterDungeon a0) { throw new System.NotImplementedException(); }
    public static void AddDungeonStageRecord(MasterDungeonStage a0) { throw new System.NotImplementedException(); }
    public static void AddEffectRecord(MasterEffect a0) { throw new System.NotImplementedException(); }
    public static void AddEnemyGroupRecord(MasterEnemyGroup a0) { throw new System.NotImplementedException(); }
    public static void AddEnemyLotteryRecord(MasterEnemyLottery a0) { throw new System.NotImplementedException(); }
    public static void AddEnemyRecord(MasterEnemy a0) { throw new System.NotImplementedException(); }
    public static void AddExpRecord(MasterExp a0) { throw new System.NotImplementedException(); }
    public static void AddFishLotteryRecord(MasterFishLottery a0) { throw new System.NotImplementedException(); }
    public static void AddFishRecord(MasterFish a0) { throw new System.NotImplementedException(); }
    public static void AddFoodRecord(MasterFood a0) { throw new System.NotImplementedException(); }
    public static void AddFortuneRecord(MasterFortune a0) { throw new System.NotImplementedException(); }
    public static void AddGachaRecord(MasterGacha a0) { throw new System.NotImplementedException(); }
    public static void AddGemRecord(MasterGem a0) { throw new System.NotImplementedException(); }
    public static void AddGuideBookRecord(MasterGuideBook a0) { throw new System.NotImplementedException(); }
    public static void AddGuideRecord(MasterGuide a0) { throw new System.NotImplementedException(); }
    public static void AddHistoryRecord(MasterHistory a0) { throw new System.NotImplementedException(); }
    public static void AddInteriorRecord(MasterInterior a0) { throw new System.NotImplementedException(); }
    public static void AddItemFusionRecord(MasterItemFusion a0) { throw new System.NotImplementedException(); }
    public static void AddItemLotteryRecord(MasterItemLottery a0) { throw new System.NotImplementedException(); }
    public static void AddItemRecord(MasterItem a0) { throw new System.NotImplementedException(); }
    public static void AddLimitedEventRecord(MasterLimitedEvent a0) { throw new System.NotImplementedException(); }
    public static void AddLocalNoticeRecord(MasterLocalNotice a0) { throw new System.NotImplementedException(); }
    public static void AddLoginbonusRecord(MasterLoginbonus a0) { throw new System.NotImplementedException(); }
    public static void AddMessageRecord(MasterMessage a0) { throw new System.NotImplementedException(); }
    public static void AddQuestRecord(MasterQuest a0) { throw new System.NotImplementedException(); }
    public static void AddRewardLotteryRecord(MasterRewardLottery a0) { throw new System.NotImplementedException(); }
    public static void AddShopRecord(MasterShop a0) { throw new System.NotImplementedException(); }
    public static void AddSkillRecord(MasterSkill a0) { throw new System.NotImplementedException(); }
    public static void AddTrapLotteryRecord(MasterTrapLottery a0) { throw new System.NotImplementedException(); }
    public static void AddTrapRecord(MasterTrap a0) { throw new System.NotImplementedException(); }
    public static void AddVersionRecord(MasterVersion a0) { throw new System.NotImplementedException(); }
    public static void AddWeaponRecord(MasterWeapon a0) { throw new System.NotImplementedException(); }
    public static List<MasterDistribution> Distribution { get; set; }
    public static MasterAccessory GetAccessoryRecord(uint a0) { throw new System.NotImplementedException(); }
    public static string GetCashDate(Master.Type a0) { throw new System.NotImplementedException(); }
    public static MasterCostume GetCostumeRecord(uint a0) { throw new System.NotImplementedException(); }
    public static List<MasterDistribution> GetDistributionRecords(uint a0) { throw new System.NotImplementedException(); }
    public static MasterDungeon GetDungeonRecord(AreaName a0) { throw new System.NotImplementedException(); }
    public static MasterGuide GetGuideRecord(uint a0) { throw new System.NotImplementedException(); }
    public static MasterItem GetItemRecord(uint a0) { throw new System.NotImplementedException(); }
    public static MasterLimitedEvent GetLimitedEventRecord() { throw new System.NotImplementedException(); }
    public static MasterQuest GetQuestRecord(uint a0) { throw new System.NotImplementedException(); }
    public static List<MasterShop> GetShopRecords(uint a0) { throw new System.NotImplementedException(); }
    public static MasterSkill GetSkillRecord(uint a0) { throw new System.NotImplementedException(); }
    public static MasterWeapon GetWeaponRecord(uint a0) { throw new System.NotImplementedException(); }
    public static List<MasterGuideBook> GuideBook { get; set; }
    public static List<MasterItem> Item { get; set; }
    public static List<MasterMessage> Message { get; set; }
    public static List<MasterQuest> Quest { get; set; }
    public static void SaveCash(Master.Type a0) { throw new System.NotImplementedException(); }
    public static MasterExp GetExpRecord(uint a0, int a1) { throw new System.NotImplementedException(); }
    public static int GetExpFromLevel(uint a0, int a1) { throw new System.NotImplementedException(); }
    public static int GetLevelFromExp(uint a0, int a1, int a2) { throw new System.NotImplementedException(); }
    public enum Type
    {
        Version,
        Skill,
        Weapon,
        Enemy,
        EnemyGroup,
        EnemyLottery,
        Trap,
        TrapLottery,
        Dungeon,
        DungeonStage,
        DungeonLottery,
        Item,
        ItemLottery,
        ItemFusion,
        RewardLottery,
        Shop,
        Crop,
        Exp,
        Costume,
        Accessory,
        Fish,
        FishLottery,
        Loginbonus,
        Quest,
        Message,
        Fortune,
        Food,
        Guide,
        Book,
        Distribution,
        History,
        GuideBook,
        Gem,
        LimitedEvent,
        LocalNotice,
        Effect,
        Interior,
        Gacha,
    }
}
