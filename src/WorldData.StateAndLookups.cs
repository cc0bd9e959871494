/*
 * Holds the whole game world as static state, together with the routines around it. That state
 * covers the loaded parts, session flags, save file names and the lists of save steps. Load reads
 * each part file back in save order. Pause counters switch animal views off and on, and
 * round-robin pickers hand out active NPCs. Lookups cover homes, judges, the funeral chief and the
 * weather. Load, CreateEmptyWorld and InitialCleanupWorldData replace or reset this shared state,
 * so the rest of the code assumes one of them has run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class WorldData
{
    //=== データ本体
    public static SaveInfo SaveData { get; set; }
    public static CompanyData Companys { get; set; }
    public static AchievementData Achievement { get; set; }
    public static HistoryData History { get; set; }
    public static List<AnimalData> ListAnimals { get; set; }
    public static List<FamilyData> ListFamilys { get; set; }
    public static List<FamilyData> ListDelFamilys { get; set; }
    public static Dictionary<uint, ProfileData> DicProfiles { get; set; }
    public static DropData DropData { get; set; }
    public static PartyManager DungeonPartys { get; set; }
    public static FarmData FarmDatas { get; set; }
    public static TelopData TelopMessages { get; set; }
    public static TutorialData TutorialInfo { get; set; }
    public static WeddingData WeddingSchedules { get; set; }
    public static List<BattleData> ListBattles { get; set; }
    public static Dictionary<AreaData.WeatherZone, WeatherData> Weathers { get; set; }
    /// <summary> 空き家（普通の家） </summary>
    public static List<AreaName> areaFreeHouseNormal { get; set; }
    /// <summary>
    /// Maps each SortType to the HumanData comparison to use; a SortType without an entry here has
    /// no delegate to look up.
    /// </summary>
    public static Dictionary<WorldData.SortType, WorldData.DelegateSort> dicSortDelegate = new Dictionary<SortType, DelegateSort>() {
        { SortType.ExplorePointYearDescendingOrder, HumanData.SortExplorePointYearDescendingOrder },
        { SortType.JobPointYearDescendingOrder, HumanData.SortJobPointYearDescendingOrder },
    };

    //=== 状態
    public static bool alreadySavedVersion { get; set; }
    /// <summary>
    /// Set by Load from the version file text; Load continues only when it is the current version
    /// and IsNewSave5792 holds.
    /// </summary>
    public static SaveVersion saveVersionId { get; set; }
    public static int saveTempBegin { get; set; }
    public static int saveTempCheck { get; set; }
    public static bool changedWeather { get; set; }
    /// <summary>
    /// Set whenever FreeHouse hands out a home or PushFreeHouse adds one.
    /// </summary>
    public static bool changeFreeHouse { get; set; }
    public static bool isChangeActiveList { get; set; }
    public static bool IsMakingInitialData { get; set; }
    public static bool IsSkipping { get; set; }
    public static bool IsTalk { get; set; }
    public static bool IsLoginBonus { get; set; }
    public static bool IsMail { get; set; }
    public static bool IsWarpEvent { get; set; }
    public static bool IsBoost { get; set; }
    /// <summary> 1秒あたりのフレーム数（NPC処理量の調整に使う） </summary>
    public static int FrameCount { get; set; }
    /// <summary>
    /// Used by CurrentWeather as the area when there is no PlayerData.
    /// </summary>
    public static AreaName NewPortArea { get; set; }
    public static string AppVersion { get; set; }
    public static string MyAccountName { get; set; }
    public static uint MyAccountNumber { get; set; }

    //=== ファイル名
    public static readonly string fileNameVersion = "save_version";
    public static readonly string fileNameSave = "save_d";
    public static readonly string fileNameProfile = "profile_d";
    public static readonly string fileNameFamily = "family_d";
    public static readonly string fileNameDelFamily = "delfamily_d";
    public static readonly string fileNameFreeHouse = "freehouse_d";
    public static readonly string fileNameCompany = "company_d";
    public static readonly string fileNameAnimal0 = "animal0_d";
    public static readonly string fileNameAnimal1 = "animal1_d";
    public static readonly string fileNameAnimal2 = "animal2_d";
    public static readonly string fileNameAnimal3 = "animal3_d";
    public static readonly string fileNameAnimal4 = "animal4_d";
    public static readonly string fileNameAnimal5 = "animal5_d";
    public static readonly string fileNameGarden = "garden_d";
    public static readonly string fileNameParty = "party_d";
    public static readonly string fileNameWedding = "wedding_d";
    public static readonly string fileNameWeather = "weather_d";
    public static readonly string fileNameTutorial = "tutorial_d";
    public static readonly string fileNameTelop = "telop_d";
    public static readonly string fileNameBattle = "battle_d";
    public static readonly string fileNameAchievement = "achievement_d";
    public static readonly string fileNameHistory = "history_d";
    public static readonly string fileNameActive = "active_d";
    public static readonly string fileNameDrop = "drop_d";

    //=== セーブ手順
    public delegate bool funcSaveProc();

    /// <summary> 全体セーブ（Save） </summary>
    public static readonly funcSaveProc[] functionsSaveProc = new funcSaveProc[] {
        saveProcVersion,
        saveProcControl,
        saveProcProfile,
        saveProcFamilys,
        saveProcFreeHouse,
        saveProcCompany,
        saveProcAnimals,
        saveProcFarm,
        saveProcDrop,
        saveProcDungeon,
        saveProcWedding,
        saveProcWeather,
        saveProcTutorial,
        saveProcTelop,
        saveProcBattle,
        saveProcAchievement,
        saveProcHistory,
        saveProcActive,
    };

    /// <summary> プレイヤーの簡易セーブ（SavePC） </summary>
    public static readonly funcSaveProc[] functionsLocalSavePC = new funcSaveProc[] {
        saveProcVersion,
        SaveFilePC,
    };

    /// <summary> 戦闘のターン毎のセーブ（SaveBattle） </summary>
    public static readonly funcSaveProc[] functionsBattleSaveProc = new funcSaveProc[] {
        saveProcVersion,
        saveProcControl,
        saveProcAnimals0,
        saveProcAnimals1,
        saveProcAnimals2,
        saveProcAnimals3,
        saveProcAnimals4,
        saveProcAnimals5,
        saveProcBattle,
        saveProcAchievement,
    };

    /// <summary> ダンジョン内のセーブ（SaveDungeon） </summary>
    public static readonly funcSaveProc[] functionsDungeonSaveProc = new funcSaveProc[] {
        saveProcVersion,
        saveProcControl,
        saveProcAnimals0,
        saveProcAnimals1,
        saveProcAnimals2,
        saveProcAnimals3,
        saveProcAnimals4,
        saveProcAnimals5,
        saveProcDungeon,
        saveProcDrop,
        saveProcBattle,
    };

    /// <summary>
    /// Starts a save pass: marks its begin so only this pass finalizes, and drops temp files a
    /// broken pass left. A server save writes every part, changed or not.
    /// </summary>
    public static void SaveProcInitialyze(bool isServerSave)
    {
        saveTempBegin = saveTempCheck;
        GameSystem.Instance.FileManager.ClearSaveTemp();
        if (isServerSave) {
            alreadySavedVersion = false;
        }
    }

    /// <summary> 有効な人やモンスターの一覧（ID） </summary>
    public static bool saveListActiveAnimals()
    {
        // Fails without writing when the file can't be created. Only animals with IsActive set are
        // listed, by AnimalId, behind a ushort count that loadParts reads back with ReadUShort.
        if (!SaveManager.CreateOpen(fileNameActive)) { return false; }
        List<AnimalData> list = ListAnimals.FindAll(a => a.IsActive);
        bool r = SaveManager.Write((ushort)list.Count);
        // The loop stops at the first failed write, and the file is closed either way before the
        // result is returned.
        for (int i = 0; r && i < list.Count; i++) {
            r = SaveManager.Write(list[i].AnimalId);
        }
        SaveManager.CloseSave();
        return r;
    }

    public static bool SavePC()
    {
        return SavePC(true, false);
    }

    //=== ロード

    /// <summary>
    /// Loads the saved world: the version file, every part file in the order Save writes them,
    /// the player's quick save over them, then the residents' checksums. False when there is no
    /// save, it is of a version this reader does not know, a part is missing or broken, or a
    /// checksum fails (a new world is made then).
    /// </summary>
    public static bool Load()
    {
        FileManager fm = GameSystem.Instance.FileManager;
        string ver = fm.ReadVersionText(fileNameVersion);
        // No version text means there is no save at all.
        if (ver == null) { return false; }
        saveVersionId = new SaveVersion(ver);
        // Both checks must pass; any other layout is never read, and the caller makes a new world
        // instead.
        if (!saveVersionId.IsCurrentVersion || !saveVersionId.IsNewSave5792) { return false; }

        // An exception thrown while reading a part is logged and turned into false; the finally
        // closes the reader on every path, the early return included.
        try {
            if (!loadParts()) { return false; }
            loadPC(true);
        } catch (Exception e) {
            Debug.LogWarning("WorldData.Load : " + e.Message);
            return false;
        } finally {
            SaveManager.Dispose();
        }

        // Checksums are tested only after the reader is disposed; a failure is reported through
        // ValbenixKPI.SendBrokenSave before returning false.
        if (!testLoadSumList(ListAnimals)) {
            ValbenixKPI.SendBrokenSave();
            return false;
        }

        // The cached human and player belong to the animals list that was just replaced, so they
        // are dropped.
        cacheHuman = null;
        cachePlayer = null;
        Companys.CleanupListHuman();
        alreadySavedVersion = false;
        isDisableSimpleSavePC = false;
        return true;
    }

    /// <summary>
    /// Reads each part file in turn. A required file that fails OpenRead aborts with false and
    /// leaves the statics assigned so far in place. SaveData is read first because the animal step
    /// stores stock monsters into it.
    /// </summary>
    static bool loadParts()
    {
        if (!SaveManager.OpenRead(fileNameSave)) { return false; }
        SaveData = SaveInfo.Load5792();

        if (!SaveManager.OpenRead(fileNameProfile)) { return false; }
        DicProfiles = new Dictionary<uint, ProfileData>();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            uint key = SaveManager.ReadUInt();
            // A repeated key overwrites the earlier profile instead of throwing.
            DicProfiles[key] = SaveManager.ReadObject<ProfileData>();
        }

        if (!SaveManager.OpenRead(fileNameFamily)) { return false; }
        ListFamilys = readFamilys();
        // The deleted-families file is optional; when it can't be opened the list starts empty.
        ListDelFamilys = SaveManager.OpenRead(fileNameDelFamily) ? readFamilys() : new List<FamilyData>();

        if (!SaveManager.OpenRead(fileNameFreeHouse)) { return false; }
        areaFreeHouseNormal = new List<AreaName>();
        // The count and each area are ushorts, so AreaName values come back as the numbers that
        // were saved.
        for (int i = 0, n = SaveManager.ReadUShort(); i < n; i++) {
            areaFreeHouseNormal.Add((AreaName)SaveManager.ReadUShort());
        }

        if (!SaveManager.OpenRead(fileNameCompany)) { return false; }
        Companys = CompanyData.Load5792();

        // Animals come from six files. Those marked IsStockSave stay out of ListAnimals and go to
        // SaveData.StockMonsters as monsters: 10 animals with 2 stock-saved leave 8 in ListAnimals
        // and 2 in stock.
        ListAnimals = new List<AnimalData>();
        List<MonsterData> stock = new List<MonsterData>();
        foreach (string name in new string[] { fileNameAnimal0, fileNameAnimal1, fileNameAnimal2, fileNameAnimal3, fileNameAnimal4, fileNameAnimal5 }) {
            List<AnimalData> list = loadAnimals5792(name);
            if (list == null) { return false; }
            foreach (AnimalData a in list) {
                if (a.IsStockSave) { stock.Add(a.GetMonster); } else { ListAnimals.Add(a); }
            }
        }
        // An empty stock list is stored as null, not as an empty list.
        SaveData.StockMonsters = stock.Count > 0 ? stock : null;

        if (!SaveManager.OpenRead(fileNameGarden)) { return false; }
        FarmDatas = FarmData.Load5792();

        DropData = DropData.Load();

        if (!SaveManager.OpenRead(fileNameParty)) { return false; }
        DungeonPartys = PartyManager.Load5792();

        if (!SaveManager.OpenRead(fileNameWedding)) { return false; }
        WeddingSchedules = WeddingData.Load5792();

        if (!SaveManager.OpenRead(fileNameWeather)) { return false; }
        Weathers = new Dictionary<AreaData.WeatherZone, WeatherData>();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            // Each entry is a zone byte followed by that zone's weather; a repeated zone keeps the
            // last one read.
            AreaData.WeatherZone zone = (AreaData.WeatherZone)SaveManager.ReadByte();
            Weathers[zone] = WeatherData.Load5792();
        }

        if (!SaveManager.OpenRead(fileNameTutorial)) { return false; }
        TutorialInfo = TutorialData.Load5792();

        if (!SaveManager.OpenRead(fileNameTelop)) { return false; }
        TelopMessages = TelopData.Load5792();

        if (!SaveManager.OpenRead(fileNameBattle)) { return false; }
        ListBattles = new List<BattleData>();
        for (int i = 0, n = SaveManager.ReadUShort(); i < n; i++) {
            // A false flag marks an empty slot, which is kept as null so the list keeps its saved
            // length and positions.
            ListBattles.Add(SaveManager.ReadBool() ? SaveManager.ReadObject<BattleData>() : null);
        }

        if (!SaveManager.OpenRead(fileNameAchievement)) { return false; }
        Achievement = AchievementData.Load5792();

        if (!SaveManager.OpenRead(fileNameHistory)) { return false; }
        History = HistoryData.Load5792();

        // Read last because the ids are resolved against the animals loaded above. The file is
        // optional, and ids that match no animal are skipped.
        if (SaveManager.OpenRead(fileNameActive)) {
            for (int i = 0, n = SaveManager.ReadUShort(); i < n; i++) {
                AnimalData a = FindAnimal(SaveManager.ReadUInt());
                if (a != null) { a.IsActive = true; }
            }
        }
        SaveManager.Dispose();
        return true;
    }

    static List<FamilyData> readFamilys()
    {
        List<FamilyData> list = new List<FamilyData>();
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            list.Add(SaveManager.ReadObject<FamilyData>());
        }
        return list;
    }

    /// <summary> ushort count + animals (the mirror of saveAnimals5792). Null when the file is missing </summary>
    public static List<AnimalData> loadAnimals5792(string fname)
    {
        if (!SaveManager.OpenRead(fname)) { return null; }
        List<AnimalData> list = new List<AnimalData>();
        for (int i = 0, n = SaveManager.ReadUShort(); i < n; i++) {
            list.Add(SaveManager.ReadObject<AnimalData>());
        }
        SaveManager.CloseRead();
        return list;
    }

    //=== 一時停止

    static Dictionary<PauseMode, int> pauseCounts = new Dictionary<PauseMode, int>();

    /// <summary>
    /// A mode that was never paused has no entry and counts as 0.
    /// </summary>
    static int pauseCount(PauseMode mode)
    {
        int n;
        return pauseCounts.TryGetValue(mode, out n) ? n : 0;
    }

    /// <summary> 何かの理由で止まっているか </summary>
    public static bool IsPauseAnimals
    {
        // True while any reason has a count above zero.
        get {
            foreach (var p in pauseCounts) { if (p.Value > 0) { return true; } }
            return false;
        }
    }

    public static bool IsPauseShop { get { return pauseCount(PauseMode.Shop) > 0; } }
    public static bool IsItemView { get { return pauseCount(PauseMode.Item) > 0; } }
    public static bool IsGuideView { get { return pauseCount(PauseMode.Guide) > 0; } }

    /// <summary> Pauses for this reason: the drawn animals stop moving until every reason is resumed </summary>
    public static void PauseAllAnimals(WorldData.PauseMode mode)
    {
        // Counts nest: two pauses for the same mode need two resumes.
        pauseCounts[mode] = pauseCount(mode) + 1;
        setEnableViews(false);
    }

    public static void ResumeAllAnimals(WorldData.PauseMode mode)
    {
        // A resume with no matching pause leaves the count at zero. Views come back only when
        // every count is zero: after Pause(Shop), Pause(Item) and Resume(Shop) they stay off until
        // Resume(Item).
        if (pauseCount(mode) > 0) { pauseCounts[mode] = pauseCount(mode) - 1; }
        if (!IsPauseAnimals) { setEnableViews(true); }
    }

    static void setEnableViews(bool enable)
    {
        // Does nothing before a world exists; animals without a view object are skipped.
        if (ListAnimals == null) { return; }
        foreach (AnimalData a in ListAnimals) {
            if (a.ViewObject != null) { a.ViewObject.enabled = enable; }
        }
    }

    public static void PauseEventWarp()
    {
        IsWarpEvent = true;
        GameSystem.Instance.IsPause = true;
    }

    public static void ClearEventWarp()
    {
        // Only the warp flag is cleared; GameSystem.Instance.IsPause stays as PauseEventWarp set
        // it.
        IsWarpEvent = false;
    }

    //=== 有効な動物（NPCの巡回）

    static int activeIndex = 0;

    static List<AnimalData> activeAnimals
    {
        // Builds a new list on every read, so its order and size follow ListAnimals at that
        // moment.
        get { return ListAnimals.FindAll(a => a.IsActive && a.IsLiving); }
    }

    public static int CountActiveAnimals()
    {
        return activeAnimals.Count;
    }

    /// <summary> 有効な動物を一体ずつ順番に返す。いなければ null </summary>
    public static AnimalData GetActiveAnimal()
    {
        List<AnimalData> list = activeAnimals;
        if (list.Count == 0) { return null; }
        // The index moves before it is used and wraps with the current count, so it stays in range
        // if the list shrank. With three active animals, calls return positions 1, 2, 0, 1 and so
        // on.
        activeIndex = (activeIndex + 1) % list.Count;
        return list[activeIndex];
    }

    /// <summary>
    /// Kept apart from activeIndex so walking the humans doesn't disturb the walk over all animals.
    /// </summary>
    static int activeHumanIndex = 0;

    /// <summary> 有効な生きている人を一人ずつ順番に返す。いなければ null </summary>
    public static HumanData PeekActiveHuman()
    {
        // Same stepping as GetActiveAnimal, but only over living, active humans.
        List<AnimalData> list = ListAnimals.FindAll(a => a.IsActive && a.IsHuman && a.IsLiving);
        if (list.Count == 0) { return null; }
        activeHumanIndex = (activeHumanIndex + 1) % list.Count;
        return list[activeHumanIndex].GetHuman;
    }

    //=== 表示待ち

    public static List<AnimalData> listWaitDraw = new List<AnimalData>();

    /// <summary> 表示を待っている動物 </summary>
    public static List<AnimalData> ListDelayViewMember { get { return listWaitDraw; } }

    public static bool IsDelayDrawing(AnimalData man)
    {
        // Matches by AnimalId, so a different object for the same animal still counts as waiting.
        return listWaitDraw != null && listWaitDraw.FindIndex(a => a.AnimalId == man.AnimalId) >= 0;
    }

    public static void CancelWaitDraw(AnimalData man)
    {
        if (listWaitDraw != null) { listWaitDraw.RemoveAll(a => a.AnimalId == man.AnimalId); }
    }

    public static void ResetWaitDraw()
    {
        // Replaces the list instead of clearing it; a list obtained earlier through
        // ListDelayViewMember keeps its old entries.
        listWaitDraw = new List<AnimalData>();
    }

    public static void EraseAnimalView(HumanData man)
    {
        EraseAnimalView((AnimalData)man);
    }

    /// <summary> 描かれている姿を消す（待ちからも外す） </summary>
    public static void EraseAnimalView(AnimalData man)
    {
        // Taken off the wait list first, so the animal no longer counts as waiting to be drawn.
        CancelWaitDraw(man);
        if (man.ViewObject != null) {
            UnityEngine.Object.Destroy(man.ViewObject.gameObject);
            // Nulling the reference lets later ViewObject checks see there is no view; Unity
            // destroys the object itself at the end of the frame.
            man.ViewObject = null;
        }
    }

    /// <summary> その場所にいる人やモンスターの数（0..49） </summary>
    public static int GetAreaTraffic(AreaName area)
    {
        // Counts above 49 are capped: 60 animals in the area give 49.
        return Math.Min(GetAreaAnimals(area).Count, 49);
    }

    /// <summary> レイヤー番号（ユーザーレイヤーは 8 から） </summary>
    public static int GetLayer(WorldData.Layer layer)
    {
        // FaceCamera, the first Layer value, maps to 8.
        return 8 + (int)layer;
    }

    //=== 人を探す

    /// <summary> 評議会の審判役（議員の一人目から三人目） </summary>
    static HumanData getJudge(int index)
    {
        List<HumanData> members = Companys.Leaders.Members;
        if (members == null) { return null; }
        // Dead and null members are dropped before indexing, so the judges are the first three
        // living members in order. With members [dead A, B, C], JudgeA is B, JudgeB is C and
        // JudgeC is null.
        List<HumanData> living = members.FindAll(h => h != null && h.IsLiving);
        return index < living.Count ? living[index] : null;
    }

    public static HumanData GetJudgeA { get { return getJudge(0); } }
    public static HumanData GetJudgeB { get { return getJudge(1); } }
    public static HumanData GetJudgeC { get { return getJudge(2); } }

    /// <summary> 美男美女コンテストの優勝者 </summary>
    public static HumanData GetGossipEnaKing { get { return FindLifeHuman(SaveData.EnaKingId); } }
    public static HumanData GetGossipEnaQueen { get { return FindLifeHuman(SaveData.EnaQueenId); } }

    static HumanData scanBestFriend(HumanData man)
    {
        if (man == null) { return null; }
        // Returns the first living, visible human in ListHumans, other than man, for whom
        // man.IsBestFriend is true.
        return Companys.ListHumans.Find(h => h.IsLiving && !h.IsHide && h.ManId != man.ManId && man.IsBestFriend(h));
    }

    /// <summary> 今日の新郎の親友 </summary>
    public static HumanData ScanFriendTodaySinro()
    {
        // Null when no wedding is set for today.
        WeddingData.Info w = WeddingSchedules.Today;
        return w == null ? null : scanBestFriend(w.Male);
    }

    /// <summary> 今日の新婦の親友 </summary>
    public static HumanData ScanFriendTodaySinpu()
    {
        WeddingData.Info w = WeddingSchedules.Today;
        return w == null ? null : scanBestFriend(w.Female);
    }

    /// <summary> 喪主: 今日亡くなった人の伴侶、いなければ生きている一番上の子 </summary>
    public static HumanData ScanMosyu(ScheduleSystem.EventLabel label)
    {
        // Null when no one died today or their data is gone.
        ManID dead = SaveData.TodayDead;
        if (dead == null || dead.Data == null) { return null; }
        // HusbandID holds the spouse for either partner, because MarriageHumans sets it both ways.
        HumanData spouse = FindLifeHuman(dead.Data.Profile.HusbandID);
        if (spouse != null) { return spouse; }
        List<uint> children = dead.Data.Profile.Children;
        if (children != null) {
            // Children are tried in their stored order. The first one that FindLifeHuman finds and
            // that IsAdult is returned, or null when none qualifies.
            foreach (uint id in children) {
                HumanData child = FindLifeHuman(id);
                if (child != null && child.IsAdult) { return child; }
            }
        }
        return null;
    }

    /// <summary>
    /// Keyed by ManId; SetLocalMatchOld overwrites any earlier point for the same person.
    /// </summary>
    static Dictionary<uint, int> localMatchOld = new Dictionary<uint, int>();

    /// <summary> 前回大会の順位ポイント（記録が無ければ 0） </summary>
    public static int PeekLocalMatchOld(uint manId)
    {
        int v;
        return localMatchOld.TryGetValue(manId, out v) ? v : 0;
    }

    /// <summary> 大会の終わりに順位ポイントを残す </summary>
    public static void SetLocalMatchOld(uint manId, int point)
    {
        localMatchOld[manId] = point;
    }

    //=== 家

    /// <summary> 空き家を一つ取り出す。無ければ unknown </summary>
    public static AreaName FreeHouse
    {
        get {
            // Takes the first free home off the list, so each read hands out a different home, in
            // the order the homes were freed.
            if (areaFreeHouseNormal == null || areaFreeHouseNormal.Count == 0) { return AreaName.unknown; }
            AreaName area = areaFreeHouseNormal[0];
            areaFreeHouseNormal.RemoveAt(0);
            changeFreeHouse = true;
            return area;
        }
    }

    public static int CountFreeHouseNormal
    {
        get { return areaFreeHouseNormal == null ? 0 : areaFreeHouseNormal.Count; }
    }

    /// <summary> 亡くなった人の家に誰も住んでいなければ空き家にする </summary>
    public static void PushFreeHouse(AreaName area, HumanData man)
    {
        // Disabled areas are never added.
        if (!area.IsEnable()) { return; }
        // man is left out of the check, so the person leaving or dying doesn't keep their own home
        // occupied.
        if (Companys.ListHumans.Exists(h => h.IsLiving && h.ManId != man.ManId && h.HomeArea.IsEqual(area))) { return; }
        if (areaFreeHouseNormal == null) { areaFreeHouseNormal = new List<AreaName>(); }
        // An area already on the list isn't added twice.
        if (!areaFreeHouseNormal.Contains(area)) {
            areaFreeHouseNormal.Add(area);
            changeFreeHouse = true;
        }
    }

    /// <summary>The highest family number in use, the deleted families' included (0 with none).</summary>
    public static uint LastFamilyId
    {
        get {
            uint id = 0;
            // Deleted families are included so a new id never reuses one of theirs. With families
            // 3 and 7 and a deleted 9, the result is 9, and MarriageHumans then uses 10.
            foreach (List<FamilyData> fams in new[] { ListFamilys, ListDelFamilys }) {
                if (fams == null) { continue; }
                foreach (FamilyData f in fams) { if (f.FamilyId > id) { id = f.FamilyId; } }
            }
            return id;
        }
    }

    /// <summary>
    /// 結婚: a new family under the husband's name; the couple moves to area, or to the
    /// husband's home when area is unknown.
    /// </summary>
    public static void MarriageHumans(HumanData male, HumanData female, AreaName area)
    {
        if (male == null || female == null) { return; }
        // The new home is chosen before any HomeArea changes, and the old homes are kept for the
        // free-house checks below.
        AreaName home = area.IsUnknown() ? male.HomeArea : area;
        AreaName maleOld = male.HomeArea, femaleOld = female.HomeArea;
        uint famId = LastFamilyId + 1;

        FamilyData fam = new FamilyData(famId, male.FamilyName, home);
        fam.Leader = male.ManId;
        fam.MarriageDay = new GameDate(SaveData.Today.Value);
        ListFamilys.Add(fam);

        foreach (HumanData h in new HumanData[] { male, female }) {
            // Each spouse's old family id is kept before switching to the new family.
            h.Profile.OldFamilyId = h.Profile.CurrentFamilyId;
            h.Profile.CurrentFamilyId = famId;
            fam.ListFamilys.Add(h.ManId);
        }
        // Both partners point at each other through HusbandID.
        male.Profile.HusbandID = female.ManId;
        female.Profile.HusbandID = male.ManId;
        // 移った人の元の家は、誰も住んでいなければ空き家になる
        if (!femaleOld.IsEqual(home)) { PushFreeHouse(femaleOld, female); }
        if (!maleOld.IsEqual(home)) { PushFreeHouse(maleOld, male); }
        FamilyData.IsChanged = true;
        AnimalData.changeFlag = true;
        SetDisableSimleSavePC();
    }

    //=== 場所

    public static AreaName LoadCurrentAreaName
    {
        // Reads and writes SaveData.CurrentArea directly, so SaveData must exist.
        get { return SaveData.CurrentArea; }
        set { SaveData.CurrentArea = value; }
    }

    public static void SaveCurrentAreaName(AreaName area)
    {
        LoadCurrentAreaName = area;
    }

    /// <summary> 今の場所のシーンを読む </summary>
    public static void LoadCurrentAreaScene()
    {
        // Pending draws from the previous area are dropped before the new scene loads.
        ResetWaitDraw();
        GameSystem.Instance.AssetBundleManager.LoadScene(AreaData.CurrentSceneName, delegate (UnityEngine.Object asset) {
            // The scene asset arrives through the callback; a null asset is ignored and nothing is
            // instantiated.
            if (asset != null) { UnityEngine.Object.Instantiate(asset); }
        });
    }

    //=== アカウント・通信

    const string keyUserName = "user_name";
    const string keyUserPass = "user_pass";
    const string keySkipCount = "skip_count";

    /// <summary> 時の栞（スキップ）の残り </summary>
    public static int SkipCount
    {
        // Stored as a string in PlayerPrefs; missing or unparsable text reads as 0.
        get { int n; return int.TryParse(PlayerPrefs.GetString(keySkipCount), out n) ? n : 0; }
    }

    public static bool AddSkipCount(int count)
    {
        // Zero or negative counts are refused with false. Otherwise the new total is stored: 3
        // remaining plus 2 gives "5".
        if (count <= 0) { return false; }
        PlayerPrefs.SetString(keySkipCount, (SkipCount + count).ToString());
        return true;
    }

    /// <summary> サーバに作ったアカウントを残す。count が負ならスキップ数はそのまま </summary>
    public static void SaveAccount(string name, string pass, int count, object number, bool save)
    {
        MyAccountName = name;
        PlayerPrefs.SetString(keyUserName, name);
        PlayerPrefs.SetString(keyUserPass, pass);
        // A negative count leaves the stored skip count as it is.
        if (count >= 0) { PlayerPrefs.SetString(keySkipCount, count.ToString()); }
        // number may be any value that Convert.ToUInt32 accepts; null leaves MyAccountNumber
        // unchanged.
        if (number != null) { MyAccountNumber = Convert.ToUInt32(number); }
        if (save) { Save(); }
    }

    /// <summary> 要求の共通引数（アカウントとスキップ数） </summary>
    public static Dictionary<string, string> MakeSkipParam()
    {
        // Uses the same keys as PlayerPrefs, so the request carries the stored name, password and
        // current skip count.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic[keyUserName] = PlayerPrefs.GetString(keyUserName);
        dic[keyUserPass] = PlayerPrefs.GetString(keyUserPass);
        dic[keySkipCount] = SkipCount.ToString();
        return dic;
    }

    /// <summary> サーバの言うブースト期限。期限前ならブースト中 </summary>
    public static void InitBoostCom(string limitDate)
    {
        DateTime limit;
        // Empty or unparsable text means no boost; otherwise boost is on only while the current
        // time is before the limit.
        IsBoost = !string.IsNullOrEmpty(limitDate) && DateTime.TryParse(limitDate, out limit) && GameSystem.Instance.GetNowDateTime < limit;
    }

    /// <summary> 遠征の結果で変わった人の覚え（キャッシュ）を捨てる </summary>
    public static void CleanOfflineCache()
    {
        // Drops the cached human and player along with OfflineData.
        cacheHuman = null;
        cachePlayer = null;
        OfflineData.Clean();
    }

    /// <summary>A world with no one in it: the date, empty records, the weather of every zone, every home free.</summary>
    public static void CreateEmptyWorld(GameDate today)
    {
        // Every part is replaced with a fresh object, so nothing from an earlier world survives.
        SaveData = new SaveInfo();
        SaveData.Today = today;
        SaveData.PlayerId = 0;
        Achievement = new AchievementData();
        History = new HistoryData();
        ListAnimals = new List<AnimalData>();
        ListFamilys = new List<FamilyData>();
        ListDelFamilys = new List<FamilyData>();
        DicProfiles = new Dictionary<uint, ProfileData>();
        DropData = new DropData();
        DungeonPartys = new PartyManager();
        FarmDatas = new FarmData();
        TelopMessages = new TelopData();
        TutorialInfo = new TutorialData();
        WeddingSchedules = new WeddingData();
        ListBattles = new List<BattleData>();
        Weathers = new Dictionary<AreaData.WeatherZone, WeatherData>();
        // Every weather zone except Unknown gets its own WeatherData.
        foreach (AreaData.WeatherZone zone in Enum.GetValues(typeof(AreaData.WeatherZone))) {
            if (zone != AreaData.WeatherZone.Unknown) {
                Weathers[zone] = new WeatherData(zone);
            }
        }
        areaFreeHouseNormal = new List<AreaName>();
        // Every known home area starts on the free-house list, ready for FreeHouse to hand out.
        foreach (AreaName area in Enum.GetValues(typeof(AreaName))) {
            if (!area.IsUnknown() && AreaData.IsHomeArea(area)) {
                areaFreeHouseNormal.Add(area);
            }
        }
        Companys = new CompanyData();
        // alreadySavedVersion is cleared, as it is after a Load.
        alreadySavedVersion = false;
    }

    /// <summary> 始まりに、前のセッションの一時的な状態を捨てる </summary>
    public static void InitialCleanupWorldData()
    {
        // Leftover pause counts would keep the animal views off, so all counts are cleared; the
        // round-robin indices also restart at 0.
        pauseCounts.Clear();
        ResetWaitDraw();
        currentAreaAnimals.Clear();
        IsSkipping = false;
        IsWarpEvent = false;
        IsTalk = false;
        IsLoginBonus = false;
        activeIndex = 0;
        activeHumanIndex = 0;
        cacheHuman = null;
        cachePlayer = null;
    }

    public static WeatherData.WeatherType CurrentWeather
    {
        get {
            // Uses the player's current area, or NewPortArea when there is no player.
            AreaData.WeatherZone zone = AreaData.GetWeatherZone(PlayerData != null ? PlayerData.NowArea : NewPortArea);
            WeatherData w;
            // A missing Weathers table or a missing zone reads as Clear.
            return Weathers != null && Weathers.TryGetValue(zone, out w) ? w.CurrentWeather : WeatherData.WeatherType.Clear;
        }
    }

    public enum Tag
    {
        Mine,
        Herb,
        Feed,
    }
    /// <summary>
    /// Values are offsets that GetLayer adds to 8.
    /// </summary>
    public enum Layer
    {
        FaceCamera,
    }
    /// <summary>
    /// Keys of dicSortDelegate.
    /// </summary>
    public enum SortType
    {
        ExplorePointYearDescendingOrder,
        JobPointYearDescendingOrder,
    }
    /// <summary>
    /// Compares two humans; the sort functions in dicSortDelegate take this form.
    /// </summary>
    public delegate int DelegateSort(HumanData a0, HumanData a1);
    /// <summary>
    /// Each value is a separate pause reason counted in pauseCounts; IsPauseShop, IsItemView and
    /// IsGuideView read the Shop, Item and Guide counts.
    /// </summary>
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
