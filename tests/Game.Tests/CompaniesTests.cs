/*
 * Exercises the company logic directly, without taps: each test builds an empty world, adds a few
 * adult humans to one group, then calls the match, election, school, temple, housing and ranking
 * code and checks the result. makeWorld gives every test its own data folder and game system, and
 * it places each new human in both the animal list and the profile dictionary before the companies
 * see them. Private scheduled events are invoked by reflection on a bare ScheduleSystem, after any
 * arguments they read have been queued.
 */
using System.Reflection;

public class CompaniesTests
{
    /// <summary>
    /// Every date falls in the afternoon's first koku of the fourth year, so only the day changes
    /// between tests and bout days.
    /// </summary>
    static GameDate date(int day)
    {
        return new GameDate(GameDate.StartYear + 3, day, GameDate.Hour.Afternoon, GameDate.Koku.First);
    }

    /// <summary> A world with `count` adults of the given group. </summary>
    static List<HumanData> makeWorld(HumanData.Group group, int count)
    {
        PlayerLoop.Reset();
        // A fresh data folder per world keeps saved company files from one test away from the
        // next.
        TestScene.DataFolder("companies_");
        new GameObject("GameSystem").AddComponent<GameSystem>();

        TestScene.EmptyWorld(date(10));

        var list = new List<HumanData>();
        for (int i = 0; i < count; i++)
        {
            // Ages run 25, 26 and up, so every entrant is an adult, and the names M0/F0, M1/F1 and
            // so on differ.
            var man = new HumanData("M" + i, "F" + i, WorldData.SaveData.Today, ProfileData.SexCode.Male, 25 + i,
                AppearanceData.CreateRandom(), PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
            WorldData.ListAnimals.Add(man);
            WorldData.DicProfiles[man.ManId] = man.Profile;
            list.Add(man);
        }
        // The companies are cleaned against the new humans before any group is set. Groups are
        // assigned afterwards, so the members join through their Company property.
        WorldData.Companys.CleanupListHuman();
        foreach (var man in list) { man.Company = group; }
        return list;
    }

    [Fact]
    public void KnightTournamentPairsFightersAndAWinnerComesOut()
    {
        var knights = makeWorld(HumanData.Group.Knight, 5);
        CompanyData com = WorldData.Companys;

        // 5 entrants: 3 seeds skip the first round, so day 10 is one bout of two.
        com.Matches.UpdateMatch(ScheduleSystem.EventLabel.KnightCup1, false);
        // With 5 entrants, day 10 has one bout of 2 fighters. Its winner joins the 3 seeds, so day
        // 11 has 2 bouts and 4 fighters, and day 12 is the final between 2.
        Assert.Equal(2, com.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, 10).Count);
        Assert.Equal(4, com.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, 11).Count);
        // No winner exists while rounds are still to play.
        Assert.Null(com.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric));

        for (int day = 11; day <= 13; day++)
        {
            WorldData.SaveData.Today = date(day);
            com.Matches.UpdateMatch(ScheduleSystem.EventLabel.KnightCup1, false);
        }
        HumanData winner = com.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric);
        Assert.NotNull(winner);
        Assert.Contains(winner, knights);
        // Every knight stays a Chivalric entrant after the cup, including those beaten early.
        Assert.True(knights.TrueForAll(k => com.Knights.IsChivalricEntry(k)));
        Assert.Equal(2, com.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, 12).Count);
    }

    [Fact]
    public void GunnerElectionPicksAChiefAmongTheVoteMembers()
    {
        makeWorld(HumanData.Group.Gunner, 4);
        var schedule = new GameObject("Schedule").AddComponent<ScheduleSystem>();
        // All 4 gunners are eligible to vote.
        List<HumanData> vote = WorldData.Companys.Gunners.VoteMember();
        Assert.Equal(4, vote.Count);

        // The election is a private scheduled event, so it is called by reflection with no
        // arguments.
        typeof(ScheduleSystem).GetMethod("silentEventGunnerElection", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(schedule, null);

        HumanData chief = WorldData.Companys.Gunners.NextChief();
        Assert.Contains(chief, vote);
        Assert.True(chief.TestTitles(HumanData.Titles.NextGunner));
    }

    [Fact]
    public void SchoolAdmitsGivesLessonsAndGraduatesInTheThirdYear()
    {
        var kids = makeWorld(HumanData.Group.People, 1);
        CompanySchool school = WorldData.Companys.School;
        HumanData kid = kids[0];
        // Both school flags are cleared so the resident counts as neither admitted nor graduated
        // before Admission.
        kid.Profile.IsAdmission = false;
        kid.Profile.IsGraduation = false;

        school.Admission(new List<HumanData> { kid });
        Assert.Contains(kid, school.AllStudents);
        Assert.Equal(HumanData.Group.School, kid.Company);
        Assert.Empty(school.Student3rd);
        school.GetExpSchool(kid);
        // One lesson adds exactly LessonPoint to the student's local school points.
        Assert.Equal(CompanySchool.LessonPoint, kid.SchoolPointLocal);

        // Admission took place in year StartYear+3; moving to StartYear+5 puts the student in the
        // third year, which Graduation takes.
        WorldData.SaveData.Today = new GameDate(GameDate.StartYear + 5, 20, GameDate.Hour.Afternoon, GameDate.Koku.First);
        Assert.Contains(kid, school.Student3rd);
        List<HumanData> graduates = school.Graduation(null);
        Assert.Contains(kid, graduates);
        Assert.Empty(school.AllStudents);
        Assert.True(kid.Profile.IsGraduation);
    }

    [Fact]
    public void NewPriestMasterTakesTheOldMastersPlace()
    {
        var temple = makeWorld(HumanData.Group.Temple, 2);
        HumanData old = temple[0], next = temple[1];
        old.CurrentJob = JobTitle.Index.PriestMaster;
        next.CurrentJob = JobTitle.Index.Priest;
        CompanyTemple temples = WorldData.Companys.Temples;
        // The temple works out its master and the next in line from the CurrentJob values set just
        // above.
        Assert.Equal(old.ManId, temples.WhoPriestMaster);
        Assert.Equal(next.ManId, temples.WhoPriestSlave);

        var schedule = new GameObject("Schedule").AddComponent<ScheduleSystem>();
        // The succession event reads its two humans from the queued talk arguments, so they must
        // be added before the reflective call.
        schedule.AddTalkEventArg("NewPriestMaster", old, next);
        typeof(ScheduleSystem).GetMethod("silentEventNewPriestMaster", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(schedule, null);

        Assert.Equal(next.ManId, temples.WhoPriestMaster);
        Assert.True(next.IsHandTitle(JobTitle.Index.PriestMaster));
        Assert.True(temples.IsPriest(next.ManId));
    }

    [Fact]
    public void ExpelledFromTheLeaderHouseTheFamilyMovesWithAllItsMembers()
    {
        var men = makeWorld(HumanData.Group.Knight, 1);
        FamilyData family = men[0].Familys;
        // With only one free normal house, the family's new home is fixed as that area.
        WorldData.areaFreeHouseNormal = new List<AreaName> { AreaName.area_fountain_1_1_2 };
        WorldData.Companys.ExpelLeaderHouse(new List<HumanData>(men), AreaName.area_fountain_1_1_1);
        Assert.Equal(AreaName.area_fountain_1_1_2, men[0].HomeArea);
        // The one-man family's member list still holds exactly him after the move.
        Assert.Equal(new List<uint> { men[0].ManId }, family.ListFamilys);
    }

    [Fact]
    public void StrikersLeaguePlaysOneBoutADayAndRanksTheLeague()
    {
        var strikers = makeWorld(HumanData.Group.Striker, 3);
        CompanyData com = WorldData.Companys;
        for (int day = 10; day <= 12; day++)
        {
            WorldData.SaveData.Today = date(day);
            com.Matches.UpdateMatch(ScheduleSystem.EventLabel.StrikersLeague1, false);
            // Each league day pairs exactly two strikers, and that day's winner is one of them.
            Assert.Equal(2, com.Strikers.GetPairFighter(day).Count);
            Assert.Contains(com.Strikers.TodayWinner, com.Strikers.GetPairFighter(day));
        }
        HumanData first = com.Strikers.LeagueWinner;
        HumanData second = com.Strikers.LeagueSecond;
        Assert.NotNull(first);
        Assert.NotNull(second);
        // The league winner never has fewer win points than the runner-up.
        Assert.True(first.LeagueWinPoint >= second.LeagueWinPoint);
        // three entrants meet once each: three bouts, then the league is over
        Assert.Null(com.Strikers.GetPairFighter(13));
    }

    [Fact]
    public void CompaniesSavedLoadBackWithTheirTournamentAndTemple()
    {
        var knights = makeWorld(HumanData.Group.Knight, 2);
        CompanyData com = WorldData.Companys;
        // With two knights, a single bout on day 10 already decides the cup, so a winner exists
        // before saving.
        com.Matches.UpdateMatch(ScheduleSystem.EventLabel.KnightCup1, false);
        HumanData winner = com.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric);
        Assert.NotNull(winner);
        knights[1].Company = HumanData.Group.Temple;
        knights[1].CurrentJob = JobTitle.Index.Priest;
        com.Temples.ChangeNextGeneration(knights[1], knights[1]);

        // The save goes through a temp file, made final by FinalyzeSaveTemp, before the same file
        // is opened to read. Loading in a different order would read nothing.
        Assert.True(SaveManager.CreateOpen(WorldData.fileNameCompany));
        com.Save5792();
        SaveManager.CloseSave();
        GameSystem.Instance.FileManager.FinalyzeSaveTemp(false);
        Assert.True(SaveManager.OpenRead(WorldData.fileNameCompany));
        CompanyData loaded = CompanyData.Load5792();
        SaveManager.Dispose();
        // A freshly loaded company is not marked as changed.
        Assert.False(loaded.IsChanged);
        loaded.CleanupListHuman();
        WorldData.Companys = loaded;

        // After the load is cleaned against the live humans, the cup winner is the very same
        // HumanData object, not a copy with equal fields.
        Assert.Same(winner, loaded.Knights.GetTournamentWinner(CompanyKnight.Category.Chivalric));
        Assert.Equal(2, loaded.Knights.GetPairFighter(CompanyKnight.Category.Chivalric, 10).Count);
        Assert.Equal(knights[1].ManId, loaded.Temples.WhoPriestSlave);
    }

    [Fact]
    public void NewYearFarmRankingNamesTheBestWorkerShopManAndKeepsTheLeader()
    {
        var farmers = makeWorld(HumanData.Group.Farmer, 4);
        CompanyFarmer farm = WorldData.Companys.Farmers;
        foreach (var man in farmers) { farm.Add(man); }
        // Points are 500, 200, 0 and 300, so the ranking is farmers[0], farmers[3], farmers[1],
        // farmers[2]. The top earns the leader place, and the second becomes shop man and MVP.
        farmers[0].JobPoint.AddPoint(500);
        farmers[1].JobPoint.AddPoint(200);
        farmers[3].JobPoint.AddPoint(300);

        farm.SortFarm(null);

        Assert.Same(farmers[0], farm.Leader);
        Assert.Same(farmers[3], farm.ShopMan);
        Assert.True(farmers[3].TestTitles(HumanData.Titles.MVP));
        Assert.Equal(new List<HumanData> { farmers[0], farmers[3], farmers[1], farmers[2] }, farm.AllMembers);
    }
}
