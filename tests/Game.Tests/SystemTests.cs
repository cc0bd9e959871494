/*
 * Runs the game's system features end to end against a local game server through the shared Start
 * helper. It covers saving and loading, the account and login, the gem wallet and its sync, asset
 * bundles, caravan trips, login bonuses and the gift box, premium membership, and the web page.
 * Tests read the server's record of the current account through ServerUser and its event log
 * through Kpis. They wait with Until for work that finishes over later frames or server round
 * trips. Static state touched here, such as the reported gem buys, is cleared in Dispose.
 */
using System.Text.Json.Nodes;
using static TestScene;

/// <summary>Save, account, server, assets, trips, bonuses, gems, premium, notices, web.</summary>
public class SystemTests : ServerTests
{
    public override void Dispose()
    {
        base.Dispose();
        // ReportedGemBuys is static, so without this the purchases reported in one test would
        // still be seen by the next.
        UuidPlugin.ReportedGemBuys.Clear();
    }

    /// <summary>
    /// The account is found by the user name the client stored in PlayerPrefs, so this reads the
    /// server's copy of whichever account the last start logged into, looked up again on each use.
    /// </summary>
    JsonObject ServerUser => server.GetUser(PlayerPrefs.GetString("user_name"));

    /// <summary>
    /// Reads the server's store file from disk and lists the action of every kpi entry in order;
    /// tests poll it with Until because an entry appears only once the request has reached the
    /// server.
    /// </summary>
    List<string> Kpis() => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "store", "server_store.json")))["kpi"].AsArray().Select(k => (string)k["action"]).ToList();

    [Fact]
    public void WalletHoldsOnlyTheGemsTheServerHolds()
    {
        Start();
        Assert.True(ValbenixGem.GetGemCount() > 0);
        // The configured port is kept so it can be restored before the next start.
        string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);   // a start with the server out of reach
        l.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ((System.Net.IPEndPoint)l.LocalEndpoint).Port.ToString());
        // Port 0 lets the system pick a free port. Once the listener stops, nothing accepts
        // connections on that port, so the start below finds no server and the wallet must show 0
        // rather than a remembered balance.
        l.Stop();
        Start();
        Assert.Equal(0, ValbenixGem.GetGemCount());

        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port);
        ServerUser["gem"] = "0";                       // spent down to 0, then a restart
        var root = Start();
        Assert.Equal(0, ValbenixGem.GetGemCount());
        Tap(root.MainPanel, "GemShopButton");
        Tap(Panel<ChargesShopListPanel>(), "Tab2Button");
        Tap(Panel<ChargesShopListPanel>(), "ChargesShopListCell0");   // the Premium Pass
        Tap(Panel<ShopBuyConfirmPanel>(), "BuyButton");
        // Buying the pass with an empty wallet must fail, so neither membership nor any item 4420
        // is granted.
        Assert.False(PremiumData.IsPremium);
        Assert.Equal(0, User.Item.Where(i => i.ItemId == 4420).Sum(i => i.Count));
    }

    [Fact]
    public void CaravanOrderTakesGoldAndMaterialsTellsServerAndShowsTime()
    {
        var root = Start();
        HumanData pc = WorldData.PlayerData;
        Tap(root.MainPanel, "CaravanButton");
        Until(() => Panel<OfflineActionListPanel>() != null);
        var list = Panel<OfflineActionListPanel>();
        // The caravan list is expected to show three trips.
        Assert.Equal(3, list.GetComponentsInChildren<OfflineActionListCell>().Length);
        // not enough gold and stone: the order button stays off
        list.SelectCell(list.GetComponentsInChildren<OfflineActionListCell>()[0]);
        Frames();
        Assert.False(Panel<OfflineActionConfirmPanel>().DecisionButton.isEnabled);
        Panel<OfflineActionConfirmPanel>().Close();
        Frames();

        // AddMoney takes a difference, so adding 800 minus the current money leaves exactly 800;
        // the later check of 300 means the order took 500 gold.
        pc.AddMoney(800 - pc.Money);
        // With 7 of item 1 added here, the check after the order expects 2 of it left.
        pc.AddItem(1, 7);
        pc.AddItem(4304, 1);
        list.SelectCell(list.GetComponentsInChildren<OfflineActionListCell>()[0]);
        Frames();
        var confirm = Panel<OfflineActionConfirmPanel>();
        Assert.True(confirm.DecisionButton.isEnabled);
        Tap(confirm, "DecisionButton");
        // Waits until the check is on, the trip is active and the list panel has been replaced,
        // which marks the order as fully handled.
        Until(() => OfflineData.IsCheckEnable && OfflineData.IsOfflineActive && Panel<OfflineActionListPanel>() != list);
        Assert.Equal(300, pc.Money);
        Assert.Equal(2, pc.CountItem(1));
        Assert.Equal("1", (string)ServerUser["offline"]["offline_id"]);
        // The finish notice must fire about 60 minutes from now, matching the 3600 s trip length,
        // within one minute either way.
        Assert.Contains(NotificateData.Notices, n => n.Kind == "FinishCaravan" && Math.Abs((n.FireDate - DateTime.Now).TotalMinutes - 60) < 1);
        Until(() => Kpis().Contains("OrderCaravan"));
        // The server save sent the save files and the user store
        Assert.True(ServerUser["save"]["save_d"] != null && ServerUser["save"]["save_version"] != null);
        Assert.Contains(ServerUser["items"].AsArray(), i => (string)i["item_id"] == "4304" && (string)i["count"] == "1");
        // a second trip cannot be ordered while one runs
        Assert.All(OfflineData.ListALL, i => Assert.False(i.IsBuy));

        // The drawer shows the button and the elapsed part of the trip
        var drawer = new GameObject("Time").AddComponent<OfflineActionTimeDrawer>();
        drawer.Button = new GameObject("Button").AddComponent<UIButton>();
        drawer.TimeGauge = new GameObject("Gauge").AddComponent<SpriteGauge>();
        Frames();
        Assert.True(drawer.TimeGauge.gameObject.activeSelf);
        // A few seconds of the trip have passed by now, so the remaining time sits just under the
        // 3600 s maximum.
        Assert.InRange(OfflineData.LeftFinishSec, 3500, 3600);
        Assert.Equal(3600, OfflineData.GetFinishMaxSec);

        // From the main panel: the running trip's time; unpaid it cannot end, 6 gems end it into the gift box
        var early = new BonusRequest(BonusRequest.GiftMode.OfflineFinal, null, null);
        Until(() => early.IsFinished);
        // Asking for the trip's final bonus while it still runs is expected to be refused by the
        // server.
        Assert.Equal(HttpRequest.ReqCondition.Error, early.Condition);
        Tap(root.MainPanel, "CaravanButton");
        Until(() => Panel<OfflineActionRemainTimePanel>() != null);
        // 3600 s less the seconds already passed shows as 0:59 and then the seconds.
        Assert.Contains("0:59:", Panel<OfflineActionRemainTimePanel>().RemainTimeLabel.text);
        int gems = ValbenixGem.GetGemCount();
        Tap(Panel<OfflineActionRemainTimePanel>(), "ForceEndButton");
        Until(() => ServerUser["offline"] == null && !OfflineData.IsCheckEnable);
        // The server's balance must drop by exactly 6, and the finished trip's reward must be in
        // the gift box marked as coming from Offline.
        Assert.Equal((gems - 6).ToString(), (string)ServerUser["gem"]);
        Assert.Contains(ServerUser["gifts"].AsArray(), g => (string)g["from"] == "Offline");
    }

    /// <summary>
    /// Full path of a named file in the persistent data folder that the save code writes to.
    /// </summary>
    static string DataFile(string name) => Path.Combine(Application.persistentDataPath, name);

    [Fact]
    public void FullSaveKeepsDragonAndDiscussionOldVersionsAndTamperRefused()
    {
        Start();
        HumanData pc = WorldData.PlayerData;
        // A fixed date, a started discussion and a dragon owned by the player give a save whose
        // private links the reload must rebuild.
        WorldData.SaveData.Today = new GameDate(GameDate.StartYear, 2, GameDate.Hour.Morning, GameDate.Koku.First);
        WorldData.SaveData.Parliament.InitDiscussion();
        WorldData.SaveData.DragonData.InitialyzeDragon(pc);
        // 7654321 is set as the money so that its four bytes can be found in the written files
        // later.
        pc.AddMoney(7654321 - pc.Money);
        Assert.True(WorldData.Save());
        // No temporary files may remain once the save has finished.
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.tmp"));

        Assert.True(WorldData.Load());
        // Get reads private fields, here to check that after loading the dragon still names the
        // player as its owner.
        Assert.Equal(pc.ManId, (uint)Get(WorldData.SaveData.DragonData, "ownerId"));
        var parliament = WorldData.SaveData.Parliament;
        var days = (System.Collections.IDictionary)Get(parliament, "discussionData");
        // Assert.Same checks identity: the target discussion must be the very object stored under
        // key 3, not an equal copy.
        Assert.Same(days[3], Get(parliament, "targetDiscussion"));

        // A known older version is not read as the split format; an unknown one is refused too
        Assert.True(new SaveVersion("save201610070").IsCurrentVersion && !new SaveVersion("save201610070").IsNewSave5792);
        Assert.True(new SaveVersion("save201607200").IsVersionBefore201610070);
        Assert.False(new SaveVersion(null).IsCurrentVersion);
        // The version file decides how the other files are read. An older known version and an
        // unknown future one must both make Load fail, and the current version must load again.
        File.WriteAllText(DataFile(WorldData.fileNameVersion), "save201610070");
        Assert.False(WorldData.Load());
        File.WriteAllText(DataFile(WorldData.fileNameVersion), "save209901010");
        Assert.False(WorldData.Load());
        File.WriteAllText(DataFile(WorldData.fileNameVersion), new SaveVersion().Version);
        Assert.True(WorldData.Load());

        // The player's money changed in the file breaks the checksum; the broken save is reported
        byte[] money = BitConverter.GetBytes(7654321);
        // Picks the first animal data file whose bytes contain that value.
        string file = Directory.GetFiles(Application.persistentDataPath, "animal*_d").First(f => IndexOf(File.ReadAllBytes(f), money) >= 0);
        byte[] bytes = File.ReadAllBytes(file);
        // XOR 1 flips the lowest bit of the first matching byte; on a little-endian machine
        // 7654321 is odd, so the stored value becomes 7654320.
        bytes[IndexOf(bytes, money)] ^= 1;
        File.WriteAllBytes(file, bytes);
        Assert.False(WorldData.Load());
        // The refused load must also be reported to the server as a BrokenSave event.
        Until(() => Kpis().Contains("BrokenSave"));
    }

    /// <summary>
    /// Reads a private instance field by reflection; a wrong field name makes GetField return null
    /// and the GetValue call throw.
    /// </summary>
    static object Get(object o, string field) => o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);

    static int IndexOf(byte[] data, byte[] part)
    {
        // Tries each start position where the whole pattern still fits and compares element by
        // element. It returns the first match or -1, and an empty pattern matches at 0. For data
        // {5, 1, 2} and part {1, 2} it returns 1.
        for (int i = 0; i + part.Length <= data.Length; i++)
            if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return i;
        return -1;
    }

    [Fact]
    public void QuickSaveOverlaysThePlayerOnLoadWithoutDoubles()
    {
        Start();
        // The full save comes first, so the quick save only has to hold the player.
        Assert.True(WorldData.Save());
        int count = WorldData.ListAnimals.Count;
        WorldData.PlayerData.AddMoney(4321 - WorldData.PlayerData.Money);
        // With quick saving on, this is expected to write just the player to its own file.
        Assert.True(WorldData.SavePC(true, false));
        Assert.True(File.Exists(DataFile(WorldData.localPcSaveFileName)));

        Assert.True(WorldData.Load());
        // Loading lays the quick-saved player over the full save: the count is unchanged, exactly
        // one player exists, and its money is the 4321 from the quick save.
        Assert.Equal(count, WorldData.ListAnimals.Count);
        Assert.Single(WorldData.ListAnimals, a => a.IsPlayer);
        Assert.Equal(4321, WorldData.PlayerData.Money);

        // a family change turns quick saving off: the full save runs and drops the quick save
        WorldData.SetDisableSimleSavePC();
        Assert.True(WorldData.SavePC(true, false));
        Assert.False(File.Exists(DataFile(WorldData.localPcSaveFileName)));
        // The full save also clears the flag, so later saves may be quick again.
        Assert.False(WorldData.IsDisableSimpleSavePC);
    }

    [Fact]
    public void BattleAndDungeonSavesWriteOnlyTheirParts()
    {
        Start();
        Assert.True(WorldData.Save());
        // Deleting every data file shows which ones each partial save writes again.
        foreach (var f in Directory.GetFiles(Application.persistentDataPath, "*_d")) File.Delete(f);
        WorldData.PlayerData.AddMoney(10);
        Assert.True(WorldData.SaveBattle());
        Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath, "animal*_d"));
        // A battle save writes the animal files but neither the family file nor the drop file.
        Assert.False(File.Exists(DataFile(WorldData.fileNameFamily)) || File.Exists(DataFile(WorldData.fileNameDrop)));
        WorldData.PlayerData.AddMoney(10);
        Assert.True(WorldData.SaveDungeon());
        Assert.False(File.Exists(DataFile(WorldData.fileNameFamily)));
        // after a failed quick save the next battle save is a full one
        WorldData.SetDisableSimleSavePC();
        WorldData.alreadySavedVersion = false;
        Assert.True(WorldData.SaveBattle());
        // With quick saving off, the battle save becomes a full one that writes the family and
        // drop files too.
        Assert.True(File.Exists(DataFile(WorldData.fileNameFamily)) && File.Exists(DataFile(WorldData.fileNameDrop)));
    }

    [Fact]
    public void AccountMadeOnFirstStartLoggedInOnSecondAndRenamed()
    {
        Start();
        string name = PlayerPrefs.GetString("user_name");
        // The login key kept on the client must equal the one the server stored for the account.
        Assert.Equal(PlayerPrefs.GetString("login_key"), (string)ServerUser["login_key"]);
        // A new account starts with 50 gems.
        Assert.Equal(50, ValbenixGem.GetGemCount());
        Assert.True(WorldData.Save());
        int today = WorldData.SaveData.Today.Value;
        // Changing the server's balance between starts proves that the second start takes its gems
        // from the server, not from local data.
        ServerUser["gem"] = "70";

        // second start: the saved world, the same account, the server's gems
        Start();
        Assert.Equal(today, WorldData.SaveData.Today.Value);
        Assert.Equal(name, PlayerPrefs.GetString("user_name"));
        Assert.Equal(70, ValbenixGem.GetGemCount());
        // the server's store on disk keeps the account for a server started again
        Assert.Equal(name, (string)new GameServer.Server(server.Port, Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(dir, "store")).GetUser(name)?["user_name"]);

        // An empty name is refused by the server; a proper one renames the account
        var bad = new AccRenameRequest("", "pw2", null, null);
        Until(() => bad.IsFinished);
        Assert.Equal(HttpRequest.ReqCondition.Error, bad.Condition);
        var ok = new AccRenameRequest(name + "x", "pw2", null, null);
        Until(() => ok.IsFinished);
        // The rename moves the account to the new name with the new password.
        Assert.Equal("pw2", (string)server.GetUser(name + "x")["user_pass"]);
    }

    [Fact]
    public void BundlesPreloadLoadByKindAndCacheClears()
    {
        Start();
        var abm = GameSystem.Instance.AssetBundleManager;
        // All preloads must have completed by the end of start-up, and they must have filled the
        // cache.
        Assert.True(abm.PreLoadTotal > 0 && abm.PreLoadedCount == abm.PreLoadTotal);
        Assert.True(Caching.spaceOccupied > 0);
        UnityEngine.Object icon = null, model = null, again = null;
        // Loads report through callbacks, so the test waits until both have been called.
        abm.LoadItemTexture("icon_item_100", a => icon = a);
        abm.LoadCharacterPrefab("chara_body_1", a => model = a);
        Until(() => icon != null && model != null);
        abm.LoadItemTexture("", a => again = a);   // no name: nothing is fetched
        Frames();
        Assert.Null(again);

        abm.Reset();
        // Reset empties the cache, so the next load of the same texture has to fetch it again, and
        // it still succeeds.
        Assert.Equal(0, Caching.spaceOccupied);
        abm.LoadItemTexture("icon_item_100", a => again = a);
        Until(() => again != null);
    }

    [Fact]
    public void LegalPageOpensAndUnpaidGemPurchaseAddsNothing()
    {
        var root = Start();
        root.AddGemBuyListPanel();
        Frames();
        var list = Panel<GemBuyListPanel>();
        Tap(list, "LegalButton");
        var web = Panel<WebPanel>();
        // The page opened must be the server's legal URL, and the label shows that URL.
        Assert.Equal(GameSystem.ServerUrl(GameSystem.URLType.Regal), web.WebView.Url);
        Assert.EndsWith("/web/regal.html", web.UrlLabel.text);
        web.Close();
        Frames();

        int before = ValbenixGem.GetGemCount();
        list.SelectCell(list.GetComponentsInChildren<GemBuyListCell>()[0]);
        Frames();
        // The purchase is not paid, so the yes button leads to the failure message, and neither
        // the wallet nor the server balance changes.
        Tap(Panel<AlertPanel>(), "yesBuyGem1");
        Frames();
        Assert.Contains(Panel<AlertPanel>().GetComponentsInChildren<UILabel>(), l => l.text == SystemText.GemBuyFailed.GetText());
        Assert.Equal(before, ValbenixGem.GetGemCount());
        Assert.Equal(before.ToString(), (string)ServerUser["gem"]);
    }

    [Fact]
    public void WalletSpendsGiftsSyncsAndCatchesCheats()
    {
        Start();
        // From the 50 gems of a new account, spending 20 leaves 30.
        Assert.True(ValbenixGem.SetUse(-20, 4800, 0));
        Assert.False(ValbenixGem.SetUse(-31, 4800, 0));   // more than held
        // SetUse refuses a positive amount; gems are added through SetGift instead, and 30 + 5 =
        // 35.
        Assert.False(ValbenixGem.SetUse(5, 4800, 0));
        Assert.True(ValbenixGem.SetGift(5));
        Assert.Equal(35, ValbenixGem.GetGemCount());
        // The new balance must reach the server as well.
        Until(() => (string)ServerUser["gem"] == "35");

        // a server value past the limit is a cheat: the wallet shows the fake balance
        ValbenixGem.Login(new Dictionary<string, object> { ["gem_data"] = new Dictionary<string, object> { ["gem"] = "2000000" } });
        // A login reporting 2000000 gems makes the wallet show 99000.
        Assert.Equal(99000, ValbenixGem.GetGemCount());
        var login = new LoginRequest(null, null);
        Until(() => login.IsFinished);
        // A real login request fetches the server's 35 again.
        Assert.Equal(35, ValbenixGem.GetGemCount());

        // The maintenance check reads the version row
        ValbenixGem.SetReady();
        Until(() => ValbenixGem.refCheckMaintenance.IsFinished);
        // The first version row must not be flagged as maintenance.
        Assert.False(Master.Version.First().IsMaintenance);
    }

    [Fact]
    public void PremiumBoughtWithGemsOpensGatesAndExpires()
    {
        var root = Start();
        root.AddPremiumPanel(PremiumPanel.Mode.Info, null);
        Frames();
        var premium = Panel<PremiumPanel>();
        // Without membership, the info panel shows the not-premium view and the shop button.
        Assert.True(premium.NotPremiumObject.activeSelf && premium.ShopButton.gameObject.activeSelf);
        // Without premium the hair style change leads to the premium panel
        Tap(root.MainPanel, "CharacterSlotButton");
        Panel<CharacterSlotProfilePanel>().HairStyleChangeButtonClick();
        Frames();
        // mode is private, so it is read by reflection; the blocked hair change must open the
        // panel in Induction mode.
        Assert.Equal(PremiumPanel.Mode.Induction, Get(Panel<PremiumPanel>(), "mode"));
        Panel<PremiumPanel>().Close();
        Panel<CharacterSlotProfilePanel>().Close();
        Frames();

        Tap(premium, "ShopButton");
        var shop = Panel<ChargesShopListPanel>();
        shop.SelectCell(shop.GetComponentsInChildren<ChargesShopListCell>()[0]);
        Frames();
        Tap(Panel<ShopBuyConfirmPanel>(), "BuyButton");   // 50 gems: too few
        Assert.False(PremiumData.IsPremium);
        Assert.NotNull(Panel<AlertPanel>());
        Panel<AlertPanel>().Close();
        Unity5Purchase.Instance.ToString();
        UnityEngine.Purchasing.StandInStore.CompletePurchaseForTest("gem_330");
        // The completed gem_330 purchase raises the 50 held to 380.
        Assert.Equal(380, ValbenixGem.GetGemCount());
        Tap(Panel<ShopBuyConfirmPanel>(), "BuyButton");
        Assert.True(PremiumData.IsPremium);
        Assert.InRange(PremiumData.RemainTotalDays, 29, 30);
        // The pass costs 300 gems, since 380 - 300 = 80, and it runs for about 30 days.
        Assert.Equal(80, ValbenixGem.GetGemCount());
        Until(() => (string)ServerUser["gem"] == "80");
        Tap(root.MainPanel, "CharacterSlotButton");
        Panel<CharacterSlotProfilePanel>().HairStyleChangeButtonClick();
        Frames();
        Assert.NotNull(Panel<HairChangePanel>());

        // expiry: a limit in the past is no membership
        PlayerPrefs.SetString("premium_limit_date", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"));
        Assert.False(PremiumData.IsPremium);
        // IsBuyPremium still reports that a pass was bought even though it has run out.
        Assert.True(PremiumData.IsBuyPremium);
    }

    [Fact]
    public void EarlyFinishNeedsGemsAndBonusesGoToTheGiftBox()
    {
        var root = Start();                      // the start-up takes today's monthly and short bonuses into the gift box
        Assert.True(WorldData.IsLoginBonus);
        // The alert tells the player that the bonuses went into the gift box.
        Assert.Contains(Panel<AlertPanel>().GetComponentsInChildren<UILabel>(), l => l.text.Contains("gift box"));
        Tap(Panel<AlertPanel>(), "loginBonusCloseButton");
        Assert.False(WorldData.IsLoginBonus);
        Tap(root.MainPanel, "GiftBoxButton");
        var box = Panel<GiftBoxPanel>();
        // Gifts arrive from the server, so the test waits until both bonuses show as buttons.
        Until(() => box.GetComponentsInChildren<UIButton>().Count(b => b.name.StartsWith("GiftButton")) == 2);
        int had = WorldData.PlayerData.CountItem(100);
        Tap(box, "GiftButton1");                 // the monthly bonus: item 100
        // Taking one gift adds the item to the player and leaves one gift on the server.
        Until(() => WorldData.PlayerData.CountItem(100) == had + 1 && ServerUser["gifts"].AsArray().Count == 1);
        Tap(box, "TakeAllButton");
        // Take all must empty both the server's list and the box.
        Until(() => ServerUser["gifts"].AsArray().Count == 0 && !box.GetComponentsInChildren<UIButton>().Any(b => b.name.StartsWith("GiftButton")));
        Tap(box, "TakeAllButton");               // the box is empty: told, nothing asked
        Assert.Equal("The gift box is empty.", Panel<AlertPanel>().MessageLabel.text);

        // A running trip of 60 minutes needs 6 gems to finish now
        var start = new BonusRequest(3, "", null, null);
        OfflineData.Check(null);
        Until(() => start.IsFinished && OfflineData.IsOfflineActive);
        LoginbonusData ended = null;
        var panel = AreaRoot.FindAreaRoot().AddPanel<OfflineActionRemainTimePanel>();
        panel.Initialize(OfflineData.Active, d => ended = d);
        Frames();
        // NeedForceEndGem is the cost the panel checks the wallet against.
        Assert.Equal(12, OfflineData.Active.NeedForceEndGem);
        Assert.True(panel.ForceEndButton.gameObject.activeSelf);
        panel.ForceEndButtonClick();
        // With enough gems, the force-end button hands the panel's own data to the callback.
        Assert.Same(Get(panel, "data"), ended);
        // Spending 45 is expected to leave fewer gems than that cost, so a new panel hides the
        // force-end button and offers a gem purchase instead.
        ValbenixGem.SetUse(-45, 4800, 0);
        panel = AreaRoot.FindAreaRoot().AddPanel<OfflineActionRemainTimePanel>();
        panel.Initialize(OfflineData.Active, d => ended = null);
        Frames();
        Assert.False(panel.ForceEndButton.gameObject.activeSelf);
        Assert.True(panel.BuyGemButton.gameObject.activeSelf);
        panel.BuyGemButtonClick();
        // The buy button leads to the gem purchase list.
        Assert.NotNull(Panel<GemBuyListPanel>());
    }
}
