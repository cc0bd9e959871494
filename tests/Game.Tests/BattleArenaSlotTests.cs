/*
 * Drives the game through its visible screens the way a player would: each test rebuilds the game
 * with a fixed random seed, taps named buttons, and polls until the expected panel, label or data
 * appears. Start, Until and Text wrap TestScene so every test waits at the same pace and reads
 * labels by child path. Fight keeps a handle on the battle's data before the battle panel is
 * destroyed, so the result can still be checked afterwards. Tests that cover a restart call Start
 * a second time, after the save has finished, and then check that the same values come back.
 */
using static TestScene;

/// <summary>Run as the host runs them (the start-up against the server stand-in, then taps):
/// residents who fight back, the arena, the shop rows, weapon growth, kept skills, model previews, the slot weapon, the level-up label.</summary>
public class BattleArenaSlotTests : ServerTests
{
    public BattleArenaSlotTests()
    {
        Start();
    }

    /// <summary>
    /// xUnit disposes each test's instance after the test runs, but statics outlive it. The
    /// saved-version flag is therefore cleared here so the next test begins unsaved.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        WorldData.alreadySavedVersion = false;
    }

    /// <summary>The start-up (again after a restart, which reads the device's user store anew); the login bonus closed.</summary>
    static void Start()
    {
        // The loop is reset before anything else so that objects left by an earlier test, or by
        // the run before a restart, do not receive frames.
        PlayerLoop.Reset();
        // A fixed seed of 5 makes the generated world, including the six new residents set below,
        // the same on every run. Assertions on names, jobs and battle outcomes depend on this.
        UnityEngine.Random.InitState(5);
        ClearStatics();
        new GameObject("GameSystem").AddComponent<GameSystem>().NewWorldResidents = 6;
        // Waits until the game reports it has started; the next half-second of frames lets the
        // start-up screens appear before any pop-up is closed.
        Until(() => GameSystem.Instance.IsStarted);
        PlayerLoop.Run(0.5f);
        // The null-conditional operator leaves start-up working when no alert is open, as after
        // some restarts.
        Panel<AlertPanel>()?.Close();
    }

    /// <summary>
    /// Hides TestScene.Until for this class and passes the same step of 0.05 and limit of 90 to
    /// every wait.
    /// </summary>
    static void Until(Func<bool> done) => TestScene.Until(done, 0.05f, 90);

    /// <summary>
    /// Transform.Find takes a slash-separated path, so "Model/CostumeLabel" reaches a grandchild. A
    /// wrong path yields null, and the GetComponent call then throws.
    /// </summary>
    static string Text(Component parent, string child) => parent.transform.Find(child).GetComponent<UILabel>().text;

    /// <summary>Skills, Slash, auto-equip on the Skills screen.</summary>
    static void EquipSlashSkills()
    {
        Tap("SkillButton");
        // The Slash section of the skill screen is a child panel, so its buttons are tapped
        // through that transform rather than by a global name.
        var slash = Panel<SkillSetPanel>().transform.Find("SlashSkillChangePanel");
        Tap(slash, "OpenListButton");
        Tap(slash, "AutoEquipButton");
        Panel<SkillSetPanel>().Close();
    }

    /// <summary>Taps the first command skill on each of the player's turns until the battle is over; its data.</summary>
    static BattleData Fight()
    {
        var panel = Panel<BattlePanel>();
        // The battle data is read by reflection from the panel's private field before the fight
        // starts. After the battle the panel is destroyed and the data could not be reached
        // through it.
        var data = (BattleData)typeof(BattlePanel).GetField("battleData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(panel);
        // Each poll clicks the first command skill only while its button is enabled, which is on
        // the player's turn. The loop ends once the panel object is gone, because Unity's ==
        // reports a destroyed object as null.
        Until(() => {
            var b = Find("CommandSkillButton1")?.GetComponent<UIButton>();
            if (b != null && b.isEnabled) UICamera.Click(b.gameObject);
            return panel == null;
        });
        // Extra frames after the panel closes let the result screen and the data updates settle
        // before the caller asserts.
        PlayerLoop.Run(0.2f);
        return data;
    }

    [Fact]
    public void ResidentsHitBackShowTheirStatusOnTheBattleCamera()
    {
        // The area camera is captured before the battle so that, once the battle ends, the test
        // can check the same camera is back in place.
        Camera areaCamera = AreaRoot.FindAreaRoot().MainCamera;
        Tap("BattleButton");
        var panel = Panel<BattlePanel>();
        Until(() => panel.BattleCamera != null);
        // While fighting, the battle camera stands in as the main camera of the panel's root.
        Assert.Same(panel.BattleCamera.GetComponent<Camera>(), panel.Root.MainCamera);
        Assert.Null(panel.transform.Find("CloseButton"));                  // no leaving a fight without a result
        var data = Assert.Single(WorldData.ListBattles);                    // the per-turn save writes it
        var cells = panel.StatusCellsParent.GetComponentsInChildren<BattleStatusDrawer>();
        // Status cells must list the enemies' plate names in the same order as the battle data's
        // enemy members.
        Assert.Equal(data.EnemyMembers.Select(m => m.Data.PlateName), cells.Select(c => Text(c, "NameLabel")));
        Fight();
        Assert.True(data.Player.NowHP < data.Player.MaxHP);                 // the residents hit back
        Assert.Empty(WorldData.ListBattles);
        // No battle camera may outlive the fight.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BattleCamera>());
        Assert.Same(areaCamera, AreaRoot.FindAreaRoot().MainCamera);
    }

    [Fact]
    public void TheSkillCardDropsAnIconThatArrivesAfterItShowsAnEmptySlot()
    {
        // Registers skill 90 with its own icon, so the card has a texture to request.
        Master.AddSkillRecord(new MasterSkill(new Dictionary<string, object> { ["skill_id"] = "90", ["name"] = "Gale", ["icon_name"] = "icon_skill_90" }));
        Tap("BattleButton");
        Until(() => Find("CommandSkillButton1")?.GetComponent<UIButton>()?.isEnabled == true);
        var card = Panel<BattlePanel>().SPSkillDrawer;
        card.Initialize(new SkillData(90u));                                // its icon loads
        card.Initialize(SkillData.None);                                    // the card moves on before it arrives
        bool loaded = false;
        // The wait is on a separate load of the same icon, which gives the first request time to
        // complete. By then the card shows SkillData.None, so a late icon must not be placed on
        // it.
        GameSystem.Instance.AssetBundleManager.LoadSkillTexture("icon_skill_90", a => loaded = true);
        Until(() => loaded);
        Assert.Null(card.Icon.mainTexture);
    }

    [Fact]
    public void TheAnnihilationScrollIsSoldForGemsInTheShopTheBattleOpens()
    {
        Tap("BattleButton");
        // Waits for the player's first turn, the earliest point at which the battle's buttons
        // respond.
        Until(() => Find("CommandSkillButton1")?.GetComponent<UIButton>()?.isEnabled == true);
        Tap("AnnihilationButton");
        Tap("ChargesShopListCell0");
        Tap("BuyButton");                                                   // 30 of the 50 gems
        // The wait is on the item count rather than on a panel, because the count changes only
        // once the sale completes.
        Until(() => Player.CountItem(4603u) == 1);                          // the sale waits for the maintenance check
        Panel<AlertPanel>().Close();
        Tap("BuyButton");                                                   // 20 left: refused
        Assert.Equal(1, Player.CountItem(4603u));
        // Worked example: 50 gems less 30 for the one scroll leaves 20, which is below the 30 the
        // second purchase needs.
        Assert.Equal(20, ValbenixGem.GetGemCount());
        Panel<ShopBuyConfirmPanel>().Close();
        Panel<ChargesShopListPanel>().Close();
        Tap("AnnihilationButton");
        Tap("YesButton");
        Until(() => Panel<BattlePanel>() == null);
        // Annihilation ends the battle and uses up the bought scroll.
        Assert.Equal(0, Player.CountItem(4603u));
    }

    [Fact]
    public void ANewPlayerStartsWithTheHeldWeaponsSkillsEquippedAndDealsDamage()
    {
        Tap("SkillButton");
        var slash = Panel<SkillSetPanel>().transform.Find("SlashSkillChangePanel").GetComponent<SkillChangePanel>();
        // A fresh player's first slot in the Slash section already holds Cut, with no equip step.
        Assert.Equal("Cut", slash.EquippedCells[0].Skill.Name);
        Panel<SkillSetPanel>().Close();
        Tap("BattleButton");
        var data = Fight();
        // At least one enemy must have lost health, which shows the default skills deal damage.
        Assert.Contains(data.EnemyMembers, m => m.NowHP < m.MaxHP);
    }

    [Fact]
    public void TheArenaOffersItsOwnAnnihilationScrollFromShop120()
    {
        // Holding a ticket lets FightButton open a fight straight away, instead of leading to the
        // arena shop as in the next test.
        UserArenaData.AddTicket(1);
        Tap("ArenaButton");
        Tap("FightButton");
        Until(() => Find("CommandSkillButton1")?.GetComponent<UIButton>()?.isEnabled == true);
        Tap("AnnihilationButton");                                          // none held: shop 120
        Tap("ChargesShopListCell0");
        Tap("BuyButton");
        Until(() => Player.CountItem(4606u) == 1);
        Panel<AlertPanel>().Close();
        Panel<ShopBuyConfirmPanel>().Close();
        Panel<ChargesShopListPanel>().Close();
        Tap("AnnihilationButton");
        Tap("YesButton");
        Until(() => Panel<PvpResultPanel>() != null);
        // Winning by annihilation in the arena shows 10 points on the result panel.
        Assert.Equal("10", Panel<PvpResultPanel>().NowPointLabel.text);    // a win
        Assert.Equal(0, Player.CountItem(4606u));
    }

    [Fact]
    public void ArenaTicketFromTheShopAWinKeptAcrossARestartAndTheWeaponGrows()
    {
        Tap("ArenaButton");
        var prepare = Panel<PvpPreparePanel>();
        Assert.Equal("Arena Ticket", Text(prepare.TicketInfo[0], "NameLabel"));
        // A new player holds no arena ticket, so the first FightButton tap below opens the arena
        // shop.
        Assert.Equal("0", Text(prepare.TicketInfo[0], "NumLabel"));
        Assert.NotNull(prepare.transform.Find("WeaponNameLabel"));          // the enemy's weapon
        Tap("FightButton");                                                 // no ticket: the arena shop
        Tap("ChargesShopListCell0");
        Tap("BuyButton");
        Until(() => Panel<AlertPanel>() != null);
        Panel<AlertPanel>().Close();
        Panel<ShopBuyConfirmPanel>().Close();
        Panel<ChargesShopListPanel>().Close();
        // The prepare panel that stayed open updates its ticket count after the purchase, without
        // being reopened.
        Assert.Equal("1", Text(prepare.TicketInfo[0], "NumLabel"));
        Tap("FightButton");
        var data = Fight();
        Assert.True(data.IsPvp && !data.IsMonster);
        Assert.Equal(BattleData.Result.Win, data.CurrentResult);
        Assert.Equal("10", Panel<PvpResultPanel>().NowPointLabel.text);
        int exp = Player.Weapon.Exp;
        Assert.Equal(data.EnemyMembers[0].Power, exp);                      // the sword grew by the beaten power
        Tap("SaveButton");
        // The restart happens only after saving has finished, so the second start-up reads the
        // stored weapon experience and arena results.
        Until(() => !GameSystem.Instance.IsNowSaving);
        Start();                                                            // a restart
        Assert.Equal(exp, Player.Weapon.Exp);
        Tap("ArenaButton");
        prepare = Panel<PvpPreparePanel>();
        // The winning count is compared against the game's own format text filled with 1, so a
        // change of wording does not break the test.
        Assert.Equal(string.Format(SystemText.PvpPrepareWinningCountFormat.GetText(), 1), prepare.WinningCountLabel.text);
        Assert.Equal("10", prepare.NowPointLabel.text);
    }

    [Fact]
    public void EquippedSkillsSurviveARestart()
    {
        // Equips and restarts; the restart must keep Cut in the first Slash slot.
        EquipSlashSkills();
        Start();
        Tap("SkillButton");
        var slash = Panel<SkillSetPanel>().transform.Find("SlashSkillChangePanel").GetComponent<SkillChangePanel>();
        Assert.Equal("Cut", slash.EquippedCells[0].Skill.Name);
    }

    [Fact]
    public void PreviewsShowTheModelAfterAToggleAndTheGiftListRefreshes()
    {
        Tap("Shop2Button");
        Tap("ShopBuyListCell1");                                            // Tunic (men's 5, women's 6)
        var preview = Panel<ShopBuyPreviewConfirmPanel>();
        // Switching the preview's sex changes the model's costume label from the men's number to
        // the women's, 6, and the assertion after it requires loading to be finished at that
        // point.
        Tap("SexChangeButton");
        Assert.Equal("6", Text(preview.HumanModelDrawer, "Model/CostumeLabel"));
        Assert.False(preview.isNowLoading);
        Tap("BuyButton");
        Panel<ShopPanel>().Close();
        Tap("CostumeButton");
        var costume = Panel<CostumeChangePanel>();
        // Before any costume is picked, no cell carries the Equipped mark.
        Assert.Null(Find("SelectedMarkLabel"));                             // nothing picked: no cell says Equipped
        Tap("CostumeChangeListCell0");
        Assert.Equal(SystemText.Equipped.GetText(), Text(Panel<CostumeChangeListCell>(), "SelectedMarkLabel"));
        // Picking the bought Tunic dresses the panel's model in costume 5, the men's number.
        Assert.Equal("5", Text(costume, "Model/CostumeLabel"));
        Assert.False(costume.isNowLoading);
        costume.Close();
        // The gift box: after one gift is taken the list is made anew with the rest.
        Tap("GiftBoxButton");
        // Waits until at least two gifts are listed. Taking the first then removes GiftButton1
        // while GiftButton2 stays, which shows the list was rebuilt and not cleared.
        Until(() => Find("GiftButton2") != null);
        Tap("GiftButton1");
        Until(() => Find("GiftButton1") == null);
        Assert.NotNull(Find("GiftButton2"));
    }

    [Fact]
    public void TheSlotCharacterGetsAWeaponAndAPersonalityChangeTakesTheBook()
    {
        // The added weapon is the only one beyond the starting weapon, so it appears as the first
        // cell of the change list.
        User.Weapon.Add(new WeaponData(4u));                                // a Dragon Blade from the gacha
        Tap("CharacterSlotButton");
        var slot = Panel<CharacterSlotProfilePanel>();
        Assert.Equal(Player.Profile.FullName, Text(slot, "NameLabel"));
        Tap("WeaponSelectButton");
        Tap("WeaponChangeListCell0");
        Assert.Equal(4u, Player.WeaponId);
        Assert.Equal("Dragon Blade", Text(slot, "WeaponNameLabel"));
        string before = Player.PersonalityLabel;
        Tap("PersonalityChangeButton");
        Tap(Panel<PersonalityChangePanel>(), "DecisionButton");             // no personality book: refused
        Assert.Equal(before, Player.PersonalityLabel);
        Panel<AlertPanel>().Close();
        // Once the player holds item 2502, the same Decision tap succeeds and uses the item up.
        Player.AddItem(2502u, 1);
        Tap(Panel<PersonalityChangePanel>(), "DecisionButton");
        Assert.NotEqual(before, Player.PersonalityLabel);
        Assert.Equal(0, Player.CountItem(2502u));
    }

    [Fact]
    public void TheProfileShowsItsJobAsWordsAndEachLevelsProgress()
    {
        // Picks whichever resident holds the PriestMaster job in the seeded world, then finds that
        // resident's list cell by its name label.
        HumanData priest = WorldData.GetHumans().First(h => h.CurrentJob == JobTitle.Index.PriestMaster);
        Tap("RegisterButton");
        Tap("SearchButton");
        UICamera.Click(Panel<RegisterListPanel>().GetComponentsInChildren<HumanListCell>().First(c => c.NameLabel.text == priest.AutoName).gameObject);
        PlayerLoop.Run(0.2f);
        var profile = Panel<ProfilePanel>();
        Assert.Equal("High Priest", Text(profile, "JobLabel"));
        // The label reads "now/next"; for example "37/100" splits into 37 and 100. The next value
        // must equal the per-level requirement, and the current value must lie in the range 0 to
        // next minus 1.
        int[] exp = Text(profile, "StrengthParam/ExpLabel").Split('/').Select(int.Parse).ToArray();
        Assert.Equal(AnimalData.Param.ExpPerLevel, exp[1]);
        Assert.InRange(exp[0], 0, exp[1] - 1);
    }
}
