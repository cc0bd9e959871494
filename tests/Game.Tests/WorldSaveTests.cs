/// <summary>
/// Round-trips a small world through WorldData.Save and WorldData.Load in a fresh data folder.
/// makeWorld adds a GameSystem without running a frame, so the start-up never begins, then builds
/// by hand a married couple, a date and one free house, with the husband as the player. One test
/// saves, checks that no .tmp file is left, reloads and compares the date, sorted names, family id
/// and free houses. It then takes the free house and expects the next save and load to show an
/// empty list, so a change to the free houses alone still reaches the file. The other test expects
/// Load to return false when nothing was saved.
/// </summary>
public class WorldSaveTests
{
    static string newDataFolder()
    {
        return TestScene.DataFolder("world_save_", true);
    }

    /// <summary> A small world: two residents in one family, a date, empty other parts. </summary>
    static void makeWorld()
    {
        PlayerLoop.Reset();
        // Awake makes the FileManager; no frame is run, so the start-up does not begin.
        new GameObject("GameSystem").AddComponent<GameSystem>();

        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, 12, GameDate.Hour.Afternoon, GameDate.Koku.Third));
        WorldData.areaFreeHouseNormal = new List<AreaName> { AreaName.area_fountain_1_1_1 };

        GameDate today = WorldData.SaveData.Today;
        HumanData papa = new HumanData("Alan", "Stone", today, ProfileData.SexCode.Male, 30, AppearanceData.CreateRandom(), PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
        HumanData mama = new HumanData("Beth", "Stone", today, ProfileData.SexCode.Female, 28, AppearanceData.CreateRandom(), PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
        WorldData.ListAnimals.Add(papa);
        WorldData.ListAnimals.Add(mama);
        WorldData.DicProfiles[papa.ManId] = papa.Profile;
        WorldData.DicProfiles[mama.ManId] = mama.Profile;
        WorldData.SaveData.PlayerId = papa.ManId;
        WorldData.MarriageHumans(papa, mama, AreaName.unknown);
        WorldData.Companys.CleanupListHuman();
    }

    [Fact]
    public void SavedWorldLoadsBackEqual()
    {
        string dir = newDataFolder();
        makeWorld();
        int today = WorldData.SaveData.Today.Value;
        var names = WorldData.ListAnimals.ConvertAll(a => a.GetHuman.FullName); names.Sort();
        uint family = WorldData.ListFamilys[0].FamilyId;

        Assert.True(WorldData.Save());
        Assert.True(File.Exists(Path.Combine(dir, WorldData.fileNameVersion)));
        Assert.Empty(Directory.GetFiles(dir, "*.tmp"));

        // These are nulled so Load has to rebuild them; a stale list would otherwise pass the
        // comparisons below.
        WorldData.ListAnimals = null;
        WorldData.SaveData = null;
        WorldData.ListFamilys = null;
        Assert.True(WorldData.Load());

        Assert.Equal(today, WorldData.SaveData.Today.Value);
        var loaded = WorldData.ListAnimals.ConvertAll(a => a.GetHuman.FullName); loaded.Sort();
        Assert.Equal(names, loaded);
        Assert.Equal(family, WorldData.ListFamilys[0].FamilyId);
        Assert.Equal(new List<AreaName> { AreaName.area_fountain_1_1_1 }, WorldData.areaFreeHouseNormal);

        // Only the free houses changed: the next save still writes them.
        Assert.Equal(AreaName.area_fountain_1_1_1, WorldData.FreeHouse);
        Assert.True(WorldData.Save());
        Assert.True(WorldData.Load());
        Assert.Empty(WorldData.areaFreeHouseNormal);
    }

    [Fact]
    public void NoSaveMeansNewWorld()
    {
        newDataFolder();
        makeWorld();
        Assert.False(WorldData.Load());
    }
}
