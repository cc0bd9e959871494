/*
 * Plays the full game clock: each test starts the game, closes the login bonus, and then moves
 * time forward, either by stepping koku on the area root or by running frames with short koku. It
 * then checks event offers, calendar text, cup and guild results, parliament and telop messages.
 * NextOffer and FirstOffer wait until an alert offering an event is open. The tests use its
 * buttons to refuse the event, accept it, or leave it open, and they check whether the day count
 * moved.
 */
using static TestScene;

/// <summary>Event offers, the calendar, tournaments, guild leadership, parliament sittings, dialogue texts, telops, missions.</summary>
public class EventsCalendarTests : ServerTests
{
    public EventsCalendarTests()
    {
        // A fixed seed makes the generated residents, weddings and cup results repeat on every
        // run.
        UnityEngine.Random.InitState(5);
    }

    /// <summary>The program's start-up with a new world; the login bonus is closed.</summary>
    static AreaRoot Start()
    {
        new GameObject("GameSystem").AddComponent<GameSystem>();
        Until(() => GameSystem.Instance.IsStarted);
        // One frame lets the login bonus open, so its close button exists when tapped.
        PlayerLoop.Frame(0.02f);
        Tap("loginBonusCloseButton");
        return AreaRoot.FindAreaRoot();
    }

    /// <summary>
    /// Each tap is followed by one frame of 0.02 s, so the panels it opens exist before the next
    /// line looks for them.
    /// </summary>
    static void Tap(string name) { Click(name); PlayerLoop.Frame(0.02f); }

    /// <summary>The koku steps until a new offer is open.</summary>
    static AlertPanel NextOffer(AreaRoot root)
    {
        AlertPanel open = Panel<AlertPanel>();
        // Steps the clock up to 400 koku, stopping as soon as the open alert differs from the one
        // seen at entry. The result is null if the old alert closed with none in its place.
        for (int k = 0; k < 400 && Panel<AlertPanel>() == open; k++) { root.NextKoku(); PlayerLoop.Frame(0.02f); }
        return Panel<AlertPanel>();
    }

    /// <summary>
    /// First throws when no child label has that name, so a missing label fails the test at once.
    /// </summary>
    static string Text(Component panel, string label) => panel.GetComponentsInChildren<UILabel>().First(l => l.name == label).text;

    [Fact]
    public void NoMakesWayForTheNextOfferAndYesPlaysItWhereThePlayerStands()
    {
        var root = Start();
        Assert.Equal("EventDailyAngel", AreaController.Instance.CurrentEvent.name);   // day 1's first koku is checked
        // The player is moved to the altar first, so that accepting the part 2 wedding plays it
        // where the player stands.
        Player.ChangeCurrentArea(AreaName.area_altar, false);
        RunTo(root, GameDate.StartYear, 22);
        AlertPanel wedding = NextOffer(root);
        Assert.StartsWith("Wedding is starting.", Text(wedding, "MessageLabel"));
        Tap("closeCancelEvent");                                              // No
        AlertPanel next = NextOffer(root);
        // The refused alert has been destroyed, which Unity's == reports as null.
        Assert.True(wedding == null);
        Assert.StartsWith("Wedding (Part 2) is starting.", Text(next, "MessageLabel"));
        Tap("closeReportButton1");                                            // Yes, at the altar
        Assert.Equal("EventMarriagePartB", AreaController.Instance.CurrentEvent.name);
    }

    /// <summary>The area loop (a koku of 0.05 s, short scenes) until the first offer is open: a residents' wedding.</summary>
    static void FirstOffer(AreaRoot root)
    {
        // With a koku of 0.05 s and a scene time of 0.1 s, days pass quickly in real frames, and
        // the wait allows 120 steps of 0.02 s.
        root.SecondsPerKoku = 0.05f;
        AreaController.Instance.EventTime = 0.1f;
        Until(() => Panel<AlertPanel>() != null, 0.02f, 120);
        Assert.StartsWith("Wedding is starting.", Text(Panel<AlertPanel>(), "MessageLabel"));
    }

    [Fact]
    public void AnOpenOfferHoldsTheClockTillItIsAnswered()
    {
        var root = Start();
        FirstOffer(root);
        int offered = WorldData.SaveData.Today.Value;
        Frames(100);                                                   // 2 s: 40 koku of play
        // Going to the background and back must not release an offer that is still open.
        GameSystem.Instance.SendMessage("OnApplicationPause", true);   // to the background and back
        GameSystem.Instance.SendMessage("OnApplicationPause", false);
        Frames(20);
        Assert.Equal(offered, WorldData.SaveData.Today.Value);
        Tap("closeCancelEvent");                                       // No: the clock runs on
        Frames(10);
        Assert.True(WorldData.SaveData.Today.Value > offered);
    }

    [Fact]
    public void TheAttendedEventHoldsTheClockAndItsOutcomeLandsOnItsDay()
    {
        var root = Start();
        FirstOffer(root);
        HumanData groom = WorldData.WeddingSchedules.Today.Male;
        // A longer scene time gives the 40 frames below time to run while the wedding is still
        // playing.
        AreaController.Instance.EventTime = 1f;
        Tap("closeReportButton1");                                     // Yes: the player goes to the wedding
        Until(() => AreaController.Instance.CurrentEvent != null);
        Assert.Equal("EventMarriagePartA", AreaController.Instance.CurrentEvent.name);
        int playing = WorldData.SaveData.Today.Value;
        Frames(40);                                                    // 0.8 s: 16 koku of play
        Assert.Equal(playing, WorldData.SaveData.Today.Value);
        Until(() => AreaController.Instance.CurrentEvent == null);
        Assert.True(groom.IsMarriaged);                                // married at the scene's end, on its koku
        Assert.Equal(playing, WorldData.SaveData.Today.Value);
    }

    [Fact]
    public void TheCalendarListsTheYearsEventsWithTheirTexts()
    {
        Start();
        Tap("CalendarButton");
        var calendar = Panel<EventCalendarPanel>();
        // Exactly one label may mention the opening of the Dragon Drop Cup; its full text and icon
        // are then checked.
        UILabel cup = calendar.GetComponentsInChildren<UILabel>().Single(l => l.text.Contains("Dragon Drop Cup Opening"));
        Assert.Equal("Day 9 Afternoon First: Dragon Drop Cup Opening (Knight Arena) Dragon Drop Cup Opening takes place.", cup.text);
        Assert.Equal("icon_event_openddcup", cup.GetComponentInChildren<UISprite>().spriteName);
        Assert.StartsWith("Every day Morning First: Daily Angel", Text(calendar, "EventLabel1"));
    }

    [Fact]
    public void BothCupsEndWithWinnersAndTheirTitles()
    {
        var root = Start();
        // By day 24 both cups are over, and their winners carry the titles awarded for the day.
        RunTo(root, GameDate.StartYear, 24);
        HumanData hero = WorldData.Companys.DDCup.TournamentWinner;
        Assert.True(hero.TestTitles(HumanData.Titles.Hero));
        Assert.True(hero.TestTitles(HumanData.Titles.DragonSlayer));
        Assert.True(WorldData.Companys.Knights.GetTournamentWinner(CompanyKnight.Category.Choose).TestTitles(HumanData.Titles.NextSword));
    }

    [Fact]
    public void TheElectedGunnerTakesOfficeAtTheYearsTurn()
    {
        var root = Start();
        RunTo(root, GameDate.StartYear, 27);
        HumanData elected = WorldData.Companys.Gunners.CurrentMembers.Single(h => h.TestTitles(HumanData.Titles.NextGunner));
        HumanData old = WorldData.Companys.Gunners.Leader;
        // When the elected gunner is already the leader, there is no separate old leader to check,
        // so the last assertion is skipped.
        if (old == elected) { old = null; }
        RunTo(root, GameDate.StartYear + 1, 2);
        Assert.Same(elected, WorldData.Companys.Gunners.Leader);
        Assert.Equal(JobTitle.Index.GunnerMaster, elected.CurrentJob);
        Assert.False(elected.TestTitles(HumanData.Titles.NextGunner));
        if (old != null) Assert.Equal(JobTitle.Index.GunnerLeader, old.CurrentJob);
    }

    [Fact]
    public void AtTheMikoMastersDeathbedTheSlaveSucceedsAndANewcomerServes()
    {
        var root = Start();
        CompanyTemple temple = WorldData.Companys.Temples;
        HumanData master = temple.GetMikoMaster, slave = temple.GetMikoSlave;
        // Marks the Miko master to die the next day; by day 3 the slave has succeeded and a new
        // woman from the temple serves as Miko.
        WorldData.SaveData.TomorrowDead = new ManID(master);
        RunTo(root, GameDate.StartYear, 3);
        Assert.False(master.IsLiving);
        Assert.Same(slave, temple.GetMikoMaster);
        Assert.Equal(JobTitle.Index.MikoMaster, slave.CurrentJob);
        HumanData newcomer = temple.GetMikoSlave;
        Assert.True(newcomer.IsFemale && newcomer.IsTemple && newcomer.CurrentJob == JobTitle.Index.Miko);
    }

    [Fact]
    public void TheProposalAndVoteMadeBeforeTheSittingCountAtIt()
    {
        var root = Start();
        Tap("PolicyButton");                                     // day 1: no sitting, nothing to propose
        Assert.Null(Panel<PolicySelectPanel>());
        RunTo(root, GameDate.StartYear, 3);                      // the day change opens day 3's discussion
        Tap("PolicyButton");
        // The second policy cell is proposed and voted for before the sitting.
        var cell = Panel<PolicySelectPanel>().cellList[1];
        ParliamentaryData.Policy proposal = cell.GetComponent<PolicySelectCell>().Policy;
        Tap(cell.name);
        Tap("proposalButton1");
        Tap("VoteButton");
        Tap("ApprovalButton1");
        Tap("confirmOKButton1");
        Assert.Equal(proposal, WorldData.SaveData.TargetPolicy);
        while (WorldData.SaveData.Today.ValueHour != GameDate.Hour.Afternoon || WorldData.SaveData.Today.ValueKoku != GameDate.Koku.Second) root.NextKoku();
        Assert.True(WorldData.SaveData.Parliament.IsSelected(Player));   // still in the count the sitting made
    }

    [Fact]
    public void Day30TakesTheChiefsOfThatMorning()
    {
        var root = Start();
        RunTo(root, GameDate.StartYear, 30);
        // The single parliament member who is a gunner is replaced through a chief set just before
        // day 30 of the next year.
        HumanData gunner = WorldData.SaveData.Parliament.ListMembers.Single(h => h.IsGunner);
        HumanData other = WorldData.Companys.Gunners.VoteMember().First(h => h != gunner);
        // Jumping to the last koku of day 28 lets the next chief be set just before the day change
        // that seats day 30's members.
        WorldData.SaveData.Today = new GameDate(GameDate.StartYear + 1, 28, GameDate.Hour.Evening, GameDate.Koku.Fourth);
        WorldData.Companys.Gunners.SetNextChief(other);
        RunTo(root, GameDate.StartYear + 1, 30);
        Assert.Contains(other, WorldData.SaveData.Parliament.ListMembers);
    }

    [Fact]
    public void TheTavernsRequestAndTheDinnerLineAreFilledIn()
    {
        var root = Start();
        Tap("TavernButton");
        // The request text has the player's greeting and the 30 gold already filled in.
        Assert.Equal("Hello, you. The tavern needs 30 gold.", Text(Panel<QuestTalkPanel>(), "TalkLabel"));
        Panel<QuestTalkPanel>().Close();
        var lines = new List<string>();
        for (int k = 0; k < 16; k++) { root.NextKoku(); lines.Add(Text(root.MainPanel, "TelopLabel")); }
        // At least one telop in 16 koku is a dialogue line, with no unfilled "$(" placeholder left
        // in it.
        Assert.Contains(lines, l => l.Contains(": ") && !l.Contains("$("));
    }

    [Fact]
    public void Telops_EachIsShownInTurn()
    {
        var root = Start();
        WorldData.TelopMessages.Append("first");
        WorldData.TelopMessages.Append("second");
        // Each koku shows the next queued telop, in the order they were appended.
        root.NextKoku();
        Assert.Equal("first", Text(root.MainPanel, "TelopLabel"));
        root.NextKoku();
        Assert.Equal("second", Text(root.MainPanel, "TelopLabel"));
    }

    [Fact]
    public void SortingTheMissionsListLogsNoError()
    {
        Start();
        var errors = new List<string>();
        // Collects only error-level log messages raised while the list is sorted.
        Application.logMessageReceived += (m, s, t) => { if (t == LogType.Error) errors.Add(m); };
        Tap("MissionButton");
        Find("PullDown").GetComponent<UIPopupList>().value = "Oldest";
        for (int i = 0; i < 5; i++) PlayerLoop.Frame(0.02f);
        Assert.Empty(errors);
        // two missions without an end compare equal: they keep their order after the dated one
        Tap("UpdateButton"); Tap("alertOKButton");    // Save some gold (5 days), Daily walk (no end)
        // A mission with no end is added to join the one already held, so two endless missions are
        // present for the sort.
        Player.ListCurrentQuest.Add(new QuestData.Current(Master.GetQuestRecord(212), 0, null));
        Find("PullDown").GetComponent<UIPopupList>().value = "Ending soonest";
        PlayerLoop.Frame(0.02f);
        // The one with an end sorts first; the two without an end keep their order behind it.
        Assert.Equal(new uint[] { 301, 302, 212 }, Panel<MissionListPanel>().cellList.Select(c => c.GetComponent<MissionListCell>().Quest.QuestID));
    }
}
