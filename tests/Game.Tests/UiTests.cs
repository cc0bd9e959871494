/// <summary>The UI framework through the game's shop panels, alerts and number input.</summary>
public class UiTests
{
    /// <summary>
    /// Shared by the helpers and set again by each makeWorld call, so each test works on the world
    /// it has just made.
    /// </summary>
    static AreaRoot root;
    static HumanData pc;

    /// <summary>
    /// Builds a master row from alternating keys and values, all as strings; Row("item_id",
    /// "97001") gives one entry. An odd count throws on the missing last value.
    /// </summary>
    static Dictionary<string, object> Row(params string[] kv)
    {
        var row = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2) row[kv[i]] = kv[i + 1];
        return row;
    }

    /// <summary>A small world (no start-up) with a player holding weapon 97101 and skill 97201, and shop 7 / 107 rows.</summary>
    internal static HumanData Player => pc;

    /// <summary>
    /// Builds a world without the start-up: the GameSystem is disabled at once, the user data and
    /// an empty world are set up by hand, and a player is added and made the save's player.
    /// </summary>
    internal static void makeWorld()
    {
        PlayerLoop.Reset();
        TestScene.DataFolder("uitests_", true);
        new GameObject("GameSystem").AddComponent<GameSystem>().enabled = false;
        User.Load();
        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, 11, GameDate.Hour.Afternoon, GameDate.Koku.First));
        pc = new HumanData("Pat", "Hero", WorldData.SaveData.Today, ProfileData.SexCode.Male, ProfileData.AgeAdult + 5,
            AppearanceData.CreateRandom(), PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
        WorldData.ListAnimals.Add(pc);
        WorldData.Companys.CleanupListHuman();
        WorldData.SaveData.PlayerId = pc.ManId;
        root = new GameObject("AreaRoot").AddComponent<AreaRoot>();
        // One frame lets the new AreaRoot run its start before any panels are added.
        PlayerLoop.Frame(0.02f);

        // Master records are static and are only added if the tea is missing, so repeated calls do
        // not add them twice.
        if (Master.GetItemRecord(97001) == null)
        {
            Master.AddItemRecord(new MasterItem(Row("item_id", "97001", "name", "Tea", "type", "Food", "price", "10")));
            foreach (var w in new[] { "97101", "97102" })
                Master.AddWeaponRecord(new MasterWeapon(Row("weapon_id", w, "name", "Blade" + w, "attribute", "Slash", "power", "5")));
            foreach (var s in new[] { "97201", "97202" })
                Master.AddSkillRecord(new MasterSkill(Row("skill_id", s, "name", "Art" + s)));
            // Shop 7 sells the tea, both weapons and both skills for 10 gold each; shop 107 sells
            // the tea for 500 gems.
            foreach (var a in new[] { "Item:97001", "Weapon:97101", "Weapon:97102", "Skill:97201", "Skill:97202" })
                Master.AddShopRecord(new MasterShop(Row("shop_id", "7", "article_type", a.Split(':')[0], "article_id", a.Split(':')[1], "currency", "Gold", "price", "10")));
            Master.AddShopRecord(new MasterShop(Row("shop_id", "107", "article_id", "97001", "currency", "Gem", "price", "500")));
        }
        // Owning weapon 97101 and skill 97201 lets the shop test check that owned articles drop
        // out of the list.
        pc.AddWeapon(new WeaponData(97101u, 0));
        pc.AddSkill(97201, SkillSlot.None, 0);
    }

    /// <summary>
    /// Clicks, runs one frame and rethrows the first error any behaviour raised in that frame,
    /// named after the clicked object, so a failure surfaces at the tap.
    /// </summary>
    static void tap(GameObject go) { Assert.NotNull(go); UICamera.Click(go); PlayerLoop.Frame(0.02f); if (PlayerLoop.Exceptions.Count > 0) throw new Exception("tap " + go.name, PlayerLoop.Exceptions[0]); }
    /// <summary>
    /// Finds the child by path under the panel and fails with the child's name when it is missing.
    /// </summary>
    static void tap(Component panel, string child) { Transform t = panel.transform.Find(child); Assert.True(t != null, child + " missing"); tap(t.gameObject); }
    /// <summary>
    /// The last match under the root is taken as the newest panel; the result is null when none is
    /// open.
    /// </summary>
    static T top<T>() where T : Component { return root.GetComponentsInChildren<T>().LastOrDefault(); }

    [Fact]
    public void ShopListsArticlesMinusOwnedAndNumberInputReachesTheConfirmPanel()
    {
        makeWorld();
        pc.Money = 1000;
        root.AddShopPanel(7, null);
        PlayerLoop.Frame(0.02f);
        var cells = top<ShopBuyListPanel>().GetComponentsInChildren<ShopBuyListCell>().Select(c => c.Shop.ArticleType + ":" + c.Shop.ArticleId).ToList();
        Assert.Contains("Item:97001", cells);
        Assert.Contains("Weapon:97102", cells);
        Assert.Contains("Skill:97202", cells);
        Assert.DoesNotContain("Weapon:97101", cells);
        Assert.DoesNotContain("Skill:97201", cells);

        // the tea's cell -> confirm panel -> number input: 4 typed comes back as the count to buy
        top<ShopBuyListPanel>().GetComponentsInChildren<ShopBuyListCell>().First(c => c.Shop.ArticleId == 97001).OnClick();
        var confirm = top<ShopBuyConfirmPanel>();
        confirm.NumInputButtonClick();
        var input = top<NumInputPanel>();
        input.NumInput.value = "4";
        tap(input, "DecisionButton");
        Assert.Null(top<NumInputPanel>());
        Assert.Equal(4, confirm.GetComponent<ShopArticleInfoDrawer>().BuyNum);
        confirm.BuyButtonClick();
        Assert.Equal(4, pc.CountItem(97001));
        // 1000 gold less 4 teas at 10 each leaves 960.
        Assert.Equal(960, pc.Money);
    }

    [Fact]
    public void AlertButtonCallsTheNamedMethodOfItsPanel()
    {
        makeWorld();
        ValbenixGem.Login(null);   // an empty wallet
        // gems short: the alert's Yes button calls the confirm panel's gemBuyButtonClick -> gem purchase list
        root.AddShopBuyConfirmPanel(Master.GetShopRecords(107).First(), null);
        // 500 gems are needed and none are held, so buying raises the alert.
        tap(top<ShopBuyConfirmPanel>(), "BuyButton");
        var alert = top<AlertPanel>();
        Assert.Null(top<GemBuyListPanel>());
        // The alert's button calls a method on the confirm panel, which closes the alert and opens
        // the gem purchase list.
        tap(alert, "gemBuyButton1");
        Assert.Null(top<AlertPanel>());
        Assert.NotNull(top<GemBuyListPanel>());
    }
}
