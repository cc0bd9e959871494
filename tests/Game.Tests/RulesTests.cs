/// <summary>Quests and missions, parliament, rankings, register, guide, names.</summary>
public class RulesTests
{
    /// <summary>
    /// Set by makeWorld and read by the helpers, so every test must call makeWorld before using
    /// settler, player or the tap helpers; settler uses this as the date the human is created on.
    /// </summary>
    static GameDate today;
    /// <summary>
    /// Every panel the tests look for is searched under this root, so the tap helpers and
    /// top&lt;T&gt; only see panels opened inside it.
    /// </summary>
    static AreaRoot root;
    /// <summary>
    /// Left disabled, so its events run only when a test sends them by name with SendMessage, never
    /// on their own timing.
    /// </summary>
    static ScheduleSystem schedule;

    /// <summary>A small world (no start-up), the area root with its main panel, the given day (1-based).</summary>
    static void makeWorld(int day = 12, GameDate.Hour hour = GameDate.Hour.Afternoon)
    {
        // Quest rows added by earlier tests stay in the shared master table otherwise, and
        // StartNewSystemQuest counts would then include them.
        Master.Quest.Clear();
        PlayerLoop.Reset();
        // A fixed seed makes the random appearances, personalities and any random choice (contest
        // winners, election results) repeat on every run.
        UnityEngine.Random.InitState(7);
        TestScene.DataFolder("rulesjobs_");
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        gs.enabled = false;   // no start-up: the test builds the world
        schedule = gs.gameObject.AddComponent<ScheduleSystem>();
        schedule.enabled = false;
        // Set by reflection so that GameSystem refers to this disabled schedule; the tests then
        // call its event methods through SendMessage.
        typeof(GameSystem).GetProperty("ScheduleManager").SetValue(gs, schedule);

        // The day argument is 1-based while GameDate takes the day index, hence day - 1; for
        // example makeWorld(3) builds the date with day index 2, three years after the start year,
        // at the first koku.
        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, day - 1, hour, GameDate.Koku.First));
        // Read back from the save data, so helpers use the date object the world actually holds.
        today = WorldData.SaveData.Today;
        root = new GameObject("AreaRoot").AddComponent<AreaRoot>();
        // One frame lets the new components start, so the main panel and its buttons exist before
        // the first tap.
        PlayerLoop.Frame(0.02f);
    }

    /// <summary>
    /// Builds a human living in the given home, by default aged five years past the adult age, and
    /// puts it in the world's animal list. The company lists are cleaned up afterwards, so they see
    /// the new human.
    /// </summary>
    static HumanData settler(string name, string family, ProfileData.SexCode sex, AreaName home, int age = ProfileData.AgeAdult + 5)
    {
        HumanData h = new HumanData(name, family, today, sex, age, AppearanceData.CreateRandom(),
            PersonalityData.CreateRandom(), home, new NativeAbility(true));
        WorldData.ListAnimals.Add(h);
        // Runs after the Add, so the rebuilt company lists already contain the new human.
        WorldData.Companys.CleanupListHuman();
        return h;
    }

    static HumanData player(string name = "Pat")
    {
        // The player is an ordinary settler, male and living in the fountain area; only the
        // PlayerId below marks it as the player.
        HumanData pc = settler(name, "Hero", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        // With this id set the human reports IsPlayer, which the ranking test checks on the
        // player's row.
        WorldData.SaveData.PlayerId = pc.ManId;
        return pc;
    }

    /// <summary>
    /// Clicks, runs one frame, then rethrows the first exception the frame loop caught, named after
    /// the tapped object, so an error inside a UI handler fails the test at this tap.
    /// </summary>
    static void tap(GameObject go) { Assert.NotNull(go); UICamera.Click(go); PlayerLoop.Frame(0.02f); if (PlayerLoop.Exceptions.Count > 0) throw new Exception("tap " + go.name, PlayerLoop.Exceptions[0]); }
    /// <summary>
    /// Finds the child by name or path under the panel; the assert names the missing child instead
    /// of failing later on a null.
    /// </summary>
    static void tap(Component panel, string child) { Transform t = panel.transform.Find(child); Assert.True(t != null, child + " missing"); tap(t.gameObject); }
    static void tapMain(string button) { tap(root.MainPanel, button); }
    /// <summary>
    /// Takes the last matching component in hierarchy order, which these tests treat as the topmost
    /// open panel; it returns null when none is open, which the tests use to check that a panel
    /// closed.
    /// </summary>
    static T top<T>() where T : Component { return root.GetComponentsInChildren<T>().LastOrDefault(); }
    static AlertPanel alert() { return top<AlertPanel>(); }

    // ---------------------------------------------------------------- G. parliament, policy, ranking

    [Fact]
    public void ProposeAPolicy()
    {
        // Day 3, so the policy discussion can be opened by hand below.
        makeWorld(3);
        HumanData pc = player();
        // Before the day's discussion opens there is nothing to propose: the panel closes at once.
        tapMain("PolicyButton");
        // A null here shows the panel was removed, not just hidden.
        Assert.Null(top<PolicySelectPanel>());

        // Opening the discussion sets a known current policy, which the panel lists first.
        WorldData.SaveData.OpenDiscussion();
        ParliamentaryData.Policy current = WorldData.SaveData.CurrentPolicy;
        Assert.NotEqual(ParliamentaryData.Policy.Unknown, current);
        tapMain("PolicyButton");
        PolicySelectPanel panel = top<PolicySelectPanel>();
        // Three rows: the current policy first and the other policies after it; the last row is
        // used as the proposal.
        Assert.Equal(3, panel.cellList.Count);
        PolicySelectCell first = panel.cellList[0].GetComponent<PolicySelectCell>();
        PolicySelectCell other = panel.cellList[2].GetComponent<PolicySelectCell>();
        Assert.Equal(current, first.Policy);
        Assert.Equal(WorldData.SaveData.Policy2String(other.Policy), other.PolicyLabel.text);

        // Back: nothing proposed.
        tap(other.gameObject);
        // Closing the confirmation counts as going back, so the player stays unselected.
        tap(alert(), "alertCloseButton");
        Assert.False(WorldData.SaveData.Parliament.IsSelected(pc));
        // Propose the other policy.
        tap(other.gameObject);
        // The confirm button both sets the target policy and marks the player as the proposer.
        tap(alert(), "proposalButton1");
        Assert.Equal(other.Policy, WorldData.SaveData.TargetPolicy);
        Assert.True(WorldData.SaveData.Parliament.IsSelected(pc));
        // The selection panel closes itself after a proposal.
        Assert.Null(top<PolicySelectPanel>());
    }

    [Fact]
    public void VoteForOrAgainst()
    {
        // Day 11 gives the vote button a day on which it can open, once a proposal exists.
        makeWorld(11);
        HumanData pc = player();
        tapMain("VoteButton");
        // With no discussion open the vote panel never stays open.
        Assert.Null(top<PolicyApprovalOrDisapprovalPanel>());

        WorldData.SaveData.OpenDiscussion();
        // The player's own proposal makes the vote panel open.
        WorldData.SaveData.SelectPolicy(pc, WorldData.SaveData.OtherPolicys[0]);
        tapMain("VoteButton");
        Assert.NotNull(top<PolicyApprovalOrDisapprovalPanel>());
        // For, then back, then against and OK.
        tap(alert(), "ApprovalButton1");
        // The confirmation's close button goes back to the choice without casting a vote.
        tap(alert(), "confirmCloseButton");
        tap(alert(), "DisapprovalButton");
        tap(alert(), "confirmOKButton1");
        // The player is the only voter, so the resolution follows the player's vote alone.
        Assert.Equal(ParliamentaryData.Resolution.Disapproval, WorldData.SaveData.TestResolution());
        Assert.Null(top<PolicyApprovalOrDisapprovalPanel>());

        // Voting again replaces the earlier vote: the resolution flips from disapproval to
        // approval.
        tapMain("VoteButton");
        tap(alert(), "ApprovalButton1");
        tap(alert(), "confirmOKButton1");
        Assert.Equal(ParliamentaryData.Resolution.Approval, WorldData.SaveData.TestResolution());
    }

    [Fact]
    public void AssemblyDecidesWithTheKingBreakingTies()
    {
        makeWorld(3);
        HumanData pc = player();
        HumanData a = settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData b = settler("Bob", "Elm", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData king = settler("Karl", "Royal", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        // The king must be set before the assembly ends, because ties go to the king's decision.
        WorldData.SaveData.KingData.KingId = king.ManId;

        // A tie (the proposer for the change, one against): the king keeps the current policy.
        WorldData.SaveData.OpenDiscussion();
        ParliamentaryData.Policy current = WorldData.SaveData.CurrentPolicy;
        ParliamentaryData.Policy change = WorldData.SaveData.OtherPolicys[0];
        WorldData.SaveData.SelectPolicy(pc, change);
        WorldData.SaveData.SetApprovalOrDisapproval(a, false);
        // One for (the proposer) and one against make a tie, which the resolution reports as the
        // king's to decide.
        Assert.Equal(ParliamentaryData.Resolution.KingResolution, WorldData.SaveData.TestResolution());
        // Runs the assembly's closing step directly instead of waiting for the schedule.
        schedule.SendMessage("silentEventAssemblyPartC");
        // In a tie the king kept the current policy.
        Assert.Equal(current, WorldData.SaveData.CurrentPolicy);

        // A majority for the change: the policy changes and the world's flag follows.
        WorldData.SaveData.OpenDiscussion();
        WorldData.SaveData.SelectPolicy(pc, change);
        // Two for (the proposer and Ann) and one against (Bob) make a majority for the change.
        WorldData.SaveData.SetApprovalOrDisapproval(a, true);
        WorldData.SaveData.SetApprovalOrDisapproval(b, false);
        schedule.SendMessage("silentEventAssemblyPartC");
        Assert.Equal(change, WorldData.SaveData.CurrentPolicy);
        // The farm-emphasis flag is true exactly when the policy adopted is EmphasisFarm.
        Assert.Equal(change == ParliamentaryData.Policy.EmphasisFarm, WorldData.SaveData.IsEmphasisFarm);
    }

    [Fact]
    public void BeautyContestVotes()
    {
        // Day 24, with the contest event sent by hand below.
        makeWorld(24);
        player();
        List<HumanData> men = new List<HumanData>(), women = new List<HumanData>();
        // Three men and three women at the default age, and six older male voters below.
        for (int i = 0; i < 3; i++) {
            men.Add(settler("Man" + i, "M" + i, ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1));
            women.Add(settler("Woman" + i, "W" + i, ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1));
        }
        for (int i = 0; i < 6; i++) {
            settler("Voter" + i, "V", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1, ProfileData.AgeAdult + 30);
        }
        // No winner exists before the event, so a nonzero id afterwards comes from the contest.
        Assert.Equal(0u, WorldData.SaveData.EnaKingId);
        schedule.SendMessage("silentEventContest");
        // The king winner must come from the male list and the queen winner from the female list.
        Assert.Contains(WorldData.SaveData.EnaKingId, WorldData.SaveData.ListEnaMembersMale.Select(h => h.ManId));
        Assert.Contains(WorldData.SaveData.EnaQueenId, WorldData.SaveData.ListEnaMembersFemale.Select(h => h.ManId));
        // The queen is looked up among living humans and must be female.
        Assert.True(WorldData.FindLifeHuman(WorldData.SaveData.EnaQueenId).IsFemale);
    }

    [Fact]
    public void KingdomRankingTabsTopAndMyself()
    {
        makeWorld();
        HumanData pc = player();
        HumanData rich = settler("Rich", "Gold", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData twin = settler("Twin", "Gold", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        // Twin and Rich are married so that Rich can be a parent below.
        WorldData.MarriageHumans(twin, rich, AreaName.unknown);
        HumanData kid = new HumanData(rich, "Kid", today, ProfileData.SexCode.Boy, false);
        // Added only when the constructor has not already put the child in the list, so it never
        // appears twice.
        if (!WorldData.ListAnimals.Contains(kid)) { WorldData.ListAnimals.Add(kid); }
        WorldData.Companys.CleanupListHuman();
        // Nine years on, everyone is older; the kid still counts as young on the school tab, while
        // the other three rank as adults on the job tab.
        WorldData.SaveData.Today = new GameDate(today.ValueYear + 9, today.ValueDay, today.ValueHour, today.ValueKoku);
        // Adding the difference sets an exact amount whatever the starting money: with 30 gold the
        // player gets 470 and ends at 500.
        pc.AddMoney(500 - pc.Money);
        rich.AddMoney(900 - rich.Money);
        twin.AddMoney(900 - twin.Money);
        kid.AddMoney(-kid.Money);
        kid.AddSchoolPoint(40);

        tapMain("RankingButton");
        // Gives the panel time to build its rows before they are read.
        PlayerLoop.Run(0.3f);
        KingdomRankingPanel panel = top<KingdomRankingPanel>();
        Assert.Equal(4, panel.cellList.Count);
        List<KingdomRankingCell> cells = panel.cellList.Select(c => c.GetComponent<KingdomRankingCell>()).ToList();
        // Rows are sorted by money from most to least: 900, 900, 500, then the kid's 0.
        Assert.Equal(new[] { 900, 900, 500, 0 }, cells.Select(c => c.HumanData.Money));
        // Equal amounts share a rank: both 900 rows are rank 1, and the next row (500) is rank 3,
        // not 2.
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.RankFormat), 1), cells[1].RankLabel.text);
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.RankFormat), 3), cells[2].RankLabel.text);
        Assert.True(cells[2].HumanData.IsPlayer);
        // These buttons only scroll the list; tap fails if their handlers throw.
        tap(panel, "MyselfButton");
        tap(panel, "TopButton");

        // The school point tab ranks only the young.
        tap(panel, "Tab3Button");
        Assert.Equal(KingdomRankingPanel.Tab.SchoolPoint, panel.CurrentTab);
        // Only the kid is young, so the school point tab holds one row.
        Assert.Single(panel.cellList);
        Assert.Same(kid, panel.cellList[0].GetComponent<KingdomRankingCell>().HumanData);
        // The job point tab ranks only adults.
        tap(panel, "Tab2Button");
        // The three adults (the player, Rich and Twin) rank on the job point tab; the kid does
        // not.
        Assert.Equal(3, panel.cellList.Count);
    }


    [Fact]
    public void ParliamentBoard()
    {
        // Day 12, so the board's dates show which sittings have already taken place this year.
        makeWorld(12);
        player();
        HumanData knight = settler("Kay", "Knight", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData gunner = settler("Gus", "Gunner", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        knight.Company = HumanData.Group.Knight;
        gunner.Company = HumanData.Group.Gunner;
        WorldData.Companys.Knights.Leader = knight;
        WorldData.Companys.Gunners.Leader = gunner;
        // The knight leads the leaders' group, so the panel names the knight as leader.
        WorldData.Companys.Leaders.Leader = knight;

        tapMain("ParliamentButton");
        ParliamentaryPanel panel = top<ParliamentaryPanel>();
        Assert.Equal(knight.AutoNameLong, panel.LeaderNameLabel.text);
        // The leaders' group holds the two company leaders.
        Assert.Equal(2, WorldData.Companys.Leaders.Members.Count);
        List<ParliamentaryData.BoardMessage> board = WorldData.SaveData.GetBulletinBoardMessage;
        // Four messages, the first about the national emphasis.
        Assert.Equal(4, board.Count);
        Assert.Contains("National Emphasis", board[0].Title);
        Assert.Contains((today.ValueYear - 1).ToString(), board[3].DateStr);   // day 27 has not sat yet this year
        // This message's date is in this year, because its day has already passed.
        Assert.Contains(today.ValueYear.ToString(), board[1].DateStr);          // day 11 has
        // The member and message rows.
        Assert.Equal(gunner.AutoNameLong, panel.MemberObjects[1].transform.Find("NameLabel").GetComponent<UILabel>().text);
        Assert.Equal(board[0].TitleStr, panel.MessageObjects[0].transform.Find("TitleLabel").GetComponent<UILabel>().text);
        // Each member row's details button opens that member's profile.
        tap(panel.MemberObjects[1].transform.Find("MemberDetailsButton").gameObject);
        Assert.Equal(gunner.AutoNameLong, top<ProfilePanel>().transform.Find("TitleLabel").GetComponent<UILabel>().text);
        // Closed first, so the next check proves the leader button opened a new profile.
        top<ProfilePanel>().Close();
        tap(panel, "LeaderDetailsButton");
        Assert.NotNull(top<ProfilePanel>());
    }

    [Fact]
    public void GuildPresidentElection()
    {
        // makeWorld(30) sets day index 29, the day the comment below refers to.
        makeWorld(30);
        HumanData pc = player();
        HumanData knight = settler("Kay", "Knight", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData gunner = settler("Gus", "Gunner", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData king = settler("Karl", "Royal", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        // Day 29 with no chief yet: a resident's automatic vote finds no one to vote for.
        Assert.Equal(ParliamentaryData.Policy.Unknown, WorldData.SaveData.Parliament.SelectPolicy(king));
        knight.Company = HumanData.Group.Knight;
        gunner.Company = HumanData.Group.Gunner;
        WorldData.Companys.Knights.Leader = knight;
        WorldData.Companys.Gunners.Leader = gunner;
        WorldData.SaveData.KingData.KingId = king.ManId;
        // No president before the election, so the one found afterwards was chosen by it.
        Assert.Null(WorldData.Companys.Leaders.Leader);

        // Runs the president election directly.
        schedule.SendMessage("silentEventPresident");
        HumanData president = WorldData.Companys.Leaders.Leader;
        Assert.NotNull(president);
        // Only the two company leaders can win; the player and the king cannot.
        Assert.Contains(president, new[] { knight, gunner });
    }

    [Fact]
    public void GunnerRankings()
    {
        makeWorld();
        player();
        HumanData a = settler("Ann", "Gun", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData b = settler("Bea", "Gun", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        HumanData c = settler("Cal", "Gun", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        // All three join the gunner company, so they are the ones ranked.
        foreach (HumanData h in new[] { a, b, c }) { h.Company = HumanData.Group.Gunner; }
        a.AddExplorePoint(50, false);
        b.AddExplorePoint(50, false);
        // Explore points of 50, 50 and 30 give ranks 1, 1 and 3, as the tie rule does on the
        // kingdom ranking.
        c.AddExplorePoint(30, false);

        tapMain("GunnerRankingButton");
        GunnerRankingPanel panel = top<GunnerRankingPanel>();
        Assert.Equal(3, panel.cellList.Count);
        string[] ranks = panel.cellList.Select(g => g.GetComponent<GunnerRankingCell>().RankLabel.text).ToArray();
        Assert.Equal(new[] { 1, 1, 3 }.Select(r => string.Format(SystemTextExt.GetText(SystemText.RankFormat), r)), ranks);
        // The help button is hidden in the ranking mode and shown in the applicant mode below.
        Assert.False(panel.HelpButton.gameObject.activeSelf);
        // Tapping a row opens that gunner's profile.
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
    public void RegisterSearchByNameAndHomePaged()
    {
        makeWorld();
        player();
        // Both names contain "alice", so the lower-case search below finds two: the match ignores
        // case and looks for the text anywhere in the name.
        settler("Alice", "Brook", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        settler("Malice", "Stone", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        // 120 tavern settlers plus the player, Alice and Malice make 123 humans in all.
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
        // 123 humans give one page of 100 and a second page of 23.
        Assert.Equal(100, list.cellList.Count);
        tap(list, "NextPageButton");
        Assert.Equal(23, list.cellList.Count);
        // Going back shows the first full page again.
        tap(list, "PrevPageButton");
        Assert.Equal(100, list.cellList.Count);
        list.Close();

        // By home category: the tavern.
        tap(panel, "Tab2Button");
        panel.PullDown.value = AreaData.GetHomeCategoryLabel(AreaData.HomeCategory.Tavern);
        tap(panel, "SearchButton");
        list = top<RegisterListPanel>();
        // The 120 tavern residents give one page of 100 and a second page of 20.
        Assert.Equal(100, list.cellList.Count);
        tap(list, "NextPageButton");
        Assert.Equal(20, list.cellList.Count);
    }

    [Fact]
    public void DebugPopulationReportOnlyInDebugMode()
    {
        makeWorld();
        player();
        settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        settler("Bob", "Elm", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        tapMain("RegisterButton");
        RegisterPanel panel = top<RegisterPanel>();

        // With debug mode off the button does nothing, so no alert opens.
        GameSystem.Instance.IsDebugMode = false;
        tap(panel, "DebugInfoButton");
        Assert.Null(alert());

        GameSystem.Instance.IsDebugMode = true;
        tap(panel, "DebugInfoButton");
        string report = alert().MessageLabel.text;
        // The report counts the three humans: the player and Bob, both male and single, and Ann,
        // female and single.
        Assert.Contains("動物数=3,総人口=3,死者=0", report);
        Assert.Contains("男=2(独=2),女=1(独=1)", report);
        // All three were made at the default age, so a single age line holds them all.
        Assert.Contains("25歳=男2/女1", report);
        tap(alert(), "CloseButton");
        // The close button removes the alert.
        Assert.Null(alert());
    }

    [Fact]
    public void NamesPerTheNamePlateSetting()
    {
        makeWorld();
        HumanData pc = player("Pat");
        GameSystem.LocalSaveData settings = GameSystem.Instance.SaveDataInfo;

        // The family-name setting shows only "Hero" on both the name and the plate.
        settings.NamePlate = GameSystem.LocalSaveData.NameType.FamilyName;
        Assert.Equal("Hero", pc.AutoName);
        Assert.Equal("Hero", pc.PlateName);
        // The old full-name format puts the given name first; the long name is the same text.
        settings.NamePlate = GameSystem.LocalSaveData.NameType.OldFullName;
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.FullNameFormat), "Pat", "Hero"), pc.AutoName);
        Assert.Equal(pc.AutoName, pc.AutoNameLong);
        // The other full-name format swaps the order: family name first, then given name.
        settings.NamePlate = GameSystem.LocalSaveData.NameType.JapFullName;
        Assert.Equal(string.Format(SystemTextExt.GetText(SystemText.FullNameFormat), "Hero", "Pat"), pc.AutoName);

        // The setting outlives the game: saved and read back.
        settings.Save();
        // Load reads a new copy from the save, so the setting was stored and not just kept in
        // memory.
        Assert.Equal(GameSystem.LocalSaveData.NameType.JapFullName, GameSystem.LocalSaveData.Load().NamePlate);
    }


    // ---------------------------------------------------------------- C. quests and missions

    static MasterQuest questRow(uint id, string title, string owner = "Unknown", string preFinished = null)
    {
        // Every row is an Event quest with a five-day limit; the owner defaults to Unknown, the
        // owner the mission list starts by itself.
        var row = new Dictionary<string, object> {
            { "quest_id", id.ToString() }, { "owner", owner }, { "title", title }, { "message", "Do " + title },
            { "mode", "Event" }, { "limit_days", "5" },
        };
        // The prerequisite key is added only when given, so rows without one have no pre_finished
        // field.
        if (preFinished != null) { row["pre_finished"] = preFinished; }
        MasterQuest mq = new MasterQuest(row);
        // Registered in the shared master table, which makeWorld clears at the start of each test.
        Master.AddQuestRecord(mq);
        return mq;
    }

    [Fact]
    public void StartAllNewSystemQuestsFromTheMissionList()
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
        // The alert reports how many quests were started, two here.
        Assert.Contains("2", alert().MessageLabel.text);
        tap(alert(), "alertOKButton");
        // Only 501 and 502 start: 503 has an owner and 504 waits for 501 to be done.
        Assert.Equal(new uint[] { 501, 502 }, pc.QuestData.ListCurrent.Select(c => c.QuestID).OrderBy(i => i));
        Assert.Equal(2, panel.cellList.Count);
        // Nothing new the second time.
        // Newest first, then oldest first from the pull-down.
        Assert.Equal(502u, panel.cellList[0].GetComponent<MissionListCell>().Quest.QuestID);
        panel.PullDown.value = SystemTextExt.GetText(SystemText.MissionSortOrderOld);
        // The cells are rebuilt after the sort choice changes, and the oldest, 501, comes first.
        panel.RefleshCellList();
        Assert.Equal(501u, panel.cellList[0].GetComponent<MissionListCell>().Quest.QuestID);
        // Nothing new the second time.
        tap(panel, "UpdateButton");
        Assert.Equal(SystemTextExt.GetText(SystemText.MissionNoUpdate), alert().MessageLabel.text);
    }

    /// <summary>A quest row as the server sends it (the fields given as name, value pairs).</summary>
    static MasterQuest row(uint id, string owner, string mode, params string[] fields)
    {
        // Every row gets a title of "Quest " plus its id, which the detail test reads back.
        var r = new Dictionary<string, object> { { "quest_id", id.ToString() }, { "owner", owner }, { "title", "Quest " + id }, { "message", "Do " + id }, { "mode", mode } };
        // Fields are read in name, value pairs; with an odd count the last name has no value and
        // is ignored, so five fields give pairs at 0 and 2 only.
        for (int i = 0; i + 1 < fields.Length; i += 2) { r[fields[i]] = fields[i + 1]; }
        MasterQuest mq = new MasterQuest(r);
        Master.AddQuestRecord(mq);
        return mq;
    }

    static QuestInfoDrawer openMission(uint id)
    {
        MissionListPanel list = top<MissionListPanel>();
        // First throws if the id is not in the list, so a missing quest fails here.
        tap(list.cellList.First(c => c.GetComponent<MissionListCell>().Quest.QuestID == id));
        return top<MissionDetailsPanel>().GetComponent<QuestInfoDrawer>();
    }

    [Fact]
    public void GetAQuestFromAResidentOrASteward()
    {
        makeWorld();
        HumanData pc = player();
        HumanData ann = settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        // A resident's quest: the req text is what the resident says, and it needs 50 gold, pays
        // 90 and lasts 3 days.
        row(601, "Human", "Event", "req", "Bring me gold", "need_type1", "Gold", "need_count1", "50", "reward_type1", "Gold", "reward_count1", "90", "limit_days", "3");
        // The tavern's quest is open inside a real-date window, needs 10 gold and gives 5 gold at
        // the start.
        MasterQuest tavern = row(602, "Tavern", "Event", "pre_beg", "2000-01-01 00:00:00", "pre_end", "2099-12-31 00:00:00", "need_type1", "Gold", "need_count1", "10", "ready_type1", "Gold", "ready_count1", "5");
        row(603, "Human", "Event", "pre_finished", "601", "need_type1", "Gold", "need_count1", "1");
        // Picks a season that is not the current one: summer if it is winter, otherwise winter.
        string otherSeason = (WorldData.SaveData.Today.ValueSeason4 == GameDate.Season.Winter ? GameDate.Season.Summer : GameDate.Season.Winter).ToString();
        row(604, "Human", "Event", "pre_season", otherSeason, "need_type1", "Gold", "need_count1", "1");
        // This window ended in the past, so 605 is never offered.
        row(605, "Human", "Event", "pre_beg", "2000-01-01 00:00:00", "pre_end", "2000-12-31 00:00:00", "need_type1", "Gold", "need_count1", "1");
        // Of the resident quests only 601 can be given to Ann right now.
        Assert.Equal(new uint[] { 601 }, pc.ScanNewQuest(ann));

        // From a resident: register, the resident's profile, talk, accept.
        tapMain("RegisterButton");
        top<RegisterPanel>().InputField.value = "Ann";
        tap(top<RegisterPanel>(), "SearchButton");
        tap(top<RegisterListPanel>().cellList[0]);
        tap(top<ProfilePanel>(), "TalkButton");
        QuestTalkPanel talk = top<QuestTalkPanel>();
        // The talk panel shows the quest's req text.
        Assert.Equal("Bring me gold", talk.transform.Find("TalkLabel").GetComponent<UILabel>().text);
        tap(talk, "AcceptButton");
        // The quest taken through a resident is owned by that resident.
        Assert.Same(ann, pc.QuestData.ListCurrent.Single(c => c.QuestID == 601).Owner);
        // Nothing more to give: no accept button (603 waits for 601, 604 for its season, 605's dates are past).
        tap(top<ProfilePanel>(), "TalkButton");
        Assert.False(top<QuestTalkPanel>().transform.Find("AcceptButton").gameObject.activeSelf);
        // With nothing to offer, the talk shows the None text.
        Assert.Equal(SystemText.None.GetText(), top<QuestTalkPanel>().transform.Find("TalkLabel").GetComponent<UILabel>().text);
        top<QuestTalkPanel>().Close();

        // From the tavern's steward: the start-up gold is given.
        tapMain("TavernButton");
        tap(top<QuestTalkPanel>(), "AcceptButton");
        Assert.True(pc.QuestData.ListCurrent.Single(c => c.QuestID == 602).IsTavern);
        // The 5 gold given at the start is all the player now holds.
        Assert.Equal(5, pc.Money);
        // The library's steward has nothing for a tavern quest.
        tapMain("LibraryButton");
        Assert.False(top<QuestTalkPanel>().transform.Find("AcceptButton").gameObject.activeSelf);

        // At most 20 running quests.
        for (uint i = 0; i < 20; i++) { row(610 + i, "Unknown", "Event", "need_type1", "Gold", "need_count1", "1"); }
        Assert.Equal(18, QuestData.StartNewSystemQuest(pc));
        // At the cap the resident has nothing new to give: the scan returns null.
        Assert.Null(pc.ScanNewQuest(ann));
        // The tavern quest's real-date window closes: it is dropped, and no longer the tavern's current quest.
        typeof(MasterQuest).GetField("preEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(tavern, "2001-01-01 00:00:00");
        Assert.Null(pc.GetCurrentTavernQuest());
    }

    [Fact]
    public void MissionDetailGoAndReport()
    {
        makeWorld();
        HumanData pc = player();
        HumanData ann = settler("Ann", "Oak", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        // Quest 701 points at the tavern area, needs 100 gold and pays 150 gold plus 7 explore
        // points.
        row(701, "Unknown", "Event", "area", "area_tavern1", "limit_days", "5", "need_type1", "Gold", "need_count1", "100",
            "reward_type1", "Gold", "reward_count1", "150", "reward_type2", "Explore", "reward_count2", "7");
        // Quest 702 belongs to a resident: it says "Thanks!" when reported, needs 50 gold and pays
        // 120.
        row(702, "Human", "Event", "talk", "Thanks!", "need_type1", "Gold", "need_count1", "50", "reward_type1", "Gold", "reward_count1", "120");
        tapMain("MissionButton");
        // The update starts 701 only; 702 has an owner and is begun with Ann below.
        tap(top<MissionListPanel>(), "UpdateButton");
        tap(alert(), "alertOKButton");
        Assert.True(pc.BeginQuest(702, ann));

        // The detail, the progress and the Go button (to the quest's area).
        QuestInfoDrawer drawer = openMission(701);
        Assert.Equal("Quest 701", drawer.TitleLabel.text);
        // Progress reads as the need type followed by have and need counts, 0 of 100 here.
        Assert.Equal(string.Format(SystemText.MissionProgressFormat.GetText(), SystemText.Money.GetText(), 0, 100), drawer.ProgressLabel.text);
        // The second reward label shows the explore points.
        Assert.Equal(string.Format(SystemText.MissionRewardFormat.GetText(), SystemText.ExploreP.GetText(), 7), drawer.RewardLabels[1].text);
        // Reporting stays disabled while the gold is short.
        Assert.False(top<MissionDetailsPanel>().transform.Find("ReportButton").GetComponent<UIButton>().isEnabled);
        Assert.True(drawer.GoButton.gameObject.activeSelf);
        tap(drawer.GoButton.gameObject);
        // Go closes both mission panels to move to the quest's area.
        Assert.Null(top<MissionListPanel>());
        Assert.Null(top<MissionDetailsPanel>());

        // 100 gold saved: report it, the rewards come, the report panel shows.
        pc.AddMoney(100);
        tapMain("MissionButton");
        drawer = openMission(701);
        Assert.Equal(string.Format(SystemText.MissionProgressFormat.GetText(), SystemText.Money.GetText(), 100, 100), drawer.ProgressLabel.text);
        // The failure message lists the report state, achievement and days left to help find which
        // check failed.
        Assert.True(drawer.IsEnableButtonReport, "report " + drawer.IsWaitReport + " " + pc.TestAchievementQuest(701, false) + " " + pc.LeftDayQuest(701));
        tap(top<MissionDetailsPanel>(), "ReportButton");
        // Reporting takes the 100 needed and pays 150: 0 + 100 - 100 + 150 = 150.
        Assert.Equal(150, pc.Money);
        Assert.Equal(7, pc.ExplorePointLocal);
        Assert.True(pc.IsCompletedQuest(701));
        Assert.NotNull(top<MissionReportPanel>());
        top<MissionReportPanel>().Close();
        PlayerLoop.Run(0.1f);
        PlayerLoop.Exceptions.Clear();   // the report's save: this small world has no farm, drops or tutorial to write
        top<MissionListPanel>().Close();

        // An owner's quest is reported to the owner: the effect, then the rewards and the report.
        tapMain("RegisterButton");
        top<RegisterPanel>().InputField.value = "Ann";
        tap(top<RegisterPanel>(), "SearchButton");
        tap(top<RegisterListPanel>().cellList[0]);
        tap(top<ProfilePanel>(), "TalkButton");
        Assert.Equal("Thanks!", top<QuestTalkPanel>().transform.Find("TalkLabel").GetComponent<UILabel>().text);
        tap(top<QuestTalkPanel>(), "ReportButton");
        // Runs long enough for the report's effect to play before the rewards are paid.
        PlayerLoop.Run(2f);
        // The 50 needed is taken and 120 paid: 150 - 50 + 120 = 220.
        Assert.Equal(150 - 50 + 120, pc.Money);
        Assert.True(pc.IsCompletedQuest(702));
        Assert.NotNull(top<MissionReportPanel>());
    }

    [Fact]
    public void DailyAndWeeklyExpiryAndDeadlineTexts()
    {
        makeWorld();
        HumanData pc = player();
        // Types Daily and Weekly are tied to the device clock; 801 also gives 20 gold at the
        // start.
        row(801, "Unknown", "Daily", "ready_type1", "Gold", "ready_count1", "20", "need_type1", "Gold", "need_count1", "1");
        row(802, "Unknown", "Weekly", "need_type1", "Gold", "need_count1", "1");
        row(803, "Unknown", "Event", "limit_days", "1", "need_type1", "Gold", "need_count1", "1");
        row(804, "Unknown", "Event", "need_type1", "Gold", "need_count1", "1");
        MasterQuest dated = row(805, "Unknown", "Event", "pre_beg", "2000-01-01 00:00:00", "pre_end", "2099-12-31 00:00:00", "need_type1", "Gold", "need_count1", "1");
        // All five are system quests, so all of them start.
        Assert.Equal(5, QuestData.StartNewSystemQuest(pc));
        Assert.Equal(20, pc.Money);

        // The deadline texts.
        Assert.Equal(SystemText.Today.GetText() + SystemText.Limited.GetText(), pc.LeftDayTextQuest(801));
        Assert.Equal(SystemText.UntilSunday.GetText(), pc.LeftDayTextQuest(802));
        Assert.Equal(string.Format(SystemText.QuestLeftDayFormat.GetText(), WorldData.SaveData.Today.YearDayString), pc.LeftDayTextQuest(803));
        Assert.Equal(SystemText.IndefinitePeriod.GetText(), pc.LeftDayTextQuest(804));
        Assert.Equal(HumanData.GetQuestRealEndDateFormat("2099-12-31 00:00:00"), pc.LeftDayTextQuest(805));
        // The daily reset is 9:59 on the device clock, today's if the hour is before 10, otherwise
        // tomorrow's: at 08:30 it is today 9:59, at 14:00 tomorrow 9:59.
        DateTime now = DateTime.Now, reset = new DateTime(now.Year, now.Month, now.Day, 9, 59, 0).AddDays(now.Hour >= 10 ? 1 : 0);
        Assert.Equal(HumanData.GetQuestRealEndDateFormat(GameSystem.Date2String(reset)), pc.RealLeftDayTextQuest(801));

        // The game day turns: the one-day quest is overdue.
        schedule.ResetSchedule();
        // Sixteen koku move the game date past the one-day limit of 803.
        for (int i = 0; i < 16; i++) { root.NextKoku(); }
        Assert.Equal(SystemText.Overdue.GetText(), pc.LeftDayTextQuest(803));
        // The device clock: the daily quest was taken yesterday, the weekly one 8 days ago.
        var begDate = typeof(QuestData.Current).GetField("begDate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        begDate.SetValue(pc.QuestData.ListCurrent.Single(c => c.QuestID == 801), now.AddDays(-1));
        begDate.SetValue(pc.QuestData.ListCurrent.Single(c => c.QuestID == 802), now.AddDays(-8));
        // The daily quest taken yesterday has no days left.
        Assert.Equal(0, pc.LeftDayQuest(801));
        // Closing the mission list drops them, and the start-up gold goes back.
        tapMain("MissionButton");
        top<MissionListPanel>().Close();
        // Closing the list drops the expired daily and weekly quests and the overdue 803, leaving
        // 804 and 805.
        Assert.Equal(new uint[] { 804, 805 }, pc.QuestData.ListCurrent.Select(c => c.QuestID).OrderBy(i => i));
        // The 20 gold given at the start of the daily quest is taken back when it is dropped.
        Assert.Equal(0, pc.Money);
        // A quest whose real-date window has closed is dropped with the next koku.
        typeof(MasterQuest).GetField("preEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dated, "2001-01-01 00:00:00");
        // The next koku checks the date windows and drops the closed one.
        root.NextKoku();
        Assert.Equal(new uint[] { 804 }, pc.QuestData.ListCurrent.Select(c => c.QuestID));
        Assert.Contains(dated.Title, alert().MessageLabel.text);   // and the player is told
    }

    [Fact]
    public void ProgressBlink()
    {
        makeWorld();
        HumanData pc = player();
        // Needs 10 explore points, so only explore gains count as progress.
        row(901, "Unknown", "Event", "need_type1", "Explore", "need_count1", "10");
        QuestData.StartNewSystemQuest(pc);
        // Gold is not what the quest needs: no blink.
        pc.AddMoney(10);
        Assert.False(root.IsMissionProgressBlink);
        pc.AddExplorePoint(5, false);
        // Partial progress (5 of 10) is enough to start the blink.
        Assert.True(root.IsMissionProgressBlink);
        Assert.Equal("Mission progress!", root.MainPanel.transform.Find("MissionProgressLabel").GetComponent<UILabel>().text);
        // Looking at the list stops it.
        tapMain("MissionButton");
        Assert.False(root.IsMissionProgressBlink);
        // The label is emptied as well as the blink stopped.
        Assert.Equal("", root.MainPanel.transform.Find("MissionProgressLabel").GetComponent<UILabel>().text);
    }

    // ---------------------------------------------------------------- help guide

    [Fact]
    public void HelpGuidePagesLockedUntilTheirQuest()
    {
        makeWorld();
        HumanData pc = player();
        // Both tables are cleared, so the guide list holds only the two books below.
        Master.Quest.Clear();
        Master.GuideBook.Clear();
        // Needs 0 gold, so the quest is met as soon as it starts.
        MasterQuest q = row(951, "Unknown", "Event", "need_type1", "Gold", "need_count1", "0", "reward_type1", "Gold", "reward_count1", "1");
        // Page 9501 leads to 9502 through next_id, which the screen click follows.
        Master.AddGuideRecord(new MasterGuide(new Dictionary<string, object> { { "guide_id", "9501" }, { "message", "Page one" }, { "next_id", "9502" } }));
        Master.AddGuideRecord(new MasterGuide(new Dictionary<string, object> { { "guide_id", "9502" }, { "message", "Page two" } }));
        // Book 2 is locked until quest 951 is completed; it is added before book 1, yet the list
        // shows book 1 first.
        Master.AddGuideBookRecord(new MasterGuideBook(new Dictionary<string, object> { { "id", "2" }, { "title", "After" }, { "guide_id", "9502" }, { "finished_quest_id", "951" } }));
        Master.AddGuideBookRecord(new MasterGuideBook(new Dictionary<string, object> { { "id", "1" }, { "title", "Start" }, { "guide_id", "9501" } }));

        tapMain("GuideButton");
        GuideListPanel list = top<GuideListPanel>();
        List<GuideListCell> cells = list.cellList.Select(c => c.GetComponent<GuideListCell>()).ToList();
        // A locked book shows the not-complete text instead of its title.
        Assert.Equal(new[] { "Start", SystemText.AchievementNotComplete.GetText() }, cells.Select(c => c.TitleLabel.text));
        // A locked page does not open.
        tap(cells[1].gameObject);
        Assert.Null(top<GuidePanel>());
        // The open page, turned to the next, then closed.
        tap(cells[0].gameObject);
        // Lets the guide panel finish opening before its page is read.
        PlayerLoop.Run(0.6f);
        GuidePanel guide = top<GuidePanel>();
        Assert.Equal("Page one", guide.GetComponentInChildren<GuideView>().MessageLabel.text);
        guide.ScreenButtonClick();
        Assert.Equal("Page two", guide.GetComponentInChildren<GuideView>().MessageLabel.text);
        // A click on the last page closes the guide.
        guide.ScreenButtonClick();
        PlayerLoop.Frame(0.02f);
        Assert.Null(top<GuidePanel>());
        list.Close();

        // Its quest done: the page opens.
        QuestData.StartNewSystemQuest(pc);
        // Completing 951 unlocks book 2.
        pc.ExecCompleteQuest(951);
        tapMain("GuideButton");
        Assert.Equal("After", top<GuideListPanel>().cellList[1].GetComponent<GuideListCell>().TitleLabel.text);
    }

    // ---------------------------------------------------------------- E. the arena

    [Fact]
    public void TheArenaOpensOnlyInThePvpEventsHoldPeriod()
    {
        // A separate data folder, so the event file written below does not change other tests'
        // data.
        string dir = TestScene.DataFolder("rulesjobs_arena_"), data = Path.Combine(dir, "data");
        Directory.CreateDirectory(data);
        // The base data files are copied first; only limited_event.json is rewritten.
        foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"))) File.Copy(f, Path.Combine(data, Path.GetFileName(f)));
        // Writes one Pvp event that is always within its overall date range; only its hold end and
        // update date change between starts.
        Action<string, string> pvpEvent = (holdEnd, date) => File.WriteAllText(Path.Combine(data, "limited_event.json"),
            "[{\"event_id\": \"1\", \"kind\": \"Pvp\", \"begin_date\": \"2017-01-01 00:00:00\", \"end_date\": \"2099-12-31 00:00:00\", \"hold_begin_date\": \"2017-01-01 00:00:00\", \"hold_end_date\": \"" + holdEnd + "\", \"update_date\": \"" + date + "\"}]");
        // The hold period ended before now, so the arena stays closed.
        pvpEvent("2018-01-01 00:00:00", "2017-03-17 00:00:00");   // announced, its hold period over
        GameServer.Server server = TestScene.StartServer(dir, data);
        try {
            // The cache is cleared, so the master data is read from this server.
            Master.ClearCash();
            TestScene.Tap(TestScene.Start().MainPanel, "ArenaButton");
            Assert.Null(TestScene.Panel<PvpPreparePanel>());
            // Outside the hold period the player is told the arena is out of period.
            Assert.Equal(SystemText.DungeonOutOfPeriod.GetText(), TestScene.Panel<AlertPanel>().MessageLabel.text);

            // A newer update date and a hold period lasting into the future open the arena at the
            // next start.
            pvpEvent("2099-12-31 00:00:00", "2017-04-01 00:00:00");   // held again: served at the next start
            TestScene.Tap(TestScene.Start().MainPanel, "ArenaButton");
            Assert.NotNull(TestScene.Panel<PvpPreparePanel>());
        } finally {
            // Stopped and the cache cleared even when an assert fails, so later tests do not read
            // this event data.
            TestScene.StopServer(server);
            Master.ClearCash();
        }
    }

    // ---------------------------------------------------------------- C. money and points

    [Fact]
    public void MoneyAndPointsCapsAndSharing()
    {
        makeWorld();
        HumanData pc = player();
        List<HumanData> others = new List<HumanData>();
        for (int i = 0; i < 14; i++) {
            others.Add(settler("Npc" + i, "N", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1));
            // Only active humans take part in sharing, so all fourteen are marked active.
            others[i].IsActive = true;
        }
        int before = others.Sum(h => h.Money);
        pc.AddMoney(100000);
        int shared = others.Sum(h => h.Money) - before;
        // Some of the player's gain is spread to the others, but the total they get must stay
        // within 11 × 2000 = 22000.
        Assert.True(shared > 0 && shared <= 11 * 2000, "shared " + shared);
        pc.AddMoney(-200000000);
        // A loss larger than the money held stops at 0 instead of going negative.
        Assert.Equal(0, pc.Money);
        pc.AddExplorePoint(70000, false);
        pc.AddExplorePoint(70000, false);
        // Points stop at 99999: 70000 + 70000 = 140000 is capped.
        Assert.Equal(99999, pc.ExplorePointLocal);
    }
}
