using static TestScene;

/// <summary>Shops, the bag, items, crafting, the item book, gacha and the bazaar, run as the host runs them: the start-up against the server stand-in, then taps.</summary>
public class ShopItemTests : ServerTests
{
    public ShopItemTests()
    {
        UnityEngine.Random.InitState(3);
        ClearStatics();
        typeof(UserItemWriteRequest).GetField("waiting", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        new GameObject("GameSystem").AddComponent<GameSystem>();
        Until(() => GameSystem.Instance.IsStarted);
        PlayerLoop.Run(0.5f);
        Panel<AlertPanel>().Close();                   // the login bonus
        Until(() => AreaController.Instance.CurrentEvent == null);   // the first morning's angel
    }

    static void Cell(string cell, int i) => Tap(cell + i);

    /// <summary>Opens the NumInputPanel by its button, types n and confirms.</summary>
    static void Quantity(int n) { Tap("NumInputButton"); TypeNum(n); }
    static void TypeNum(int n) { Find("NumInput").GetComponent<UIInput>().value = n.ToString(); PlayerLoop.Run(0.1f); Tap("DecisionButton"); }

    /// <summary>Saves as the main panel's Save button does, and reads the world back.</summary>
    static HumanData SavedPlayer()
    {
        Tap("SaveButton");
        Until(() => !GameSystem.Instance.IsNowSaving);
        Assert.True(WorldData.Load());
        return WorldData.PlayerData;
    }

    static void Buy(string shopButton, int cell, int n)
    {
        Tap(shopButton);
        Cell("ShopBuyListCell", cell);
        if (n > 1) Quantity(n);
        Panel<ShopBuyConfirmPanel>().BuyButtonClick();
        PlayerLoop.Run(0.2f);
        Panel<ShopPanel>().Close();
    }

    [Fact]
    public void BuyInTheGeneralStoreWithQuantityAndStackLimit()
    {
        Assert.Equal(1000, Player.Money);   // the settler's start money (distribution row)
        Tap("ShopButton");
        Cell("ShopBuyListCell", 3);            // Bread, 30 G, 3 held
        Quantity(4);
        Assert.Equal("120", Text("PriceTotalLabel"));
        Tap("BuyButton");
        Assert.Equal(880, Player.Money);
        Assert.Equal(7, Player.CountItem(100));
        Assert.Contains("880", Panel<ShopPanel>().MoneyLabel.text);
        // a quantity past what the money buys is cut down to the most it buys
        Cell("ShopBuyListCell", 4);            // Lunch Box, 50 G
        Tap("NumInputButton");
        TypeNum(500);
        Assert.Equal("17", Find("ShopBuyConfirmPanel").GetComponentsInChildren<UILabel>().First(l => l.name == "CountLabel").text);
        Panel<ShopBuyConfirmPanel>().Close();
        // at the stack limit the article is refused with its message
        Player.AddItem(1, 999);
        Cell("ShopBuyListCell", 0);
        Assert.Equal("You cannot carry any more of this item.", Panel<ShopBuyConfirmPanel>().GetComponentsInChildren<UILabel>().First(l => l.name == "WarningLabel").text);
        Assert.False(Panel<ShopBuyConfirmPanel>().BuyButton.isEnabled);
        Assert.Equal(880, SavedPlayer().Money);
        Assert.Equal(7, WorldData.PlayerData.CountItem(100));
    }
    static object Field(object o, string name) => o.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(o);

    [Fact]
    public void PreviewACostumeWithTheSexToggleThenBuyIt()
    {
        Tap("Shop2Button");
        Assert.Equal(2, Panel<ShopPanel>().GetComponentsInChildren<ShopBuyListCell>().Length);   // the Knight Coat needs a knight's licence
        Cell("ShopBuyListCell", 1);                                                     // Tunic (men's and women's)
        var preview = Panel<ShopBuyPreviewConfirmPanel>();
        Assert.NotNull(preview);
        var sex = Field(preview, "sex");
        Tap("SexChangeButton");
        Assert.NotEqual(sex, Field(preview, "sex"));
        Tap("BuyButton");
        Assert.Equal(750, Player.Money);
        Assert.Equal(1, SavedPlayer().CountItem(1003));
    }

    [Fact]
    public void GemShopTabsShortageAndAGemPurchase()
    {
        Tap("GemShopButton");
        var list = Panel<ChargesShopListPanel>();
        Assert.Equal(3, list.cellList.Count);          // tab 1 articles
        Tap("Tab2Button");
        Assert.Equal(7, list.cellList.Count);          // tab 2 shows every article
        Cell("ChargesShopListCell", 0);                // Premium Pass, 300 gems of 50
        Tap("BuyButton");
        Assert.Equal("Not Enough Gems", Text("TitleLabel"));
        Tap("gemBuyButton1");
        Assert.NotNull(Panel<GemBuyListPanel>());
        Cell("GemBuyListCell", 0);                     // the billing stand-in answers unpaid
        PlayerLoop.Run(1f);
        Assert.Equal(50, ValbenixGem.GetGemCount());
        Panel<GemBuyListPanel>().Close();
        Panel<ShopBuyConfirmPanel>().Close();
        Cell("ChargesShopListCell", 3);                // Gacha Ticket, 30 gems
        Tap("BuyButton");
        Until(() => ValbenixGem.GetGemCount() == 20);  // the sale waits for the maintenance check
        Assert.Equal(1, User.Item.Single(i => i.ItemId == AreaRoot.GachaTicketId).Count);
        Assert.Equal("You bought Gacha Ticket x1.", Text("MessageLabel"));
    }

    [Fact]
    public void SellItemsForTheirSalePrice()
    {
        Tap("SellButton");
        var list = Panel<ItemSaleListPanel>();
        Assert.Equal(2, list.cellList.Count);          // Bread x3, Lunch Box x1
        int price = ShopData.GetSalePrice(Player, 30, 3);
        Cell("ItemListCell", 0);
        TypeNum(10);                                   // more than held: cut to the 3 held
        Assert.Equal(1000 + price, Player.Money);
        Assert.Equal(0, Player.CountItem(100));
        Assert.Single(list.cellList);
        Assert.Equal(1000 + price, SavedPlayer().Money);
    }

    [Fact]
    public void BagChooseCarryEatRemoveAndSpecialItems()
    {
        Tap("BagButton");
        Cell("ItemBagListCell", 1);                    // Lunch Box in the hand
        Assert.Equal(4300u, Player.HandItem.Id);
        Cell("ItemBagListCell", 1);                    // the held Lunch Box again: put away
        Assert.False(Player.HandItem.IsExist);
        Cell("ItemBagListCell", 1);
        Panel<ItemBagPanel>().Close();
        Tap("ItemDetailsButton");                      // The hand item's details
        Assert.Equal(Player.HandItem.Name, Panel<ItemDetailsPanel>().GetComponentsInChildren<UILabel>().First(l => l.name == "NameLabel").text);
        Panel<ItemDetailsPanel>().Close();
        Tap("BagButton");
        Tap("HandItemRemoveButton");
        Assert.False(Player.HandItem.IsExist);
        Cell("ItemBagListCell", 0);                    // Bread: eat it
        Assert.Equal(100u, Player.HandItem.Id);
        Tap("HandItemUseButton");
        Assert.Null(Panel<ItemBagPanel>());            // the bag closes for the lunch
        Assert.Equal("EatLunch", ((Human)Player.ViewObject).CurrentAction);
        PlayerLoop.Run(2.5f);
        Assert.Equal(2, Player.CountItem(100));
        Tap("BagButton");
        Tap("SpecialItemButton");
        Assert.NotNull(Panel<SpecialItemListPanel>());
        Assert.Equal(2, SavedPlayer().CountItem(100));
    }

    /// <summary>Buys each listed article of shop 6 (bait, boots, dye, perfume) and uses it from the bag.</summary>
    [Fact]
    public void ItemEffectsBaitMoveSpeedDyePerfume()
    {
        Tap("Shop6Button");
        for (int i = 1; i <= 4; i++) { Cell("ShopBuyListCell", i); Tap("BuyButton"); }
        Panel<ShopPanel>().Close();
        Assert.Equal(1000 - 5 - 150 - 60 - 90, Player.Money);
        int hair = Player.Appearance.CustomHairColor;
        Tap("BagButton");
        foreach (uint id in new uint[] { 5001, 5002, 5003, 5004 })
        {
            var cell = Panel<ItemBagPanel>().GetComponentsInChildren<ItemBagListCell>().First(c => c.Item.Id == id);
            UICamera.Click(cell.gameObject); PlayerLoop.Run(0.1f);
            Tap("HandItemUseButton");
        }
        Assert.Equal(5001u, Player.FishingBaitItem.Id);
        Assert.Equal(5002u, Player.MoveSpeedItem.Id);
        Assert.NotEqual(hair, Player.Appearance.CustomHairColor);
        Assert.Equal(0, Player.CountItem(5003));       // dye and perfume are used up
        Assert.Equal(0, Player.CountItem(5004));
        // the bait and boots are listed as worn; the bait is taken off there
        var equip = Panel<EquipItemListPanel>();
        var bait = equip.GetComponentsInChildren<ItemListCell>().First(c => c.Item.Id == 5001);
        UICamera.Click(bait.gameObject); PlayerLoop.Run(0.1f);
        Tap("EquipItemRemoveButton");
        Assert.False(Player.FishingBaitItem.IsExist);
        Assert.Equal(5002u, SavedPlayer().MoveSpeedItem.Id);
    }

    [Fact]
    public void StackAndBagLimits()
    {
        Assert.Equal(999, Player.AddItem(1, 1200));    // a stack stops at 999
        Assert.True(Player.IsLimitStackItem(1, 1));
        var npc = WorldData.ListAnimals.OfType<HumanData>().First(h => !h.IsPlayer && h.IsLiving);
        for (uint id = 1; id <= 10; id++) npc.AddItem(id, 1);
        foreach (uint id in new uint[] { 100, 961, 1002, 1101, 2210, 2500, 4300, 4301, 5001, 5002, 5003 }) npc.AddItem(id, 1);
        Assert.True(npc.FindBagItemList(it => true).Count <= 16);   // an NPC drops something to make room
        Assert.Equal(0, npc.AddItem(AreaRoot.AmberItemId, 1));       // and never holds charge goods
        Assert.Equal(2, Player.AddItem(AreaRoot.AmberItemId, 2));    // the player's go to the user store
        Assert.Equal(2, User.Item.Single(i => i.ItemId == AreaRoot.AmberItemId).Count);
    }

    [Fact]
    public void HandInForJobPointsAndSellForAmber()
    {
        Buy("ShopButton", 6, 10);                      // Wheat x10 (5 job points each)
        Buy("ShopButton", 5, 4);                       // Copper Ore x4 (2 amber each)
        Tap("DeliveryButton");
        Cell("ItemListCell", 0);
        Tap("NumButton");
        TypeNum(3);
        Tap("DeliveryButton");
        Assert.Equal(7, Player.CountItem(6));
        Assert.Equal(UnityUtility.FloatToInt(15 * Player.JobPointMagnitude), Player.JobPointLocal);
        // room for exactly two more Wheat under the 99999 cap: All hands in two, not three
        Player.JobPoint.AddPoint(99999 - UnityUtility.FloatToInt(10 * Player.JobPointMagnitude) - Player.JobPointLocal);
        Tap("DeliveryButton");
        Cell("ItemListCell", 0);
        Tap("AllButton");
        Tap("DeliveryButton");
        Assert.Equal(5, Player.CountItem(6));
        // the job points now at their cap do not stop the amber sale
        Tap("AmberButton");
        Cell("ItemListCell", 0);
        Tap("AllButton");
        Tap("DeliveryButton");
        Assert.Equal(0, Player.CountItem(5));
        Assert.Equal(UnityUtility.FloatToInt(8 * Player.JobPointMagnitude), Player.CountItem(AreaRoot.AmberItemId));
        Assert.Equal(5, SavedPlayer().CountItem(6));
    }

    [Fact]
    public void CraftInTheKitchenAndOtherPlacesThenTheRecipeBook()
    {
        Buy("ShopButton", 0, 2);                       // Herb x2
        Buy("ShopButton", 2, 1);                       // Wood x1
        Tap("KitchenButton");
        var kitchen = Panel<ItemFusionListPanel>();
        Assert.Equal(2, kitchen.cellList.Count);       // Bread and Cheese (Fish Stew needs rank A)
        Cell("ItemFusionListCell", 0);                 // Bread: 2 Herb + 1 Wood
        Tap("NumInputButton");
        TypeNum(5);                                    // materials for one only
        Tap("FusionButton");
        PlayerLoop.Run(0.5f);
        Assert.Equal(4, Player.CountItem(100));
        Assert.Equal(0, Player.CountItem(1));
        kitchen.Close();
        Tap("CraftButton");
        Assert.Single(Panel<ItemFusionListPanel>().cellList);   // Ball from Wood
        Panel<ItemFusionListPanel>().Close();
        Tap("RecipeBookButton");
        Assert.Single(Panel<ItemFusionListPanel>().cellList);   // only what was cooked
        Assert.Equal(4, SavedPlayer().CountItem(100));
    }

    [Fact]
    public void ItemBookByCategory()
    {
        Buy("ShopButton", 6, 1);                       // Wheat (plant)
        Buy("ShopButton", 8, 1);                       // Milk (food)
        Tap("ItemBookButton");
        var book = Panel<ItemDictionaryPanel>();
        Assert.Equal(4, book.cellList.Count);
        Find("TypePullDown").GetComponent<UIPopupList>().value = "Food";
        PlayerLoop.Run(0.1f);
        Assert.Single(book.cellList);
        Cell("ItemDictonaryCell", 0);
        Assert.True(book.InfoDrawer.gameObject.activeSelf);
    }

    [Fact]
    public void GachaDrawWithATicketShowsTheArticles()
    {
        Tap("GachaButton");                            // no ticket yet: refused by the server
        Until(() => Panel<AlertPanel>() != null);
        Assert.Equal("You do not have Gacha Ticket.", Text("MessageLabel"));
        Panel<AlertPanel>().Close();
        Tap("GemShopButton"); Tap("Tab2Button");
        Cell("ChargesShopListCell", 3); Tap("BuyButton");
        Until(() => ValbenixGem.GetGemCount() == 20);  // the sale waits for the maintenance check
        Tap("GachaButton");
        Until(() => Panel<ItemGetPanel>() != null);
        Assert.Equal(0, User.Item.Single(i => i.ItemId == AreaRoot.GachaTicketId).Count);
        Assert.StartsWith("You got ", Text("MessageLabel"));
        // the gacha rows: Herb x5, Amber, weapon 4 or skill 3; whichever came is the player's now
        bool added = Player.CountItem(1) == 5 || Player.CountItem(AreaRoot.AmberItemId) == 1 || Player.IsHaveWeapon(4) || Player.IsHaveSkill(3);
        string name = Text("MessageLabel");
        Assert.True(added, name);
    }

    [Fact]
    public void BuyADroppedBazaarItem()
    {
        Assert.Null(Find("BazaarButton"));
        WorldData.DropData.Add(DropData.Kind.Bazaar, 100, 3);
        AreaRoot.FindAreaRoot().MainPanel.RefleshButton();
        Tap("BazaarButton");
        Assert.Equal("30 G", Text("PriceLabel"));
        Tap("BuyButton");
        Assert.Equal(970, Player.Money);
        Assert.Equal(4, Player.CountItem(100));
        Assert.Empty(WorldData.DropData.Drops);
        Assert.Equal(970, SavedPlayer().Money);

        // The drawer moves from an item with a picture to an empty one before the picture arrives.
        Master.AddItemRecord(new MasterItem(new Dictionary<string, object> { ["item_id"] = "7001", ["name"] = "Lamp", ["picture"] = "icon_item_7001" }));
        WorldData.DropData.Add(DropData.Kind.Bazaar, 100, 3);
        AreaRoot.FindAreaRoot().MainPanel.RefleshButton();
        Tap("BazaarButton");
        var drawer = Panel<DropItemBuyPanel>().GetComponent<ItemInfoDrawer>();
        drawer.Initialize(new ItemData(7001u, 1));
        drawer.Initialize(ItemData.None);
        bool loaded = false;
        GameSystem.Instance.AssetBundleManager.LoadItemTexture("icon_item_7001", a => loaded = true);
        Until(() => loaded);
        Assert.Null(drawer.Icon.mainTexture);
    }
}
