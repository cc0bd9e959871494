/// <summary>
/// Shop, sale, crafting and weapon growth through the game's ShopData,
/// KitchenData callers and WeaponData.
/// </summary>
public class ItemsTests
{
    /// <summary>
    /// Takes the strings as key-value pairs: Row("a", "1", "b", "2") gives a to "1" and b to "2".
    /// An odd count throws on the last key.
    /// </summary>
    static Dictionary<string, object> Row(params string[] kv)
    {
        var row = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2) row[kv[i]] = kv[i + 1];
        return row;
    }

    /// <summary>
    /// The record is added only if its id is not already known, so tests sharing an id do not
    /// register it twice. Every item is given the Bag attribute.
    /// </summary>
    static void Item(uint id, string name, int price, string type = "Food")
    {
        if (Master.GetItemRecord(id) == null)
            Master.AddItemRecord(new MasterItem(Row("item_id", id.ToString(), "name", name, "type", type, "price", price.ToString(), "attribute", "Bag")));
    }

    /// <summary>A fresh data folder and a small world whose player (a settler) holds money.</summary>
    static HumanData NewPlayer(int money)
    {
        // A fresh folder named with a new GUID for every player keeps saves from different tests
        // apart.
        string dir = Path.Combine(Path.GetTempPath(), "items_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        UnityEngine.PlayerLoop.Reset();
        UnityEngine.Application.SetPersistentDataPath(dir);
        new UnityEngine.GameObject("GameSystem").AddComponent<GameSystem>();
        // User data is loaded from the new folder before the world is built.
        User.Load();

        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, 12, GameDate.Hour.Afternoon, GameDate.Koku.Third));
        var man = new HumanData("Alan", "Stone", WorldData.SaveData.Today, ProfileData.SexCode.Male, 30, AppearanceData.CreateRandom(),
                                PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
        WorldData.ListAnimals.Add(man);
        WorldData.DicProfiles[man.ManId] = man.Profile;
        // The new man becomes the player, and the shop and kitchen calls act on his items and
        // money.
        WorldData.SaveData.PlayerId = man.ManId;
        man.AddMoney(money);
        return man;
    }

    [Fact]
    public void ShopBuyTakesMoneyAndMaterialsGivesArticleAndStopsAtStackLimit()
    {
        Item(90001, "Wheat", 5);
        Item(90002, "Bread", 20);
        var shop = new MasterShop(Row("shop_id", "1", "article_type", "Item", "article_id", "90002", "num", "2",
                                      "currency", "Gold", "price", "30", "material_item_id_1", "90001", "material_num_1", "3"));
        var man = NewPlayer(1000);
        man.AddItem(90001, 10);

        // One set gives 2 bread for 30 gold and 3 wheat. Two sets cost 60 gold and 6 wheat,
        // leaving 940 gold and 4 wheat and giving 4 bread.
        Assert.True(ShopData.Buy(man, shop, 2));
        Assert.Equal(1000 - 60, man.Money);
        Assert.Equal(10 - 6, man.CountItem(90001));
        Assert.Equal(4, man.CountItem(90002));

        // Not enough material for two more sets: refused, nothing changes.
        Assert.False(ShopData.Buy(man, shop, 2));
        Assert.Equal(940, man.Money);

        man.AddItem(90001, 900);
        man.AddItem(90002, 994);
        // After the additions the bread count is 998, one below the stack limit of 999.
        Assert.Equal(HumanData.LimitStackItem, man.CountItem(90002) + 1);
        // One set of 2 would pass 999: refused.
        Assert.False(ShopData.IsBuy(man, shop, 1));
        Assert.False(ShopData.Buy(man, shop, 1));
        Assert.Equal(998, man.CountItem(90002));
        Assert.Equal(940, man.Money);
    }

    [Fact]
    public void SellingPaysTheSalePrice()
    {
        Item(90003, "Fish", 40);
        var man = NewPlayer(0);
        man.AddItem(90003, 5);
        // The expected payment comes from the same sale price the sale uses, for a price of 40 and
        // 3 pieces.
        int expected = ShopData.GetSalePrice(man, 40, 3);
        Assert.True(expected > 0);

        Assert.True(ShopData.Sale(man, new ItemData(90003, 3)));
        Assert.Equal(2, man.CountItem(90003));
        Assert.Equal(expected, man.Money);
        // More than held: refused.
        Assert.False(ShopData.Sale(man, new ItemData(90003, 3)));
        Assert.Equal(expected, man.Money);
    }

    [Fact]
    public void CookingUsesTheMaterialsOfTheRecipeAndAddsTheProduct()
    {
        Item(90004, "Milk", 5);
        Item(90005, "Salt", 2);
        Item(90006, "Cheese", 50);
        // One batch uses 2 milk and 1 salt to make 1 cheese.
        var recipe = new MasterItemFusion(Row("fusion_id", "9001", "tab", "1", "finished_item_id", "90006",
                                              "material_item_id_1", "90004", "material_num_1", "2",
                                              "material_item_id_2", "90005", "material_num_2", "1"));
        var man = NewPlayer(0);
        man.AddItem(90004, 5);
        man.AddItem(90005, 1);

        // Two batches would need 2 salt, but 1 is held, so the refusal leaves every count
        // unchanged.
        Assert.False(KitchenData.Cooking(man, recipe, 2));   // only one salt
        Assert.True(KitchenData.Cooking(man, recipe, 1));
        Assert.Equal(3, man.CountItem(90004));
        Assert.Equal(0, man.CountItem(90005));
        Assert.Equal(1, man.CountItem(90006));
    }

    [Fact]
    public void WeaponLevelsFromItsExpThroughTheExpRows()
    {
        // Levels 1, 2 and 3 need 100, 200 and 400 experience to rise, and the weapon stops at
        // level 4.
        Master.AddExpRecord(new MasterExp(Row("exp_id", "901", "level", "1", "next_exp", "100")));
        Master.AddExpRecord(new MasterExp(Row("exp_id", "901", "level", "2", "next_exp", "200")));
        Master.AddExpRecord(new MasterExp(Row("exp_id", "901", "level", "3", "next_exp", "400")));
        Master.AddWeaponRecord(new MasterWeapon(Row("weapon_id", "90101", "name", "Sword", "attribute", "Slash",
                                                    "power", "50", "rise_power", "5", "exp_id", "901", "level_max", "4")));
        var weapon = new WeaponData(90101u, 0);
        Assert.Equal(1, weapon.Level);
        Assert.Equal(100, weapon.ExpNext);

        // 150 experience fills level 1's 100, and the remaining 50 counts toward level 2's 200.
        weapon.AddExp(150);
        Assert.Equal(2, weapon.Level);
        Assert.Equal(50, weapon.ExpNow);
        Assert.Equal(200, weapon.ExpNext);
        Assert.True(weapon.Power > 50);

        // Experience far beyond every row stops at the level maximum of 4.
        Assert.True(weapon.AddExp(10000));
        Assert.Equal(4, weapon.Level);
        Assert.True(weapon.IsLevelMax);
    }
}
