/*
 * Each test boots a whole game through GameSystem with a fixed random seed, then drives the world
 * by writing the saved clock and stepping the area root one koku at a time. After each step it
 * checks money, items, company membership and panel texts. StepOnto is the shared way to land on a
 * target koku, so whatever the area loop does on arrival there runs exactly once. Resident hands
 * out a different adult commoner on each call, using the used list, so two calls in one test never
 * return the same person. Panels are opened by tapping buttons by name and read back through label
 * names.
 */
using static TestScene;

/// <summary>Weather, houses, gathering, pay day, the market, the bazaar and the rankings, through the start-up against the server stand-in, the area loop and the main panel.</summary>
public class WorkAndMoneyTests : ServerTests
{
    /// <summary>
    /// Every clock step in these tests after start-up goes through this root's NextKoku, so it must
    /// be found only once the start-up has built the area.
    /// </summary>
    readonly AreaRoot root;

    public WorkAndMoneyTests()
    {
        // A fixed seed makes the lotteries repeat from run to run, so asserts on what was drawn
        // stay stable: weather, gathering, market stock and drops.
        UnityEngine.Random.InitState(5);
        // Statics are cleared before a new GameSystem is made, so the world and instances from an
        // earlier test cannot leak into this one.
        ClearStatics();
        new GameObject("GameSystem").AddComponent<GameSystem>().NewWorldResidents = 6;   // a house each
        // Blocks until the start-up has finished; nothing below may read WorldData before
        // IsStarted turns true.
        Until(() => GameSystem.Instance.IsStarted);
        // Half a second of frames lets the first screens open, among them the alert that the next
        // line closes.
        PlayerLoop.Run(0.5f);
        Panel<AlertPanel>().Close();                   // the login bonus
        root = AreaRoot.FindAreaRoot();
    }

    /// <summary>The clock is set to the koku before, then the area loop takes one step onto it.</summary>
    void StepOnto(GameDate date)
    {
        // Value counts koku, so one less is the koku before. For example, a target of 1000 writes
        // 999 here, and the step below then arrives at 1000. Writing the target itself would make
        // the step land one koku past it.
        WorldData.SaveData.Today = new GameDate(date.Value - 1);
        root.NextKoku();
    }

    /// <summary>
    /// Residents already handed out in this test, so Resident never returns the same person twice.
    /// </summary>
    readonly List<HumanData> used = new List<HumanData>();

    /// <summary>A commoner of the kingdom (not the player, not the king) held in the area (as an event holds its guests).</summary>
    HumanData Resident(AreaName area)
    {
        // First throws when no unused adult commoner is left, so the world must hold at least as
        // many as a test asks for.
        HumanData man = WorldData.Companys.ListHumans.First(h => !h.IsPlayer && !h.IsKing && h.IsAdult && !used.Contains(h));
        used.Add(man);
        // Company and job are forced to People so the result depends only on what the test sets
        // up, not on what the person had before.
        man.Company = HumanData.Group.People;
        man.CurrentJob = JobTitle.Index.People;
        man.EventWarp(area);
        return man;
    }

    [Fact]
    public void NewYearIsPayDayToldInTheTelop()
    {
        HumanData king = WorldData.SaveData.KingData.Data;
        // The king's money is read before the step, so the assert below checks only the 100,000
        // added at the new year.
        int kingMoney = king.Money;
        // With the commoner rate, 1,000 points become 1,200 G. The assert on Player.Money expects
        // the player to have held 1,000 G beforehand.
        Player.AddJobPoint(1000);
        // Day 0 of year 2 at Night, first koku, is the first koku of the new year; StepOnto makes
        // the loop arrive on it from the last koku of year 1.
        StepOnto(new GameDate(2, 0, GameDate.Hour.Night, GameDate.Koku.First));
        Assert.Equal(1000 + 1200, Player.Money);                         // a commoner: 1.2 a job point
        Assert.Equal(kingMoney + 100000, king.Money);
        Assert.Equal("Pay day: you were paid 1,200 G.", Text("TelopLabel"));
        root.NextKoku();                                                  // not again in the same day
        Assert.Equal(2200, Player.Money);
    }

    [Fact]
    public void NewYearRanksTheFarmersAndRetiresTheOld()
    {
        // Three residents at the player's home; all three are then turned into farmers.
        List<HumanData> farmers = new List<HumanData> { Resident(Player.HomeArea), Resident(Player.HomeArea), Resident(Player.HomeArea) };
        // The farmer company is set on each person and each is also added to the Farmers list, so
        // the new-year ranking sees them as members.
        farmers.ForEach(h => { h.Company = HumanData.Group.Farmer; WorldData.Companys.Farmers.Add(h); });
        farmers[2].AddJobPoint(500);                                      // the year's best worker
        for (int i = 0; i < 3; i++)                                       // 30, 60 (old at the new year) and 30 years old
            Set(farmers[i].Profile, "birthDay", new GameDate(2 - (i == 1 ? ProfileData.AgeOld : 30), 0, GameDate.Hour.Night, GameDate.Koku.First));
        StepOnto(new GameDate(2, 0, GameDate.Hour.Night, GameDate.Koku.First));
        // Only farmer 2 has job points, so the ranking is expected to make that farmer the shop
        // man.
        Assert.True(WorldData.Companys.Farmers.IsShopMan(farmers[2].ManId));
        // The farmer who reaches AgeOld at this new year is expected to be removed from the
        // members; the 30-year-old on the next line stays.
        Assert.DoesNotContain(farmers[1], WorldData.Companys.Farmers.AllMembers);
        Assert.Contains(farmers[0], WorldData.Companys.Farmers.AllMembers);
    }

    [Fact]
    public void ResidentsBuyAndSellAtTheMarketFightersUpgradeAtTheCaravan()
    {
        // The shopper stands in one port area and the knight in another, so the market and the
        // caravan are checked in the same step.
        HumanData shopper = Resident(AreaName.area_port2);
        shopper.AddItem(1, 5);                                            // herbs always sell
        int money = shopper.Money;
        HumanData knight = Resident(AreaName.area_port3);
        knight.Company = HumanData.Group.Knight;
        // The knight's weapons are cleared first, so the only way to hold weapon 4 afterwards is a
        // caravan purchase paid from the 10,000 G.
        knight.RemoveWeaponAll();
        knight.AddWeapon(1);                                              // a plain sword
        knight.AddMoney(10000);
        // Morning of day 3, first koku: the hour when these residents are expected to sell, buy
        // and upgrade.
        GameDate hour = new GameDate(1, 3, GameDate.Hour.Morning, GameDate.Koku.First);
        StepOnto(hour);
        Assert.Equal(0, shopper.CountItem(1));                            // sold
        Assert.NotEqual(money, shopper.Money);
        // After the five herbs are sold, the local job points are expected to be exactly 5.
        Assert.Equal(5, shopper.JobPointLocal);
        // Up to 19 more hours are tried, and the loop stops as soon as something is in hand.
        for (int h = 1; h < 20 && !shopper.HandItem.IsExist; h++) {       // some market shops have nothing this season
            shopper.EventWarp(AreaName.area_port2);                       // guests go home at night
            // Each pass lands on the first koku of the next hour: the start value plus h whole
            // hours of koku.
            StepOnto(new GameDate(hour.Value + h * GameDate.KokuPerHour));
        }
        Assert.True(shopper.HandItem.IsExist);                           // what was bought is in hand
        Assert.True(knight.IsHaveWeapon(4));                              // the caravan's slash weapon
    }

    [Fact]
    public void ResidentsMineHerbAndFishTheRankingsShowThePoints()
    {
        // Each resident is placed in a gathering area: the cave for mining, the forest for the
        // gunner's herbs, and the bridge for fishing.
        HumanData miner = Resident(AreaName.area_cave1);
        HumanData gunner = Resident(AreaName.area_forest1_m);
        gunner.Company = HumanData.Group.Gunner;
        HumanData fisher = Resident(AreaName.area_stonebridge);
        GameDate hour = new GameDate(1, 3, GameDate.Hour.Morning, GameDate.Koku.First);
        StepOnto(hour);
        // A single step is expected to yield exactly one piece, of one kind or the other.
        Assert.True(miner.CountItem(2) + miner.CountItem(5) == 1);        // stone or copper ore
        Assert.True(miner.ExplorePointLocal > 0);
        Assert.True(gunner.CountItem(1) + gunner.CountItem(8) == 1);      // herb or salve
        // Fishing may miss for many hours, so up to 199 hours are stepped until a catch.
        for (int h = 1; h < 200 && fisher.CountItem(13) + fisher.CountItem(2501) == 0; h++)
            StepOnto(new GameDate(hour.Value + h * GameDate.KokuPerHour));
        Assert.Equal(1, fisher.CountItem(13) + fisher.CountItem(2501));
        // The local job points are compared with the numeric value of the Fishing type, so a
        // change to that enum's values changes what this assert expects.
        Assert.Equal((int)JobPointData.Type.Fishing, fisher.JobPointLocal);

        Tap("GunnerRankingButton");
        // The gunner made in this test is expected in the first row, with a nonzero point text.
        var cell = Panel<GunnerRankingPanel>().GetComponentsInChildren<GunnerRankingCell>().First();
        Assert.Equal(gunner.AutoNameLong, cell.NameLabel.text);
        Assert.NotEqual("0 pt", cell.PointLabel.text);
        Panel<GunnerRankingPanel>().Close();
        // The applicant ranking opens the same panel class under another title; the miner, who is
        // not a gunner, is expected in it with points.
        Tap("GunnerApplicantButton");
        Assert.Equal("Applicant Ranking", Text("TitleLabel"));
        Assert.Contains(Panel<GunnerRankingPanel>().GetComponentsInChildren<GunnerRankingCell>(), c => c.NameLabel.text == miner.AutoNameLong && c.PointLabel.text != "0 pt");
    }

    [Fact]
    public void EachDayPlacesDropsTheBazaarSellsThemAndRefusesShortMoney()
    {
        // The night of day 3 is when the day's drops are expected to be placed: three of them, all
        // of the bazaar kind.
        StepOnto(new GameDate(1, 3, GameDate.Hour.Night, GameDate.Koku.First));
        Assert.Equal(3, WorldData.DropData.Drops.Count);
        Assert.All(WorldData.DropData.Drops, d => Assert.Equal(DropData.Kind.Bazaar, d.Kind));
        DropData.DropInfo first = WorldData.DropData.Drops[0];
        int money = Player.Money;
        int count = Player.CountItem(first.ItemId);
        Tap("BazaarButton");
        // The asserts tie this purchase to the first drop. Its price is taken from the player's
        // money, one of that item is added, and the drop leaves the list.
        Tap("BuyButton");
        Assert.Equal(money - first.Item.Price, Player.Money);
        Assert.Equal(count + 1, Player.CountItem(first.ItemId));
        Assert.Equal(2, WorldData.DropData.Drops.Count);

        StepOnto(new GameDate(1, 24, GameDate.Hour.Night, GameDate.Koku.First));   // the old drops go, the wheat seed lies
        Assert.Equal(DropData.Kind.Seed, WorldData.DropData.Drops.Single().Kind);
        // Adding the difference sets the money to exactly 5. For example, from 1,200 it adds
        // -1,195.
        Player.AddMoney(5 - Player.Money);
        Tap("BazaarButton");
        Assert.Equal("You do not have enough money.", Text("WarningLabel"));
        // With too little money, the panel opens but its buy button is disabled.
        Assert.False(Panel<DropItemBuyPanel>().BuyButton.isEnabled);
    }

    [Fact]
    public void HouseListRefusesLockedAndShortThenBuysAFarmAndMoves()
    {
        AreaName old = Player.HomeArea;
        Tap("HouseButton");
        List<HouseListCell> cells = Panel<HouseListPanel>().GetComponentsInChildren<HouseListCell>().ToList();
        // The player's own home is never offered.
        Assert.DoesNotContain(cells, c => c.Home == old);
        HouseListCell fountain = cells.First(c => c.Home == AreaName.area_fountain_1_1_2);
        Assert.Equal("Locked (Fountain homes need their achievement)", fountain.PriceLabel.text);
        // Clicking a locked cell is expected to show the same text in a message; the frames run
        // below let that message open before it is read.
        UICamera.Click(fountain.gameObject);
        PlayerLoop.Run(0.2f);
        Assert.Equal("Locked (Fountain homes need their achievement)", Text("MessageLabel"));
        Tap("CloseButton");
        HouseListCell farm = cells.First(c => c.Home == AreaName.area_farm1);
        // A non-farmer sees the full price; after the company changes below, the same farm costs a
        // tenth.
        Assert.Equal("100,000 G", farm.PriceLabel.text);
        UICamera.Click(farm.gameObject);
        PlayerLoop.Run(0.2f);
        Assert.Equal("You do not have enough money.", Text("MessageLabel"));
        Tap("CloseButton");
        Panel<HouseListPanel>().Close();

        Player.Company = HumanData.Group.Farmer;                          // a farmer pays a tenth
        Tap("HouseButton");
        farm = Panel<HouseListPanel>().GetComponentsInChildren<HouseListCell>().First(c => c.Home == AreaName.area_farm1);
        Assert.Equal("10,000 G", farm.PriceLabel.text);
        // Money is set to 15,000, so paying the 10,000 farm price leaves the 5,000 checked after
        // the purchase.
        Player.AddMoney(15000 - Player.Money);
        UICamera.Click(farm.gameObject);
        PlayerLoop.Run(0.2f);
        // The confirm button completes the purchase and the move; both home and current area
        // become the farm.
        Tap("buyButton1");
        Assert.Equal(5000, Player.Money);
        Assert.Equal(AreaName.area_farm1, Player.HomeArea);
        Assert.Equal(AreaName.area_farm1, Player.NowArea);
        Assert.Contains(old, WorldData.areaFreeHouseNormal);               // nobody else lived there
    }

    [Fact]
    public void WeatherIsDrawnWhenTheHourChanges()
    {
        WeatherData plain = WorldData.Weathers[AreaData.WeatherZone.Plain];
        GameDate hour = new GameDate(1, 27, GameDate.Hour.Morning, GameDate.Koku.First);
        // Arriving on the first koku of an hour draws the weather once.
        StepOnto(hour);
        Set(plain, "curWeather", WeatherData.WeatherType.Dead);  // not in the table
        // These three steps stay within the same hour (second to fourth koku), so the value
        // written above must survive them.
        root.NextKoku();
        root.NextKoku();
        root.NextKoku();
        Assert.Equal(WeatherData.WeatherType.Dead, plain.CurrentWeather);
        // The fourth step starts a new hour, and the redraw replaces the value written above with
        // one from day 27's table.
        root.NextKoku();                                                   // the next hour
        Assert.Contains(plain.CurrentWeather, new[] { WeatherData.WeatherType.Snow, WeatherData.WeatherType.Cloudy, WeatherData.WeatherType.Fine });
    }
}
