/*
 * Checks master-data download and caching, account creation and rename, gem purchase, gacha draws,
 * cache clearing at start-up and gift claims against the server from ServerTests. Each test sends
 * requests through Send, which runs until the request finishes, then reads the server's user
 * records and the local stores to see what changed. The constructor points GAME_DATA_PATH at the
 * client folder and clears the master cache, and Dispose undoes both after the base, so each test
 * starts like a fresh install.
 */
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine.Purchasing;
using static TestScene;

/// <summary>Master data, the network layer and the game server stand-in.</summary>
public class MasterNetworkTests : ServerTests
{
    public MasterNetworkTests() : base(true)
    {
        // dir is the base class's folder; its client subfolder holds the game data for these
        // tests.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(dir, "client"));
        Master.ClearCash();   // a fresh install: no cached tables
    }

    public override void Dispose()
    {
        base.Dispose();
        PlayerLoop.Reset();
        // Cleared so test classes that run later do not read this class's data path.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
    }

    /// <summary>
    /// Waits only for the request to finish, not for success; callers check Condition themselves.
    /// It returns the same request so the call can be chained.
    /// </summary>
    static HttpRequest Send(HttpRequest req) { Until(() => req.IsFinished); return req; }

    [Fact]
    public void MasterRequestFillsStoreAndCacheThenGetsOnlyNewerRows()
    {
        // With the cache cleared, the first request gets the whole table, so the store's row count
        // equals the response's.
        var first = Send(new MasterRequest(Master.Type.Item));
        Assert.Equal(HttpRequest.ReqCondition.Done, first.Condition);
        int rows = first.Response.Count;
        Assert.Equal(rows, Master.Item.Count);
        Assert.Equal("Premium Pass", Master.GetItemRecord(4420).Name);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "master", "item.json")));
        // The cache keeps a date per table; the next request sends it, so the server returns only
        // rows with a later update_date.
        string cached = Master.GetCashDate(Master.Type.Item);
        Assert.Equal("2017-03-17 00:00:00", cached);

        // the server gets a newer row; the next request asks with the cached date
        var table = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "item.json"))).AsArray();
        // A row with a later update_date than the cached date is added to the server's table file.
        table.Add(new JsonObject { ["item_id"] = "9001", ["name"] = "New Gadget", ["update_date"] = "2017-04-01 00:00:00" });
        File.WriteAllText(Path.Combine(data, "item.json"), table.ToJsonString());
        var second = Send(new MasterRequest(Master.Type.Item));
        // Only the new row comes back. The store grows by one and the cache date moves to the new
        // row's date.
        Assert.Single(second.Response);
        Assert.Equal(rows + 1, Master.Item.Count);
        Assert.Equal("New Gadget", Master.GetItemRecord(9001).Name);
        Assert.Equal("2017-04-01 00:00:00", Master.GetCashDate(Master.Type.Item));
    }

    [Fact]
    public void CreateAccountGivesLoginKeyThatLaterRequestsCarry()
    {
        // Emptied so the test proves the create request stores a key of its own.
        PlayerPrefs.SetString("login_key", "");
        var create = Send(new CreateRequest("alice", "secret", null, null));
        Assert.Equal(HttpRequest.ReqCondition.Done, create.Condition);
        string key = PlayerPrefs.GetString("login_key");
        Assert.False(string.IsNullOrEmpty(key));
        Assert.Equal(key, server.GetUser("alice")["login_key"].GetValue<string>());
        // Sent after the create, so the server can only tell which account to rename from the
        // stored login key.
        var rename = Send(new AccRenameRequest("alice2", "secret2", null, null));
        Assert.Equal(HttpRequest.ReqCondition.Done, rename.Condition);
        Assert.NotNull(server.GetUser("alice2"));
    }

    [Fact]
    public void GemPurchaseFailsUnpaidAndAddsNothing()
    {
        Send(new MasterRequest(Master.Type.Gem));
        Send(new CreateRequest("bob", "pw", null, null));
        string before = server.GetUser("bob")["gem"].GetValue<string>();
        // The gem list is filled from the Gem master fetched above.
        var pack = Unity5Purchase.ListGems.First();
        Assert.Equal("60 Gems", pack.Name);
        pack.OnBuy();
        // Twenty frames with 5 ms sleeps give the server thread time to answer before the gem
        // balance is compared.
        for (int i = 0; i < 20; i++) { PlayerLoop.Frame(0.02f); Thread.Sleep(5); }
        Assert.Equal(before, server.GetUser("bob")["gem"].GetValue<string>());
        Assert.Empty(UuidPlugin.ReportedGemBuys);
    }

    [Fact]
    public void GachaDrawReturnsGachaRowsAndTakesTicket()
    {
        Send(new MasterRequest(Master.Type.Gacha));
        Send(new CreateRequest("carol", "pw", null, null));
        // Gives the user two of ticket item 4800, so a single draw should leave one.
        server.GetUser("carol")["items"] = new JsonArray(new JsonObject { ["item_id"] = "4800", ["count"] = "2" });
        var req = Send(new GachaRequest(4800, 1, null, null, null));
        Assert.Equal(HttpRequest.ReqCondition.Done, req.Condition);
        // The response's "gacha" entry maps keys to row dictionaries; one draw gives exactly one
        // row.
        var drawn = ((Dictionary<string, object>)req.Response["gacha"]).Values.Cast<Dictionary<string, object>>().ToList();
        Assert.Single(drawn);
        foreach (var row in drawn)
        {
            var kind = (string)row["kind"];
            // The key holding the id depends on kind: "Item" reads "item", "Weapon" reads
            // "weapon", and any other kind reads "skill".
            string id = (string)row[kind == "Item" ? "item" : kind == "Weapon" ? "weapon" : "skill"];
            Assert.Contains(Master.Gacha, g => g.Kind.ToString() == kind && g.ArticleId.ToString() == id);
        }
        var ticket = server.GetUser("carol")["items"].AsArray().First(n => n["item_id"].GetValue<string>() == "4800");
        Assert.Equal("1", ticket["count"].GetValue<string>());
        // the game's draw with the last ticket: done once its rewards came, no longer connecting
        List<ArticleData> got = null;
        // A game-side draw with the last ticket; the callback stores the reward list, and the
        // waits below watch it.
        var draw = new GachaData(4800, 1, null, list => got = list);
        Until(() => got != null);
        Assert.True(draw.IsDone && draw.IsFinished && !draw.IsConnection);
    }

    [Fact]
    public void BadEnumRowMarksCacheForClearingAndTheNextStartClearsIt()
    {
        string path = Path.Combine(data, "item.json");
        var table = JsonNode.Parse(File.ReadAllText(path)).AsArray();
        // Its type cannot parse as an ItemType, and its date matches the other rows, so a
        // date-based fetch will not send it again.
        table.Add(new JsonObject { ["item_id"] = "9002", ["name"] = "Odd", ["type"] = "NoSuchType", ["update_date"] = "2017-03-17 00:00:00" });
        File.WriteAllText(path, table.ToJsonString());
        // Reset because the flag is static and an earlier parse may have set it.
        EnumUtility.IsEnumError = false;
        var gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        // Waits until start-up has passed its assets and master stages.
        Until(() => gs.StartupState != null && gs.StartupState != "assets" && gs.StartupState != "master");
        // The failed enum parse is saved as a cache-clear flag of 1.
        Assert.Equal(1, PlayerPrefs.GetInt("need_cache_clear"));
        EnumUtility.IsEnumError = false;   // a new run of the program

        // the row is mended on the server with the same date: only a cleared cache fetches it again
        table[table.Count - 1]["type"] = "Food";
        File.WriteAllText(path, table.ToJsonString());
        PlayerLoop.Reset();
        gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        // The flag is read when the GameSystem is created, before its start-up clears it.
        Assert.True(gs.SaveDataInfo.IsNeedCacheClear);
        Until(() => gs.StartupState != null && gs.StartupState != "assets" && gs.StartupState != "master");
        Assert.False(gs.SaveDataInfo.IsNeedCacheClear);
        // Only a full refetch after the cleared cache brings in the mended row, now typed Food.
        Assert.Equal(ItemType.Food, Master.GetItemRecord(9002).Type);
    }

    [Fact]
    public void GemSpendInShopBuyLowersTheServerBalance()
    {
        // Builds a world for UiTests.Player, which does the buying.
        UiTests.makeWorld();
        Send(new MasterRequest(Master.Type.Gem));
        Send(new CreateRequest("erin", "pw", null, null));
        int before = int.Parse(server.GetUser("erin")["gem"].GetValue<string>());
        // The game's gem count starts equal to the server's balance.
        Assert.Equal(before, ValbenixGem.GetGemCount());
        var shop = new MasterShop(new Dictionary<string, object> { ["shop_id"] = "108", ["article_id"] = "97001", ["currency"] = "Gem", ["price"] = "20" });
        // Two items at 20 gems each should take 40 gems from the server balance.
        Assert.True(ShopData.Buy(UiTests.Player, shop, 2));
        // The balance changes asynchronously, so the test waits for it before checking the amount.
        Until(() => server.GetUser("erin")["gem"].GetValue<string>() != before.ToString());
        Assert.Equal((before - 40).ToString(), server.GetUser("erin")["gem"].GetValue<string>());
        Assert.Equal(2, UiTests.Player.CountItem(97001));
    }

    [Fact]
    public void BonusRequestIdListTakesExactlyThoseGifts()
    {
        Send(new CreateRequest("dan", "pw", null, null));
        var gifts = server.GetUser("dan")["gifts"].AsArray();
        foreach (var id in new[] { "1", "2", "3" })
            gifts.Add(new JsonObject { ["gift_id"] = id, ["kind"] = "Item", ["item"] = "1", ["count"] = "1" });
        var req = Send(new BonusRequest(new List<uint> { 1, 3 }, null, null));
        Assert.Equal(HttpRequest.ReqCondition.Done, req.Condition);
        // Keys are sorted because the dictionary's order is not fixed.
        Assert.Equal(new[] { "1", "3" }, ((Dictionary<string, object>)req.Response["gift"]).Keys.OrderBy(k => k));
        // Only gift 2 is left on the server.
        Assert.Equal("2", server.GetUser("dan")["gifts"].AsArray().Single()["gift_id"].GetValue<string>());
    }
}
