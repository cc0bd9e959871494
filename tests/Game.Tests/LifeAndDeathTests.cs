/*
 * Checks the world's daily simulation from start to end: deaths and funerals, the player's heir, a
 * royal heir, marriage, birth, school, new settlers and the new world's farmers. Most tests build
 * a world with makeWorld, add people with settler, then call until to advance the clock one koku
 * at a time through the shared AreaRoot, asserting at each stage. makeWorld must run first,
 * because settler, until and the tests read the static root and player it sets. The last two tests
 * instead start against a game server, and stop it and reset the player loop in finally so later
 * tests start fresh.
 */
using static TestScene;

/// <summary>The world's daily step, the new world's area and farmers.</summary>
public class LifeAndDeathTests
{
    /// <summary>
    /// Set by makeWorld, or by Start in the wedding test; until advances the clock through it.
    /// </summary>
    static AreaRoot root;
    /// <summary>
    /// The first settler made by makeWorld, living in area_fountain_1_1_1; the inheritance test
    /// makes this human die.
    /// </summary>
    static HumanData player;

    /// <summary>A small world (no start-up) on the given day (0-based) at morning, the area root, the schedule, the player at home.</summary>
    static void makeWorld(int year = GameDate.StartYear + 2, int day = 4)
    {
        Fresh(3);
        DataFolder("lifeanddeath_");
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        gs.enabled = false;   // no start-up: the test builds the world
        ScheduleSystem schedule = gs.gameObject.AddComponent<ScheduleSystem>();
        // A disabled component gets no Update from Unity, so the schedule acts only when the test
        // calls it, as ResetSchedule and DelayEventPC do below.
        schedule.enabled = false;
        // Set by reflection because the disabled GameSystem never runs the start-up that would set
        // it; later steps reach the schedule through GameSystem.Instance.ScheduleManager.
        typeof(GameSystem).GetProperty("ScheduleManager").SetValue(gs, schedule);
        User.Load();
        // The date comes from the parameters, so a test can start near the end of a year by
        // passing a late day.
        EmptyWorld(new GameDate(year, day, GameDate.Hour.Morning, GameDate.Koku.First));
        WorldData.InitialCleanupWorldData();
        // Reset only after the world data is cleaned, so the schedule starts from the new date and
        // the empty world.
        schedule.ResetSchedule();
        root = new GameObject("AreaRoot").AddComponent<AreaRoot>();
        // One 0.02 s frame lets the newly added AreaRoot finish its Unity start-up before settlers
        // are added and the clock is advanced.
        PlayerLoop.Frame(0.02f);
        player = settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
    }

    /// <summary>
    /// Builds a human living in, and currently in, the given home, five years past adult age by
    /// default. The name is "R" plus the animal count, so each settler gets a distinct name: the
    /// third animal added is "R2". CleanupListHuman runs after the add so the company lists include
    /// the newcomer at once.
    /// </summary>
    static HumanData settler(ProfileData.SexCode sex, AreaName home, int age = ProfileData.AgeAdult + 5)
    {
        HumanData h = new HumanData("R" + WorldData.ListAnimals.Count, "Stone", WorldData.SaveData.Today, sex, age, AppearanceData.CreateRandom(), null, home, null);
        h.ChangeCurrentArea(home, false);
        WorldData.ListAnimals.Add(h);
        WorldData.Companys.CleanupListHuman();
        return h;
    }

    /// <summary>The clock runs (koku by koku, as the area loop runs it) until done, at most the given days.</summary>
    static void until(Func<bool> done, int days = 40)
    {
        // The limit is days × KokuPerDay steps, 40 days by default. done is checked before each
        // step, so a condition that already holds advances nothing.
        for (int k = 0; k < days * GameDate.KokuPerDay && !done(); k++) {
            root.NextKoku();
        }
        // The failure message gives the date the clock reached.
        Assert.True(done(), "not by " + WorldData.SaveData.Today);
    }

    [Fact]
    public void ALifeRunsOutTheDeathbedThenTheFuneral()
    {
        makeWorld();
        HumanData old = settler(ProfileData.SexCode.Female, AreaName.area_fountain_1_1_2, ProfileData.AgeOld);
        // With one point of life left, she first reaches critical condition and is recorded as
        // tomorrow's dead while still alive, then dies.
        old.Life = 1;
        until(() => old.IsCriticalCondition);
        Assert.Equal(old.ManId, WorldData.SaveData.TomorrowDead.Who);
        Assert.True(old.IsLiving);
        until(() => !old.IsLiving);
        // The death is checked to take place in the evening.
        Assert.Equal(GameDate.Hour.Evening, WorldData.SaveData.Today.ValueHour);
        // Her house goes back to the free normal houses as soon as she dies, before the funeral.
        Assert.Contains(AreaName.area_fountain_1_1_2, WorldData.areaFreeHouseNormal);   // her house is free
        until(() => WorldData.SaveData.TodayDead != null);
        Assert.Equal(old.ManId, WorldData.SaveData.TodayDead.Who);   // the funeral is held today
        Assert.Null(WorldData.SaveData.TomorrowDead);
        // Once the funeral day has passed, the record is cleared within two days.
        until(() => WorldData.SaveData.TodayDead == null, 2);
    }

    [Fact]
    public void ThePlayersSuccessorCarriesMoneyBagAndWeapon()
    {
        makeWorld();
        // Added only when the master lacks item 97901, so running the test again does not register
        // the row twice.
        if (Master.GetItemRecord(97901) == null) {
            Master.AddItemRecord(new MasterItem(new Dictionary<string, object> { { "item_id", "97901" }, { "name", "Heirloom" }, { "type", "Food" }, { "attribute", "Bag" } }));
        }
        HumanData heir = settler(ProfileData.SexCode.Female, AreaName.area_fountain_1_1_2);
        AreaController area = new GameObject("Area").AddComponent<AreaController>();
        area.EventTime = area.EndingTime = 0f;
        player.Money = 700;
        player.AddItem(97901, 3);
        player.AddWeapon(5);
        // Kept so the test can check that the count rises by exactly one when the heir takes over.
        int generation = WorldData.SaveData.PlayersGeneration;
        player.Life = 1;
        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        until(() => schedule.IsSkipTimeEvent);   // the deathbed is offered to the player, at home
        // Takes up the deathbed the schedule offered, and half a second of frames lets it play
        // out.
        schedule.DelayEventPC();
        PlayerLoop.Run(0.5f);
        Assert.False(player.IsLiving);
        Assert.Equal(heir.ManId, WorldData.SaveData.PlayerId);
        Assert.Equal(700, heir.Money);
        Assert.Equal(3, heir.CountItem(97901));
        Assert.Equal(5u, heir.WeaponId);
        // The heir also takes over the save slot, so the slot's profile now names the heir.
        Assert.Equal(heir.ManId, WorldData.SaveData.GetSlot(heir.WrapSlotNo).Prof.ManId);
        Assert.Equal(generation + 1, WorldData.SaveData.PlayersGeneration);
        // The heir sees as the dead one until the funeral's ending has played.
        Assert.True(heir.IsDeadViewPC);
        until(() => schedule.IsSkipTimeEvent);
        Click("CloseButton");      // the funeral's offer answered
        schedule.DelayEventPC();   // to the catacomb
        schedule.DelayEventPC();
        PlayerLoop.Run(0.5f);
        Assert.Equal(player.ManId, WorldData.SaveData.TodayDead.Who);
        Assert.False(heir.IsDeadViewPC);
    }

    [Fact]
    public void TheConsortIsHeirAndIsCrownedAfterTheQueensDeath()
    {
        // Starts on day LimitDay − 1. The coronation is later checked on ValueDay 1, which can
        // only be reached after the day count wraps past LimitDay.
        makeWorld(day: GameDate.LimitDay - 1);
        HumanData queen = settler(ProfileData.SexCode.Female, AreaName.area_fountain_1_1_2);
        HumanData consort = settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_3);
        settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_4);   // no royal: never the heir
        queen.Company = HumanData.Group.Royal;
        KingData king = WorldData.SaveData.KingData;
        king.KingId = queen.ManId;
        // Completed before the death, so the queen reigns and the later coronation is clearly the
        // consort's.
        king.CompleteCoronation();
        WorldData.MarriageHumans(consort, queen, AreaName.unknown);
        queen.Life = 1;
        // The successor is chosen while the queen is dying, before her death.
        until(() => king.SuccessorId != 0);
        Assert.Equal(consort.ManId, king.SuccessorId);
        until(() => !queen.IsLiving);
        Assert.Equal(consort.ManId, king.KingId);
        // The consort becomes KingId at once but is not yet crowned; the coronation follows within
        // three days.
        Assert.False(king.IsCoronation);
        until(() => king.IsCoronation, 3);
        Assert.Equal(1, WorldData.SaveData.Today.ValueDay);   // the coronation of day 2
    }

    [Fact]
    public void TheEveOfACoronationWithTheKingCriticalAndNoPrince()
    {
        makeWorld();
        HumanData king = settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_2);
        WorldData.SaveData.KingData.KingId = king.ManId;
        // The king is dying and has no prince, yet a coronation check for tomorrow must still
        // return a result.
        king.SetCriticalCondition();
        Assert.Null(WorldData.SaveData.KingData.PrinceData);
        GameDate today = WorldData.SaveData.Today;
        Assert.NotNull(EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Coronation, today.ValueYear, today.ValueDay + 1));
    }

    [Fact]
    public void SinglesWhoShareAHouseBecomeFriendsLoversAndMarry()
    {
        makeWorld();
        HumanData man = settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_2);
        HumanData woman = settler(ProfileData.SexCode.Female, AreaName.area_fountain_1_1_2);
        // Their shared home, area_fountain_1_1_2, is their only link. The clock takes them in turn
        // to friendship, lovers, engagement and marriage.
        until(() => man.IsFriend(woman));
        Assert.True(woman.IsFriend(man));
        Assert.False(man.TestOverFriend(player, FriendRank.Know));   // the player lives elsewhere
        until(() => man.GetLover == woman);
        until(() => man.IsFiance(woman));
        // Once they are engaged, a wedding is set for the next day.
        Assert.True(man.IsTomorrowWedding);
        until(() => man.IsMarriaged);
        Assert.Equal(GameDate.Hour.Afternoon, WorldData.SaveData.Today.ValueHour);   // at the wedding
        Assert.Equal(woman.ManId, man.GetHusband.ManId);
        // After the wedding the relationship rank reaches Husband.
        until(() => man.TestOverFriend(woman, FriendRank.Husband));
    }

    [Fact]
    public void AWifeConceivesTheChildIsBornAndGoesToSchool()
    {
        makeWorld();
        HumanData papa = settler(ProfileData.SexCode.Male, AreaName.area_fountain_1_1_2);
        HumanData mama = settler(ProfileData.SexCode.Female, AreaName.area_fountain_1_1_3);
        WorldData.MarriageHumans(papa, mama, AreaName.unknown);
        // Waits up to 200 days for the pregnancy.
        until(() => mama.IsPregnancy, 200);
        HumanData child = mama.GetTodayBabys(false).Single();
        Assert.True(child.IsFetus);
        // A fetus is not yet counted among the world's humans.
        Assert.DoesNotContain(child, WorldData.GetHumans());
        until(() => WorldData.SaveData.TodayBorn != null);
        Assert.Equal(mama.ManId, WorldData.SaveData.TodayBorn.Who);
        // The child becomes visible within a day of the birth record.
        until(() => !child.IsHide, 1);
        Assert.Contains(child, WorldData.Companys.ListHumans);   // counted at once
        Assert.False(mama.IsPregnancy);
        until(() => WorldData.SaveData.TodayBorn == null, 1);

        // Jumps to AgeSchool + 1 years later, at the first day's morning, so the child is past
        // school age and is enrolled within two days.
        WorldData.SaveData.Today = new GameDate(WorldData.SaveData.Today.ValueYear + ProfileData.AgeSchool + 1, 0, GameDate.Hour.Morning, GameDate.Koku.First);
        until(() => child.IsStudent, 2);
        Assert.Contains(child, WorldData.Companys.School.AllStudents);
    }

    [Fact]
    public void ASettlerMovesIntoAFreeHouse()
    {
        makeWorld();
        int residents = WorldData.GetHumans().Count;
        // Runs to the first midnight. No house is free, so no settler arrives.
        until(() => WorldData.SaveData.Today.IsMidNight);
        Assert.Equal(residents, WorldData.GetHumans().Count);   // no free house, no settler
        // Frees area_fountain_1_1_4, and a settler must move in within two days.
        WorldData.PushFreeHouse(AreaName.area_fountain_1_1_4, player);
        until(() => WorldData.GetHumans().Count > residents, 2);
        HumanData settler = WorldData.GetHumans().Last();
        Assert.Equal(AreaName.area_fountain_1_1_4, settler.HomeArea);
        Assert.True(settler.IsAdult);
        // The freed house is taken, so no free normal house is left.
        Assert.Equal(0, WorldData.CountFreeHouseNormal);
    }

    [Fact]
    public void AWeddingFreesTheHouseTheBrideLeavesEmptyButNotOneStillLivedIn()
    {
        GameServer.Server server = StartServer(DataFolder("lifeanddeath_"));
        try {
            // Start builds the new world through the server; ones keeps the world's first humans,
            // in order, as indices 0 to 3.
            root = Start();   // the new world: the player, a woman, a man and a woman, each alone in a house
            List<HumanData> ones = WorldData.GetHumans();
            // The groom settles into the house WorldData.FreeHouse gives.
            HumanData groom = GameSystem.Instance.AddSettler(WorldData.FreeHouse);
            HumanData housemate = GameSystem.Instance.AddSettler(ones[3].HomeArea);   // lives on in the second bride's house
            GameDate today = WorldData.SaveData.Today;
            // Two weddings, one and two days away: ones[2] with ones[1], then the groom with
            // ones[3].
            WorldData.WeddingSchedules.Add(ones[2], ones[1], new GameDate(today.AddDay(1)));
            WorldData.WeddingSchedules.Add(groom, ones[3], new GameDate(today.AddDay(2)));
            until(() => ones[2].IsMarriaged, 2);
            // The couple now share one home.
            Assert.Equal(ones[2].HomeArea, ones[1].HomeArea);
            Assert.Contains(AreaName.area_fountain_1_1_2, WorldData.areaFreeHouseNormal);   // the first bride's house is empty: free
            HumanData late = GameSystem.Instance.AddSettler(AreaName.area_fountain_1_1_2);   // his family takes his own number, no wedding family's
            Assert.Equal(AreaName.area_fountain_1_1_2, late.HomeArea);
            until(() => groom.IsMarriaged, 2);
            Assert.Equal(groom.HomeArea, ones[3].HomeArea);
            Assert.Equal(AreaName.area_fountain_1_1_4, housemate.HomeArea);
            // The second bride's house is not freed, because the housemate still lives there.
            Assert.DoesNotContain(AreaName.area_fountain_1_1_4, WorldData.areaFreeHouseNormal);
        } finally {
            StopServer(server);
            PlayerLoop.Reset();
        }
    }

    [Fact]
    public void NewWorldHasItsAreaAndItsFarmers()
    {
        GameServer.Server server = StartServer(DataFolder("lifeanddeath_"));
        try {
            PlayerLoop.Reset();
            GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
            // Runs frames of 1/30 s until the GameSystem's own start-up has finished.
            Until(() => gs.IsStarted, 1f / 30f);
            Assert.Equal(WorldData.PlayerData.NowArea, WorldData.SaveData.CurrentArea);
            Assert.NotEqual("", AreaData.CurrentSceneName);
            CompanyFarmer farmers = WorldData.Companys.Farmers;
            Assert.Equal(JobTitle.Index.FarmerLeader, farmers.Leader.CurrentJob);
            // Every farmer in the world belongs to the farmers' company, and the leader holds the
            // FarmerLeader job.
            Assert.Equal(WorldData.GetHumans().Count(h => h.IsFarmer), farmers.AllMembers.Count);
        } finally {
            StopServer(server);
            PlayerLoop.Reset();
        }
    }
}
