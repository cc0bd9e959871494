using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's persistent singleton: it owns the managers and runs the start-up (asset preload,
/// master data, account, the saved world or a new one, then the area).
/// </summary>
public partial class GameSystem : MonoBehaviour
{
    public enum URLType
    {
        ItemDetails,
        Regal,
    }

    /// <summary>Settings kept on the device.</summary>
    public partial class LocalSaveData
    {
        public enum AnimationMode
        {
            Normal,
            High,
        }
        public enum NameType
        {
            FamilyName,
            OldFullName,
            JapFullName,
        }

        public AnimationMode BattleAnimationMode;
        public bool IsNeedCacheClear;
        public NameType NamePlate;

        public static LocalSaveData Load()
        {
            LocalSaveData data = new LocalSaveData();
            data.BattleAnimationMode = (AnimationMode)PlayerPrefs.GetInt("battle_animation", 0);
            data.IsNeedCacheClear = PlayerPrefs.GetInt("need_cache_clear", 0) != 0;
            data.NamePlate = (NameType)PlayerPrefs.GetInt("name_plate", 0);
            return data;
        }

        public void Save()
        {
            PlayerPrefs.SetInt("battle_animation", (int)BattleAnimationMode);
            PlayerPrefs.SetInt("need_cache_clear", IsNeedCacheClear ? 1 : 0);
            PlayerPrefs.SetInt("name_plate", (int)NamePlate);
            PlayerPrefs.Save();
        }
    }

    /// <summary>Where each URLType's page lies, under the server's base URL.</summary>
    private static readonly Dictionary<URLType, string> urlPaths = new Dictionary<URLType, string>() {
        { URLType.ItemDetails, "web/item_details.html" },
        { URLType.Regal, "web/regal.html" },
    };

    public static GameSystem Instance { get; private set; }
    public static bool IsCheater { get; set; }

    private static int disablePausePanelCount = 0;

    public AssetBundleManager AssetBundleManager { get; private set; }
    public AudioManager AudioManager { get; private set; }
    public FileManager FileManager { get; private set; }
    public HttpManager HttpManager { get; private set; }
    public ScheduleSystem ScheduleManager { get; private set; }
    public LocalSaveData SaveDataInfo { get; private set; }

    public bool IsAutoBattle { get; private set; }
    public bool IsAutoExplore { get; private set; }
    public bool IsDebugMode { get; set; }
    public bool IsNowFade { get; set; }
    public bool IsNowSaving { get; private set; }
    public bool IsPause { get; set; }
    public bool IsSleepEnabled { get; private set; }

    /// <summary>What the start-up is doing now, for the loading screen.</summary>
    public string StartupState { get; private set; }
    /// <summary>True once the area runs.</summary>
    public bool IsStarted { get; private set; }
    /// <summary>True when the event the player accepted still waits for the player to reach it.</summary>
    public bool IsEventWarpPlayer { get; private set; }

    private int timeScale = 1;

    /// <summary>Game speed: 0 stops the world, 1 is normal, 2 doubles it.</summary>
    public int TimeScale
    {
        get { return timeScale; }
        set
        {
            timeScale = value;
            Time.timeScale = value;
        }
    }

    /// <summary>The device clock: every real-date rule (quests, premium, shop ends) reads it.</summary>
    public DateTime GetNowDateTime { get { return DateTime.Now; } }

    public static string ServerUrl(URLType type)
    {
        return HttpRequest.ServerUrl + urlPaths[type];
    }

    public static string Date2String(DateTime date)
    {
        return date.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A server date string ("yyyy-MM-dd HH:mm:ss") in the order the language reads it: year first
    /// in Japanese, month first in English. The time is left out unless isTime.
    /// </summary>
    public static string ChangeFormatDateStringJST2EST(string date, bool isTime = true)
    {
        DateTime d;
        if (!DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d)) {
            return date;
        }
        string format = LanguageSettings.IsEnglish ? "MM/dd/yyyy" : "yyyy/MM/dd";
        if (isTime) {
            format += " HH:mm";
        }
        return d.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void SetDisablePausePanel()
    {
        disablePausePanelCount++;
    }

    public static void SetEnablePausePanel()
    {
        if (disablePausePanelCount > 0) {
            disablePausePanelCount--;
        }
    }

    void Awake()
    {
        if (Instance != null && Instance != this) {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);

        IsDebugMode = Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";
        // The analytics (ValbenixKPI) send its third word as appver.
        WorldData.AppVersion = "App version " + Application.version;
        SaveDataInfo = LocalSaveData.Load();
        FileManager = new FileManager();
        AssetBundleManager = gameObject.AddComponent<AssetBundleManager>();
        HttpManager = gameObject.AddComponent<HttpManager>();
        AudioManager = gameObject.AddComponent<AudioManager>();
        TimeScale = 1;
    }

    void OnDestroy()
    {
        if (Instance == this) {
            Instance = null;
        }
    }

    /// <summary>
    /// The device sends the game to the background: the world pauses, unless a store screen has
    /// turned the pause panel off, and it is saved. Back in front, the pause held before (an open
    /// offer, an event's scene) holds on.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (disablePausePanelCount == 0) {
            if (pause) {
                pausedBeforeLeave = IsPause;
            }
            IsPause = pause || pausedBeforeLeave;
        }
        if (pause) {
            saveOnLeave();
        }
    }

    private bool pausedBeforeLeave;

    void OnApplicationQuit()
    {
        saveOnLeave();
    }

    /// <summary>The game is left (to the background, or closed): the world is saved at once, as no later frame may come.</summary>
    private void saveOnLeave()
    {
        if (IsStarted) {
            WorldData.Save();
        }
    }

    IEnumerator Start()
    {
        StartupState = "assets";
        if (SaveDataInfo.IsNeedCacheClear) {
            AssetBundleManager.Reset();
        }
        AssetBundleManager.StartPreLoad();
        while (!AssetBundleManager.IsPreloadFinished) {
            yield return null;
        }

        StartupState = "master";
        if (SaveDataInfo.IsNeedCacheClear) {
            Master.ClearCash();
            SaveDataInfo.IsNeedCacheClear = false;
            SaveDataInfo.Save();
        }
        List<MasterRequest> masters = new List<MasterRequest>();
        foreach (Master.Type type in Enum.GetValues(typeof(Master.Type))) {
            masters.Add(new MasterRequest(type));
        }
        while (masters.Exists(r => !r.IsFinished)) {
            yield return null;
        }
        SaveDataInfo.Save();

        StartupState = "account";
        HttpRequest account;
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("login_key"))) {
            string name = "player" + UnityEngine.Random.Range(100000, 1000000);
            string pass = Guid.NewGuid().ToString("N");
            account = new CreateRequest(name, pass, null, null);
        } else {
            account = new LoginRequest(null, null);
        }
        while (!account.IsFinished) {
            yield return null;
        }
        if (account.Condition != HttpRequest.ReqCondition.Done) {
            // No account answer: the wallet holds nothing the server has not said it holds.
            ValbenixGem.Login(null);
        }

        StartupState = "world";
        WorldData.IsMakingInitialData = true;
        bool newWorld = !WorldData.Load();
        if (newWorld) {
            createNewWorld();
        }
        // Quests the master data no longer holds are dropped.
        WorldData.PlayerData.QuestData.CleanDustQuest();
        WorldData.IsMakingInitialData = false;

        ScheduleManager = gameObject.AddComponent<ScheduleSystem>();
        yield return null;

        StartupState = "area";
        WorldData.LoadCurrentAreaScene();
        // What the area scene holds: its controller (views, camera) and its UI root.
        if (AreaController.Instance == null) {
            new GameObject("Area").AddComponent<AreaController>();
        }
        if (AreaRoot.FindAreaRoot() == null) {
            new GameObject("AreaRoot").AddComponent<AreaRoot>();
        }
        if (newWorld) {
            // The world's first koku is checked as every later one is.
            ScheduleManager.Check(WorldData.SaveData.Today);
        }

        // The login bonuses: each one the server says is due is taken into the gift box, and the player told.
        Func<HttpRequest, bool> isDue = req => req.Condition == HttpRequest.ReqCondition.Done && (string)req.Response["available"] == "1";
        List<string> bonuses = new List<string>();
        foreach (BonusRequest.GiftMode mode in new BonusRequest.GiftMode[] { BonusRequest.GiftMode.MonthlyCheck, BonusRequest.GiftMode.ShortCheck }) {
            HttpRequest bonus = new BonusRequest(mode, null, null);
            while (!bonus.IsFinished) {
                yield return null;
            }
            if (isDue(bonus)) {
                bonus = new BonusRequest(mode == BonusRequest.GiftMode.MonthlyCheck ? BonusRequest.GiftMode.MonthlyGet : BonusRequest.GiftMode.ShortGet, null, null);
                while (!bonus.IsFinished) {
                    yield return null;
                }
                if (isDue(bonus)) {
                    bonuses.Add(GiftBoxPanel.GiftText((Dictionary<string, object>)bonus.Response["bonus"]));
                }
            }
        }
        if (bonuses.Count > 0) {
            WorldData.IsLoginBonus = true;
            AreaRoot.FindAreaRoot().AddAlertPanel(AbstractRoot.AlertType.Normal, string.Join("\n", bonuses.ToArray()) + "\n(sent to the gift box)",
                new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.OK), gameObject, "loginBonusCloseButtonClick"), "Login bonus", true);
        }
        IsStarted = true;
        StartupState = "play";
    }

    private void loginBonusCloseButtonClick()
    {
        WorldData.IsLoginBonus = false;
    }

    /// <summary>Residents a new world starts with, the player among them.</summary>
    public int NewWorldResidents = 24;

    /// <summary>
    /// A new world: the start date, empty records, the weather of every zone, and the player and
    /// the residents, each a settler in a house of the kingdom with the goods settlers start with.
    /// </summary>
    private void createNewWorld()
    {
        WorldData.CreateEmptyWorld(GameDate.StartDate);

        for (int i = 0; i < NewWorldResidents; i++) {
            AreaName home = WorldData.FreeHouse;
            if (home.IsUnknown()) {
                home = WorldData.PlayerData != null ? WorldData.PlayerData.HomeArea : AreaName.area_fountain_1_1_1;
            }
            HumanData man = newResident(home);
            if (i > 0 && i <= offices.Length) {
                man.Company = officeGroups[i - 1];
                man.CurrentJob = offices[i - 1];
                if (man.CurrentJob == JobTitle.Index.King) {
                    WorldData.SaveData.KingData.KingId = man.ManId;
                }
                if (man.IsFarmer) {
                    WorldData.Companys.Farmers.Add(man);
                }
            }
            man.AddInitialItem();
            if (!man.IsPlayer) {
                WorldData.Companys.Distribution(man, MasterDistribution.CategoryIDs.Adult);
            } else if (man.AutoEquipSkills(man.WeaponAttribute)) {
                // The player starts with the skills of the weapon held equipped, as the Skills screen's auto-equip does.
                UserSkillWriteRequest.SaveSkill();
            }
        }
        WorldData.Companys.CleanupListHuman();
        WorldData.PlayerData.AppendSlotPC();
        WorldData.SaveCurrentAreaName(WorldData.PlayerData.NowArea);
    }

    /// <summary>A settler moves into the free house home, as the new world's residents did, with the goods settlers start with.</summary>
    public HumanData AddSettler(AreaName home)
    {
        HumanData man = newResident(home);
        WorldData.Companys.AddListHuman(man);
        man.AddInitialItem();
        return man;
    }

    /// <summary>A new adult in the house home, standing there, in the world's list; named and sexed by their place in it.</summary>
    private HumanData newResident(AreaName home)
    {
        int i = WorldData.ListAnimals.Count;
        ProfileData.SexCode sex = i % 2 == 0 ? ProfileData.SexCode.Male : ProfileData.SexCode.Female;
        HumanData man = new HumanData(ResidentName(i, sex), familyNames[i % familyNames.Length], WorldData.SaveData.Today, sex,
            UnityEngine.Random.Range(ProfileData.AgeAdult, ProfileData.AgeOld), AppearanceData.CreateRandom(), null, home, null);
        man.ChangeCurrentArea(home, false);
        WorldData.ListAnimals.Add(man);
        return man;
    }

    /// <summary>The kingdom's offices held by the residents after the player (even = man, odd = woman: the queen and the miko).</summary>
    private static readonly JobTitle.Index[] offices = {
        JobTitle.Index.King, JobTitle.Index.PriestMaster, JobTitle.Index.MikoMaster, JobTitle.Index.Priest, JobTitle.Index.Miko,
        JobTitle.Index.KnightCaptain, JobTitle.Index.KnightHeavy, JobTitle.Index.KnightLight, JobTitle.Index.StrikerCaptain,
        JobTitle.Index.StrikerLeader, JobTitle.Index.GunnerMaster, JobTitle.Index.GunnerLeader, JobTitle.Index.Gunner,
        JobTitle.Index.FarmerLeader, JobTitle.Index.FarmerSubLeader, JobTitle.Index.FarmerCaretakers, JobTitle.Index.KnightLight,
        JobTitle.Index.People, JobTitle.Index.Gunner, JobTitle.Index.FarmerCaretakers,
    };
    private static readonly HumanData.Group[] officeGroups = {
        HumanData.Group.Royal, HumanData.Group.Temple, HumanData.Group.Temple, HumanData.Group.Temple, HumanData.Group.Temple,
        HumanData.Group.Knight, HumanData.Group.Knight, HumanData.Group.Knight, HumanData.Group.Striker,
        HumanData.Group.Striker, HumanData.Group.Gunner, HumanData.Group.Gunner, HumanData.Group.Gunner,
        HumanData.Group.Farmer, HumanData.Group.Farmer, HumanData.Group.Farmer, HumanData.Group.Knight,
        HumanData.Group.Striker, HumanData.Group.Gunner, HumanData.Group.Farmer,
    };

    private static readonly string[] familyNames = { "Abbot", "Baker", "Carter", "Dyer", "Fisher", "Glover", "Hunter", "Mason", "Porter", "Slater", "Turner", "Weaver" };
    private static readonly string[] maleNames = { "Alan", "Bert", "Cedric", "Dane", "Edwin", "Felix", "Gareth", "Hugo", "Ivo", "Jory", "Kit", "Leon" };
    private static readonly string[] femaleNames = { "Ada", "Beth", "Cora", "Dora", "Edith", "Fern", "Greta", "Hilda", "Iris", "Joan", "Kate", "Lena" };

    /// <summary>The i-th resident's first name (settlers and babies are named from the same list).</summary>
    public static string ResidentName(int i, ProfileData.SexCode sex)
    {
        string[] names = sex == ProfileData.SexCode.Male ? maleNames : femaleNames;
        return names[(i / 2) % names.Length];
    }

    /// <summary>
    /// Whether the gems the wallet holds allow the change: a spend that is more than it holds is
    /// refused. With save the device's settings are written at once.
    /// </summary>
    public bool AddGem(int value, bool save)
    {
        if (ValbenixGem.GetGemCount() + value < 0) {
            return false;
        }
        if (save) {
            SaveDataInfo.Save();
        }
        return true;
    }

    public void SetEnableAutoBattle()
    {
        IsAutoBattle = true;
    }

    public void SetDisableAutoBattle()
    {
        IsAutoBattle = false;
    }

    public void SetEnableAutoExplore()
    {
        IsAutoExplore = true;
    }

    public void SetDisableAutoExplore()
    {
        IsAutoExplore = false;
    }

    /// <summary>Whether the device may dim its screen (it may not while the battle runs by itself).</summary>
    public void SetSleepEnabled(bool enabled)
    {
        IsSleepEnabled = enabled;
        Screen.sleepTimeout = enabled ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
    }

    /// <summary>The player accepted an event elsewhere: the area walks the player there.</summary>
    public void SetEventWarpPlayer()
    {
        IsEventWarpPlayer = true;
    }

    /// <summary>Called by the area each frame while the player heads for an accepted event.</summary>
    public void UpdateEventWarpPlayer()
    {
        if (IsEventWarpPlayer && ScheduleManager != null) {
            ScheduleManager.DelayEventPC();
            if (!ScheduleManager.IsSkipTimeEvent) {
                IsEventWarpPlayer = false;
            }
        }
    }

    public void ExecResourceUnload()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Starts a full save of the world. It is written on the next frame; ok or ng is called with
    /// the result. With toServer the saved files and the user store are sent to the server too,
    /// and the result is the server's.
    /// </summary>
    public void StartSaveProc(Action ok, Action ng, bool toServer, bool show)
    {
        StartCoroutine(saveProc(ok, ng, toServer, show, WorldData.functionsSaveProc));
    }

    /// <summary>Starts the player's quick save.</summary>
    public void StartLocalSavePcProc(bool show)
    {
        StartCoroutine(saveProc(null, null, false, show, WorldData.functionsLocalSavePC));
    }

    /// <summary>
    /// A save pass of the given steps. IsNowSaving holds the world and every other save from its
    /// start to its end (the server's answer too), and with show the loading sign stands as long.
    /// A full save that succeeds turns quick saving back on, as WorldData.Save does.
    /// </summary>
    private IEnumerator saveProc(Action ok, Action ng, bool toServer, bool show, WorldData.funcSaveProc[] steps)
    {
        while (IsNowSaving) {
            yield return null;
        }
        IsNowSaving = true;
        AbstractRoot root = show ? AbstractRoot.Find() : null;
        if (root != null) {
            root.AddNowLoadingPanel();
            root.AutoNowLoading = false;
        }
        yield return null;
        bool result = true;
        if (toServer || WorldData.IsNeedSave()) {
            WorldData.SaveProcInitialyze(toServer);
            foreach (WorldData.funcSaveProc step in steps) {
                result = step();
                if (!result) {
                    WorldData.saveTempCheck++;
                    break;
                }
            }
            WorldData.SaveProcFinalyze(toServer, result);
            if (result) { WorldData.alreadySavedVersion = true; }
        }
        if (result && steps == WorldData.functionsSaveProc) {
            WorldData.OkSimpleCB();
        }
        if (result && toServer) {
            UserItemWriteRequest.SaveChages(true);
            UserSkillWriteRequest.SaveSkill();
            UserWeaponWriteRequest.SaveWeapon();
            HttpRequest upload = new ServerSaveRequest(null, null);
            while (!upload.IsFinished) {
                yield return null;
            }
            result = upload.Condition == HttpRequest.ReqCondition.Done;
        }
        if (root != null) {
            root.AutoNowLoading = true;
        }
        IsNowSaving = false;
        if (result) {
            if (ok != null) { ok(); }
        } else {
            if (ng != null) { ng(); }
        }
    }
}
