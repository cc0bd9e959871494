using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of issue 13: quests and missions, parliament, rankings, register, guide, names.</summary>
public class RulesJobsTests
{
    static GameDate today;
    static AreaRoot root;
    static ScheduleSystem schedule;

    /// <summary>A small world (no start-up), the area root with its main panel, the given day (1-based).</summary>
    static void makeWorld(int day = 12, GameDate.Hour hour = GameDate.Hour.Afternoon)
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(7);
        string dir = Path.Combine(Path.GetTempPath(), "rulesjobs_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.SetPersistentDataPath(dir);
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        gs.enabled = false;   // no start-up: the test builds the world
        schedule = gs.gameObject.AddComponent<ScheduleSystem>();
        schedule.enabled = false;

        WorldData.SaveData = new SaveInfo();
        WorldData.SaveData.Today = new GameDate(GameDate.StartYear + 3, day - 1, hour, GameDate.Koku.First);
        WorldData.ListAnimals = new List<AnimalData>();
        WorldData.DicProfiles = new Dictionary<uint, ProfileData>();
        WorldData.ListFamilys = new List<FamilyData>();
        WorldData.ListDelFamilys = new List<FamilyData>();
        WorldData.areaFreeHouseNormal = new List<AreaName>();
        WorldData.Companys = new CompanyData();
        WorldData.DungeonPartys = new PartyManager();
        WorldData.WeddingSchedules = new WeddingData();
        WorldData.Achievement = new AchievementData();
        WorldData.History = new HistoryData();
        today = WorldData.SaveData.Today;
        root = new GameObject("AreaRoot").AddComponent<AreaRoot>();
        PlayerLoop.Frame(0.02f);
    }

    static HumanData settler(string name, string family, ProfileData.SexCode sex, AreaName home, int age = ProfileData.AgeAdult + 5)
    {
        HumanData h = new HumanData(name, family, today, sex, age, AppearanceData.CreateRandom(),
            PersonalityData.CreateRandom(), home, new NativeAbility(true));
        WorldData.ListAnimals.Add(h);
        WorldData.Companys.CleanupListHuman();
        return h;
    }

    static HumanData player(string name = "Pat")
    {
        HumanData pc = settler(name, "Hero", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        WorldData.SaveData.PlayerId = pc.ManId;
        return pc;
    }

    static void tap(GameObject go) { Assert.NotNull(go); UICamera.Click(go); PlayerLoop.Frame(0.02f); if (PlayerLoop.Exceptions.Count > 0) throw new Exception("tap " + go.name, PlayerLoop.Exceptions[0]); }
    static void tap(Component panel, string child) { Transform t = panel.transform.Find(child); Assert.True(t != null, child + " missing"); tap(t.gameObject); }
    static void tapMain(string button) { tap(root.MainPanel, button); }
    static T top<T>() where T : Component { return root.GetComponentsInChildren<T>().LastOrDefault(); }
    static AlertPanel alert() { return top<AlertPanel>(); }

    // ---------------------------------------------------------------- G. parliament, policy, ranking

    [Fact]
    public void G2_ProposeAPolicy()
    {
        makeWorld(3);
        HumanData pc = player();
        // Before the assembly sits there is nothing to propose: the panel closes at once.
        tapMain("PolicyButton");
        Assert.Null(top<PolicySelectPanel>());

        WorldData.SaveData.SelectPolicyAutoNPC();
        ParliamentaryData.Policy current = WorldData.SaveData.CurrentPolicy;
        Assert.NotEqual(ParliamentaryData.Policy.Unknown, current);
        tapMain("PolicyButton");
        PolicySelectPanel panel = top<PolicySelectPanel>();
        Assert.Equal(3, panel.cellList.Count);
        PolicySelectCell first = panel.cellList[0].GetComponent<PolicySelectCell>();
        PolicySelectCell other = panel.cellList[2].GetComponent<PolicySelectCell>();
        Assert.Equal(current, first.Policy);
        Assert.Equal(WorldData.SaveData.Policy2String(other.Policy), other.PolicyLabel.text);

        // Back: nothing proposed.
        tap(other.gameObject);
        tap(alert(), "alertCloseButton");
        Assert.False(WorldData.SaveData.Parliament.IsSelected(pc));
        // Propose the other policy.
        tap(other.gameObject);
        tap(alert(), "proposalButton1");
        Assert.Equal(other.Policy, WorldData.SaveData.TargetPolicy);
        Assert.True(WorldData.SaveData.Parliament.IsSelected(pc));
        Assert.Null(top<PolicySelectPanel>());
    }

    [Fact]
    public void G3_VoteForOrAgainst()
    {
        makeWorld(11);
        HumanData pc = player();
        tapMain("VoteButton");
        Assert.Null(top<PolicyApprovalOrDisapprovalPanel>());

        WorldData.SaveData.SelectPolicyAutoNPC();
        WorldData.SaveData.SelectPolicy(pc, WorldData.SaveData.OtherPolicys[0]);
        tapMain("VoteButton");
        Assert.NotNull(top<PolicyApprovalOrDisapprovalPanel>());
        // For, then back, then against and OK.
        tap(alert(), "ApprovalButton1");
        tap(alert(), "confirmCloseButton");
        tap(alert(), "DisapprovalButton");
        tap(alert(), "confirmOKButton1");
        Assert.Equal(ParliamentaryData.Resolution.Disapproval, WorldData.SaveData.TestResolution());
        Assert.Null(top<PolicyApprovalOrDisapprovalPanel>());

        tapMain("VoteButton");
        tap(alert(), "ApprovalButton1");
        tap(alert(), "confirmOKButton1");
        Assert.Equal(ParliamentaryData.Resolution.Approval, WorldData.SaveData.TestResolution());
    }

    [Fact]
    public void G4_AssemblyDecidesWithTheKingBreakingTies()
    {
        makeWorld(3);
        HumanData pc = player();
        HumanData a = settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData b = settler("Bob", "Elm", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData king = settler("Karl", "Royal", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        WorldData.SaveData.KingData.KingId = king.ManId;

        // A tie (the proposer for the change, one against): the king keeps the current policy.
        WorldData.SaveData.SelectPolicyAutoNPC();
        ParliamentaryData.Policy current = WorldData.SaveData.CurrentPolicy;
        ParliamentaryData.Policy change = WorldData.SaveData.OtherPolicys[0];
        WorldData.SaveData.SelectPolicy(pc, change);
        WorldData.SaveData.SetApprovalOrDisapproval(a, false);
        Assert.Equal(ParliamentaryData.Resolution.KingResolution, WorldData.SaveData.TestResolution());
        schedule.SendMessage("silentEventAssemblyPartC");
        Assert.Equal(current, WorldData.SaveData.CurrentPolicy);

        // A majority for the change: the policy changes and the world's flag follows.
        WorldData.SaveData.SelectPolicyAutoNPC();
        WorldData.SaveData.SelectPolicy(pc, change);
        WorldData.SaveData.SetApprovalOrDisapproval(a, true);
        WorldData.SaveData.SetApprovalOrDisapproval(b, false);
        schedule.SendMessage("silentEventAssemblyPartC");
        Assert.Equal(change, WorldData.SaveData.CurrentPolicy);
        Assert.Equal(change == ParliamentaryData.Policy.EmphasisFarm, WorldData.SaveData.IsEmphasisFarm);
    }

    [Fact]
    public void G6_BeautyContestVotes()
    {
        makeWorld(24);
        player();
        List<HumanData> men = new List<HumanData>(), women = new List<HumanData>();
        for (int i = 0; i < 3; i++) {
            men.Add(settler("Man" + i, "M" + i, ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1));
            women.Add(settler("Woman" + i, "W" + i, ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1));
        }
        for (int i = 0; i < 6; i++) {
            settler("Voter" + i, "V", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1, ProfileData.AgeAdult + 30);
        }
        Assert.Equal(0u, WorldData.SaveData.EnaKingId);
        schedule.SendMessage("silentEventContest");
        Assert.Contains(WorldData.SaveData.EnaKingId, WorldData.SaveData.ListEnaMembersMale.Select(h => h.ManId));
        Assert.Contains(WorldData.SaveData.EnaQueenId, WorldData.SaveData.ListEnaMembersFemale.Select(h => h.ManId));
        Assert.True(WorldData.FindLifeHuman(WorldData.SaveData.EnaQueenId).IsFemale);
    }

    [Fact]
    public void G7_KingdomRankingTabsTopAndMyself()
    {
        makeWorld();
        HumanData pc = player();
        HumanData rich = settler("Rich", "Gold", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData twin = settler("Twin", "Gold", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        WorldData.MarriageHumans(twin, rich, AreaName.unknown);
        HumanData kid = new HumanData(rich, "Kid", today, ProfileData.SexCode.Boy, false);
        if (!WorldData.ListAnimals.Contains(kid)) { WorldData.ListAnimals.Add(kid); }
        WorldData.Companys.CleanupListHuman();
        WorldData.SaveData.Today = new GameDate(today.ValueYear + 9, today.ValueDay, today.ValueHour, today.ValueKoku);
        pc.AddMoney(500 - pc.Money);
        rich.AddMoney(900 - rich.Money);
        twin.AddMoney(900 - twin.Money);
        kid.AddMoney(-kid.Money);
        kid.AddSchoolPoint(40);

        tapMain("RankingButton");
        PlayerLoop.Run(0.3f);
        KingdomRankingPanel panel = top<KingdomRankingPanel>();
        Assert.Equal(4, panel.cellList.Count);
        List<KingdomRankingCell> cells = panel.cellList.Select(c => c.GetComponent<KingdomRankingCell>()).ToList();
        Assert.Equal(new[] { 900, 900, 500, 0 }, cells.Select(c => c.HumanData.Money));
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.RankFormat), 1), cells[1].RankLabel.text);
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.RankFormat), 3), cells[2].RankLabel.text);
        Assert.True(cells[2].HumanData.IsPlayer);
        tap(panel, "MyselfButton");
        tap(panel, "TopButton");

        // The school point tab ranks only the young.
        tap(panel, "Tab3Button");
        Assert.Equal(KingdomRankingPanel.Tab.SchoolPoint, panel.CurrentTab);
        Assert.Single(panel.cellList);
        Assert.Same(kid, panel.cellList[0].GetComponent<KingdomRankingCell>().HumanData);
        // The job point tab ranks only adults.
        tap(panel, "Tab2Button");
        Assert.Equal(3, panel.cellList.Count);
    }


    [Fact]
    public void G1_ParliamentBoard()
    {
        makeWorld(12);
        player();
        HumanData knight = settler("Kay", "Knight", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData gunner = settler("Gus", "Gunner", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        knight.Company = HumanData.Group.Knight;
        gunner.Company = HumanData.Group.Gunner;
        WorldData.Companys.Knights.Leader = knight;
        WorldData.Companys.Gunners.Leader = gunner;
        WorldData.Companys.Leaders.Leader = knight;

        tapMain("ParliamentButton");
        ParliamentaryPanel panel = top<ParliamentaryPanel>();
        Assert.Equal(knight.AutoNameLong, panel.LeaderNameLabel.text);
        Assert.Equal(2, WorldData.Companys.Leaders.Members.Count);
        List<ParliamentaryData.BoardMessage> board = WorldData.SaveData.GetBulletinBoardMessage;
        Assert.Equal(4, board.Count);
        Assert.Contains("National Emphasis", board[0].Title);
        Assert.Contains((today.ValueYear - 1).ToString(), board[3].DateStr);   // day 27 has not sat yet this year
        Assert.Contains(today.ValueYear.ToString(), board[1].DateStr);          // day 11 has
        tap(panel, "LeaderDetailsButton");
        Assert.NotNull(top<ProfilePanel>());
    }

    [Fact]
    public void G5_GuildPresidentElection()
    {
        makeWorld(30);
        HumanData pc = player();
        HumanData knight = settler("Kay", "Knight", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData gunner = settler("Gus", "Gunner", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData king = settler("Karl", "Royal", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        knight.Company = HumanData.Group.Knight;
        gunner.Company = HumanData.Group.Gunner;
        WorldData.Companys.Knights.Leader = knight;
        WorldData.Companys.Gunners.Leader = gunner;
        WorldData.SaveData.KingData.KingId = king.ManId;
        Assert.Null(WorldData.Companys.Leaders.Leader);

        schedule.SendMessage("silentEventPresident");
        HumanData president = WorldData.Companys.Leaders.Leader;
        Assert.NotNull(president);
        Assert.Contains(president, new[] { knight, gunner });
    }

    [Fact]
    public void G8_GunnerRankings()
    {
        makeWorld();
        player();
        HumanData a = settler("Ann", "Gun", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData b = settler("Bea", "Gun", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData c = settler("Cal", "Gun", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        foreach (HumanData h in new[] { a, b, c }) { h.Company = HumanData.Group.Gunner; }
        a.AddExplorePoint(50, false);
        b.AddExplorePoint(50, false);
        c.AddExplorePoint(30, false);

        tapMain("GunnerRankingButton");
        GunnerRankingPanel panel = top<GunnerRankingPanel>();
        Assert.Equal(3, panel.cellList.Count);
        string[] ranks = panel.cellList.Select(g => g.GetComponent<GunnerRankingCell>().RankLabel.text).ToArray();
        Assert.Equal(new[] { 1, 1, 3 }.Select(r => string.Format(SystemTextExt.GetText(SystemText.RankFormat), r)), ranks);
        Assert.False(panel.HelpButton.gameObject.activeSelf);
        tap(panel.cellList[2]);
        Assert.NotNull(top<ProfilePanel>());
        top<ProfilePanel>().Close();
        panel.Close();

        // The applicants: adults in no company, with help.
        root.AddPanel<GunnerRankingPanel>().Initialize(GunnerRankingPanel.Mode.Applicant);
        panel = top<GunnerRankingPanel>();
        Assert.Single(panel.cellList);
        tap(panel, "HelpButton");
        Assert.NotNull(alert());
    }

    // ---------------------------------------------------------------- A. register, debug report, names

    [Fact]
    public void A11_RegisterSearchByNameAndHomePaged()
    {
        makeWorld();
        player();
        settler("Alice", "Brook", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        settler("Malice", "Stone", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        for (int i = 0; i < 120; i++) {
            settler("Farm" + i, "Field", ProfileData.SexCode.Male, AreaName.area_tavern1);
        }

        tapMain("RegisterButton");
        RegisterPanel panel = top<RegisterPanel>();
        panel.InputField.value = "alice";
        tap(panel, "SearchButton");
        RegisterListPanel list = top<RegisterListPanel>();
        Assert.Equal(2, list.cellList.Count);
        list.Close();

        // An empty search lists everyone, a hundred a page.
        panel.InputField.value = "";
        tap(panel, "SearchButton");
        list = top<RegisterListPanel>();
        Assert.Equal(100, list.cellList.Count);
        tap(list, "NextPageButton");
        Assert.Equal(23, list.cellList.Count);
        tap(list, "PrevPageButton");
        Assert.Equal(100, list.cellList.Count);
        list.Close();

        // By home category: the tavern.
        tap(panel, "Tab2Button");
        panel.PullDown.value = AreaData.GetHomeCategoryLabel(AreaData.HomeCategory.Tavern);
        tap(panel, "SearchButton");
        list = top<RegisterListPanel>();
        Assert.Equal(100, list.cellList.Count);
        tap(list, "NextPageButton");
        Assert.Equal(20, list.cellList.Count);
    }

    [Fact]
    public void A12_DebugPopulationReportOnlyInDebugMode()
    {
        makeWorld();
        player();
        settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        settler("Bob", "Elm", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        tapMain("RegisterButton");
        RegisterPanel panel = top<RegisterPanel>();

        GameSystem.Instance.IsDebugMode = false;
        tap(panel, "DebugInfoButton");
        Assert.Null(alert());

        GameSystem.Instance.IsDebugMode = true;
        tap(panel, "DebugInfoButton");
        string report = alert().MessageLabel.text;
        Assert.Contains("動物数=3,総人口=3,死者=0", report);
        Assert.Contains("男=2(独=2),女=1(独=1)", report);
        Assert.Contains("25歳=男2/女1", report);
        tap(alert(), "CloseButton");
        Assert.Null(alert());
    }

    [Fact]
    public void A13_NamesPerTheNamePlateSetting()
    {
        makeWorld();
        HumanData pc = player("Pat");
        GameSystem.LocalSaveData settings = GameSystem.Instance.SaveDataInfo;

        settings.NamePlate = GameSystem.LocalSaveData.NameType.FamilyName;
        Assert.Equal("Hero", pc.AutoName);
        Assert.Equal("Hero", pc.PlateName);
        settings.NamePlate = GameSystem.LocalSaveData.NameType.OldFullName;
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.FullNameFormat), "Pat", "Hero"), pc.AutoName);
        Assert.Equal(pc.AutoName, pc.AutoNameLong);
        settings.NamePlate = GameSystem.LocalSaveData.NameType.JapFullName;
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.FullNameFormat), "Hero", "Pat"), pc.AutoName);

        // The setting outlives the game: saved and read back.
        settings.Save();
        Assert.Equal(GameSystem.LocalSaveData.NameType.JapFullName, GameSystem.LocalSaveData.Load().NamePlate);
    }


    // ---------------------------------------------------------------- C. quests and missions

    static MasterQuest questRow(uint id, string title, string owner = "Unknown", string preFinished = null)
    {
        var row = new Dictionary<string, object> {
            { "quest_id", id.ToString() }, { "owner", owner }, { "title", title }, { "message", "Do " + title },
            { "mode", "Event" }, { "limit_days", "5" },
        };
        if (preFinished != null) { row["pre_finished"] = preFinished; }
        MasterQuest mq = new MasterQuest(row);
        Master.AddQuestRecord(mq);
        return mq;
    }

    [Fact]
    public void C2_C3_StartAllNewSystemQuestsFromTheMissionList()
    {
        makeWorld();
        HumanData pc = player();
        questRow(501, "Fetch water");
        questRow(502, "Sweep the yard");
        questRow(503, "Help the tavern", "Tavern");        // needs a steward: not a system quest
        questRow(504, "After the water", "Unknown", "501"); // needs quest 501 done first

        tapMain("MissionButton");
        MissionListPanel panel = top<MissionListPanel>();
        tap(panel, "UpdateButton");
        Assert.Contains("2", alert().MessageLabel.text);
        tap(alert(), "alertOKButton");
        Assert.Equal(new uint[] { 501, 502 }, pc.QuestData.ListCurrent.Select(c => c.QuestID).OrderBy(i => i));
        Assert.Equal(2, panel.cellList.Count);
        // Nothing new the second time.
        tap(panel, "UpdateButton");
        Assert.Contains("0", alert().MessageLabel.text);
    }

    // ---------------------------------------------------------------- C. money and points

    [Fact]
    public void C9_MoneyAndPointsCapsAndSharing()
    {
        makeWorld();
        HumanData pc = player();
        List<HumanData> others = new List<HumanData>();
        for (int i = 0; i < 14; i++) {
            others.Add(settler("Npc" + i, "N", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1));
            others[i].IsActive = true;
        }
        int before = others.Sum(h => h.Money);
        pc.AddMoney(100000);
        int shared = others.Sum(h => h.Money) - before;
        Assert.True(shared > 0 && shared <= 11 * 2000, "shared " + shared);
        pc.AddMoney(-200000000);
        Assert.Equal(0, pc.Money);
        pc.AddExplorePoint(70000, false);
        pc.AddExplorePoint(70000, false);
        Assert.Equal(99999, pc.ExplorePointLocal);
    }
}
