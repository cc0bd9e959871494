using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area's UI root. It runs the world's clock: each koku the residents think and work, the
/// weather changes with the hour, the day's schedule is checked and a pending event is offered to
/// the player; each day the drops are placed.
/// </summary>
public partial class AreaRoot : AbstractRoot
{
    /// <summary>Seconds of play a koku lasts (setting GAME_KOKU_SECONDS).</summary>
    public float SecondsPerKoku = 10f;

    private float kokuTimer;

    /// <summary>The telop message shown: one a koku, in the order they came.</summary>
    private string telop = "";

    public MainPanel MainPanel { get; private set; }
    /// <summary>True while the mission button blinks for a reached mission goal.</summary>
    public bool IsMissionProgressBlink { get; private set; }

    public static AreaRoot FindAreaRoot()
    {
        return FindObjectOfType<AreaRoot>();
    }

    void Start()
    {
        float seconds;
        if (float.TryParse(Environment.GetEnvironmentVariable("GAME_KOKU_SECONDS"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds > 0f) {
            SecondsPerKoku = seconds;
        }
        MainPanel = AddMainPanel();
    }

    void Update()
    {
        GameSystem gs = GameSystem.Instance;
        if (gs == null || !gs.IsStarted) {
            return;
        }
        gs.UpdateEventWarpPlayer();
        if (gs.IsPause || gs.IsNowSaving) {
            return;
        }
        kokuTimer += Time.deltaTime;
        thinkNPC();
        while (kokuTimer >= SecondsPerKoku && !gs.IsPause) {
            kokuTimer -= SecondsPerKoku;
            NextKoku();
        }
    }

    private int frames;
    private float frameSeconds;

    /// <summary>
    /// The residents of the area think: while the views are paused behind a screen or the clock
    /// skips ahead (more than one koku in a frame) a fixed budget, else one that follows the frame
    /// rate (WorldData.FrameCount, the frames of the last second).
    /// </summary>
    private void thinkNPC()
    {
        frames++;
        frameSeconds += Time.unscaledDeltaTime;
        if (frameSeconds >= 1f) {
            WorldData.FrameCount = frames;
            frames = 0;
            frameSeconds -= 1f;
        }
        WorldData.IsSkipping = kokuTimer >= 2f * SecondsPerKoku;
        if (WorldData.IsSkipping || WorldData.IsPauseAnimals) {
            ThinkNPC.BackgroundNPC();
        } else {
            ThinkNPC.EscapeNPC();
        }
    }

    /// <summary>The clock moves on one koku, and what the new koku brings happens.</summary>
    public void NextKoku()
    {
        GameDate today = WorldData.SaveData.Today;
        GameDate next = new GameDate(today.Value + 1);
        WorldData.SaveData.Today = next;

        WorldData.Companys.OnChangeKoku();
        HumanData player = WorldData.PlayerData;
        bool newDay = next.ValueDay != today.ValueDay || next.ValueYear != today.ValueYear;
        if (newDay) {
            WorldData.Companys.InitCountPeopleDaily();
            WorldData.SaveData.OpenDiscussion();
            WorldData.GetHumans().ForEach(h => h.TestOutLicence());
            WorldData.DropData.PutDaily(next);
            GameSystem.Instance.ScheduleManager.CleanupCacheEventReserve();
            if (next.IsFishingCompetition) {
                WorldData.Companys.FishCompe = new FishingCompetition();
            }
            if (player != null) {
                player.UpdateLeftDayQuest();
            }
        }
        // Quests past their real-date window are dropped, one a call.
        int running;
        do {
            running = player == null || player.ListCurrentQuest == null ? 0 : player.ListCurrentQuest.Count;
        } while (running > 0 && player.TestRealOverQuest() < running);
        reportRealOverQuest(player);
        foreach (KeyValuePair<AreaData.WeatherZone, WeatherData> weather in WorldData.Weathers) {
            if (next.ValueHour != today.ValueHour && weather.Value.UpdateWeather(weather.Key)) {
                WorldData.changedWeather = true;
            }
        }
        ThinkNPC.ExecuteNPC();
        ThinkNPC.WorkNPC();
        HumanData.PassKoku(newDay);

        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        schedule.Check(next);
        schedule.PrintDelayPanel();
        if (WorldData.TelopMessages.Count > 0) {
            telop = WorldData.TelopMessages.Pop();
        }
        if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }

    /// <summary>The quests dropped because their real-date window ended are told to the player.</summary>
    private void reportRealOverQuest(HumanData player)
    {
        List<uint> over = player == null ? null : player.QuestData.GetRealOverList();
        if (over != null) {
            player.QuestData.CleanRealOverList();
            List<string> titles = over.ConvertAll(id => Master.GetQuestRecord(id) == null ? id.ToString() : Master.GetQuestRecord(id).Title);
            AddAlertPanel(AlertType.Normal, string.Join("\n", titles.ToArray()), new AlertPanel.ButtonParam(SystemText.OK.GetText()), SystemText.MissionLeftDayOver.GetText());
        }
    }

    /// <summary>
    /// The main panel, with a button for each screen the area opens: the bag, shops, missions,
    /// skills, costume, character slot, crafting, item book, delivery, parliament, rankings, houses,
    /// register, guide, caravan trips, premium, gems, arena and battle.
    /// </summary>
    public MainPanel AddMainPanel()
    {
        MainPanel panel = AddPanel<MainPanel>();
        panel.AddMainLabel("PlayerLabel", () => {
            HumanData player = WorldData.PlayerData;
            return player == null ? "" : player.AutoNameLong + "  Money " + player.Money + "  " + AreaData.GetAreaName(player.NowArea);
        });
        panel.AddMainLabel("WeatherLabel", () => "Weather " + WorldData.CurrentWeather);
        panel.AddMainLabel("TelopLabel", () => telop);
        panel.AddMainButton("BagButton", "Bag", () => {
            ItemBagPanel bag = AddPanel<ItemBagPanel>();
            // The bag prefab's equipment details panel carries an item drawer.
            if (bag.EquipItemDetailsPanel.GetComponent<ItemInfoDrawer>() == null) {
                bag.EquipItemDetailsPanel.gameObject.AddComponent<ItemInfoDrawer>();
            }
            bag.Initialize();
        }, null);
        panel.AddMainButton("ShopButton", "Shop", () => AddShopPanel(1, null), null);
        for (uint id = 2; id <= 7; id++) {
            uint shopId = id;
            panel.AddMainButton("Shop" + shopId + "Button", "Shop " + shopId, () => AddShopPanel(shopId, null), null);
        }
        panel.AddMainButton("SellButton", "Sell", () => AddPanel<ItemSaleListPanel>().Initialize(), null);
        panel.AddMainButton("BazaarButton", "Bazaar", () => openDropItem(WorldData.DropData.Drops[0]), () => WorldData.DropData != null && WorldData.DropData.Drops.Count > 0);
        panel.AddMainButton("GachaButton", "Gacha", () => drawGacha(GachaTicketId, "1"), null);
        panel.AddMainButton("TradeButton", "Trade", () => AddShopPanel(200, null), null);
        panel.AddMainButton("GemShopButton", "Gem shop", () => AddShopPanel(ShopData.DefaultChargesShopId, null), null);
        panel.AddMainButton("GemBuyButton", "Buy gems", () => AddGemBuyListPanel(), null);
        panel.AddMainButton("MissionButton", IsMissionProgressBlink ? "Missions (!)" : "Missions", () => {
            StopMisisonProgressAnimation();
            AddPanel<MissionListPanel>().Initialize(null);
        }, null);
        panel.AddMainLabel("MissionProgressLabel", () => IsMissionProgressBlink ? "Mission progress!" : "");
        panel.AddMainButton("TavernButton", "Tavern", () => AddPanel<QuestTalkPanel>().Initialize(StewardData.Find(StewardData.Group.Tavern)), null);
        panel.AddMainButton("LibraryButton", "Library", () => AddPanel<QuestTalkPanel>().Initialize(StewardData.Find(StewardData.Group.Library)), null);
        panel.AddMainButton("SkillButton", "Skills", () => AddPanel<SkillSetPanel>().Initialize(), null);
        panel.AddMainButton("CostumeButton", "Costume", () => AddPanel<CostumeChangePanel>().Initialize(WorldData.PlayerData), null);
        panel.AddMainButton("CharacterSlotButton", "Character slot", () => {
            int slotNo = WorldData.PlayerData.WrapSlotNo;
            AddPanel<CharacterSlotProfilePanel>().Initialize(CharacterSlotProfilePanel.Modes.Normal, WorldData.SaveData.GetSlot(slotNo), slotNo);
        }, null);
        foreach (FusionPlace place in Enum.GetValues(typeof(FusionPlace))) {
            FusionPlace p = place;
            panel.AddMainButton(p + "Button", p.ToString(), () => AddPanel<ItemFusionListPanel>().Initialize(p, false), null);
        }
        panel.AddMainButton("RecipeBookButton", "Recipe book", () => AddPanel<ItemFusionListPanel>().Initialize(FusionPlace.Kitchen, true), null);
        panel.AddMainButton("ItemBookButton", "Item book", () => AddPanel<ItemDictionaryPanel>().Initialize(), null);
        panel.AddMainButton("DeliveryButton", "Delivery", () => AddPanel<ItemDeliveryListPanel>().Initialize(ItemPointType.Delivery, item => {
            HumanData player = WorldData.PlayerData;
            player.AddItem(item.Id, -item.Count);
            player.AddJobPoint(UnityUtility.FloatToInt(UnityUtility.MultipleFloat(item.Point, item.Count)));
            panel.RefleshButton();
        }), null);
        panel.AddMainButton("AmberButton", "Sell for amber", () => AddPanel<ItemDeliveryListPanel>().Initialize(ItemPointType.Amber, item => {
            HumanData player = WorldData.PlayerData;
            int amber = UnityUtility.Range(0, 99999, UnityUtility.FloatToInt(UnityUtility.MultipleFloat(item.Point * player.JobPointMagnitude, item.Count)));
            player.AddItem(item.Id, -item.Count);
            player.AddItem(AmberItemId, amber);
            panel.RefleshButton();
        }), null);
        panel.AddMainButton("ParliamentButton", "Parliament", () => AddPanel<ParliamentaryPanel>().Initialize(), null);
        panel.AddMainButton("PolicyButton", "Propose a policy", () => AddPanel<PolicySelectPanel>().Initialize(null), null);
        panel.AddMainButton("VoteButton", "Vote", () => AddPanel<PolicyApprovalOrDisapprovalPanel>().Initialize(() => panel.RefleshButton(), null), null);
        panel.AddMainButton("RankingButton", "Kingdom ranking", () => AddPanel<KingdomRankingPanel>().Initialize(KingdomRankingPanel.Tab.Money), null);
        panel.AddMainButton("GunnerRankingButton", "Gunner ranking", () => AddPanel<GunnerRankingPanel>().Initialize(GunnerRankingPanel.Mode.Explore), null);
        panel.AddMainButton("GunnerApplicantButton", "Gunner applicants", () => AddPanel<GunnerRankingPanel>().Initialize(GunnerRankingPanel.Mode.Applicant), null);
        panel.AddMainButton("HouseButton", "Houses", () => AddPanel<HouseListPanel>().Initialize(), null);
        panel.AddMainButton("RegisterButton", "Register", () => AddPanel<RegisterPanel>().Initialize(), null);
        panel.AddMainButton("GuideButton", "Guide", () => AddPanel<GuideListPanel>().Initialize(), null);
        panel.AddMainButton("CaravanButton", "Caravan", () => OfflineData.Check(() => {
            if (OfflineData.IsOfflineActive) {
                AddPanel<OfflineActionRemainTimePanel>().Initialize(OfflineData.Active, forceEndOfflineAction);
            } else {
                OpenOfflineActionList(true);
            }
        }), null);
        panel.AddMainButton("ArenaButton", "Arena", () => OpenArena(), null);
        panel.AddMainButton("BattleButton", "Battle", () => StartAreaBattle(), null);
        panel.AddMainButton("NewsButton", "News", () => OpenNews(), null);
        panel.AddMainButton("CalendarButton", "Calendar", () => AddPanel<EventCalendarPanel>().Initialize(), null);
        panel.AddMainButton("ItemDetailsButton", "Hand item", () => {
            ItemData hand = WorldData.PlayerData.HandItem;
            if (hand.IsExist) {
                AddPanel<ItemDetailsPanel>().Initialize(hand.Id, ArticleType.Item, hand.Count, hand.Name);
            }
        }, null);
        panel.AddMainButton("GiftBoxButton", "Gift box", () => AddPanel<GiftBoxPanel>().Initialize(), null);
        panel.AddMainButton("PremiumButton", "Premium", () => AddPremiumPanel(PremiumPanel.Mode.Info, null), null);
        panel.AddMainButton("SaveButton", "Save", () => GameSystem.Instance.StartSaveProc(null, null, true, true), null);
        panel.AddMainButton("AccountButton", "Account", () => AddPanel<AccountPanel>().Initialize(), null);
        return panel;
    }

    /// <summary>The item amber is paid in, and the ticket the gacha button draws with.</summary>
    public const uint AmberItemId = 3200, GachaTicketId = 4800;

    /// <summary>A dropped bazaar item or wheat seed: its panel, and on Buy the price of the day's rule is paid.</summary>
    private void openDropItem(DropData.DropInfo info)
    {
        AddPanel<DropItemBuyPanel>().Initialize(info, () => {
            if (WorldData.SaveData.Today.ValueDay == 24) {
                WorldData.DropData.BuyWheatSeed(WorldData.PlayerData, info.Point, true);
            } else {
                WorldData.DropData.BuyBazaar(WorldData.PlayerData, info.Point, true);
            }
            MainPanel.RefleshButton();
        });
    }

    /// <summary>One gacha draw with a ticket: the drawn articles go to the player and are shown one after another.</summary>
    private void drawGacha(uint ticketId, string gachaId)
    {
        new GachaData(ticketId, 1, gachaId, articles => {
            HumanData player = WorldData.PlayerData;
            foreach (ArticleData article in articles) {
                if (article.Type == ArticleType.Item) {
                    player.AddItem(article.Id, article.Count);
                } else if (article.Type == ArticleType.Weapon) {
                    player.AddWeapon(article.Id);
                } else if (article.Type == ArticleType.Skill) {
                    player.AddSkill(article.Id, SkillSlot.None, 0);
                }
            }
            showArticles(articles, 0);
        }, () => AddAlertPanel(AlertType.Normal, string.Format(SystemText.DontHaveFormat2.GetText(), new ItemData(ticketId, 1).Name), new AlertPanel.ButtonParam(SystemText.Close.GetText(), null, null, true, AtlasImage.button_foot_green)));
    }

    private void showArticles(List<ArticleData> articles, int index)
    {
        if (index < articles.Count) {
            AddPanel<ItemGetPanel>().Initialize(articles[index].Id, articles[index].Type, articles[index].Count, () => showArticles(articles, index + 1));
        } else if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }

    private MessageController news;

    /// <summary>The news inbox (uGUI), made once as the scene holds it: the launcher, the list with its row, the detail with its web view.</summary>
    public void OpenNews()
    {
        if (news == null) {
            new GameObject("FelloPush").AddComponent<FelloPush>().ServiceUrl = HttpRequest.ServerUrl;
            news = new GameObject("MessageController").AddComponent<MessageController>();
            news.MessageLauncherTransform = uiNode("Launcher", news.transform);
            RectTransform launcher = uiNode("Button", uiNode("Container", news.MessageLauncherTransform));
            launcher.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => news.OpenView(1));
            uiNode("Text", launcher).gameObject.AddComponent<UnityEngine.UI.Text>();
            news.MessageListTransform = uiNode("List", news.transform);
            news.MessageListContentTransform = uiNode("Content", news.MessageListTransform);
            news.MessageDetailTransform = uiNode("Detail", news.transform);
            uiNode("Web", news.MessageDetailTransform).gameObject.AddComponent<WebViewObject>();
            foreach (RectTransform view in new[] { news.MessageListTransform, news.MessageDetailTransform }) {
                uiNode("NewsCloseButton", view).gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(news.CloseView);
                view.gameObject.SetActive(false);
            }
            RectTransform prefabs = uiNode("Prefabs", news.transform);
            prefabs.gameObject.SetActive(false);
            news.MessageListNodePrefab = uiNode("Row", prefabs);
            RectTransform row = uiNode("Button", news.MessageListNodePrefab);
            row.gameObject.AddComponent<UnityEngine.UI.Button>();
            uiNode("Title", row).gameObject.AddComponent<UnityEngine.UI.Text>();
            uiNode("Date", row).gameObject.AddComponent<UnityEngine.UI.Text>();
            uiNode("Read", row);
        }
        news.OpenView(1);
    }

    private static RectTransform uiNode(string name, Transform parent)
    {
        RectTransform node = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        node.SetParent(parent, false);
        return node;
    }

    /// <summary>
    /// After the maintenance check that the panel asked for (refused during maintenance), the gems
    /// are spent on the running trip, then the server ends it and puts its gift in the gift box.
    /// </summary>
    private void forceEndOfflineAction(LoginbonusData data)
    {
        StartCoroutine(ValbenixGem.SellAfterMaintenanceCheck(this, () => {
            uint id = new OfflineData.OfflineInfo(data.OfflineGift).ID;
            if (ValbenixGem.SetUse(-data.NeedForceEndGem, id, 0)) {
                ValbenixKPI.SendExpressCaravan(id, data.LeftMinute, data.NeedForceEndGem);
            }
            new BonusRequest(BonusRequest.GiftMode.OfflineFinal, req => WorldData.CleanOfflineCache(), null);
        }));
    }

    /// <summary>The player fights up to three residents of the area (with no one here, one resident of the kingdom), ten turns at most.</summary>
    public void StartAreaBattle()
    {
        HumanData player = WorldData.PlayerData;
        List<HumanData> enemies = new List<HumanData>();
        foreach (AnimalData animal in WorldData.GetAreaAnimals(player.NowArea)) {
            if (animal.IsHuman && animal.IsLiving && !animal.IsPlayer && enemies.Count < 3) {
                enemies.Add(animal.GetHuman);
            }
        }
        if (enemies.Count == 0) {
            enemies.Add(randomResident());
        }
        StartCoroutine(battle(new BattleData(MatchData.Group.Monster, new List<HumanData> { player }, enemies, 10), enemies, null));
    }

    /// <summary>
    /// The arena, open only while a PvP limited event is in its hold period (else the player is told it is not open):
    /// a resident of the kingdom is the opponent; a win adds to the streak and the score.
    /// </summary>
    public void OpenArena()
    {
        HumanData player = WorldData.PlayerData;
        if (!AreaData.TestDungeonLicense(player, AreaName.area_pvp_arena, false)) {
            AddAlertPanel(AlertType.Normal, SystemText.DungeonOutOfPeriod.GetText(), new AlertPanel.ButtonParam(SystemText.OK.GetText()));
            return;
        }
        HumanData enemy = randomResident();
        int power = BattleMember.FromHuman(enemy, false, BattleData.Location.EnemyFrontCenter, false).Power;
        UserArenaData arena = new UserArenaData(UserArenaData.WinCount, UserArenaData.Score, enemy.AutoNameLong, power, enemy.Weapon);
        AddPanel<PvpPreparePanel>().Initialize(arena, (ticket, complimentary, preferential, experience) => {
            UserArenaData.AddTicket(-ticket);
            UserArenaData.AddComplimentary(-complimentary);
            UserArenaData.AddPreferential(-preferential);
            UserArenaData.AddFreeExperienceTicket(-experience);
            player.RefreshBagCache();
            List<HumanData> enemies = new List<HumanData> { enemy };
            StartCoroutine(battle(new BattleData(MatchData.Group.Pvp, new List<HumanData> { player }, enemies, 20, true), enemies, result => {
                UserArenaData.AddResult(result == BattleData.Result.Win, 10 * (complimentary > 0 ? 3 : 1) * arena.WinBonus(UserArenaData.WinCount) / 100);
                AddPanel<PvpResultPanel>().Initialize(new UserArenaData(UserArenaData.WinCount, UserArenaData.Score, enemy.AutoNameLong, power, enemy.Weapon), null);
            }));
        }, null);
    }

    private HumanData randomResident()
    {
        List<HumanData> residents = WorldData.Companys.ListHumans.FindAll(h => h.IsLiving && h.IsAdult && !h.IsPlayer && !h.IsHide);
        return residents[UnityEngine.Random.Range(0, residents.Count)];
    }

    /// <summary>Runs a battle; enemies from elsewhere are shown for it. finished gets the result.</summary>
    private System.Collections.IEnumerator battle(BattleData data, List<HumanData> enemies, Action<BattleData.Result> finished)
    {
        List<HumanData> shown = enemies.FindAll(h => !h.IsView);
        foreach (HumanData h in shown) {
            AnimalView.Create(h, transform);
        }
        BattlePanel panel = AddPanel<BattlePanel>();
        // The battle prefab's status cell template carries its drawer.
        panel.StatusCellTemplate.AddComponent<BattleStatusDrawer>();
        WorldData.ListBattles.Add(data);
        panel.Initialize(data);
        while (panel != null) {
            yield return null;
        }
        WorldData.ListBattles.Remove(data);
        BattleData.IsChanged = true;
        foreach (HumanData h in shown) {
            WorldData.EraseAnimalView(h);
        }
        // The weapon the player fought with grows by the power of the enemies beaten.
        if (data.CurrentResult == BattleData.Result.Win && data.IsPlayerBattle) {
            int exp = 0;
            foreach (BattleMember member in data.EnemyMembers) {
                exp += member.Power;
            }
            WorldData.PlayerData.AddWeaponExp(exp);
        }
        if (finished != null) {
            finished(data.CurrentResult);
        }
    }

    public AngelPanel AddAngelPanel(string message, AbstractPanel.CloseDelegate closeDelegate, bool isPlaySE)
    {
        AngelPanel panel = AddPanel<AngelPanel>();
        panel.Initialize(message, closeDelegate, isPlaySE);
        return panel;
    }

    public void StartMisisonProgressAnimation()
    {
        IsMissionProgressBlink = true;
        if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }

    /// <summary>The mission list was looked at: the blink stops.</summary>
    public void StopMisisonProgressAnimation()
    {
        IsMissionProgressBlink = false;
        if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }
}
