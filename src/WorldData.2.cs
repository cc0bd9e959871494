using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class WorldData
{
    public static AchievementData Achievement { get; set; }
    public static bool AddSkipCount(int a0) { throw new System.NotImplementedException(); }
    public static bool alreadySavedVersion { get; set; }
    public static string AppVersion { get; set; }
    public static List<AreaName> areaFreeHouseNormal { get; set; }
    public static void CancelWaitDraw(AnimalData a0) { throw new System.NotImplementedException(); }
    public static bool changedWeather { get; set; }
    public static bool changeFreeHouse { get; set; }
    public static void CleanOfflineCache() { throw new System.NotImplementedException(); }
    public static void ClearEventWarp() { throw new System.NotImplementedException(); }
    public static CompanyData Companys { get; set; }
    public static int CountActiveAnimals() { throw new System.NotImplementedException(); }
    public static int CountFreeHouseNormal { get; set; }
    public static WeatherData.WeatherType CurrentWeather { get; set; }
    public static Dictionary<uint, ProfileData> DicProfiles { get; set; }
    public static Dictionary<WorldData.SortType, WorldData.DelegateSort> dicSortDelegate { get; set; }
    public static DropData DropData { get; set; }
    public static PartyManager DungeonPartys { get; set; }
    public static void EraseAnimalView(HumanData a0) { throw new System.NotImplementedException(); }
    public static FarmData FarmDatas { get; set; }
    public static string fileNameAchievement { get; set; }
    public static string fileNameAnimal0 { get; set; }
    public static string fileNameAnimal1 { get; set; }
    public static string fileNameAnimal2 { get; set; }
    public static string fileNameAnimal3 { get; set; }
    public static string fileNameAnimal4 { get; set; }
    public static string fileNameAnimal5 { get; set; }
    public static string fileNameBattle { get; set; }
    public static string fileNameCompany { get; set; }
    public static string fileNameDelFamily { get; set; }
    public static string fileNameFamily { get; set; }
    public static string fileNameFreeHouse { get; set; }
    public static string fileNameGarden { get; set; }
    public static string fileNameHistory { get; set; }
    public static string fileNameParty { get; set; }
    public static string fileNameProfile { get; set; }
    public static string fileNameSave { get; set; }
    public static string fileNameTelop { get; set; }
    public static string fileNameTutorial { get; set; }
    public static string fileNameVersion { get; set; }
    public static string fileNameWeather { get; set; }
    public static string fileNameWedding { get; set; }
    public static int FrameCount { get; set; }
    public static AreaName FreeHouse { get; set; }
    public static WorldData.funcSaveProc[] functionsBattleSaveProc { get; set; }
    public static WorldData.funcSaveProc[] functionsDungeonSaveProc { get; set; }
    public static WorldData.funcSaveProc[] functionsLocalSavePC { get; set; }
    public static WorldData.funcSaveProc[] functionsSaveProc { get; set; }
    public static AnimalData GetActiveAnimal() { throw new System.NotImplementedException(); }
    public static int GetAreaTraffic(AreaName a0) { throw new System.NotImplementedException(); }
    public static HumanData GetGossipEnaKing { get; set; }
    public static HumanData GetGossipEnaQueen { get; set; }
    public static HumanData GetJudgeA { get; set; }
    public static HumanData GetJudgeB { get; set; }
    public static HumanData GetJudgeC { get; set; }
    public static int GetLayer(WorldData.Layer a0) { throw new System.NotImplementedException(); }
    public static HistoryData History { get; set; }
    public static void InitBoostCom(string a0) { throw new System.NotImplementedException(); }
    public static void InitialCleanupWorldData() { throw new System.NotImplementedException(); }
    public static bool IsBoost { get; set; }
    public static bool isChangeActiveList { get; set; }
    public static bool IsDelayDrawing(AnimalData a0) { throw new System.NotImplementedException(); }
    public static bool IsGuideView { get; set; }
    public static bool IsItemView { get; set; }
    public static bool IsLoginBonus { get; set; }
    public static bool IsMail { get; set; }
    public static bool IsMakingInitialData { get; set; }
    public static bool IsPauseShop { get; set; }
    public static bool IsSkipping { get; set; }
    public static bool IsTalk { get; set; }
    public static bool IsWarpEvent { get; set; }
    public static List<AnimalData> ListAnimals { get; set; }
    public static List<BattleData> ListBattles { get; set; }
    public static List<AnimalData> ListDelayViewMember { get; set; }
    public static List<FamilyData> ListDelFamilys { get; set; }
    public static List<FamilyData> ListFamilys { get; set; }
    public static List<AnimalData> listWaitDraw { get; set; }
    public static List<AnimalData> loadAnimals5792(string a0) { throw new System.NotImplementedException(); }
    public static AreaName LoadCurrentAreaName { get; set; }
    public static void LoadCurrentAreaScene() { throw new System.NotImplementedException(); }
    public static Dictionary<string, string> MakeSkipParam() { throw new System.NotImplementedException(); }
    public static void MarriageHumans(HumanData a0, HumanData a1, AreaName a2) { throw new System.NotImplementedException(); }
    public static string MyAccountName { get; set; }
    public static uint MyAccountNumber { get; set; }
    public static AreaName NewPortArea { get; set; }
    public static void PauseAllAnimals(WorldData.PauseMode a0) { throw new System.NotImplementedException(); }
    public static void PauseEventWarp() { throw new System.NotImplementedException(); }
    public static HumanData PeekActiveHuman() { throw new System.NotImplementedException(); }
    public static int PeekLocalMatchOld(uint a0) { throw new System.NotImplementedException(); }
    public static void PushFreeHouse(AreaName a0, HumanData a1) { throw new System.NotImplementedException(); }
    public static void ResetWaitDraw() { throw new System.NotImplementedException(); }
    public static void ResumeAllAnimals(WorldData.PauseMode a0) { throw new System.NotImplementedException(); }
    public static void SaveAccount(string a0, string a1, int a2, object a3, bool a4) { throw new System.NotImplementedException(); }
    public static void SaveCurrentAreaName(AreaName a0) { throw new System.NotImplementedException(); }
    public static SaveInfo SaveData { get; set; }
    public static bool saveListActiveAnimals() { throw new System.NotImplementedException(); }
    public static void SaveProcInitialyze(bool a0) { throw new System.NotImplementedException(); }
    public static int saveTempBegin { get; set; }
    public static int saveTempCheck { get; set; }
    public static SaveVersion saveVersionId { get; set; }
    public static HumanData ScanFriendTodaySinpu() { throw new System.NotImplementedException(); }
    public static HumanData ScanFriendTodaySinro() { throw new System.NotImplementedException(); }
    public static HumanData ScanMosyu(ScheduleSystem.EventLabel a0) { throw new System.NotImplementedException(); }
    public static TelopData TelopMessages { get; set; }
    public static TutorialData TutorialInfo { get; set; }
    public static Dictionary<AreaData.WeatherZone, WeatherData> Weathers { get; set; }
    public static WeddingData WeddingSchedules { get; set; }
    public static void EraseAnimalView(AnimalData a0) { throw new System.NotImplementedException(); }
    public static bool SavePC() { throw new System.NotImplementedException(); }
    public enum Tag
    {
        Mine,
        Herb,
        Feed,
    }
    public enum Layer
    {
        FaceCamera,
    }
    public enum SortType
    {
        ExplorePointYearDescendingOrder,
        JobPointYearDescendingOrder,
    }
    public delegate bool funcSaveProc();
    public delegate int DelegateSort(HumanData a0, HumanData a1);
    public enum PauseMode
    {
        WaitBattle,
        Battle,
        Shop,
        Guide,
        Ranking,
        Item,
        ItemFusion,
        Mission,
        Etc,
        Alert,
        Equip,
    }
}
