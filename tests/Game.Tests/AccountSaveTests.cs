/*
 * Drives the whole game through static helpers against a server whose stored rows each test may
 * read and change. It checks gem sales during and after maintenance, the quick save and the full
 * save across restarts, renaming the account, analytics events, the weapons sent with a save and
 * the premium panel. Calling Start again stands for a restart of the program. Panels are reached
 * by tapping children by name, and Until polls while asynchronous work runs. Dispose waits for
 * outstanding HTTP requests before the base teardown, so nothing one test leaves to send lands
 * during the next.
 */
using System.Text.Json.Nodes;
using static TestScene;

/// <summary>The maintenance check, the quick save, saving, the account screen, analytics, weapons in the server save, the premium panel.</summary>
public class AccountSaveTests : ServerTests
{
    public AccountSaveTests() : base(true) { }   // the server's rows, which a test may change

    public override void Dispose()
    {
        if (GameSystem.Instance != null) Until(() => !GameSystem.Instance.HttpManager.IsBusy);   // what the test left to send reaches the server
        base.Dispose();
    }

    /// <summary>
    /// Taps the main panel's save button and blocks while IsNowSaving is up, which covers the wait
    /// for the server's answer. The server row is therefore current once this returns.
    /// </summary>
    static void SaveAndWait(AreaRoot root)
    {
        Tap(root.MainPanel, "SaveButton");
        Until(() => !GameSystem.Instance.IsNowSaving);
    }

    /// <summary>
    /// Looks up the server's row by the user_name player pref each time it is read, so after a
    /// rename it follows the new name.
    /// </summary>
    JsonObject ServerUser => server.GetUser(PlayerPrefs.GetString("user_name"));

    /// <summary>
    /// Rewrites the served version.json as a one-entry array. A maintenance value of "1" makes the
    /// gem shop refuse sales, and "0" lets them through, as the first test shows. The arguments are
    /// pasted into the JSON as they are, so they must contain no quotes.
    /// </summary>
    void Version(string maintenance, string date) =>
        File.WriteAllText(Path.Combine(data, "version.json"), "[{\"version\": \"1.0.0\", \"maintenance\": \"" + maintenance + "\", \"update_date\": \"" + date + "\"}]");

    [Fact]
    public void GemSalesWaitForTheMaintenanceCheckAndSellNothingDuringMaintenance()
    {
        var root = Start();
        Version("1", "2099-01-01 00:00:00");
        Tap(root.MainPanel, "GemShopButton");
        Tap(Panel<ChargesShopListPanel>(), "Tab2Button");
        // Sets the money to exactly 777 by adding the difference, then has the player leave.
        Tap(Panel<ChargesShopListPanel>(), "ChargesShopListCell2");   // 3500 for 50 gems
        var confirm = Panel<ShopBuyConfirmPanel>();
        Tap(confirm, "BuyButton");
        Until(() => Panel<AlertPanel>()?.MessageLabel.text == SystemText.GemShopMaintenance.GetText());
        // The refusal took nothing: all 50 gems remain and item 3500 was not given.
        Assert.Equal(50, ValbenixGem.GetGemCount());
        Assert.Equal(0, WorldData.PlayerData.CountItem(3500));

        Panel<AlertPanel>().Close();
        confirm.Close();
        Version("0", "2099-01-02 00:00:00");                          // maintenance is over
        var list = Panel<ChargesShopListPanel>();
        // Selects the third cell on the list panel, which is still open, and this brings up a
        // fresh confirm panel.
        list.SelectCell(list.GetComponentsInChildren<ChargesShopListCell>()[2]);
        confirm = Panel<ShopBuyConfirmPanel>();
        UICamera.Click(confirm.BuyButton.gameObject);                  // before the check has come: the sale waits
        // While the check is pending, the buy button is disabled and no gems have gone. Only when
        // the check answers with no maintenance do all 50 gems go and one item 3500 arrive.
        Assert.False(confirm.BuyButton.isEnabled);
        Assert.Equal(50, ValbenixGem.GetGemCount());
        Until(() => ValbenixGem.GetGemCount() == 0);
        Assert.Equal(1, WorldData.PlayerData.CountItem(3500));
    }

    [Fact]
    public void QuickSavedPlayerSurvivesASaveAndARestart()
    {
        Start();
        Assert.True(WorldData.Save());
        // Adding the difference sets the money to exactly 4321 whatever it started at; for
        // example, 1000 plus 3321.
        WorldData.PlayerData.AddMoney(4321 - WorldData.PlayerData.Money);
        // Writes the quick save, which the restart below must load over the full save written just
        // before.
        Assert.True(WorldData.SavePC(true, false));

        AnimalData.ChangeCancel(true);                                 // a new run of the program: no change flag is up
        Start();                                                       // over the quick save
        Assert.Equal(4321, WorldData.PlayerData.Money);
        Assert.True(WorldData.Save());                                 // the full save writes the overlay, then drops the quick save
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, WorldData.localPcSaveFileName)));
        Start();
        Assert.Equal(4321, WorldData.PlayerData.Money);
    }

    [Fact]
    public void Saving_TheSaveHoldsTheWorldWithItsSignAndLeavingTheGameSavesIt()
    {
        var root = Start();                                            // a new world, never saved
        // Clicks through UICamera on the button found by name, rather than with Tap. This lets the
        // test step a single frame and watch the save while it is still in flight.
        UICamera.Click(root.MainPanel.GetComponentsInChildren<Transform>().First(t => t.name == "SaveButton").gameObject);
        PlayerLoop.Frame(0.02f);                                       // the save is written; the server's answer is awaited
        Assert.True(GameSystem.Instance.IsNowSaving);
        Assert.NotNull(Panel<NowLoadingPanel>());
        Until(() => !GameSystem.Instance.IsNowSaving);
        // Two more frames pass before the loading panel is expected to be gone.
        Frames(2);
        Assert.Null(Panel<NowLoadingPanel>());
        Assert.NotNull(ServerUser["save"]);

        WorldData.PlayerData.AddMoney(777 - WorldData.PlayerData.Money);   // a purchase, then the player leaves
        int today = WorldData.SaveData.Today.Value;
        // Quit stands for the player leaving. The restart below must still see 777 and the same
        // in-game day, which holds only if leaving saved the world.
        PlayerLoop.Quit();
        Start();
        Assert.Equal(777, WorldData.PlayerData.Money);
        Assert.Equal(today, WorldData.SaveData.Today.Value);
    }

    [Fact]
    public void AccountScreenRenamesTheAccountAndTellsARefusal()
    {
        var root = Start();
        string name = PlayerPrefs.GetString("user_name");
        Tap(root.MainPanel, "AccountButton");
        var account = Panel<AccountPanel>();
        Assert.Equal(name, account.NameLabel.text);
        account.PassInput.value = "pw2";
        Tap(account, "RenameButton");                                  // no name: the server refuses
        // The refusal message carries the HTTP status from the server, and the stored name stays
        // unchanged.
        Until(() => Panel<AlertPanel>()?.MessageLabel.text == string.Format(SystemText.AccountRenameError.GetText(), "400 Bad Request"));
        Assert.Equal(name, PlayerPrefs.GetString("user_name"));
        Panel<AlertPanel>().Close();

        account.NameInput.value = "hero";
        Tap(account, "RenameButton");
        Until(() => Panel<AlertPanel>()?.MessageLabel.text == string.Format(SystemText.AccountRenamed.GetText(), "hero"));
        Assert.Equal("hero", PlayerPrefs.GetString("user_name"));
        // The password typed for the refused attempt is kept in the input and goes along with the
        // second, accepted rename.
        Assert.Equal("pw2", PlayerPrefs.GetString("user_pass"));
        Assert.Equal("hero", WorldData.MyAccountName);
        // The server's row is now found under the new name, and it holds the new password.
        Assert.Equal("pw2", (string)server.GetUser("hero")["user_pass"]);
    }

    [Fact]
    public void KpiEventsCarryTheVersionAndTheAccountAfterARestartAndTheEarlyCaravanIsSent()
    {
        Start();
        string name = PlayerPrefs.GetString("user_name");
        // Clearing the account name and number in memory means only the login during the next
        // Start can fill them again.
        WorldData.MyAccountName = null;
        WorldData.MyAccountNumber = 0;
        var root = Start();                                            // a restart: the account logs in
        Assert.Equal(name, WorldData.MyAccountName);
        Assert.Equal(uint.Parse((string)ServerUser["user_id"]), WorldData.MyAccountNumber);

        var trip = new BonusRequest(3, "", null, null);                // a trip of 120 minutes runs
        Until(() => trip.IsFinished);
        Tap(root.MainPanel, "CaravanButton");
        // Waits both for the remaining-time panel and for ValbenixGem to stop reporting
        // maintenance before forcing the early end.
        Until(() => Panel<OfflineActionRemainTimePanel>() != null && !ValbenixGem.IsMaintenance);
        Tap(Panel<OfflineActionRemainTimePanel>(), "ForceEndButton");
        JsonNode kpi = null;
        // Polls the server's store file for the last kpi entry whose action is ExpressCaravan. The
        // assignment inside the lambda keeps that entry for the asserts below.
        Until(() => (kpi = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "store", "server_store.json")))["kpi"].AsArray()
            .LastOrDefault(k => (string)k["action"] == "ExpressCaravan")) != null);
        Assert.Equal(Application.version, (string)kpi["appver"]);
        Assert.Equal(name, (string)kpi["guid"]);
        Assert.Equal("3", (string)kpi["opt01"]);
        Assert.Equal("12", (string)kpi["price"]);
        Assert.Equal("38", (string)kpi["opt03"]);
    }

    [Fact]
    public void TheServerSaveSendsThePlayersWeapons()
    {
        var root = Start();
        Assert.True(WorldData.PlayerData.AddWeapon(4));
        SaveAndWait(root);
        // Weapon ids in the server row are strings, so the id added above is compared as "4".
        Assert.Contains(ServerUser["weapons"].AsArray(), w => (string)w["weapon_id"] == "4");
    }

    [Fact]
    public void PremiumPanelShowsTheLimitToMembersOnly()
    {
        var root = Start();
        Tap(root.MainPanel, "PremiumButton");
        var premium = Panel<PremiumPanel>();
        // A player without premium sees neither the limit label nor the remaining-time label.
        Assert.False(premium.LimitTimeLabel.gameObject.activeInHierarchy || premium.RemainTimeLabel.gameObject.activeInHierarchy);
        premium.Close();

        // After this purchase the player is a member, and both labels must show.
        PremiumData.Buy(1);
        Tap(root.MainPanel, "PremiumButton");
        premium = Panel<PremiumPanel>();
        Assert.True(premium.LimitTimeLabel.gameObject.activeInHierarchy && premium.RemainTimeLabel.gameObject.activeInHierarchy);
        // The limit text must not contain "0001", which is how a default DateTime prints its year.
        Assert.DoesNotContain("0001", premium.LimitTimeLabel.text);
    }
}
