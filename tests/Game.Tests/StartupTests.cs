/*
 * Runs GameSystem's whole start-up on the player loop and checks two things: a first start builds
 * a new world and keeps it, and a second start on the same data folder loads that world unchanged.
 * The static start helper resets the loop and points the persistent data path at the given folder.
 * It then steps frames until IsStarted. The test moves the date before saving so the reload can be
 * told apart from a newly made world.
 */
using System.Threading;

/// <summary>The program's start: GameSystem's start-up against the server stand-in, a new world, then the saved one.</summary>
public class StartupTests : ServerTests
{
    public override void Dispose()
    {
        base.Dispose();
        // Reset runs after the base clean-up so that behaviours left from this test's GameSystem
        // do not run in the next test's frames.
        PlayerLoop.Reset();
    }

    static GameSystem start(string data)
    {
        PlayerLoop.Reset();
        Application.SetPersistentDataPath(data);
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        DateTime end = DateTime.Now.AddSeconds(60);
        // Frames are stepped at 30 per second for up to 60 seconds of wall time, and the 1 ms
        // sleep gives time to work that runs off this thread.
        while (!gs.IsStarted && DateTime.Now < end) {
            PlayerLoop.Frame(1f / 30f);
            Thread.Sleep(1);
        }
        Assert.True(gs.IsStarted, "the start-up stopped at " + gs.StartupState);
        PlayerLoop.Run(0.5f);
        return gs;
    }

    [Fact]
    public void StartMakesANewWorldAndTheNextStartLoadsIt()
    {
        string data = Path.Combine(dir, "client");
        start(data);
        Assert.NotEmpty(Master.Item);
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("login_key")));
        HumanData player = WorldData.PlayerData;
        Assert.NotNull(player);
        Assert.True(WorldData.ListAnimals.Count > 1);
        Assert.NotNull(AreaRoot.FindAreaRoot().MainPanel);
        string name = player.FullName;
        int residents = WorldData.ListAnimals.Count;
        // A date 37 days later is a value a newly made world would not have, so the last assert
        // proves that a load happened rather than a new start.
        int today = WorldData.SaveData.Today.Value + 37;
        WorldData.SaveData.Today = new GameDate(today);

        Assert.True(WorldData.Save());
        start(data);
        Assert.Equal(name, WorldData.PlayerData.FullName);
        Assert.Equal(residents, WorldData.ListAnimals.Count);
        Assert.Equal(today, WorldData.SaveData.Today.Value);
    }
}
