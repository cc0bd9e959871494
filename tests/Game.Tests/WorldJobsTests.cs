using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Jobs B1-B24: the world runs by itself.</summary>
public class WorldJobsTests
{
    static GameDate date(int day, GameDate.Hour hour, GameDate.Koku koku)
    {
        return new GameDate(GameDate.StartYear + 1, day, hour, koku);
    }

    /// <summary>
    /// A new world as GameSystem.createNewWorld makes it (without the settlers' starting goods,
    /// which come from the master data): a player and residents, each a settler in a home.
    /// </summary>
    static List<HumanData> makeWorld(int residents, GameDate today)
    {
        TestScene.Fresh();
        string dir = Path.Combine(Path.GetTempPath(), "worldjobs_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.SetPersistentDataPath(dir);
        new GameObject("GameSystem").AddComponent<GameSystem>();

        WorldData.SaveData = new SaveInfo();
        WorldData.SaveData.Today = today;
        WorldData.Achievement = new AchievementData();
        WorldData.History = new HistoryData();
        WorldData.ListAnimals = new List<AnimalData>();
        WorldData.ListFamilys = new List<FamilyData>();
        WorldData.ListDelFamilys = new List<FamilyData>();
        WorldData.DicProfiles = new Dictionary<uint, ProfileData>();
        WorldData.DropData = new DropData();
        WorldData.DungeonPartys = new PartyManager();
        WorldData.FarmDatas = new FarmData();
        WorldData.TelopMessages = new TelopData();
        WorldData.TutorialInfo = new TutorialData();
        WorldData.WeddingSchedules = new WeddingData();
        WorldData.ListBattles = new List<BattleData>();
        WorldData.Weathers = new Dictionary<AreaData.WeatherZone, WeatherData>();
        WorldData.areaFreeHouseNormal = new List<AreaName>();
        WorldData.Companys = new CompanyData();
        WorldData.IsSkipping = false;
        WorldData.ResetWaitDraw();

        List<HumanData> list = new List<HumanData>();
        for (int i = 0; i < residents; i++) {
            list.Add(settler(i % 2 == 0 ? ProfileData.SexCode.Male : ProfileData.SexCode.Female));
        }
        WorldData.SaveData.PlayerId = list[0].ManId;
        return list;
    }

    static int count;

    static HumanData settler(ProfileData.SexCode sex)
    {
        count++;
        HumanData man = new HumanData("Res" + count, "Stone", WorldData.SaveData.Today, sex, ProfileData.AgeAdult + 5,
            AppearanceData.CreateRandom(), null, AreaName.area_fountain_1_1_1, null);
        man.ChangeCurrentArea(AreaName.area_fountain_1_1_1, false);
        WorldData.ListAnimals.Add(man);
        WorldData.Companys.CleanupListHuman();
        return man;
    }

    static ScheduleSystem schedule()
    {
        ScheduleSystem s = new GameObject("Schedule").AddComponent<ScheduleSystem>();
        s.ResetSchedule();
        return s;
    }

    static void goal(AnimalData mob, AreaName area)
    {
        var f = typeof(AnimalData).GetField("actionData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        ((ActionData)f.GetValue(mob)).TargetArea = area;
    }

    [Fact]
    public void B1_ActiveResidentsAllStepEachFrame()
    {
        List<HumanData> all = makeWorld(5, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        for (int i = 1; i < all.Count; i++) {
            all[i].IsActive = true;
            goal(all[i], AreaName.area_stonebridge);
        }
        all[0].ChangeCurrentArea(AreaName.area_library, false);
        WorldData.FrameCount = 60;
        ThinkNPC.EscapeNPC();
        ThinkNPC.EscapeNPC();
        for (int i = 1; i < all.Count; i++) {
            Assert.Equal(AreaName.area_stonebridge, all[i].NowArea);
        }
    }

    [Fact]
    public void B2_IdleResidentsCatchUp()
    {
        List<HumanData> all = makeWorld(2, date(3, GameDate.Hour.Morning, GameDate.Koku.First));
        HumanData npc = all[1];
        goal(npc, AreaName.area_port3);
        WorldData.SaveData.Today = date(3, GameDate.Hour.Evening, GameDate.Koku.First);
        ThinkNPC.ExecuteNPC();
        Assert.Equal(AreaName.area_port3, npc.NowArea);
        Assert.Equal(0, npc.StoppedTime(WorldData.SaveData.Today));
        Assert.Equal(AreaName.area_fountain_1_1_1, all[0].NowArea);
    }

    [Fact]
    public void B3_CheckOverADayOffersTheSummerFeastWhereThePlayerIs()
    {
        List<HumanData> all = makeWorld(3, date(12, GameDate.Hour.Morning, GameDate.Koku.First));
        all[0].ChangeCurrentArea(AreaName.area_stonebridge, false);
        ScheduleSystem s = schedule();
        GameDate day = date(12, GameDate.Hour.Morning, GameDate.Koku.First);
        List<GameDate.Hour> offered = new List<GameDate.Hour>();
        for (int k = 0; k < 16; k++) {
            GameDate now = new GameDate(day.Value + k);
            WorldData.SaveData.Today = now;
            s.Check(now);
            if (s.IsSkipTimeEvent) {
                offered.Add(now.ValueHour);
                Assert.Equal(GameDate.Koku.Second, now.ValueKoku);
                s.SendMessage("closeCancelEventClick");
            }
        }
        Assert.Equal(new List<GameDate.Hour> { GameDate.Hour.Evening }, offered);

        all[0].ChangeCurrentArea(AreaName.area_library, false);
        WorldData.SaveData.Today = date(12, GameDate.Hour.Evening, GameDate.Koku.Second);
        s.Check(WorldData.SaveData.Today);
        Assert.False(s.IsSkipTimeEvent);
    }

    [Fact]
    public void B4_YesTakesThePlayerThereNoResolvesSilently()
    {
        List<HumanData> all = makeWorld(3, date(12, GameDate.Hour.Evening, GameDate.Koku.Second));
        all[0].ChangeCurrentArea(AreaName.area_stonebridge, false);
        ScheduleSystem s = schedule();
        s.Check(WorldData.SaveData.Today);
        Assert.True(s.IsSkipTimeEvent);
        s.SendMessage("closeCancelEventClick");
        Assert.False(s.IsSkipTimeEvent);

        s.Check(WorldData.SaveData.Today);
        Assert.True(s.IsSkipTimeEvent);
        all[0].ChangeCurrentArea(AreaName.area_library, false);
        s.SendMessage("closeReportButtonClick");
        Assert.True(GameSystem.Instance.IsEventWarpPlayer);
        s.DelayEventPC();
        Assert.Equal(AreaName.area_stonebridge, all[0].NowArea);
        s.DelayEventPC();
        Assert.False(s.IsSkipTimeEvent);
    }

    [Fact]
    public void B5_FuneralGathersFamilyAtTheCatacomb()
    {
        List<HumanData> all = makeWorld(4, date(5, GameDate.Hour.Morning, GameDate.Koku.Second));
        WorldData.MarriageHumans(all[2], all[3], AreaName.unknown);
        WorldData.SaveData.TodayDead = new ManID(all[2]);
        EventCheck ec = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Funeral, WorldData.SaveData.Today.ValueYear, 5);
        Assert.True(ec.IsEnable);
        Assert.Equal(AreaName.area_catacombe, ec.Area);
        Assert.Same(all[2], ec.ListHumans[0]);
        Assert.Contains(all[3], ec.ListHumans);
        Assert.False(EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Funeral, WorldData.SaveData.Today.ValueYear, 6).IsEnable);
    }

    [Fact]
    public void B6_EveryoneIsHeldAtMidnightNobodyOtherwise()
    {
        List<HumanData> all = makeWorld(2, date(4, GameDate.Hour.Night, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        Assert.True(s.TestReserve(all[1]));
        WorldData.SaveData.Today = date(4, GameDate.Hour.Morning, GameDate.Koku.Third);
        Assert.False(s.TestReserve(all[1]));
    }

    [Fact]
    public void B7_CalendarTextsComeFromEventName()
    {
        makeWorld(1, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        Assert.Equal("Funeral", s.GetTitle(ScheduleSystem.EventLabel.Funeral));
        Assert.Equal("Day 9", s.GetDayString(ScheduleSystem.EventLabel.OpenDDCup));
        Assert.Equal("EventStarDay", s.GetPrefabName(ScheduleSystem.EventLabel.StarDay));
        Assert.Equal(AreaName.area_catacombe, s.FindArea(ScheduleSystem.EventLabel.Funeral));
        ScheduleData star = s.ListEventsAll.Find(e => e.GetLabel == ScheduleSystem.EventLabel.StarDay);
        Assert.True(star.TestCalendarDay(19));
        Assert.False(star.TestCalendarDay(20));
        Assert.Equal(GameDate.Hour.Evening, star.GetHour());
        Assert.Equal(GameDate.Koku.Second, star.GetKoku());
    }

    [Fact]
    public void B8_CriticalKillsAndDarkensTheHome()
    {
        List<HumanData> all = makeWorld(3, date(5, GameDate.Hour.Evening, GameDate.Koku.First));
        ScheduleSystem s = schedule();
        all[1].Happy = 50;
        WorldData.SaveData.TomorrowDead = new ManID(all[2]);
        s.SendMessage("silentEventCritical");
        Assert.False(all[2].IsLiving);
        Assert.Equal(0, all[1].Happy);
    }

    [Fact]
    public void B13_PlayerDiesAndTheSpouseTakesOver()
    {
        List<HumanData> all = makeWorld(3, date(5, GameDate.Hour.Evening, GameDate.Koku.First));
        WorldData.MarriageHumans(all[0], all[1], AreaName.unknown);
        Assert.Same(all[1], all[0].ScanNextPC());
        all[0].Kill();
        Assert.False(all[0].IsLiving);
        Assert.Equal(all[1].ManId, WorldData.SaveData.PlayerId);
        Assert.True(all[1].IsDeadViewPC);
    }

    [Fact]
    public void B14_PregnancyEndsInABirth()
    {
        List<HumanData> all = makeWorld(2, date(5, GameDate.Hour.Morning, GameDate.Koku.First));
        WorldData.MarriageHumans(all[0], all[1], AreaName.unknown);
        HumanData mama = all[1];
        Assert.True(mama.IsEnablePregnancy);
        HumanData baby = new HumanData(mama, "Kid", WorldData.SaveData.Today, ProfileData.SexCode.Girl, false);
        WorldData.ListAnimals.Add(baby);
        Assert.True(baby.IsFetus);
        mama.SetHaveBaby();
        WorldData.SaveData.Today = new GameDate(baby.BirthDay.Value);
        ScheduleSystem s = schedule();
        s.SendMessage("silentEventBorn");
        Assert.False(baby.IsFetus);
        Assert.True(baby.IsBaby);
        Assert.False(mama.IsPregnancy);
        Assert.Equal(mama.HomeArea, baby.NowArea);
    }

    [Fact(Skip = "needs its master rows in the server stand-in")]
    public void B15_SettlerArrivesWithGoods()
    {
        List<HumanData> all = makeWorld(2, date(5, GameDate.Hour.Morning, GameDate.Koku.First));
        HumanData man = settler(ProfileData.SexCode.Male);
        int money = man.Money;
        man.AddInitialItem();
        Assert.True(man.Money > money || man.FindBagItemList(i => true).Count > 0);
    }

    [Fact]
    public void B16_WeatherFollowsItsTableOverADay()
    {
        makeWorld(1, date(27, GameDate.Hour.Morning, GameDate.Koku.First));
        WeatherData plain = new WeatherData(AreaData.WeatherZone.Plain);
        WeatherData indoor = new WeatherData(AreaData.WeatherZone.Indoor);
        bool snow = false;
        for (int k = 0; k < 16; k++) {
            WorldData.SaveData.Today = new GameDate(date(27, GameDate.Hour.Morning, GameDate.Koku.First).Value + k);
            plain.UpdateWeather(AreaData.WeatherZone.Plain);
            indoor.UpdateWeather(AreaData.WeatherZone.Indoor);
            Assert.Contains(plain.CurrentWeather, new[] { WeatherData.WeatherType.Snow, WeatherData.WeatherType.Cloudy, WeatherData.WeatherType.Fine });
            Assert.Equal(WeatherData.WeatherType.Fine, indoor.CurrentWeather);
            snow |= plain.CurrentWeather == WeatherData.WeatherType.Snow;
        }
        Assert.True(snow);
        WorldData.SaveData.Today = date(3, GameDate.Hour.Night, GameDate.Koku.First);
        for (int k = 0; k < 20; k++) {
            plain.UpdateWeather(AreaData.WeatherZone.Plain);
            Assert.Contains(plain.CurrentWeather, new[] { WeatherData.WeatherType.Rain, WeatherData.WeatherType.Cloudy, WeatherData.WeatherType.Fine });
        }
    }

    [Fact]
    public void B17_AreaFactsComeFromAreaData()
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
    public void B18_HousePriceForAResident()
    {
        List<HumanData> all = makeWorld(1, date(0, GameDate.Hour.Morning, GameDate.Koku.First));
        Assert.Equal(3000000, AreaData.HomePrice(AreaName.area_fountain_1_1_1, all[0]));
    }

    [Fact]
    public void B19_PremiumDungeonClosedWithoutPremium()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        Assert.NotNull(AreaData.CheckDungeonLicense(AreaName.dungeon_challenge1, all[0]));
        Assert.False(AreaData.TestDungeonLicense(all[0], AreaName.dungeon_challenge1, false));
        Assert.Null(AreaData.CheckDungeonLicense(AreaName.area_trail, all[0]));
    }

    [Fact]
    public void B20_ResidentsPickWhereToGo()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        AreaName[] free = AreaData.FreeRandomAreas(all[0]);
        Assert.Contains(AreaName.area_trail, free);
        Assert.DoesNotContain(AreaName.area_fountain_1_1_1, free);
        Assert.DoesNotContain(AreaName.area_farm1, free);
        AreaName pick = AreaData.LotteryRandomArea(free);
        Assert.Contains(pick, free);
    }

    [Fact]
    public void B21_GatheringHitChance()
    {
        List<HumanData> all = makeWorld(1, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        int hits = 0;
        for (int i = 0; i < 2000; i++) {
            if (all[0].HitOrMiss()) { hits++; }
        }
        Assert.InRange(hits, 40, 500);
        Assert.True(all[0].HitOrMiss(100));
    }

    [Fact(Skip = "needs its master rows in the server stand-in")]
    public void B24_DialoguePlaceholdersAreFilled()
    {
        List<HumanData> all = makeWorld(2, date(3, GameDate.Hour.Morning, GameDate.Koku.Second));
        string text = ConvertMessage.Convert("Hi. $(greeting)$", all[0], all[1]);
        Assert.DoesNotContain("$(", text);
        Assert.StartsWith("Hi. ", text);
    }

    [Fact]
    public void B10_CoronationIsCompletedWhenThePlayerSkipsIt()
    {
        List<HumanData> all = makeWorld(3, date(1, GameDate.Hour.Morning, GameDate.Koku.Second));
        WorldData.SaveData.KingData.KingId = all[1].ManId;
        ScheduleSystem s = schedule();
        EventCheck ec = EventCheck.CheckEnvironment(ScheduleSystem.EventLabel.Coronation, WorldData.SaveData.Today.ValueYear, 1);
        Assert.True(ec.IsEnable);
        Assert.Equal(AreaName.area_thrones, ec.Area);
        s.Check(WorldData.SaveData.Today);
        Assert.True(s.IsSkipTimeEvent);
        Assert.False(WorldData.SaveData.KingData.IsCoronation);
        s.SendMessage("closeCancelEventClick");
        Assert.True(WorldData.SaveData.KingData.IsCoronation);
    }

    [Fact]
    public void B22_PayDayPaysEveryAdult()
    {
        List<HumanData> all = makeWorld(3, date(29, GameDate.Hour.Evening, GameDate.Koku.Fourth));
        all[0].AddJobPoint(1000);
        all[2].AddJobPoint(500);
        int pay = WorldData.Companys.CalcPayroll();
        Assert.Equal(1200, pay);
        Assert.Equal(1200, all[0].Money);
        Assert.Equal(600, all[2].Money);
    }

    [Fact]
    public void B24_DinnerLinesComeFromTheDinnerFile()
    {
        List<HumanData> all = makeWorld(2, date(2, GameDate.Hour.Evening, GameDate.Koku.Fourth));
        DinnerMessage dinner = new DinnerMessage(new EventData(AreaName.area_fountain_1_1_1, null));
        string line = dinner.Convert(all[1], "$(Talk)$");
        Assert.Contains(line, new[] { "I made your favourite tonight.", "The market was busy today." });
        WorldData.SaveData.Today = date(7, GameDate.Hour.Evening, GameDate.Koku.Fourth);
        line = new DinnerMessage(new EventData(AreaName.area_fountain_1_1_1, null)).Convert(all[0], "$(Talk)$");
        Assert.Equal("The harvest is in. We eat well tonight.", line);
    }
}
