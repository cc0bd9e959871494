/// <summary>
/// Checks how residents are made, with no clock running. makeWorld resets the player loop, creates
/// a GameSystem and an empty world in the afternoon, and keeps that date in the static today.
/// settler builds adults with random personality and native abilities and adds them to the company
/// lists. The tests check a child's inheritance from two parents, the caps on money and points, and
/// a settler's home and family.
/// </summary>
public class ResidentsTests
{
    static GameDate today;

    static void makeWorld()
    {
        PlayerLoop.Reset();
        TestScene.DataFolder("residents_");
        new GameObject("GameSystem").AddComponent<GameSystem>();

        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, 12, GameDate.Hour.Afternoon, GameDate.Koku.Third));
        today = WorldData.SaveData.Today;
    }

    static HumanData settler(string name, ProfileData.SexCode sex, AreaName home)
    {
        HumanData h = new HumanData(name, "Stone", today, sex, ProfileData.AgeAdult + 5, AppearanceData.CreateRandom(),
            PersonalityData.CreateRandom(), home, new NativeAbility(true));
        WorldData.ListAnimals.Add(h);
        WorldData.Companys.CleanupListHuman();
        return h;
    }

    [Fact]
    public void ChildOfTwoResidentsInheritsFromBoth()
    {
        makeWorld();
        HumanData papa = settler("Alan", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData mama = settler("Beth", ProfileData.SexCode.Female, AreaName.area_fountain_1_1_1);
        WorldData.MarriageHumans(papa, mama, AreaName.unknown);
        foreach (AnimalData.ParamCode code in AnimalData.ParamCodes) {
            // The father's maximum for every parameter is 300 and the mother's is 100. The child's
            // is then checked as 200, the mean of the two.
            papa.GetParam(code).Max = 300;
            mama.GetParam(code).Max = 100;
        }

        // Building a human from the mother makes the child a fetus and the mother pregnant, and
        // links the child to both parents and to her family.
        HumanData child = new HumanData(mama, "Cara", today, ProfileData.SexCode.Girl, false);

        foreach (AnimalData.ParamCode code in AnimalData.ParamCodes) {
            Assert.Equal(200, child.GetParam(code).Max);
        }
        Assert.True(child.IsFetus);
        Assert.True(mama.IsPregnancy);
        Assert.Contains(mama.ManId, child.Profile.Parents);
        Assert.Contains(papa.ManId, child.Profile.Parents);
        Assert.Contains(child.ManId, mama.Familys.Children);
        // Each ability is inherited when either parent has it.
        Assert.Equal(mama.IsAgility || papa.IsAgility, child.IsAgility);
        Assert.Equal(mama.IsLucky || papa.IsLucky, child.IsLucky);
        Assert.Equal(mama.IsAgriculture || papa.IsAgriculture, child.IsAgriculture);
        int eyes = child.Appearance.Eyes;
        // The eyes come from one of the two parents.
        Assert.True(eyes == mama.Appearance.Eyes || eyes == papa.Appearance.Eyes);
    }

    [Fact]
    public void MoneyAndPointsAreCapped()
    {
        makeWorld();
        HumanData pc = settler("Alan", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        HumanData man = settler("Dan", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);
        WorldData.SaveData.PlayerId = pc.ManId;

        man.AddMoney(20000000);
        // Adding 20,000,000 stops at the cap of 9,999,999, and subtracting 30,000,000 stops at 0
        // rather than going negative.
        Assert.Equal(9999999, man.Money);
        man.AddMoney(-30000000);
        Assert.Equal(0, man.Money);

        man.AddJobPoint(150000);
        // 150,000 job points are capped at 99,999.
        Assert.Equal(99999, man.JobPointLocal);
        man.AddExplorePoint(70000, false);
        man.AddExplorePoint(70000, false);
        // Two additions of 70,000 make 140,000, which is capped at 99,999.
        Assert.Equal(99999, man.ExplorePointLocal);
    }

    [Fact]
    public void SettlerGetsAHome()
    {
        makeWorld();
        HumanData man = settler("Alan", ProfileData.SexCode.Male, AreaName.area_fountain_1_1_1);

        Assert.Equal(AreaName.area_fountain_1_1_1, man.HomeArea);
        // The family found by the man's id is the same object as his own, and he leads it.
        Assert.Same(man.Familys, WorldData.ScanFamilyByHumanID(man.ManId));
        Assert.Equal(man.ManId, man.Familys.Leader);
        Assert.True(man.IsAdult);
        Assert.Equal(ProfileData.AgeAdult + 5, man.Age);
    }
}
