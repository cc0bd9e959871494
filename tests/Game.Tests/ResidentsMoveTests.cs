using System.Threading;
using static TestScene;

/// <summary>The active list, residents' walks, event guests, the player's walk to a mission, stewards; the fishing competition's entrants at the festival.</summary>
public class ResidentsMoveTests : ServerTests
{
    AreaRoot root;

    public ResidentsMoveTests()
    {
        UnityEngine.Random.InitState(5);
        Environment.SetEnvironmentVariable("GAME_KOKU_SECONDS", "0.025");   // about a koku a frame
        Start();
    }

    public override void Dispose()
    {
        base.Dispose();
        Environment.SetEnvironmentVariable("GAME_KOKU_SECONDS", null);
    }

    /// <summary>The program's start-up (as the host runs it) with a small new world or the saved one; the login bonus closed.</summary>
    void Start()
    {
        PlayerLoop.Reset();
        ClearStatics();
        typeof(UserItemWriteRequest).GetField("waiting", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        new GameObject("GameSystem").AddComponent<GameSystem>().NewWorldResidents = 10;
        Until(() => GameSystem.Instance.IsStarted);
        PlayerLoop.Run(0.2f);
        AlertPanel bonus = Panel<AlertPanel>();
        if (bonus != null) bonus.Close();
        root = AreaRoot.FindAreaRoot();
    }

    static void Until(Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++) {
            PlayerLoop.Frame(0.02f);
            Thread.Sleep(1);
            if (Find("closeCancelEvent") != null) Click("closeCancelEvent");   // an open offer holds the clock: the player declines it
        }
        Assert.True(done(), "timed out");
    }

    static GameDate Today => WorldData.SaveData.Today;
    static List<HumanData> Residents => WorldData.GetHumans().FindAll(h => !h.IsPlayer && h.IsLiving);

    static void Tap(string name) { Click(name); PlayerLoop.Frame(0.02f); }

    static void UntilNightEnd() => Until(() => Today.IsNight && Today.ValueKoku == GameDate.Koku.Fourth);

    [Fact]
    public void ResidentsWalkOutByDayAndSleepAtHomeAtNight()
    {
        var away = new HashSet<AreaName>();
        int end = Today.Value + 3 * GameDate.KokuPerDay;
        Until(() => {
            if (!Today.IsNight) away.UnionWith(Residents.Where(h => !h.IsArrivedHome).Select(h => h.NowArea));
            return Today.Value >= end;
        });
        Assert.True(away.Count >= 4, "stood in " + string.Join(",", away));
        Assert.Contains(Residents, h => h.ExplorePointLocal > 0);   // earned on arriving where they walked

        UntilNightEnd();
        Assert.All(Residents, h => Assert.Equal(h.BedArea, h.GoalArea));
        Assert.True(Residents.Count(h => h.IsArrivedHome) > Residents.Count / 2, "home " + Residents.Count(h => h.IsArrivedHome));   // the far ones are on their way
    }

    /// <summary>A resident who has just come to the player's area and rests there; the area sees her.</summary>
    static HumanData Visitor()
    {
        HumanData ann = Residents.First(h => h.NowArea != Player.NowArea);
        ann.setActionData(ActionData.ActionCode.FreeRandom, null, Player.NowArea);
        ann.ChangeCurrentArea(Player.NowArea, true);
        ann.UpdateTimer(Today);
        return ann;
    }

    [Fact]
    public void TheShownAreaIsTheActiveListAndSharesThePlayersGains()
    {
        Until(() => Today.IsMorning);
        root.SecondsPerKoku = 1000f;                   // the clock stands still
        HumanData ann = Visitor();
        WorldData.isChangeActiveList = false;
        PlayerLoop.Frame(0.02f);
        Assert.True(WorldData.isChangeActiveList);
        Assert.All(WorldData.ListAnimals, a => Assert.Equal(a.NowArea == Player.NowArea && a.IsLiving && !a.IsHide, a.IsActive));
        Assert.True(ann.IsActive && Player.IsActive);

        // The tavern's errand: the player's reward is shared with the residents around.
        Tap("TavernButton");
        Tap("AcceptButton");
        int others = Residents.Sum(h => h.Money);
        Tap("TavernButton");
        Tap("ReportButton");
        Until(() => Panel<MissionReportPanel>() != null);
        Assert.Equal(80, Residents.Where(h => h.IsActive).Sum(h => h.Money) - others + Residents.Where(h => !h.IsActive).Sum(h => h.Money));

        // The save keeps the list.
        var active = WorldData.ListAnimals.Where(a => a.IsActive).Select(a => a.AnimalId).ToList();
        Tap("SaveButton");
        Until(() => !GameSystem.Instance.IsNowSaving);
        WorldData.ListAnimals.ForEach(a => a.IsActive = false);
        Assert.True(WorldData.Load());
        Assert.Equal(active.OrderBy(id => id), WorldData.ListAnimals.Where(a => a.IsActive).Select(a => a.AnimalId).OrderBy(id => id));
    }

    [Fact]
    public void EventGuestsStayForTheDayAndGoHomeAtNight()
    {
        Until(() => Today.IsMorning);
        HumanData guest = Residents.First(h => !h.IsPlayer);
        guest.EventWarp(AreaName.area_altar);          // as the schedule warps an event's guests
        Until(() => Today.ValueHour == GameDate.Hour.Evening);
        Assert.Equal(AreaName.area_altar, guest.NowArea);
        Assert.True(guest.IsEvent);
        UntilNightEnd();
        Assert.False(guest.IsEvent);
        Assert.True(guest.IsArrivedHome);
    }

    [Fact]
    public void GoOnATavernErrandWalksThePlayerThere()
    {
        Until(() => Today.IsMorning && AreaController.Instance.CurrentEvent == null);   // the morning's angel has played
        Tap("TavernButton");
        Tap("AcceptButton");
        Tap("MissionButton");
        Tap("MissionListCell0");
        Tap("GoButton");
        Until(() => Player.NowArea == AreaName.area_tavern1, 10);
        Assert.EndsWith(AreaData.GetAreaName(AreaName.area_tavern1), root.MainPanel.transform.Find("PlayerLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void TheStewardsErrandSurvivesARestart()
    {
        Tap("TavernButton");
        Tap("AcceptButton");
        Tap("TavernButton");
        StewardData steward = WorldData.ListAnimals.Single(a => a.IsSteward && a.GetSteward.Company == StewardData.Group.Tavern).GetSteward;
        Assert.Equal(AreaName.area_tavern1, steward.NowArea);
        Assert.Same(steward, Player.QuestData.ListCurrent.Single().Owner);
        Tap("SaveButton");
        Until(() => !GameSystem.Instance.IsNowSaving);

        Start();
        QuestData.Current errand = Player.QuestData.ListCurrent.Single();
        Assert.True(errand.IsTavern);
        Assert.Equal(AreaName.area_tavern1, errand.Owner.NowArea);
        Tap("TavernButton");
        Assert.True(Panel<QuestTalkPanel>().transform.Find("ReportButton").gameObject.activeSelf);
    }

    [Fact]
    public void EachDayHoldsItsOwnGuests()
    {
        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        Residents.ForEach(h => schedule.TestReserve(h));   // day 1's list
        RunTo(root, Today.ValueYear, 24);                  // day 24: the contest
        var contest = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Contest, Today.ValueYear, Today.ValueDay);
        Assert.True(contest.IsEnable);
        Assert.All(contest.ListHumans.Where(h => !h.IsPlayer), h => Assert.True(schedule.TestReserve(h), h.AutoName));
    }

    [Fact]
    public void ACatchOnTheCompetitionDayEntersItsCatcherWhomTheNextFestivalInvites()
    {
        FishingCompetition compe() => WorldData.Companys.FishCompe;
        HumanData old = Residents[0];
        compe().Entry(old, 100);                           // last year's entrant
        RunTo(root, Today.ValueYear, 6, GameDate.Hour.Night);   // day 6, the competition, begins
        Assert.Null(compe().GetInfo(old));
        HumanData ann = Residents.Last(h => !h.IsEvent);    // no other event's guest
        ann.ChangeCurrentArea(AreaName.area_port1, true);
        for (int i = 0; i < 200 && compe().GetInfo(ann) == null; i++) ZoneData.Gather(ann);
        Assert.NotNull(compe().GetInfo(ann));
        RunTo(root, Today.ValueYear, 7, GameDate.Hour.Evening);   // day 7: the festival, in the second koku
        Assert.NotEqual(AreaName.area_altar, ann.NowArea);
        root.NextKoku();
        root.NextKoku();
        Assert.Equal(AreaName.area_altar, ann.NowArea);    // a guest of the festival
        Assert.True(ann.IsEvent);
    }

    [Fact]
    public void TheAreaLoopCountsFramesAndSkipsWhenTheClockRunsAhead()
    {
        Until(() => Today.ValueDay == 1 && Today.IsMorning && AreaController.Instance.CurrentEvent == null);   // day 2's morning, its angel played
        HumanData ann = Visitor();
        PlayerLoop.Frame(0.02f);
        Assert.False(WorldData.IsSkipping);
        Assert.True(ann.IsActive);
        ann.setActionData(ActionData.ActionCode.FreeRandom, null, AreaName.area_port3);
        root.SecondsPerKoku = 0.005f;                  // four koku a frame
        PlayerLoop.Frame(0.02f);
        Assert.True(WorldData.IsSkipping);
        Assert.Equal(AreaName.area_port3, ann.NowArea);   // a skip moves her straight to her goal

        root.SecondsPerKoku = 1000f;
        for (int i = 0; i < 100; i++) PlayerLoop.Frame(0.02f);
        Assert.InRange(WorldData.FrameCount, 49, 51);  // frames of 0.02 s
        Assert.False(WorldData.IsSkipping);
    }
}
