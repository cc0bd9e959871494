/// <summary>The world runs by itself.</summary>
public class WorldTests
{
    static GameDate date(int day, GameDate.Hour hour, GameDate.Koku koku)
    {
        // Every test runs in the year after the start year, so a day number here means the same
        // calendar day in every test.
        return new GameDate(GameDate.StartYear + 1, day, hour, koku);
    }

    /// <summary>
    /// A new world as GameSystem.createNewWorld makes it (without the settlers' starting goods,
    /// which come from the master data): a player and residents, each a settler in a home.
    /// </summary>
    static List<HumanData> makeWorld(int residents, GameDate today)
    {
        TestScene.Fresh();
        TestScene.DataFolder("worldjobs_");
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        // The ScheduleManager property is written through reflection, so GameSystem holds a
        // ScheduleSystem on its own object although no start-up ever runs.
        typeof(GameSystem).GetProperty("ScheduleManager").SetValue(gs, gs.gameObject.AddComponent<ScheduleSystem>());

        TestScene.EmptyWorld(today);
        // Runs after EmptyWorld, so the cleanup works on the empty world before any settler is
        // added.
        WorldData.InitialCleanupWorldData();

        List<HumanData> list = new List<HumanData>();
        for (int i = 0; i < residents; i++) {
            // The sexes alternate: index 0 is male, 1 female, 2 male, and so on. That makes all[0]
            // and all[1], or all[2] and all[3], a pair the tests can marry.
            list.Add(settler(i % 2 == 0 ? ProfileData.SexCode.Male : ProfileData.SexCode.Female));
        }
        // The first settler is always the player; the tests use all[0] when they need the player.
        WorldData.SaveData.PlayerId = list[0].ManId;
        return list;
    }

    /// <summary>
    /// A static counter shared by every test in the class, so the names Res1, Res2 and so on keep
    /// growing and never repeat within one run.
    /// </summary>
    static int count;

    static HumanData settler(ProfileData.SexCode sex)
    {
        count++;
        // Every settler starts at AgeAdult + 5, so each is an adult on the starting day.
        // Personality and ability are passed as null.
        HumanData man = new HumanData("Res" + count, "Stone", WorldData.SaveData.Today, sex, ProfileData.AgeAdult + 5,
            AppearanceData.CreateRandom(), null, AreaName.area_fountain_1_1_1, null);
        // The settler is put in the shared home, so every resident of makeWorld lives in the same
        // area.
        man.ChangeCurrentArea(AreaName.area_fountain_1_1_1, false);
        WorldData.ListAnimals.Add(man);
        // Company lists are rebuilt after each addition, so they include the newcomer.
        WorldData.Companys.CleanupListHuman();
        return man;
    }

    static ScheduleSystem schedule()
    {
        // A separate ScheduleSystem on its own object, reset before use, so schedule checks in a
        // test start from an empty state.
        ScheduleSystem s = new GameObject("Schedule").AddComponent<ScheduleSystem>();
        s.ResetSchedule();
        return s;
    }

    static void goal(AnimalData mob, AreaName area)
    {
        // The private actionData field is read through reflection, and its TargetArea becomes
        // where the NPC logic will send this resident.
        var f = typeof(AnimalData).GetField("actionData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        ((ActionData)f.GetValue(mob)).TargetArea = area;
    }

    [Fact]
    public void ActiveResidentsAllStepEachFrame()
    {
        List<HumanData> all = makeWorld(5, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        for (int i = 1; i < all.Count; i++) {
            all[i].IsActive = true;
            goal(all[i], AreaName.area_stonebridge);
        }
        // The player is moved out of the shared home before the NPC frame runs.
        all[0].ChangeCurrentArea(AreaName.area_library, false);
        WorldData.FrameCount = 60;
        // Two calls at frame 60 are expected to bring every active resident to its goal.
        ThinkNPC.EscapeNPC();
        ThinkNPC.EscapeNPC();
        for (int i = 1; i < all.Count; i++) {
            Assert.Equal(AreaName.area_stonebridge, all[i].NowArea);
        }
    }

    [Fact]
    public void IdleResidentsCatchUp()
    {
        List<HumanData> all = makeWorld(2, date(3, GameDate.Hour.Morning, GameDate.Koku.First));
        HumanData npc = all[1];
        goal(npc, AreaName.area_port3);
        // The clock jumps from morning to evening with no step in between, so ExecuteNPC must
        // catch the resident up to the goal over the missed time.
        WorldData.SaveData.Today = date(3, GameDate.Hour.Evening, GameDate.Koku.First);
        ThinkNPC.ExecuteNPC();
        Assert.Equal(AreaName.area_port3, npc.NowArea);
        // Zero stopped time after the catch-up means the resident's time is counted up to Today.
        Assert.Equal(0, npc.StoppedTime(WorldData.SaveData.Today));
        // The player has no goal set and is expected to stay in the home.
        Assert.Equal(AreaName.area_fountain_1_1_1, all[0].NowArea);
    }

    [Fact]
    public void CheckOverADayOffersTheSummerFeastWhereThePlayerIs()
    {
        List<HumanData> all = makeWorld(3, date(12, GameDate.Hour.Morning, GameDate.Koku.First));
        all[0].ChangeCurrentArea(AreaName.area_stonebridge, false);
        ScheduleSystem s = schedule();
        GameDate day = date(12, GameDate.Hour.Morning, GameDate.Koku.First);
        List<GameDate.Hour> offered = new List<GameDate.Hour>();
        // Sixteen koku cover one whole day, as four hours of four koku each.
        for (int k = 0; k < 16; k++) {
            GameDate now = new GameDate(day.Value + k);
            WorldData.SaveData.Today = now;
            s.Check(now);
            if (s.IsSkipTimeEvent) {
                offered.Add(now.ValueHour);
                Assert.Equal(GameDate.Koku.Second, now.ValueKoku);
                // Every offer is refused at once, so a later koku of the same day can be checked
                // again.
                s.SendMessage("closeCancelEventClick");
            }
        }
        // The summer feast is expected to be offered exactly once: at the evening's second koku,
        // while the player is at the bridge.
        Assert.Equal(new List<GameDate.Hour> { GameDate.Hour.Evening }, offered);

        // With the player away from the bridge, the same koku offers nothing.
        all[0].ChangeCurrentArea(AreaName.area_library, false);
        WorldData.SaveData.Today = date(12, GameDate.Hour.Evening, GameDate.Koku.Second);
        s.Check(WorldData.SaveData.Today);
        Assert.False(s.IsSkipTimeEvent);
    }

    [Fact]
    public void YesTakesThePlayerThereNoResolvesSilently()
    {
        List<HumanData> all = makeWorld(3, date(12, GameDate.Hour.Evening, GameDate.Koku.Second));
        all[0].ChangeCurrentArea(AreaName.area_stonebridge, false);
        ScheduleSystem s = schedule();
        s.Check(WorldData.SaveData.Today);
        Assert.True(s.IsSkipTimeEvent);
        // Cancelling clears the offer, and the next Check offers it again.
        s.SendMessage("closeCancelEventClick");
        Assert.False(s.IsSkipTimeEvent);

        s.Check(WorldData.SaveData.Today);
        Assert.True(s.IsSkipTimeEvent);
        // The player is moved away first, so the arrival at the bridge below can only come from
        // the yes answer.
        all[0].ChangeCurrentArea(AreaName.area_library, false);
        s.SendMessage("closeReportButtonClick");
        Assert.True(GameSystem.Instance.IsEventWarpPlayer);
        // The first delayed call moves the player to the feast; the second ends the pending event.
        s.DelayEventPC();
        Assert.Equal(AreaName.area_stonebridge, all[0].NowArea);
        s.DelayEventPC();
        Assert.False(s.IsSkipTimeEvent);
    }

    [Fact]
    public void FuneralGathersFamilyAtTheCatacomb()
    {
        List<HumanData> all = makeWorld(4, date(5, GameDate.Hour.Morning, GameDate.Koku.Second));
        WorldData.MarriageHumans(all[2], all[3], AreaName.unknown);
        // Marks all[2] as the person who died today, whom the funeral check picks up.
        WorldData.SaveData.TodayDead = new ManID(all[2]);
        EventCheck ec = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Funeral, WorldData.SaveData.Today.ValueYear, 5);
        Assert.True(ec.IsEnable);
        Assert.Equal(AreaName.area_catacombe, ec.Area);
        // The dead person is first in the guest list, and the spouse joins them.
        Assert.Same(all[2], ec.ListHumans[0]);
        Assert.Contains(all[3], ec.ListHumans);
        // On the next day the funeral is no longer enabled.
        Assert.False(EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Funeral, WorldData.SaveData.Today.ValueYear, 6).IsEnable);
    }

    [Fact]
    public void EveryoneIsHeldAtMidnightNobodyOtherwise()
    {
        List<HumanData> all = makeWorld(2, date(4, GameDate.Hour.Night, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        // At the first koku of the night, a resident is expected to be reserved; at the third
        // morning koku, the same resident is not.
        Assert.True(s.TestReserve(all[1]));
        WorldData.SaveData.Today = date(4, GameDate.Hour.Morning, GameDate.Koku.Third);
        Assert.False(s.TestReserve(all[1]));
    }

    [Fact]
    public void CalendarTextsComeFromEventName()
    {
        makeWorld(1, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        Assert.Equal("Funeral", s.GetTitle(ScheduleSystem.EventLabel.Funeral));
        // The day text for the cup is expected to read Day 9.
        Assert.Equal("Day 9", s.GetDayString(ScheduleSystem.EventLabel.OpenDDCup));
        Assert.Equal("EventStarDay", s.GetPrefabName(ScheduleSystem.EventLabel.StarDay));
        Assert.Equal(AreaName.area_catacombe, s.FindArea(ScheduleSystem.EventLabel.Funeral));
        ScheduleData star = s.ListEventsAll.Find(e => e.GetLabel == ScheduleSystem.EventLabel.StarDay);
        // The star day falls on day 19 of the calendar, not day 20, at the evening's second koku.
        Assert.True(star.TestCalendarDay(19));
        Assert.False(star.TestCalendarDay(20));
        Assert.Equal(GameDate.Hour.Evening, star.GetHour());
        Assert.Equal(GameDate.Koku.Second, star.GetKoku());
    }

    [Fact]
    public void CriticalKillsAndDarkensTheHome()
    {
        List<HumanData> all = makeWorld(3, date(5, GameDate.Hour.Evening, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        // all[1] lives in the same home as the dying all[2], and its Happy value starts at 50 so
        // the drop to 0 can be seen.
        all[1].Happy = 50;
        // Marks all[2] as tomorrow's dead; the critical event is expected to kill that person.
        WorldData.SaveData.TomorrowDead = new ManID(all[2]);
        s.SendMessage("silentEventCritical");
        Assert.False(all[2].IsLiving);
        Assert.Equal(0, all[1].Happy);
    }

    [Fact]
    public void PlayerDiesAndTheSpouseTakesOver()
    {
        List<HumanData> all = makeWorld(3, date(5, GameDate.Hour.Evening, GameDate.Koku.First));
        WorldData.MarriageHumans(all[0], all[1], AreaName.unknown);
        // Before the death, the spouse is already found as the next player.
        Assert.Same(all[1], all[0].ScanNextPC());
        all[0].Kill();
        Assert.False(all[0].IsLiving);
        // After the kill, the player id moves to the spouse, who is also flagged as seeing the
        // death.
        Assert.Equal(all[1].ManId, WorldData.SaveData.PlayerId);
        Assert.True(all[1].IsDeadViewPC);
    }

    [Fact]
    public void PregnancyEndsInABirth()
    {
        List<HumanData> all = makeWorld(2, date(5, GameDate.Hour.Morning, GameDate.Koku.First));
        WorldData.MarriageHumans(all[0], all[1], AreaName.unknown);
        HumanData mama = all[1];
        Assert.True(mama.IsEnablePregnancy);
        // A child made from its mother starts as a fetus and takes its birth day from her
        // pregnancy.
        HumanData baby = new HumanData(mama, "Kid", WorldData.SaveData.Today, ProfileData.SexCode.Girl, false);
        WorldData.ListAnimals.Add(baby);
        Assert.True(baby.IsFetus);
        mama.SetHaveBaby();
        // The clock is set to the baby's birth day, so the birth event is due.
        WorldData.SaveData.Today = new GameDate(baby.BirthDay.Value);
        ScheduleSystem s = schedule();
        s.SendMessage("silentEventBorn");
        Assert.False(baby.IsFetus);
        Assert.True(baby.IsBaby);
        Assert.False(mama.IsPregnancy);
        // The newborn is placed in the mother's home.
        Assert.Equal(mama.HomeArea, baby.NowArea);
    }

    static Dictionary<string, object> row(params string[] kv)
    {
        var r = new Dictionary<string, object>();
        // Reads the arguments as key and value in turn: row("a", "1", "b", "2") gives a to "1" and
        // b to "2". An odd count throws when the last key has no value.
        for (int i = 0; i < kv.Length; i += 2) r[kv[i]] = kv[i + 1];
        return r;
    }

    /// <summary>Runs the schedule koku by koku over whole days, answering "no" to what is offered.</summary>
    static void runDays(ScheduleSystem s, int firstDay, int lastDay)
    {
        GameDate start = date(firstDay, GameDate.Hour.Morning, GameDate.Koku.First);
        // Sixteen koku a day; days 14 to 22 make 9 × 16 = 144 checks.
        for (int k = 0; k < (lastDay - firstDay + 1) * 16; k++) {
            WorldData.SaveData.Today = new GameDate(start.Value + k);
            s.Check(WorldData.SaveData.Today);
            if (s.IsSkipTimeEvent) { s.SendMessage("closeCancelEventClick"); }
        }
    }

    [Fact]
    public void SettlerArrivesWithGoods()
    {
        List<HumanData> all = makeWorld(2, date(5, GameDate.Hour.Morning, GameDate.Koku.First));
        HumanData man = settler(ProfileData.SexCode.Male);
        // A settler added after makeWorld starts its own family, not one joined with the others.
        Assert.NotEqual(all[1].FamilyId, man.FamilyId);
        Assert.Equal(AreaName.area_fountain_1_1_1, man.HomeArea);
        Assert.True(man.IsAdult);
        WorldData.SaveData.PlayerId = man.ManId;
        // Money rows already loaded for this category are summed, so the assert adds them to the
        // 500 from the gift.
        int loaded = Master.GetDistributionRecords((uint)MasterDistribution.CategoryIDs.InitializePC_1).Where(d => d.ArticleType == ArticleType.Money).Sum(d => d.Num);   // rows the server gave an earlier test
        var gift = new MasterDistribution(row("category", "InitializePC_1", "article_type", "Money", "num", "500"));
        // A zero row is also added, so the sum shows that such a row pays nothing.
        var none = new MasterDistribution(row("category", "InitializePC_1", "article_type", "Money", "num", "0"));
        Master.AddDistributionRecord(gift);
        Master.AddDistributionRecord(none);
        try {
            man.AddInitialItem();
            Assert.Equal(500 + loaded, man.Money);
        } finally {
            // The added rows are removed even when an assert fails, so later tests never see them.
            Master.Distribution.Remove(gift);
            Master.Distribution.Remove(none);
        }
    }

    [Fact]
    public void WeatherFollowsItsTableOverADay()
    {
        makeWorld(1, date(27, GameDate.Hour.Morning, GameDate.Koku.First));
        // Fresh weather objects are used, not those of the world, so only UpdateWeather with the
        // clock decides what is drawn.
        WeatherData plain = new WeatherData(AreaData.WeatherZone.Plain);
        WeatherData indoor = new WeatherData(AreaData.WeatherZone.Indoor);
        bool snow = false;
        for (int k = 0; k < 16; k++) {
            WorldData.SaveData.Today = new GameDate(date(27, GameDate.Hour.Morning, GameDate.Koku.First).Value + k);
            plain.UpdateWeather(AreaData.WeatherZone.Plain);
            indoor.UpdateWeather(AreaData.WeatherZone.Indoor);
            Assert.Contains(plain.CurrentWeather, new[] { WeatherData.WeatherType.Snow, WeatherData.WeatherType.Cloudy, WeatherData.WeatherType.Fine });
            // Indoor weather is expected to be Fine at every koku.
            Assert.Equal(WeatherData.WeatherType.Fine, indoor.CurrentWeather);
            snow |= plain.CurrentWeather == WeatherData.WeatherType.Snow;
        }
        // At least one of the sixteen draws must be snow; this holds with the random state these
        // tests run under.
        Assert.True(snow);
        // On day 3 the table changes: rain may come, snow may not. Twenty draws are taken at the
        // same koku.
        WorldData.SaveData.Today = date(3, GameDate.Hour.Night, GameDate.Koku.First);
        for (int k = 0; k < 20; k++) {
            plain.UpdateWeather(AreaData.WeatherZone.Plain);
            Assert.Contains(plain.CurrentWeather, new[] { WeatherData.WeatherType.Rain, WeatherData.WeatherType.Cloudy, WeatherData.WeatherType.Fine });
        }
    }

    [Fact]
    public void AreaFactsComeFromAreaData()
    {
        makeWorld(1, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        Assert.Equal("area_trail", AreaData.GetSceneName(AreaName.area_trail));
        Assert.Equal(AreaData.WeatherZone.Plain, AreaData.GetWeatherZone(AreaName.area_trail));
        Assert.Equal(AreaData.WeatherZone.Indoor, AreaData.GetWeatherZone(AreaName.area_fountain_1_1_1));
        Assert.Equal("bgm_field", AreaData.GetAreaBGM(AreaName.area_trail));
        Assert.Contains(AreaName.area_fountain_1_1_1, AreaData.HomeAreas);
        Assert.DoesNotContain(AreaName.area_trail, AreaData.HomeAreas);
    }

    [Fact]
    public void HousePriceForAResident()
    {
        List<HumanData> all = makeWorld(1, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        // A resident is expected to pay 3,000,000 G for this home.
        Assert.Equal(3000000, AreaData.HomePrice(AreaName.area_fountain_1_1_1, all[0]));
    }

    [Fact]
    public void PremiumDungeonClosedWithoutPremium()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        // The dungeon record is added only when missing, so running this test after another that
        // loaded the master keeps a single row.
        if (Master.GetDungeonRecord(AreaName.dungeon_challenge1) == null)
            Master.AddDungeonRecord(new MasterDungeon(row("area", "dungeon_challenge1", "category", "None", "license", "PlayerOnly")));
        Assert.False(PremiumData.IsPremium);
        string why = AreaData.CheckDungeonLicense(AreaName.dungeon_challenge1, all[0]);
        Assert.NotNull(why);
        // The refusal must not be the out-of-period text, so the reason comes from the missing
        // premium, not from the calendar.
        Assert.NotEqual(SystemText.DungeonOutOfPeriod.GetText(), why);
        Assert.False(AreaData.TestDungeonLicense(all[0], AreaName.dungeon_challenge1, false));
        // A field area needs no license, and the check returns null.
        Assert.Null(AreaData.CheckDungeonLicense(AreaName.area_trail, all[0]));
    }

    [Fact]
    public void ResidentsPickWhereToGo()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        AreaName[] free = AreaData.FreeRandomAreas(all[0]);
        Assert.Contains(AreaName.area_trail, free);
        // Neither the home nor the farm may be chosen as a random outing.
        Assert.DoesNotContain(AreaName.area_fountain_1_1_1, free);
        Assert.DoesNotContain(AreaName.area_farm1, free);
        AreaName pick = AreaData.LotteryRandomArea(free);
        Assert.Contains(pick, free);
    }

    [Fact]
    public void GatheringHitChance()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        int hits = 0;
        for (int i = 0; i < 2000; i++) {
            if (all[0].HitOrMiss()) { hits++; }
        }
        // 2,000 tries with 40 to 500 hits allows a hit rate between 2% and 25%.
        Assert.InRange(hits, 40, 500);
        // Given 100, the hit is expected every time.
        Assert.True(all[0].HitOrMiss(100));
    }

    [Fact]
    public void DialoguePlaceholdersAreFilled()
    {
        List<HumanData> all = makeWorld(2, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        var rows = new[] {
            new MasterMessage(row("key", "greeting", "message", "Good night", "hour", "Night")),
            new MasterMessage(row("key", "greeting", "message", "Hello, dear", "speaker", "Female")),
            new MasterMessage(row("key", "greeting", "message", "Good day")),
            new MasterMessage(row("key", "name", "message", "friend")),
        };
        // The rows are added for this test and removed in the finally block, even when an assert
        // fails.
        foreach (var r in rows) Master.AddMessageRecord(r);
        try {
            // In the morning the Night row is skipped, and a male speaker does not match the
            // Female row, so the row with no condition is used.
            Assert.Equal("Hi. Good day, friend", ConvertMessage.Convert("Hi. $(greeting)$, $(name)$", all[0], all[1]));
            // all[1] is female, so the Female row wins for greeting when all[1] speaks.
            Assert.Equal("Hello, dear", ConvertMessage.Convert("$(greeting)$", all[1], all[0]));
            // a key no row has stays as written, and so does what follows it
            Assert.Equal("$(nokey)$ $(name)$", ConvertMessage.Convert("$(nokey)$ $(name)$", all[0], all[1]));
        } finally {
            foreach (var r in rows) Master.Message.Remove(r);
        }
    }

    [Fact]
    public void SchoolYearAdmitsTeachesAndGraduates()
    {
        List<HumanData> all = makeWorld(4, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        all[3].Company = HumanData.Group.Temple;
        // A priest master is set up in the world before the school year runs.
        all[3].CurrentJob = JobTitle.Index.PriestMaster;
        WorldData.MarriageHumans(all[2], all[1], AreaName.unknown);
        // The child is made from all[1], who has just married all[2].
        HumanData kid = new HumanData(all[1], "Kid", WorldData.SaveData.Today, ProfileData.SexCode.Boy, false);
        WorldData.ListAnimals.Add(kid);
        WorldData.Companys.CleanupListHuman();
        all[1].SetHaveBaby();
        WorldData.SaveData.Today = new GameDate(kid.BirthDay.Value);
        ScheduleSystem s = schedule();
        // The birth event turns the fetus into a child living in the world.
        s.SendMessage("silentEventBorn");

        int year = GameDate.StartYear + 9;
        WorldData.SaveData.Today = new GameDate(year, 1, GameDate.Hour.Afternoon, GameDate.Koku.First);
        EventCheck ec = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Admission, year, 1);
        Assert.True(ec.IsEnable);
        Assert.Contains(kid, ec.ListHumans);
        s.ResetSchedule();
        // Check is called twice at the same koku; the child must still end up as the only student.
        s.Check(WorldData.SaveData.Today);
        s.Check(WorldData.SaveData.Today);
        Assert.Equal(new List<HumanData> { kid }, WorldData.Companys.School.AllStudents);
        Assert.Equal(HumanData.Group.School, kid.Company);

        WorldData.SaveData.Today = new GameDate(year, 2, GameDate.Hour.Morning, GameDate.Koku.Fourth);
        s.ResetSchedule();
        s.Check(WorldData.SaveData.Today);
        // The morning lesson of day 2 is expected to give exactly one LessonPoint.
        Assert.Equal(CompanySchool.LessonPoint, kid.SchoolPointLocal);

        WorldData.SaveData.Today = new GameDate(year + 2, 28, GameDate.Hour.Morning, GameDate.Koku.Second);
        s.ResetSchedule();
        // Two years on, on day 28, graduation sends the child back to the People company and
        // empties the school.
        s.Check(WorldData.SaveData.Today);
        Assert.True(kid.Profile.IsGraduation);
        Assert.Empty(WorldData.Companys.School.AllStudents);
        Assert.Equal(HumanData.Group.People, kid.Company);
    }

    [Fact]
    public void TournamentAndLeagueRunWithoutThePlayer()
    {
        List<HumanData> all = makeWorld(10, date(14, GameDate.Hour.Morning, GameDate.Koku.First));
        WorldData.SaveData.KingData.KingId = all[1].ManId;
        all[1].Company = HumanData.Group.Royal;
        all[2].Company = HumanData.Group.Temple;
        all[2].CurrentJob = JobTitle.Index.PriestMaster;
        // all[3] to all[6] are knights and all[7] to all[9] strikers, so each winner below must
        // come from its own group.
        for (int i = 3; i < 10; i++) all[i].Company = i < 7 ? HumanData.Group.Knight : HumanData.Group.Striker;
        var prize = new MasterDistribution(row("category", "StrikersLeagueChamp", "article_type", "Money", "num", "700"));
        Master.AddDistributionRecord(prize);
        try {
            // The prize row is removed in the finally block, even when the run fails.
            runDays(schedule(), 14, 22);
        } finally {
            Master.Distribution.Remove(prize);
        }
        HumanData sword = WorldData.Companys.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric);
        Assert.Contains(sword, all.GetRange(3, 4));
        Assert.True(sword.TestTitles(HumanData.Titles.MasterSword));
        HumanData axe = WorldData.Companys.Strikers.LeagueWinner;
        Assert.Contains(axe, all.GetRange(7, 3));
        Assert.True(axe.TestTitles(HumanData.Titles.MasterAxe));
        // The league winner receives at least the 700 G prize.
        Assert.True(axe.Money >= 700);
        // The player takes no part in either contest and gets no title.
        Assert.False(all[0].TestTitles(HumanData.Titles.MasterSword));
    }

    [Fact]
    public void StrikerAndMikoLeadershipPassOn()
    {
        List<HumanData> all = makeWorld(5, date(3, GameDate.Hour.Morning, GameDate.Koku.First));
        all[1].Company = HumanData.Group.Temple;
        all[1].CurrentJob = JobTitle.Index.MikoMaster;
        all[3].Company = HumanData.Group.Temple;
        all[3].CurrentJob = JobTitle.Index.Miko;
        all[2].Company = HumanData.Group.Striker;
        all[2].CurrentJob = JobTitle.Index.StrikerCaptain;
        all[4].Company = HumanData.Group.Striker;
        ScheduleSystem s = schedule();

        // an argument queued under another event's name is not taken
        s.AddTalkEventArg("NewMikoSlave", all[1], all[3]);
        s.SendMessage("silentEventNewMikoMaster");
        Assert.Equal(all[1].ManId, WorldData.Companys.Temples.WhoMikoMaster);

        s.AddTalkEventArg("NewMikoMaster", all[1], all[3]);
        s.SendMessage("silentEventNewMikoMaster");
        // With the argument queued under this event's name, the role passes to all[3], who also
        // gains the title.
        Assert.Equal(all[3].ManId, WorldData.Companys.Temples.WhoMikoMaster);
        Assert.True(all[3].IsHandTitle(JobTitle.Index.MikoMaster));

        s.AddTalkEventArg("NextStriker", all[2], all[4]);
        s.SendMessage("silentEventNextStriker");
        Assert.Same(all[4], WorldData.Companys.Strikers.Leader);
        Assert.Equal(JobTitle.Index.StrikerCaptain, all[4].CurrentJob);
        // The old captain steps down to leader, and all[4] becomes captain.
        Assert.Equal(JobTitle.Index.StrikerLeader, all[2].CurrentJob);
    }

    [Fact]
    public void ResidentsBuyAndSellOnTheirOwn()
    {
        List<HumanData> all = makeWorld(2, date(3, GameDate.Hour.Morning, GameDate.Koku.First));
        foreach (var it in new[] { ("90031", "Apple", "10"), ("90032", "Pear", "20") }) {
            if (Master.GetItemRecord(uint.Parse(it.Item1)) == null)
                Master.AddItemRecord(new MasterItem(row("item_id", it.Item1, "name", it.Item2, "type", "Food", "price", it.Item3, "attribute", "Bag")));
        }
        // the row stays in the store (no other row of shop 4 costs 50 or less)
        if (Master.GetShopRecords(4).Find(r => r.ArticleId == 90031) == null)
            Master.AddShopRecord(new MasterShop(row("shop_id", "4", "article_type", "Item", "article_id", "90031", "num", "1", "currency", "Gold", "price", "30")));
        HumanData npc = all[1];
        // With no money, nothing can be bought, and the call returns null.
        Assert.Null(ShopData.ChoiceRandomAndBuy(npc, 4, 1));
        npc.AddMoney(50);
        Assert.Equal(90031u, ShopData.ChoiceRandomAndBuy(npc, 4, 1).ArticleId);
        // 50 G minus the 30 G shop price leaves 20.
        Assert.Equal(20, npc.Money);
        Assert.Equal(1, npc.CountItem(90031));
        // one food is kept, a second kind of food is sold
        Assert.False(ShopData.ChoiceItemAndSale(npc));
        npc.AddItem(90032, 2);
        Assert.True(ShopData.ChoiceItemAndSale(npc));
        Assert.True(npc.Money > 20);
        // One of the two kinds of food is sold, and afterwards one of them remains.
        Assert.Equal(1, npc.CountItem(90031) + npc.CountItem(90032));
    }

    [Fact]
    public void CoronationIsCompletedWhenThePlayerSkipsIt()
    {
        List<HumanData> all = makeWorld(3, date(1, GameDate.Hour.Morning, GameDate.Koku.Second));
        WorldData.SaveData.KingData.KingId = all[1].ManId;
        ScheduleSystem s = schedule();
        EventCheck ec = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Coronation, WorldData.SaveData.Today.ValueYear, 1);
        Assert.True(ec.IsEnable);
        Assert.Equal(AreaName.area_thrones, ec.Area);
        s.Check(WorldData.SaveData.Today);
        // With the king set, the coronation is offered at this koku, and it is not marked complete
        // until the player answers.
        Assert.True(s.IsSkipTimeEvent);
        Assert.False(WorldData.SaveData.KingData.IsCoronation);
        s.SendMessage("closeCancelEventClick");
        // Refusing the offer still completes the coronation.
        Assert.True(WorldData.SaveData.KingData.IsCoronation);
    }

    [Fact]
    public void PayDayPaysEveryAdult()
    {
        List<HumanData> all = makeWorld(3, date(29, GameDate.Hour.Evening, GameDate.Koku.Fourth));
        all[0].AddJobPoint(1000);
        all[2].AddJobPoint(500);
        // The returned value is 1,200, equal to all[0]'s pay, while all[2] is also paid 600 at
        // half the points.
        int pay = WorldData.Companys.CalcPayroll();
        Assert.Equal(1200, pay);
        Assert.Equal(1200, all[0].Money);
        Assert.Equal(600, all[2].Money);
    }

    [Fact]
    public void DinnerLinesComeFromTheDinnerFile()
    {
        List<HumanData> all = makeWorld(2, date(2, GameDate.Hour.Evening, GameDate.Koku.Fourth));
        DinnerMessage dinner = new DinnerMessage(new EventData(AreaName.area_fountain_1_1_1, null));
        string line = dinner.Convert(all[1], "$(Talk)$");
        // On day 2, the dinner talk is either of two lines.
        Assert.Contains(line, new[] { "I made your favourite tonight.", "The market was busy today." });
        WorldData.SaveData.Today = date(7, GameDate.Hour.Evening, GameDate.Koku.Fourth);
        line = new DinnerMessage(new EventData(AreaName.area_fountain_1_1_1, null)).Convert(all[0], "$(Talk)$");
        // On day 7, it is the one harvest line.
        Assert.Equal("The harvest is in. We eat well tonight.", line);
    }
}
