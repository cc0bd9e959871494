using System.Text.Json;

/// <summary>Battle, arena, skills, costume, character slots, appearance.</summary>
public class BattleCharacterTests : IDisposable
{
    /// <summary>The battle saves mark the world's version as saved; a later world (another test) must start unsaved.</summary>
    public void Dispose() { WorldData.alreadySavedVersion = false; PlayerLoop.Reset(); }

    static GameDate today;
    static AreaRoot root;

    /// <summary>The server stand-in's data rows as the master tables.</summary>
    static void loadMaster()
    {
        Master.ClearCash();
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "stubs", "Server", "data"))) dir = Path.GetDirectoryName(dir);
        Func<string, List<Dictionary<string, object>>> rows = name =>
            JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(Path.Combine(dir, "stubs", "Server", "data", name + ".json")))
                .Select(r => r.ToDictionary(p => p.Key, p => (object)p.Value)).ToList();
        rows("skill").ForEach(r => Master.AddSkillRecord(new MasterSkill(r)));
        rows("weapon").ForEach(r => Master.AddWeaponRecord(new MasterWeapon(r)));
        rows("exp").ForEach(r => Master.AddExpRecord(new MasterExp(r)));
        rows("item").ForEach(r => Master.AddItemRecord(new MasterItem(r)));
        rows("shop").ForEach(r => Master.AddShopRecord(new MasterShop(r)));
        rows("costume").ForEach(r => Master.AddCostumeRecord(new MasterCostume(r)));
        rows("accessory").ForEach(r => Master.AddAccessoryRecord(new MasterAccessory(r)));
        rows("limited_event").ForEach(r => Master.AddLimitedEventRecord(new MasterLimitedEvent(r)));   // the arena's PvP event
    }

    /// <summary>A small world: the player (Slash sword, skills Cut, Parry and Whirlwind) and two residents in the same place.</summary>
    static HumanData makeWorld()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(11);
        TestScene.DataFolder("j11_");
        GameSystem gs = new GameObject("GameSystem").AddComponent<GameSystem>();
        gs.enabled = false;
        gs.gameObject.AddComponent<ScheduleSystem>().enabled = false;
        loadMaster();
        User.Load();
        TestScene.EmptyWorld(new GameDate(GameDate.StartYear + 3, 11, GameDate.Hour.Afternoon, GameDate.Koku.First));
        WorldData.ResetWaitDraw();
        WorldData.IsTalk = false;   // a start-up run before may leave talk and pauses behind
        ((System.Collections.IDictionary)typeof(WorldData).GetField("pauseCounts", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
        today = WorldData.SaveData.Today;
        HumanData pc = settler("Pat", ProfileData.SexCode.Male);
        WorldData.SaveData.PlayerId = pc.ManId;
        settler("Ann", ProfileData.SexCode.Female);
        settler("Bob", ProfileData.SexCode.Male);
        pc.AddWeapon(1u);
        User.Skill.AddRange(new[] { new SkillData(11u, SkillSlot.Skill_1), new SkillData(12u, SkillSlot.Skill_2), new SkillData(13u, SkillSlot.SpSkill), new SkillData(21u) });
        TestScene.MainCamera(Vector3.zero);
        root = new GameObject("AreaRoot").AddComponent<AreaRoot>();
        foreach (AnimalData a in WorldData.ListAnimals) AnimalView.Create(a, root.transform);
        PlayerLoop.Frame(0.02f);
        return pc;
    }

    static HumanData settler(string name, ProfileData.SexCode sex)
    {
        HumanData h = new HumanData(name, "Stone", today, sex, ProfileData.AgeAdult + 5, AppearanceData.CreateRandom(),
            PersonalityData.CreateRandom(), AreaName.area_fountain_1_1_1, new NativeAbility(true));
        WorldData.ListAnimals.Add(h);
        WorldData.Companys.CleanupListHuman();
        return h;
    }

    static void run(float seconds) { PlayerLoop.Run(seconds); if (PlayerLoop.Exceptions.Count > 0) throw new Exception("loop", PlayerLoop.Exceptions[0]); }
    static void tap(GameObject go) { Assert.NotNull(go); UICamera.Click(go); run(0.05f); }
    static void tap(Component panel, string child) { Transform t = panel.transform.Find(child); Assert.True(t != null, child + " missing"); tap(t.gameObject); }
    static T top<T>() where T : Component { return root.GetComponentsInChildren<T>().LastOrDefault(); }
    static BattleData battleData(BattlePanel p) { return (BattleData)typeof(BattlePanel).GetField("battleData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(p); }

    // ---------------------------------------------------------------- E. battle and arena

    [Fact]
    public void TurnBasedBattle_CommandsCombosAndWin()
    {
        HumanData pc = makeWorld();
        Camera areaCamera = root.MainCamera;
        tap(root.MainPanel, "BattleButton");
        BattlePanel panel = top<BattlePanel>();
        BattleData data = battleData(panel);
        Assert.Equal(2, data.EnemyMembers.Count);
        // The player acts by hand: Cut (cost 2) into the combo, taken out again, then Cut until the CP runs out.
        UILabel cut = null;
        for (int i = 0; i < 400 && cut == null; i++) { run(0.1f); System.Threading.Thread.Sleep(2); cut = panel.transform.Find("CommandSkillButton1").GetComponent<UILabel>(); }
        BattleMember me = data.Player;
        Assert.Equal("Cut", cut.text);
        tap(panel, "CommandSkillButton1");
        Assert.Equal(me.MaxCP - 2, me.NowCP);
        tap(panel, "ComboSkillButton1");
        Assert.Equal(me.MaxCP, me.NowCP);
        for (int i = 0; i < 5; i++) tap(panel, "CommandSkillButton1");
        Assert.True(data.EnemyMembers.Sum(m => m.NowHP) < data.EnemyMembers.Sum(m => m.MaxHP) || data.Turn >= 1);
        for (int i = 0; i < 300 && panel != null; i++) {
            UIButton b = panel.transform.Find("CommandSkillButton1").GetComponent<UIButton>();
            if (b.isEnabled && b.gameObject.activeInHierarchy) tap(b.gameObject); else run(0.5f);
        }
        // The turn limit (10) or a wipe-out ends it; the camera comes back and each turn was saved.
        Assert.NotEqual(BattleData.Result.Draw, data.CurrentResult);
        Assert.True(panel == null);
        Assert.Same(areaCamera, root.MainCamera);
        Assert.True(data.Turn >= 1);
    }

    /// <summary>Lets the battle run, tapping the player's first skill when asked.</summary>
    static void fight(BattlePanel panel)
    {
        for (int i = 0; i < 300 && panel != null; i++) {
            UIButton b = panel.transform.Find("CommandSkillButton1").GetComponent<UIButton>();
            if (b != null && b.isEnabled && b.gameObject.activeInHierarchy) tap(b.gameObject); else run(0.5f);
        }
    }

    /// <summary>Until the player's command turn (the members' models load in the background first).</summary>
    static void waitMenu(BattlePanel panel) { for (System.DateTime end = System.DateTime.Now.AddSeconds(60); System.DateTime.Now < end && !attackMenu(panel);) { run(0.1f); System.Threading.Thread.Sleep(2); } }

    static bool attackMenu(BattlePanel panel) { UIButton b = panel.transform.Find("CommandSkillButton1").GetComponent<UIButton>(); return b != null && b.isEnabled; }

    [Fact]
    public void AutoBattleSpeedAndSettings()
    {
        makeWorld();
        tap(root.MainPanel, "BattleButton");
        BattlePanel panel = top<BattlePanel>();
        BattleData data = battleData(panel);
        waitMenu(panel);
        // The settings freeze the battle; the speed set there (x2) applies once they close.
        tap(panel, "ConfigOpenButton");
        Assert.Equal(0, GameSystem.Instance.TimeScale);
        BattleConfigPanel config = top<BattleConfigPanel>();
        tap(config, "SpeedButton");
        tap(config, "CloseButton");
        Assert.Equal(2, GameSystem.Instance.TimeScale);
        // Auto battle takes over the player's turns until the end.
        tap(panel, "StartAutoBattleButton");
        Assert.True(GameSystem.Instance.IsAutoBattle);
        Assert.True(data.Player.ComboCount > 0);
        for (int i = 0; i < 300 && panel != null; i++) run(0.5f);
        Assert.True(panel == null);
        Assert.NotEqual(BattleData.Result.Draw, data.CurrentResult);
        Assert.Equal(1, GameSystem.Instance.TimeScale);
    }

    [Fact]
    public void AnnihilationItemWinsAtOnce()
    {
        HumanData pc = makeWorld();
        tap(root.MainPanel, "BattleButton");
        BattlePanel panel = top<BattlePanel>();
        BattleData data = battleData(panel);
        // Before the player's command turn the button does nothing.
        tap(panel, "AnnihilationButton");
        Assert.Null(top<ShopPanel>());
        waitMenu(panel);
        // None held: the shop of the item (111) opens.
        tap(panel, "AnnihilationButton");
        Assert.True(top<ShopPanel>() != null || top<ChargesShopListPanel>() != null);
        ((AbstractPanel)top<ShopPanel>() ?? top<ChargesShopListPanel>()).Close();
        pc.AddItem(4603u, 2);
        tap(panel, "AnnihilationButton");
        tap(top<ItemUseConfirmPanel>(), "YesButton");
        Assert.Equal(1, pc.CountItem(4603u));
        run(3f);
        Assert.Equal(BattleData.Result.Win, data.CurrentResult);
        Assert.All(data.EnemyMembers, m => Assert.Equal(0, m.NowHP));
    }

    [Fact]
    public void ArenaWithTicketsAndResult()
    {
        HumanData pc = makeWorld();
        tap(root.MainPanel, "ArenaButton");
        PvpPreparePanel prepare = top<PvpPreparePanel>();
        Assert.False(string.IsNullOrEmpty(prepare.EnemyNameLabel.text));
        // No ticket: the fight does not start.
        tap(prepare, "FightButton");
        Assert.Null(top<BattlePanel>());
        // A ticket but no complimentary ticket for the x3 fight: the arena shop (104) opens instead.
        pc.AddItem(4700u, 2);
        tap(prepare, "ComplimentaryButton");
        Assert.Equal((int.Parse(prepare.EnemyPowerLabel.text) / 3 * 3).ToString(), prepare.EnemyPowerLabel.text);
        tap(prepare, "FightButton");
        Assert.True(top<ShopPanel>() != null || top<ChargesShopListPanel>() != null);
        ((AbstractPanel)top<ShopPanel>() ?? top<ChargesShopListPanel>()).Close();
        tap(prepare, "TicketButton");
        tap(prepare, "FightButton");
        Assert.Equal(1, UserArenaData.CountTickets);
        BattlePanel panel = top<BattlePanel>();
        BattleData data = battleData(panel);
        Assert.True(data.IsPvp);
        fight(panel);
        run(0.1f);
        // The result panel tells the streak and the score.
        PvpResultPanel result = top<PvpResultPanel>();
        Assert.NotNull(result);
        Assert.Equal(data.CurrentResult == BattleData.Result.Win ? "10" : "0", result.NowPointLabel.text);
        Assert.False(string.IsNullOrEmpty(result.WinningCountLabel.text));
    }

    // ---------------------------------------------------------------- F. character, skills, costume

    [Fact]
    public void SkillsPerWeaponAttribute()
    {
        makeWorld();
        User.Skill[0] = new SkillData(11u);   // Cut taken off: Slash keeps only the guard Parry
        tap(root.MainPanel, "SkillButton");
        SkillChangePanel slash = top<SkillSetPanel>().transform.Find("SlashSkillChangePanel").GetComponent<SkillChangePanel>();
        tap(slash, "OpenListButton");
        SkillChangeListPanel list = top<SkillChangeListPanel>();
        tap(list, "DecisionButton");
        Assert.Equal(SystemText.PleaseSetAttackSkill.GetText(), top<AlertPanel>().MessageLabel.text);
        top<AlertPanel>().Close();
        tap(slash, "AutoEquipButton");
        Assert.Equal(SkillSlot.Skill_1, User.Skill.Find(f => f.SkillId == 11u).Slot);
        Assert.Equal("Cut", slash.EquippedCells[0].Skill.Name);
        Assert.Equal("3", slash.CpTotalLabel.text);
        // Blow: Smash goes into the first slot of its own attribute.
        SkillChangePanel blow = top<SkillSetPanel>().transform.Find("BlowSkillChangePanel").GetComponent<SkillChangePanel>();
        tap(blow, "OpenListButton");
        tap(blow, "AutoEquipButton");
        Assert.Equal(SkillSlot.Skill_1, User.Skill.Find(f => f.SkillId == 21u).Slot);
        // Punch, with no attribute, is offered in Slash's list and keeps the third slot it is put in.
        User.Skill.Add(new SkillData(4u));
        tap(slash, "OpenListButton");
        list = top<SkillChangeListPanel>();
        tap(list.cellList.Single(c => c.GetComponent<SkillChangeListCell>().Skill.SkillId == 4u));
        tap(slash.EquippedCells.Single(c => c.Slot == SkillSlot.Skill_3).gameObject);
        tap(list, "DecisionButton");
        Assert.Equal(SkillSlot.Skill_3, User.Skill.Find(f => f.SkillId == 4u).Slot);
    }

    [Fact]
    public void CharacterSlotNeedsPremium()
    {
        HumanData pc = makeWorld();
        pc.AppendSlotPC();
        tap(root.MainPanel, "CharacterSlotButton");
        CharacterSlotProfilePanel slot = top<CharacterSlotProfilePanel>();
        // Without premium the hair colour and costume changes open the premium panel instead.
        tap(slot, "HairColorChangeButton");
        Assert.NotNull(top<PremiumPanel>());
        Assert.Null(top<CharacterSlotCostumeChangePanel>());
        top<PremiumPanel>().Close();
        tap(slot, "CostumeChangeButton");
        Assert.NotNull(top<PremiumPanel>());
        Assert.False(PremiumData.IsPremium);
    }

    [Fact]
    public void SkillCardInBattle()
    {
        makeWorld();
        tap(root.MainPanel, "BattleButton");
        BattlePanel panel = top<BattlePanel>();
        waitMenu(panel);
        // The special skill card: name, rarity stars, cost ALL.
        Assert.Equal("Whirlwind", panel.SPSkillDrawer.NameLabel.text);
        Assert.Equal("ALL", panel.SPSkillDrawer.CostLabel.text);
        Assert.False(panel.SpecialSkillButton.isEnabled);   // the SP gauge is not full yet
    }

    [Fact]
    public void VisitAResidentNeedsPremium()
    {
        makeWorld();
        tap(root.MainPanel, "RegisterButton");
        root.AddRegisterListPanel(WorldData.GetHumans(), "all");
        RegisterListCell cell = top<RegisterListCell>();
        tap(cell, "GoButton");
        Assert.NotNull(top<PremiumPanel>());
        Assert.Null(top<GoMeetConfirmPanel>());
    }

    static MasterItem itemRow(string id, string type, string value)
    {
        return new MasterItem(new Dictionary<string, object> { { "item_id", id }, { "name", "Test " + id }, { "type", type }, { "effect_value", value }, { "update_date", "2017-03-17 00:00:00" } });
    }

    [Fact]
    public void WeaponPowerGrowsWithExpAndEnchant()
    {
        HumanData pc = makeWorld();
        WeaponData sword = pc.Weapon;   // Bronze Sword: power 10 (+2 a level), defense 2 (+1), level 5 at most
        Assert.Equal(1, sword.Level);
        Assert.False(sword.AddExp(-5));   // no exp: nothing changes
        Assert.Equal(0, sword.Exp);
        Assert.False(sword.AddExp(250));
        Assert.Equal(2, sword.Level);
        Assert.Equal(12, sword.Power);
        Assert.Equal(3, sword.Defense);
        Assert.True(sword.AddExp(5000));   // grown to the top
        Assert.Equal(5, sword.Level);
        Assert.False(sword.AddExp(10));
        Assert.Equal(5250, sword.Exp);
        // Enchant: the one-hand specialisation adds to a one-hand weapon's power, a defense item to its defense; power never below 0.
        Master.AddItemRecord(itemRow("9901", "SpecializeOneHand", "5"));
        Master.AddItemRecord(itemRow("9902", "Defense", "3"));
        Master.AddItemRecord(itemRow("9903", "SpecializeOneHand", "-100"));
        EnchantData enchant = new EnchantData(new uint[] { 9901u, 9902u });
        Assert.Equal(18 + 5, WeaponData.GetPower(sword, enchant, false));
        Assert.Equal(6 + 3, WeaponData.GetDefense(sword, enchant, false));
        Assert.Equal(0, WeaponData.GetPower(sword, new EnchantData(new uint[] { 9903u }), false));
        Assert.Equal(8, WeaponData.GetPower(new WeaponData(2u), enchant, false));   // a two-hand staff gets no one-hand bonus
        // A weapon with no event multiplier keeps its power and defense in an event battle.
        Master.AddWeaponRecord(new MasterWeapon(new Dictionary<string, object> { { "weapon_id", "9905" }, { "power", "10" }, { "defense", "2" }, { "exp_id", "1" }, { "level_max", "5" }, { "update_date", "2017-03-17 00:00:00" } }));
        Assert.Equal(10, WeaponData.GetPower(new WeaponData(9905u), null, true));
        Assert.Equal(2, WeaponData.GetDefense(new WeaponData(9905u), null, true));
    }

    [Fact]
    public void CostumeAndAccessoriesWithPreview()
    {
        HumanData pc = makeWorld();
        pc.AddItem(1003u, 1);
        pc.AddItem(1101u, 1);
        tap(root.MainPanel, "CostumeButton");
        CostumeChangePanel panel = top<CostumeChangePanel>();
        Func<uint, ItemListCell> cell = id => panel.GetComponentsInChildren<ItemListCell>().First(c => c.Item.Id == id);
        Assert.False(panel.DecisionButton.isEnabled);
        // Trying the tunic and the glasses on changes nothing until the decision.
        tap(cell(1003u).gameObject);
        tap(cell(1101u).gameObject);
        Assert.Equal(0u, pc.CurrentCostumeItemId);
        Assert.True(panel.DecisionButton.isEnabled);
        tap(panel, "DecisionButton");
        Assert.Equal(1003u, pc.CurrentCostumeItemId);
        Assert.Equal(1101u, pc.GetCurrentAccessory(AccessoryType.Glass));
        Assert.Equal(0, pc.CountItem(1003u));
        // A licence costume (Knight Coat) is worn; then no other costume may go on: the costume-error alert.
        pc.AddItem(1001u, 1);
        Assert.True(pc.SetCostume(1001u));
        tap(root.MainPanel, "CostumeButton");
        panel = top<CostumeChangePanel>();
        tap(cell(1003u).gameObject);
        tap(panel, "DecisionButton");
        Assert.Equal(SystemText.CostumeLicenseError.GetText(), top<AlertPanel>().MessageLabel.text);
        Assert.Equal(1001u, pc.CurrentCostumeItemId);
    }

    [Fact]
    public void CostumeLicenceRunsOut()
    {
        HumanData pc = makeWorld();
        ScheduleSystem schedule = GameSystem.Instance.gameObject.AddComponent<ScheduleSystem>();
        schedule.enabled = false;
        typeof(GameSystem).GetProperty("ScheduleManager").SetValue(GameSystem.Instance, schedule);
        schedule.ResetSchedule();
        pc.AddItem(1001u, 1);
        pc.AddItem(1003u, 1);
        Assert.True(pc.SetCostume(1001u));   // Knight Coat: a Knight licence for 30 days (master Period) from today
        Assert.True(pc.IsCostumeLicence(HumanData.Group.Knight));
        Assert.Equal(0, pc.CountItem(1001u));
        Assert.False(pc.SetCostume(1003u));   // the tunic may not replace it while the licence runs
        for (int i = 0; i < 30 * GameDate.KokuPerDay; i++) root.NextKoku();
        Assert.Equal(1001u, pc.CurrentCostumeItemId);   // the end date itself is still valid
        for (int i = 0; i < GameDate.KokuPerDay + 1; i++) root.NextKoku();
        Assert.Equal(0u, pc.CurrentCostumeItemId);
        Assert.False(pc.IsCostumeLicence());
        Assert.Equal(0, pc.CountItem(1001u));   // a licence costume is used up
        Assert.True(pc.SetCostume(1003u));
    }

    [Fact]
    public void GiveASlotCharacterAWeapon()
    {
        HumanData pc = makeWorld();
        HumanData ann = (HumanData)WorldData.ListAnimals[1];
        pc.AppendSlotPC();   // slot 1: the player
        typeof(HumanData).GetField("wrapSlotNo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ann, (byte)2);
        ann.AddWeapon(1u);
        WorldData.SaveData.AddSlotPC(2, ann.CreateSlotPC());
        User.Weapon.AddRange(new[] { new WeaponData(4u, 300, 0), new WeaponData(3u) });   // the player's Bronze Sword is there already
        root.AddPanel<CharacterSlotProfilePanel>().Initialize(CharacterSlotProfilePanel.Modes.Normal, WorldData.SaveData.GetSlot(2), 2);
        tap(top<CharacterSlotProfilePanel>(), "WeaponSelectButton");
        // Only the user's Slash weapons the player does not hold: the Dragon Blade.
        WeaponChangeListCell[] cells = top<CharacterSlotWeaponChangeListPanel>().GetComponentsInChildren<WeaponChangeListCell>();
        Assert.Equal(new uint[] { 4u }, cells.Select(c => c.Weapon.WeaponId).ToArray());
        tap(cells[0].gameObject);
        Assert.Equal(4u, ann.WeaponId);
        Assert.Equal(300, ann.Weapon.Exp);
        Assert.False(ann.IsHaveWeapon(1u));
        Assert.Equal(3, User.Weapon.Count);
    }

    [Fact]
    public void AWeaponBoughtInTheShopIsInTheWeaponChangeList()
    {
        HumanData pc = makeWorld();
        HumanData ann = (HumanData)WorldData.ListAnimals[1];
        typeof(HumanData).GetField("wrapSlotNo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ann, (byte)1);
        ann.AddWeapon(1u);
        WorldData.SaveData.AddSlotPC(1, ann.CreateSlotPC());
        Master.AddShopRecord(new MasterShop(new Dictionary<string, object> { { "shop_id", "7" }, { "article_id", "4" }, { "article_type", "Weapon" }, { "price", "100" } }));
        pc.Money = 1000;
        tap(root.MainPanel, "Shop7Button");
        tap(top<ShopBuyListPanel>().GetComponentsInChildren<ShopBuyListCell>().First(c => c.Shop.ArticleId == 4u).gameObject);
        tap(top<ShopBuyConfirmPanel>(), "BuyButton");
        Assert.True(pc.IsHaveWeapon(4u));
        Assert.False(ann.IsHaveWeapon(4u));   // the account's weapon, not a resident's
        top<ShopPanel>().Close();
        root.AddPanel<CharacterSlotProfilePanel>().Initialize(CharacterSlotProfilePanel.Modes.Normal, WorldData.SaveData.GetSlot(1), 1);
        tap(top<CharacterSlotProfilePanel>(), "WeaponSelectButton");
        Assert.Equal(new uint[] { 4u }, top<CharacterSlotWeaponChangeListPanel>().GetComponentsInChildren<WeaponChangeListCell>().Select(c => c.Weapon.WeaponId).ToArray());
    }

    [Fact]
    public void SlotPanelShowsTheEnchant()
    {
        HumanData pc = makeWorld();
        Master.AddItemRecord(itemRow("9901", "SpecializeOneHand", "5"));
        Master.AddItemRecord(itemRow("9902", "Defense", "3"));
        pc.AppendSlotPC();
        WorldData.SaveData.GetSlot(pc.WrapSlotNo).SetEnchant(new EnchantData(new uint[] { 9901u, 0u, 9902u }));   // an empty place is left out
        tap(root.MainPanel, "CharacterSlotButton");
        Assert.Equal("Test 9901 +5%, Test 9902 +3", top<CharacterSlotProfilePanel>().transform.Find("EnchantLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void AccessoriesOnAndOff()
    {
        HumanData pc = makeWorld();
        pc.AddItem(1101u, 2);
        Assert.True(pc.SetAccessory(1101u));
        Assert.Equal(1101u, pc.GetCurrentAccessory(AccessoryType.Glass));
        Assert.Equal(1, pc.CountItem(1101u));
        Assert.False(pc.SetAccessory(1002u));   // an apron is no accessory
        pc.RemoveAccessoryAll();
        Assert.Equal(0u, pc.GetCurrentAccessory(AccessoryType.Glass));
        Assert.Equal(2, pc.CountItem(1101u));
    }

    [Fact]
    public void TitlesAndJobTitles()
    {
        HumanData pc = makeWorld();
        pc.SetTitles(HumanData.Titles.SwordMan);
        Assert.True(pc.TestTitles(HumanData.Titles.SwordMan));
        Assert.True(WorldData.Achievement.IsCompleted(AchievementData.Kind.Knight));
        pc.SetTitles(HumanData.Titles.Leaders | (HumanData.Titles)0x4000);   // the unused bit is cleaned off
        Assert.True(pc.TestTitles(HumanData.Titles.Leaders));
        Assert.False(pc.TestTitles((HumanData.Titles)0x4000));
        Assert.Equal(SystemText.TitleLeaders.GetText(), pc.RepresentativeTitleString);   // the first title held
        Assert.True(WorldData.Achievement.IsCompleted(AchievementData.Kind.Assemblyman));
        pc.SetTitles(HumanData.Titles.Gunner | HumanData.Titles.FishMaster);   // two at once: the titles, no achievement
        Assert.True(pc.TestTitles(HumanData.Titles.FishMaster));
        Assert.False(WorldData.Achievement.IsCompleted(AchievementData.Kind.FishingExpert));
        pc.SetTitles(HumanData.Titles.Worker);
        pc.ClearWorkerFlag();
        Assert.False(pc.TestTitles(HumanData.Titles.Worker));
        Assert.True(pc.TestTitles(HumanData.Titles.SwordMan));
        // The player made King: Royal and Monarch; a King stays King.
        pc.CurrentJob = JobTitle.Index.King;
        Assert.True(WorldData.Achievement.IsCompleted(AchievementData.Kind.Monarch));
        Assert.True(WorldData.Achievement.IsCompleted(AchievementData.Kind.Royal));
        pc.CurrentJob = JobTitle.Index.People;
        Assert.Equal(JobTitle.Index.King, pc.CurrentJob);
    }

    [Fact]
    public void AppearanceAndPersonalityPanels()
    {
        HumanData pc = makeWorld();
        pc.AppendSlotPC();
        tap(root.MainPanel, "CharacterSlotButton");
        CharacterSlotProfilePanel slot = top<CharacterSlotProfilePanel>();
        // Personality: free of premium, one personality book used.
        pc.AddItem(2502u, 1);
        string before = pc.PersonalityLabel;
        tap(slot, "PersonalityChangeButton");
        tap(top<PersonalityChangePanel>(), "DecisionButton");
        Assert.Null(top<PersonalityChangePanel>());
        Assert.NotEqual(before, pc.PersonalityLabel);
        // Hair style from the slot needs premium.
        tap(slot, "HairStyleChangeButton");
        Assert.NotNull(top<PremiumPanel>());
        Assert.Null(top<HairChangePanel>());
        top<PremiumPanel>().Close();
        slot.Close();
        // A barber ticket in the hand, used from the bag: the hair panel, one ticket used.
        pc.AddItem(2500u, 2);
        tap(root.MainPanel, "BagButton");
        ItemBagPanel bag = top<ItemBagPanel>();
        tap(bag.GetComponentsInChildren<ItemListCell>().First(c => c.Item != null && c.Item.Id == 2500u).gameObject);
        tap(bag, "HandItemUseButton");
        HairChangePanel hair = top<HairChangePanel>();
        tap(hair, "NextButton");
        tap(hair, "NextButton");
        tap(hair, "DecisionButton");
        Assert.Equal((AppearanceData.HairType)2, pc.Profile.Appearance.HairStyle);
        Assert.Equal(1, pc.CountItem(2500u));
    }

    [Fact]
    public void ParamLevelUpDisplay()
    {
        makeWorld();
        root.AddProfilePanel(WorldData.PlayerData, null);   // the profile shows each parameter's level
        ParamDrawer strength = top<ProfilePanel>().transform.Find("StrengthParam").GetComponent<ParamDrawer>();
        Assert.StartsWith("Lv." + WorldData.PlayerData.GetParam(AnimalData.ParamCode.Strength).Now, strength.LevelLabel.text);
        GameObject go = new GameObject("ParamDrawer");
        ParamDrawer drawer = go.AddComponent<ParamDrawer>();
        drawer.LevelLabel = new GameObject("LevelLabel").AddComponent<UILabel>();
        drawer.ExpLabel = new GameObject("ExpLabel").AddComponent<UILabel>();
        drawer.UpArrow = new GameObject("UpArrow").AddComponent<UISprite>();
        drawer.CutInFlag = true;
        AnimalData.Param param = new AnimalData.Param();
        param.Max = 5;
        param.Now = 2;
        param.Exp = 2 * AnimalData.Param.ExpPerLevel;
        drawer.Initialize(param, 1);
        Assert.False(drawer.UpArrow.gameObject.activeSelf);
        string start = drawer.LevelLabel.text;
        Assert.EndsWith("+1", start);
        drawer.AddExp(0, false);   // nothing gained: the same level
        Assert.Equal(start, drawer.LevelLabel.text);
        drawer.AddExp(AnimalData.Param.ExpPerLevel * 2, true);   // animated, one point a frame until skipped
        Assert.True(drawer.IsAnimation);
        drawer.IsSkip = true;
        PlayerLoop.Frame(0.02f);
        Assert.False(drawer.IsAnimation);
        Assert.True(drawer.UpArrow.gameObject.activeSelf);
        Assert.True(param.Now > 2);
        Assert.Contains("→", drawer.LevelLabel.text);
    }
}
