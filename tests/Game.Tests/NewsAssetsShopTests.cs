/*
 * Runs start-up against the server, then taps through panels to check the news inbox, asset bundle
 * caching and cache clearing, the bag's equipped item, eating food and the trade shop. Start
 * returns the area root, whose MainPanel holds the buttons that Tap presses; Panel finds the panel
 * each tap opened. The constructor's User.Load comes before any test, so no world data from an
 * earlier test leaks in.
 */
using static TestScene;

/// <summary>Notices, asset bundles, the bag and the trade shop, run as the host runs them: the start-up against the server stand-in, then taps.</summary>
public class NewsAssetsShopTests : ServerTests
{
    public NewsAssetsShopTests()
    {
        User.Load();                                   // the statics of an earlier world go
    }

    [Fact]
    public void TheInboxListsTheServersNoticesAndEachRowOpensItsOwnPage()
    {
        Tap(Start().MainPanel, "NewsButton");
        var mc = Panel<MessageController>();
        // Rows are read again on each call, because the list fills only after the notices arrive.
        Func<UnityEngine.UI.Button[]> rows = () => mc.MessageListContentTransform.GetComponentsInChildren<UnityEngine.UI.Button>();
        Until(() => rows().Length == 2);
        // The two notices appear in the server's order, each title read from the row's "Title"
        // text.
        Assert.Equal(new[] { "Maintenance on March 20", "Spring festival in the kingdom" }, rows().Select(r => r.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text));
        var launcher = mc.MessageLauncherTransform.GetComponentInChildren<UnityEngine.UI.Text>(true);
        // The launcher's text ends with a count of two unread notices.
        Assert.EndsWith("(未読 2 件)", launcher.text);

        UICamera.Click(rows()[0].gameObject);
        PlayerLoop.Run(0.2f);
        // Clicking the first row opens a web view at ServerUrl followed by that notice's page.
        Assert.Equal(HttpRequest.ServerUrl + "web/news_maintenance.html", mc.MessageDetailTransform.GetComponentInChildren<WebViewObject>().Url);
        Until(() => launcher.text.EndsWith("(未読 1 件)"));   // the fetch after the read mark keeps it
    }

    [Fact]
    public void ACachedBundleReachesItsCaller()
    {
        Start();
        UnityEngine.Object clip = null;
        GameSystem.Instance.AssetBundleManager.LoadAudio("se_ok", a => clip = a);   // preloaded: in the download cache
        Until(() => clip != null);
        clip = null;
        GameSystem.Instance.AssetBundleManager.LoadAudio("se_ok", a => clip = a);   // and no longer pending
        Until(() => clip != null);
        // The callback's object is an AudioClip.
        Assert.IsType<AudioClip>(clip);
    }

    [Fact]
    public void TheCacheClearFlagEmptiesTheDownloadCacheAtStart()
    {
        EnumUtility.IsEnumError = false;               // an earlier test's bad row would flag the clear again
        Start();
        bool loaded = false;
        // This bundle is not preloaded, so it is fetched and then stored in the download cache.
        GameSystem.Instance.AssetBundleManager.LoadAudio("bgm_extra", a => loaded = true);
        Until(() => loaded);
        // Reads the private static cache dictionary of Caching by reflection; its keys name the
        // cached bundles.
        var cache = (Dictionary<string, byte[]>)typeof(Caching).GetField("cache", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        // Locked because downloads can write the dictionary from another thread.
        Func<bool> extraCached = () => { lock (cache) return cache.Keys.Any(k => k.Contains("bgm_extra")); };
        Assert.True(extraCached());
        GameSystem.Instance.SaveDataInfo.IsNeedCacheClear = true;
        // Saved so the next Start finds the flag set.
        GameSystem.Instance.SaveDataInfo.Save();
        Start();
        Assert.False(extraCached());                   // the preload only
        // Start clears the flag once it has emptied the cache.
        Assert.False(GameSystem.Instance.SaveDataInfo.IsNeedCacheClear);
    }

    [Fact]
    public void AnEquippedItemsDetailsOpenInTheBag()
    {
        var root = Start();
        HumanData pc = WorldData.PlayerData;
        pc.AddItem(5001, 1);
        Assert.True(pc.UseItem(5001u));                // the bait is worn
        Tap(root.MainPanel, "BagButton");
        var bag = Panel<ItemBagPanel>();
        // Cleared so only exceptions from the click below are checked.
        PlayerLoop.Exceptions.Clear();
        UICamera.Click(bag.EquipItemPanel.GetComponentsInChildren<ItemListCell>().Single(c => c.Item.Id == 5001).gameObject);
        PlayerLoop.Run(0.2f);
        Assert.Empty(PlayerLoop.Exceptions);
        // The details panel shows the same worn item, id 5001.
        Assert.Equal(5001u, bag.EquipItemDetailsPanel.GetComponent<ItemInfoDrawer>().Item.Id);
    }

    [Fact]
    public void FoodOnTheShownPlayerCostsOneUnitAndGivesOneEffect()
    {
        Start();
        HumanData pc = WorldData.PlayerData;
        // Fatigue is raised first, so the 10-point drop from one bread (item 100) can be seen in
        // full.
        pc.AddFatigue(50);
        int fatigue = pc.Fatigue, bread = pc.CountItem(100);
        Assert.True(pc.UseItem(100u));
        // Three seconds of frames let the eating play out before the counts are checked.
        PlayerLoop.Run(3f);
        Assert.Equal(bread - 1, pc.CountItem(100));
        Assert.Equal(fatigue - 10, pc.Fatigue);
    }

    [Fact]
    public void AmberTradesInTheTradeShopAndChargeItemsAreSpecialItems()
    {
        var root = Start();
        HumanData pc = WorldData.PlayerData;
        pc.AddItem(AreaRoot.AmberItemId, 3);
        Tap(root.MainPanel, "BagButton");
        // Items with charges are left out of the plain bag list and shown under special items.
        Assert.DoesNotContain(Panel<ItemBagPanel>().GetComponentsInChildren<ItemBagListCell>(), c => c.Item.IsCharges);
        Tap(Panel<ItemBagPanel>(), "SpecialItemButton");
        Assert.Contains(Panel<SpecialItemListPanel>().GetComponentsInChildren<ItemListCell>(), c => c.Item.Id == AreaRoot.AmberItemId);

        Tap(root.MainPanel, "TradeButton");
        // The trade shop shows exactly three buy rows.
        Assert.Equal(3, Panel<ShopPanel>().GetComponentsInChildren<ShopBuyListCell>().Length);
        Tap(Panel<ShopPanel>(), "ShopBuyListCell0");   // an arena ticket for 3 amber
        Tap(Panel<ShopBuyConfirmPanel>(), "BuyButton");
        Assert.Equal(1, pc.CountItem(4700));
        // The trade turns all 3 amber into one item 4700.
        Assert.Equal(0, pc.CountItem(AreaRoot.AmberItemId));
    }
}
