/*
 * Runs a turn-based battle screen as a per-frame state machine. Initialize stores the BattleData,
 * pauses world animals and stays in InPreparation until every member's view object is initialized.
 * Each turn, startTurn sorts all members by randomized speed into attackers, and
 * currentAttackerIndex walks that list. A player attacker outside auto battle builds a combo
 * through the attack menu; any other attacker starts its combo at once, and EndCombo moves to the
 * next live attacker or ends the turn. A battle ends when one side is wiped, when the turn limit
 * compares HP percentages, or when an annihilation item is used; Close then restores the main
 * camera and resumes animals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePanel : AbstractPanel
{

    //------------------------------------------------------
    // enum

    public enum State
    {
        /// <summary>
        /// InPreparation polls model loading, InBattle animates the current attacker, EndTurn makes
        /// Update call startTurn once no save is running, and EndBattle does no per-frame work.
        /// </summary>
        InPreparation,
        InBattle,
        EndTurn,
        EndBattle
    }

    /// <summary>
    /// Chooses the extra mark that AddDamageCell passes with a damage number; None adds no mark.
    /// </summary>
    public enum DamageType
    {
        None,
        Break,
        Counter,
    }

    //------------------------------------------------------
    // fields

    private const int annihilationTargetMonster = 1;
    /// <summary>
    /// annihilationItem matches these values against an Annihilation item's EffectValue to pick the
    /// item for the battle kind; it uses 0 when no kind applies, which yields no item.
    /// </summary>
    private const int annihilationTargetBoss = 2;
    private const int annihilationTargetMatch = 3;
    private const int annihilationTargetPvp = 4;

    /// <summary>
    /// Written through changeState and also directly by battleStart, startTurn and endTurn.
    /// </summary>
    private State currentState = State.InPreparation;
    /// <summary>
    /// Set by Initialize. Update returns early while it is null, but most other methods read it
    /// without a check.
    /// </summary>
    private BattleData battleData = null;
    /// <summary>戦闘の主人公ステータス</summary>
    public BattleStatusDrawer[] AllyStatusDrawers = new BattleStatusDrawer[3];
    public UIButton SpecialSkillButton;
    public SkillInfoDrawer SPSkillDrawer = null;
    /// <summary>
    /// May run past the end of attackers; currentAttacker then yields null, which is how the end of
    /// a turn is detected.
    /// </summary>
    private int currentAttackerIndex = 0;
    /// <summary>攻撃順</summary>
    private List<BattleMember> attackers = new List<BattleMember>();
    /// <summary>
    /// Button i shows the current attacker's skill in SkillSlot i+1 (see refleshSkillButton).
    /// </summary>
    public BattleCommandSkillButton[] CommandSkillButtons = new BattleCommandSkillButton[5];
    /// <summary>全滅アイテム決定ボタン</summary>
    public  GameObject AnnihilationButton;
    /// <summary>
    /// Indexed by combo position. AddComboSkillMenu writes to position ComboCount-1, so the array
    /// has to cover every combo length an attacker can reach.
    /// </summary>
    public BattleComboSkillButton[] ComboSkillButtons = new BattleComboSkillButton[5];
    /// <summary>戦闘のカメラ</summary>
    private BattleCamera battleCamera;
    /// <summary>ターン表示</summary>
    public GameObject TurnObject;
    /// <summary>ターン</summary>
    public UILabel TurnLabel;
    /// <summary>戦闘のステータス</summary>
    public GameObject StatusCellsParent;
    /// <summary>
    /// AddStatusCell clones this under StatusCellsParent; if either one is unassigned, no cell is
    /// made.
    /// </summary>
    public GameObject StatusCellTemplate;
    /// <summary>攻撃メニューパネル</summary>
    public UIPanel AttackMenuPanel;
    /// <summary>スペシャルスキルゲージ</summary>
    public AbstractGauge SpecialSkillGauge;
    /// <summary>コンボゲージ</summary>
    public AbstractGauge ComboGauge;
    /// <summary>
    /// Shows the current attacker's NowCP as text, set in updateGauge.
    /// </summary>
    public UILabel CpLabel;
    /// <summary>
    /// One label per combo position, filled by showAttackMenu up to BattleMember.ComboMax.
    /// </summary>
    public UILabel[] ComboBonusLabels;
    /// <summary>
    /// Played forward when the attack menu opens and in reverse when it closes.
    /// </summary>
    public TweenPosition[] TweenPositions;
    /// <summary>攻撃メニューパネルが表示されているかどうか</summary>
    private bool isShowAttackMenu = false;
    /// <summary>
    /// Its CutInSprite slides in from the right when the menu opens and out to the left when it
    /// closes.
    /// </summary>
    public UISprite ComboWindow = null;
    /// <summary>狙うもの</summary>
    public UISprite LockOnSight;
    /// <summary>狙っているモンスター</summary>
    private BattleMember lockOnTarget;
    /// <summary>オートバトルパネル</summary>
    public UIPanel AutoBattlePanel;
    /// <summary>オートバトルボタン</summary>
    public GameObject AutoBattleButton;

    /// <summary>ダメージセルの親</summary>
    public Transform DamageCellsParent;
    /// <summary>生成されたダメージセルのリスト</summary>
    private List<GameObject> damageCells = new List<GameObject>();

    /// <summary>フェードパネル</summary>
    public FadePanel FadePanel;
    /// <summary>
    /// True while the fade overlay is active; AnnihilationButtonClick ignores clicks during that
    /// time.
    /// </summary>
    public bool IsFadePanel { get { return FadePanel != null && FadePanel.gameObject.activeSelf; } }

    //------------------------------------------------------
    //accessor

    /// <summary>チュートリアルか否か</summary>
    public bool IsEvent { get { return battleData != null && battleData.IsEvent; } }
    /// <summary>戦闘ターン</summary>
    private int turn { get { return battleData == null ? 0 : battleData.Turn; } }
    /// <summary>制限ターン</summary>
    private int limitTurn { get { return battleData == null ? 0 : battleData.LimitTurn; } }

    /// <summary>オートバトルか否か</summary>
    private bool isAutoBattle { get { return GameSystem.Instance.IsAutoBattle || GameSystem.Instance.IsAutoExplore; } }
    /// <summary>アニメーションを高速化するか否か</summary>
    private bool isAnimationHighSpeed { get { return GameSystem.Instance.SaveDataInfo.BattleAnimationMode == GameSystem.LocalSaveData.AnimationMode.High; } }

    /// <summary>現在の行動キャラクタ</summary>
    private BattleMember currentAttacker
    {
        // A null slot or a dead attacker yields null, the same as an index past the end.
        // EndCombo's skip loop relies on this to pass over dead members.
        get
        {
            if (currentAttackerIndex < attackers.Count)
            {
                var attacker = attackers[currentAttackerIndex];
                if (attacker != null && attacker.IsAlive)
                {
                    return attacker;
                }
            }
            return null;
        }
    }
    /// <summary>バトルカメラ</summary>
    public BattleCamera BattleCamera { get { return battleCamera; } }
    /// <summary>BGM名</summary>
    private string bgmName
    {
        get
        {
            // Switches to silence once the state reaches EndBattle; otherwise it uses the battle's
            // own track.
            return currentState == State.EndBattle ? "amb_silence" : battleData.BGMName;
        }
    }

    //------------------------------------------------------
    // methods

    private void Update()
    {
        // Nothing runs until Initialize supplies battle data.
        if (battleData == null)
        {
            return;
        }
        // Requested every frame, so the track changes on the first frame after the state becomes
        // EndBattle.
        GameSystem.Instance.AudioManager.PlayBGM(bgmName);

        if (AutoBattlePanel != null)
        {
            // Re-evaluated every frame, so toggling auto battle or auto explore elsewhere shows or
            // hides the panel immediately.
            AutoBattlePanel.gameObject.SetActive(isAutoBattle);
        }

        switch (currentState)
        {
            case State.InPreparation:
                // Retried every frame until all models are loaded and no talk, guide view or save
                // blocks the start.
                checkStartBattle(false);
                break;
            case State.InBattle:
                updateLockOnTarget();
                // Null means the index is past the list or the attacker has died; EndCombo then
                // advances the index or ends the turn.
                var attacker = currentAttacker;
                if (attacker != null)
                {
                    attacker.ProcAnimation();
                }
                else
                {
                    EndCombo();
                }
                break;
            case State.EndTurn:
                // Holds the next turn while GameSystem reports a save in progress.
                if (GameSystem.Instance.IsNowSaving == false)
                {
                    startTurn();
                }
                break;
            case State.EndBattle:
                break;
        }
    }

    private void OnGUI()
    {
        if (GameSystem.Instance.IsDebugMode && battleData != null)
        {
            // Debug-only on-screen readout of the current turn number.
            GUILayout.Label(string.Format("ターン数={0:D}", turn));
        }
    }

    /// <summary>初期化</summary>
    public void Initialize(BattleData battleData)
    {
        base.initialize();
        this.battleData = battleData;
        // The overlay is set to white and hidden until a fade starts.
        initializeFadePanel();
        // Must come after battleData is assigned, because the button's visibility depends on the
        // battle kind.
        initializeAnnihilationButton();
        // Input stays off until battleStart enables it.
        changeState(State.InPreparation);
        PanelEnabled = false;

        // These match groups additionally pause animals in WaitBattle mode; every battle also
        // pauses them in Battle mode, and Close resumes that mode.
        switch (battleData.MatchGroup)
        {
            case MatchData.Group.KnightT:   /* fall-thru */
            case MatchData.Group.ChooseT:   /* fall-thru */
            case MatchData.Group.StrikerL:  /* fall-thru */
            case MatchData.Group.DDCup:     /* fall-thru */
            case MatchData.Group.VsDragon:  WorldData.PauseAllAnimals(WorldData.PauseMode.WaitBattle); break;
        }
        WorldData.PauseAllAnimals(WorldData.PauseMode.Battle);
        if(AttackMenuPanel != null)
        {
            // The menu stays invisible until showAttackMenu plays its TweenAlpha forward.
            AttackMenuPanel.alpha = 0.0f;
        }
        if(AutoBattleButton != null)
        {
            // Auto battle can only be toggled in player battles.
            AutoBattleButton.SetActive(this.battleData.IsPlayerBattle);
        }
        foreach(var button in ComboSkillButtons)
        {
            if(button != null)
            {
                button.Initialize(this);
            }
        }
        if(TurnObject != null)
        {
            // The turn counter is only shown for matches and PvP (IsShowTurn).
            TurnObject.SetActive(IsShowTurn);

        }
        updateTurnLabel();

        // With isFirst true this only removes the loading panel and never starts the battle; the
        // actual start comes from Update polling with false.
        checkStartBattle(true);
        Root.AutoNowLoading = false;
    }
    protected override void addMaskCollider()
    {
        //生成直後にBattlePanelが外部に影響しないように当たり判定を無くす
    }
    /// <summary>戦闘は結果が出るまで閉じない</summary>
    protected override bool isCloseButton { get { return false; } }


    //------------------------------------------------------
    // private methods

    private void changeState(State state)
    {
        currentState = state;
    }

    /// <summary>有効／無効</summary>
    protected override void setPanelEnabled(bool enabled)
    {
        base.setPanelEnabled(enabled);

        // Mirrors the enabled flag onto the attack menu panel, so menu input follows the whole
        // panel.
        AttackMenuPanel.enabled = enabled;
    }

    /// <summary>戦闘開始チェック</summary>
    private void checkStartBattle(bool isFirst)
    {
        // Becomes true if any member's view object is still initializing; models that have already
        // loaded are kept hidden meanwhile.
        bool isLoading = false;
        var members = battleData.Members;
        foreach (BattleMember member in members)
        {
            if (member != null && member.Data != null)
            {
                if (member.Data.ViewObject.IsInitialized == false)
                {
                    isLoading = true;
                }
                else
                {
                    // ロード終了しているならEnableにしないように
                    member.Data.ViewObject.SetEnableModel(false);
                }
            }
        }

        // A talk, guide view, running save or the call from Initialize postpones the start without
        // the loading panel, and the next Update retries.
        if (WorldData.IsTalk || WorldData.IsGuideView || GameSystem.Instance.IsNowSaving || isFirst)
        {
            // 会話中
            removeNowLoadingPanel();
        }
        else if (isLoading)
        {
            // At least one model is still loading, so the loading panel shows and the check
            // repeats next frame.
            addNowLoadingPanel();
        }
        else
        {
            removeNowLoadingPanel();
            // Every model is ready, so each member is told the battle has started before the alive
            // check.
            foreach (BattleMember member in members)
            {
                member.StartBattle(this);
            }
            if (battleData.IsAliveAlly && battleData.IsAliveEnemy)
            {
                battleStart();
            }
            else
            {
                // One side is already wiped, so the camera is still created for battleEnd's idle
                // call, and the battle ends without any turn.
                createBattleCamera();
                battleEnd();
            }
        }
    }

    /// <summary>戦闘開始</summary>
    private void battleStart()
    {
        // InBattle lasts only until the line below sets EndTurn, so the next Update calls
        // startTurn to build the first turn's order.
        changeState(State.InBattle);
        PanelEnabled = true;
        // In a dungeon, auto battle continues with sleep disabled; anywhere else, a running auto
        // battle is switched off when the battle starts.
        if (isAutoBattle)
        {
            if (battleData.IsDungeon)
            {
                GameSystem.Instance.SetSleepEnabled(false);
            }
            else
            {
                GameSystem.Instance.SetDisableAutoBattle();
            }
        }
        createBattleCamera();
        createGauge();
        // The menu and buttons start closed and disabled; updateAttacker opens them when a
        // player-controlled attacker's turn comes.
        hideAttackMenu();
        disableSkillButton();
        currentState = State.EndTurn;
    }

    /// <summary>戦闘用のカメラを生成</summary>
    private void createBattleCamera()
    {
        // Created only once, so battleEnd after an early finish in checkStartBattle does not make
        // a second camera.
        if (battleCamera == null)
        {
            var cameraObject = ResourceLoad.Camera(battleData.IsDungeon ? "DungeonBattleCamera" : "AreaBattleCamera");
            if (cameraObject != null)
            {
                battleCamera = cameraObject.GetComponent<BattleCamera>();
                if (battleCamera != null)
                {
                    // The battle camera keeps the previous main camera, which Close restores.
                    // Until then the old camera is deactivated and the battle camera acts as
                    // Root.MainCamera.
                    battleCamera.Initialize(Root.MainCamera);
                    Root.MainCamera.gameObject.SetActive(false);
                    Root.MainCamera = battleCamera.GetComponent<Camera>();

                    // Mofu and Monster groups keep the battle camera disabled and skip targeting.
                    if(battleData.MatchGroup == MatchData.Group.Mofu || battleData.MatchGroup == MatchData.Group.Monster)
                    {
                        battleCamera.CameraEnabled = false;
                    }
                    else
                    {
                        BattleMember targetMember = null;
                        // On the call from battleStart the attackers list is still empty, so
                        // currentAttacker is null and a player battle focuses on
                        // battleData.Player.
                        if (battleData.IsPlayerBattle)
                        {
                            if (currentAttacker != null && currentAttacker.IsAlly)
                            {
                                targetMember = currentAttacker;
                            }
                            else
                            {
                                targetMember = battleData.Player;
                            }
                        }
                        else
                        {
                            // Non-player battles focus on the ally in the center location and fall
                            // back to the current attacker.
                            targetMember = battleData.FindMember(BattleData.Location.AllyCenter);
                            if (targetMember == null)
                            {
                                targetMember = currentAttacker;
                            }
                        }
                        // With no ally center and no attacker yet there is no target: the camera keeps its reset target.
                        if (targetMember != null)
                        {
                            battleCamera.SetTargetPosition(targetMember.ViewObject.transform.position);
                        }
                        battleCamera.SetIdle();
                    }
                }
            }
        }
    }

    /// <summary>戦闘終わり</summary>
    private void battleEnd()
    {
        // Restores normal speed, because a combo may have been running at double speed or the
        // battle may have been paused.
        resume();
        changeState(State.EndBattle);
        // Undoes the sleep suppression set when auto battle began.
        if (isAutoBattle)
        {
            GameSystem.Instance.SetSleepEnabled(true);
        }

        // The result is taken from battleData's own win check, not from the caller.
        if (battleData.IsWin)
        {
            battleData.CurrentResult = BattleData.Result.Win;
        }
        else
        {
            battleData.CurrentResult = BattleData.Result.Lose;
        }
        // Saves before the effects so the result is stored even if the panel never finishes
        // closing.
        WorldData.SaveBattle();
        battleData.EscapeAnimation();

        // Player battles show a slide-in win or lose effect and close from resultEffectFinished;
        // any other battle closes immediately.
        if (battleData.IsPlayerBattle)
        {
            if (battleCamera != null)
            {
                battleCamera.SetIdle();
            }

            if (battleData.IsWin)
            {
                // A win where every enemy escaped uses the escape effect instead of the victory
                // effect.
                if (battleData.IsEscapeAllEnemy)
                {
                    Root.AddSlideInEffectPanel(AbstractRoot.SlideInEffectType.EnemyEscape, null, resultEffectFinished);
                }
                else
                {
                    Root.AddSlideInEffectPanel(AbstractRoot.SlideInEffectType.BattleWin, null, resultEffectFinished);
                }
                if (battleData.IsBoss)
                {
                    playSE("se_bosswin");
                }
                else
                {
                    playSE("se_battlewin");
                }
            }
            else if (battleData.IsLose)
            {
                Root.AddSlideInEffectPanel(AbstractRoot.SlideInEffectType.BattleLose, null, resultEffectFinished);
                playSE("se_battlelose");
            }
            // Input is disabled while the result effect plays.
            PanelEnabled = false;
        }
        else
        {
            Close();
        }
    }

    /// <summary>戦闘後の演出終わり</summary>
    private void resultEffectFinished()
    {
        Close();
    }

    /// <summary>ステータスゲージを生成</summary>
    private void createGauge()
    {
        // All ally drawers are hidden first; in player battles only the allies that exist are
        // shown again.
        bool showAllyStatus = battleData.IsPlayerBattle;
        foreach (BattleStatusDrawer drawer in AllyStatusDrawers)
        {
            if(drawer != null)
            {
                drawer.gameObject.SetActive(false);
            }
        }

        foreach (var member in battleData.Members)
        {
            if (showAllyStatus && member.IsAlly)
            {
                // The location enum value indexes AllyStatusDrawers; a location beyond the array
                // gets no fixed drawer.
                var index = (int)member.GetLocation;
                var drawer = AllyStatusDrawers.Length <= index ? null : AllyStatusDrawers[index];
                if(drawer != null)
                {
                    drawer.gameObject.SetActive(true);
                    drawer.Initialize(this, member, false);
                }

                // ターン表示のとき主人公領域にもステータスを生成
                if(showAllyStatus && IsShowTurn)
                {
                    AddStatusCell(member, member.GetLocation);
                }
            }
            else
            {
                // Enemies, and allies in non-player battles, get a floating status cell instead.
                AddStatusCell(member, member.GetLocation);
            }
        }

        // Called only from battleStart, before any turn, so currentAttacker is null and this does
        // nothing yet.
        updateGauge(false);
    }

    /// <summary>戦闘で使用する全滅アイテム</summary>
    private MasterItem annihilationItem
    {
        get
        {
            // Match is checked before boss, boss before monster or mofu, then PvP. For example, a
            // boss battle gives 2 and selects an Annihilation item whose EffectValue is 2; other
            // kinds give 0 and null.
            var target = battleData.IsMatch ? annihilationTargetMatch
                       : battleData.IsBoss ? annihilationTargetBoss
                       : (battleData.IsMonster || battleData.IsMofu) ? annihilationTargetMonster
                       : battleData.IsPvp ? annihilationTargetPvp
                       : 0;
            return target == 0 ? null : Master.Item.Find(item =>
            {
                return item.Type == ItemType.Annihilation && item.EffectValue == target;
            });
        }
    }
    /// <summary>全滅アイテムを購入するショップID</summary>
    private uint annihilationItemShopId
    {
        get
        {
            // Uses the same precedence as annihilationItem, so the shop always matches the item
            // kind; 0u when no kind applies.
            return battleData.IsMatch ? ShopData.AnnihilationMatchChargesShopId
                 : battleData.IsBoss  ? ShopData.AnnihilationBossChargesShopId
                 : (battleData.IsMonster || battleData.IsMofu) ? ShopData.AnnihilationMonsterChargesShopId
                 : battleData.IsPvp ? ShopData.AnnihilationPvPChargesShopId
                 : 0u;
        }
    }

    /// <summary>全滅ボタン初期化</summary>
    private void initializeAnnihilationButton()
    {
        if (AnnihilationButton != null)
        {
            // Shown only in player battles that have an item defined. The drawer displays the
            // owned count, so calling this again refreshes the count after a purchase or a use.
            bool isShown = battleData.IsPlayerBattle && annihilationItem != null;
            AnnihilationButton.SetActive(isShown);
            if (isShown)
            {
                var infoDrawer = AnnihilationButton.GetComponent<ItemInfoDrawer>();
                if (infoDrawer != null)
                {
                    infoDrawer.Initialize(new ItemData(annihilationItem.Id, playerData.CountItem(annihilationItem.Id)));
                }
            }
        }
    }

    /// <summary>全滅ボタンクリック時の挙動</summary>
    public void AnnihilationButtonClick()
    {
        // Accepted only while the attack menu is open, meaning a player is choosing, and no fade
        // is playing.
        if (isShowAttackMenu && IsFadePanel == false)
        {
            annihilationConfirm();
            playSE("se_ok");
        }
    }
    /// <summary>全滅ボタン決定確認</summary>
    private void annihilationConfirm()
    {
        var item = annihilationItem;
        if (item != null)
        {
            var itemCount = playerData.CountItem(item.Id);
            string message;
            // When items are owned, a confirm dialog opens with separate wording for match and
            // PvP; confirming calls useAnnihilationItem.
            if (itemCount > 0)
            {
                if (battleData.IsMatch || battleData.IsPvp)
                {
                    message = string.Format(SystemText.AnnihilationConfirmMatch.GetText(), item.Name);
                }
                else
                {
                    message = string.Format(SystemText.AnnihilationConfirm.GetText(), item.Name);
                }
                Root.AddItemUseConfirmPanel(new ItemData(item.Id, itemCount), useAnnihilationItem, message, SystemText.Yes.GetText(), SystemText.No.GetText());
            }
            else
            {
                // With none owned, the matching shop opens if it exists. Otherwise an alert
                // appears whose OK button targets this gameObject by the method name
                // alertOKButtonClick.
                message = string.Format(SystemText.DontHaveFormat2.GetText(), item.Name);
                var shopData = new ShopData(annihilationItemShopId, playerData);
                if (shopData != null && shopData.IsExist)
                {
                    Root.AddShopPanel(annihilationItemShopId, annihilationShopClosed);
                }
                else
                {
                    Root.AddSmallAlertPanel(message, new AlertPanel.ButtonParam(SystemText.OK.GetText(), gameObject, "alertOKButtonClick", true, AtlasImage.button_foot_green));
                }
            }
        }
    }

    /// <summary>全滅ショップが閉じられた</summary>
    private void annihilationShopClosed()
    {
        // Re-reads the owned count after the shop closes, because a purchase changes it.
        initializeAnnihilationButton();
    }
    /// <summary>全滅ボタン決定</summary>
    private void useAnnihilationItem(ItemData item)
    {
        // A non-existent item does nothing.
        if (item.IsExist)
        {
            Root.AutoNowLoading = false;
            // One item is consumed before the fade. The battle outcome is applied in
            // fadeOutFinished, once the white overlay covers the screen.
            playerData.AddItem(item.Id, -1, false);
            StartFadeOut(fadeOutFinished, 0.5f);
            initializeAnnihilationButton();
            playSE("se_firebreath");
        }
    }
    /// <summary>フェードアウト完了コールバック</summary>
    private void fadeOutFinished()
    {
        // Kills every enemy with death animations while the screen is white, then fades back in
        // over 0.25 seconds.
        forceFinish(BattleData.Result.Win, true);
        StartFadeIn(fadeInFinished, 0.25f);
    }
    private void fadeInFinished()
    {
        Root.AutoNowLoading = false;
    }
    /// <summary>任意のパーティを滅ぼす</summary>
    private void forceFinish(BattleData.Result result, bool animation)
    {
        // A Draw result changes nothing and does not end the battle.
        if (result != BattleData.Result.Draw)
        {
            foreach (var member in battleData.Members)
            {
                // Win zeroes every enemy's HP and Lose zeroes every ally's; the death animation
                // plays only when requested and only for visible members.
                if ((result == BattleData.Result.Win && member.IsEnemy)
                 || (result == BattleData.Result.Lose && member.IsAlly))
                {
                    member.NowHP = 0;
                    if (animation && member.IsView)
                    {
                        member.ViewObject.DieAnimation(true);
                    }
                }
            }
            battleEnd();
        }
    }

    /// <summary>終了処理</summary>
    public override void Close()
    {
        // Every member gets EndBattle before cleanup.
        foreach (var member in battleData.Members)
        {
            if (member != null)
            {
                member.EndBattle();
            }
        }
        // Cells that Unity has already destroyed compare equal to null and are skipped.
        foreach(var damageCell in damageCells)
        {
            if(damageCell != null)
            {
                Destroy(damageCell);
            }
        }
        if (battleCamera != null)
        {
            // Puts back the main camera that the battle camera stored. In a match, the area
            // controller's camera is then disabled.
            Root.MainCamera = battleCamera.MainCamera;
            Root.MainCamera.gameObject.SetActive(true);
            if (battleData.IsMatch) {
                var controller = AreaController.Instance;
                if (controller != null) {
                    controller.Camera.CameraEnabled = false;
                }
            }

            Destroy(battleCamera.gameObject);
            battleCamera = null;
        }

        // Turns the loading indicator back on, unloads resources and resumes the animals paused in
        // Battle mode by Initialize.
        Root.AutoNowLoading = true;
        GameSystem.Instance.ExecResourceUnload();
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Battle);

        base.Close();
    }

    /// <summary>行動キャラクタを切り替える</summary>
    private bool changeAttacker()
    {
        // Returns false when the index has no live attacker, which tells EndCombo the turn is
        // over; otherwise it runs updateAttacker as a coroutine.
        if (currentAttacker != null)
        {
            StartCoroutine(updateAttacker());
            return true;
        }
        return false;
    }

    /// <summary>行動キャラクタの挙動</summary>
    private IEnumerator updateAttacker()
    {
        var attacker = currentAttacker;
        if (attacker != null)
        {
            // If enemy positions changed, waits one second before the attacker acts.
            if (battleData.UpdateEnemyLocation())
            {
                yield return new WaitForSeconds(1f);
            }
            foreach (BattleMember member in battleData.Members)
            {
                if (member != null)
                {
                    member.HideWeakness();
                }
            }

            // A player attacker outside auto battle gets the menu and waits for input; any other
            // attacker prepares an automatic combo and starts it immediately.
            if (attacker.IsAvailableSkills)
            {
                if (isAutoBattle == false && attacker.IsPlayer)
                {
                    //プレイヤー操作
                    battleData.EscapeAnimation();
                    attacker.PrepareCombo(false);
                    showAttackMenu();
                    refleshSkillButton();
                    updateGauge(false);
                    if (battleCamera != null)
                    {
                        battleCamera.SetTargetPosition(attacker.ViewObject.transform.position);
                        battleCamera.SetIdle();
                    }

                }
                else
                {
                    attacker.PrepareCombo(true);
                    startCombo();
                }
            }
            else
            {
                //行動不能によるターン飛ばし
                var recoveryCP = attacker.RecoveryCP();
                if (recoveryCP > 0)
                {
                    TalkData.AddEmotionEffect(attacker.Data, 9, false);
                    yield return new WaitForSeconds(1f);
                }
                EndCombo();
            }
        }
    }

    /// <summary>ターン数を表示するか(true:表示)</summary>
    public bool IsShowTurn { get{ return this.battleData.IsMatch || this.battleData.IsPvp; } }

    /// <summary>次のターン開始</summary>
    private void startTurn()
    {
        // Leaves EndTurn first, so Update does not call startTurn again on the next frame.
        currentState = State.InBattle;
        if (battleData.NextTurn())
        {
            // The order is rebuilt every turn from all non-null members, including dead ones;
            // currentAttacker skips those later.
            attackers.Clear();
            // 行動順の決定
            foreach (var attacker in battleData.Members)
            {
                if (attacker != null)
                {
                    attackers.Add(attacker);
                    var agility = attacker.Agility;
                    var amulet = attacker.Amulet;
                    if (amulet.IsExist)
                    {
                        // Example: agility 100 with an amulet EffectValue of 20 gives (int)(100 *
                        // 1.2) = 120.
                        agility = (int)(agility * (1f + attacker.Amulet.EffectValue / 100f));
                    }
                    // Random.Range with ints excludes the maximum, so 1 to 50 is added; in the
                    // example above, the speed lands between 121 and 170.
                    agility += UnityEngine.Random.Range(1, 51);
                    attacker.SetSpeed(agility);
                }
            }
            // Sorted by descending speed. List.Sort is not stable, so members with equal speed
            // have no guaranteed order.
            attackers.Sort((a, b) => b.GetSpeed() - a.GetSpeed());
            currentAttackerIndex = 0;
            // If the fastest member is dead, this returns false and nothing starts; Update then
            // sees a null attacker and calls EndCombo, which advances the index.
            changeAttacker();
        }
        else
        {
            //制限ターン到達によりHP残量を見て勝敗を決定します
            var allyTotalHpPersent = battleData.AllyTotalHPPersent;
            var enemyTotalHpPersent = battleData.EnemyTotalHPPersent;
            // Ties go to the ally side: 40 against 40 is a Win, and Lose needs the ally percentage
            // to be strictly lower.
            var result = allyTotalHpPersent < enemyTotalHpPersent ? BattleData.Result.Lose : BattleData.Result.Win;
            // A turn-limit finish skips death animations.
            forceFinish(result, false);
        }
        // Runs on both branches, so the counter is also updated on the final limit turn.
        updateTurnLabel();
    }

    /// <summary>HPの残量が多いパーティによって勝っているか</summary>
    public bool IsLeading(BattleMember target)
    {
        // Compares from the target's own side: for an enemy target the enemy total counts as its
        // side. Equal totals return false.
        float ally;
        float enemy;
        // 対象キャラクタが属するパーティで分岐
        if (battleData.AllyMembers.Contains(target))
        {
            ally = battleData.AllyTotalHPPersent;
            enemy = battleData.EnemyTotalHPPersent;
        }
        else
        {
            ally = battleData.EnemyTotalHPPersent;
            enemy = battleData.AllyTotalHPPersent;
        }
        return ally > enemy;
    }

    /// <summary>ターンラベルの更新</summary>
    private void updateTurnLabel()
    {
        if (TurnLabel != null && IsShowTurn)
        {
            //残りターンを表示するため、制限ターン - 現在のターンを使用
            var remainingTurn = this.limitTurn - this.turn;
            // Clamped at zero; for example, limit 10 at turn 12 shows 0 instead of -2.
            TurnLabel.text = (remainingTurn < 0 ? 0 : remainingTurn).ToString();
        }
    }

    /// <summary>ターン終了</summary>
    private void endTurn()
    {
        // Saves after each full round. Update waits on IsNowSaving before starting the next turn.
        WorldData.SaveBattle();
        currentState = State.EndTurn;
        battleData.EscapeAnimation();
    }

    /// <summary>コンボ開始</summary>
    private void startCombo()
    {
        var attacker = currentAttacker;
        if (attacker == null)
        {
            return;
        }
        // Runs at double speed when high-speed animation is set; EndCombo resets to normal speed.
        // AddComboSkillMenu calls this through Invoke by name, so the method name must stay as it
        // is.
        resume(isAnimationHighSpeed);
        attacker.StartCombo();
    }
    /// <summary>コンボ終了</summary>
    public void EndCombo()
    {
        resume();

        // A side wiped by the combo ends the battle before the next attacker is chosen.
        if (battleData.IsWin || battleData.IsLose)
        {
            battleEnd();
        }
        else
        {
            // Skips dead or null entries. With 4 attackers at index 1 and index 2 dead, the loop
            // stops at 3; if 3 is dead too, it stops at 4, changeAttacker fails and the turn ends.
            do
            {
                currentAttackerIndex++;
            } while (currentAttacker == null && currentAttackerIndex < attackers.Count);
            if (changeAttacker() == false)
            {
                endTurn();
            }
        }
    }
    /// <summary>ステータスセルを生成</summary>
    public GameObject AddStatusCell(BattleMember member, BattleData.Location location)
    {
        if (StatusCellsParent != null && StatusCellTemplate != null)
        {
            GameObject cell = Instantiate(StatusCellTemplate);
            if (cell != null)
            {
                // Parents the clone under the status area and resets its scale so the parent's
                // scale applies.
                cell.transform.parent = StatusCellsParent.transform;
                cell.transform.localScale = Vector3.one;
                cell.SetActive(true);

                // 敵配置が奥に行くほど、depthに単位分の差を付けて前後判定させます
                // 奥ほど優先
                var considerSortDepth = (12 - (int)location) * 10;
                foreach(var child in cell.GetComponentsInChildren<UIWidget>())
                {
                    child.depth += considerSortDepth;
                }

                var drawer = cell.GetComponent<BattleStatusDrawer>();
                if (drawer != null)
                {
                    // The true flag marks this as a floating cell, unlike the fixed ally drawers
                    // that createGauge initializes with false.
                    drawer.Initialize(this, member, true);
                }
                return cell;
            }
        }
        return null;
    }

    /// <summary>攻撃メニューを開く</summary>
    private void showAttackMenu()
    {
        var attacker = currentAttacker;
        if (attacker == null) { return; }

        if (AttackMenuPanel != null)
        {
            // This flag gates lock-on, the annihilation button and the auto-battle switch-over.
            isShowAttackMenu = true;

            foreach (var button in ComboSkillButtons)
            {
                if (button != null)
                {
                    // Clears every combo slot before the player picks skills.
                    button.Reset();
                }
            }
            for (int i = 0; i < BattleMember.ComboMax; ++i)
            {
                var comboBonusLabel = ComboBonusLabels.Length <= i ? null : ComboBonusLabels[i];
                if (comboBonusLabel != null)
                {
                    // For example, a bonus of 20 at that position shows as +20%.
                    comboBonusLabel.text = string.Format("+{0}%", attacker.GetComboBonus(i));
                }
            }
            var tweenAlpha = AttackMenuPanel.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.PlayForward();
            }
        }

        foreach (var tween in TweenPositions)
        {
            if (tween != null)
            {
                tween.PlayForward();
            }
        }
        var cutIn = ComboWindow.GetComponent<CutInSprite>();
        if (cutIn != null)
        {
            cutIn.StartAnimation(CutInSprite.Type.Right, 0.3f);
        }
    }
    /// <summary>攻撃メニューを非表示</summary>
    private void hideAttackMenu()
    {
        if (AttackMenuPanel != null)
        {
            // Clearing the flag stops new lock-on targets and annihilation clicks until the menu
            // reopens.
            isShowAttackMenu = false;

            var tweenAlpha = AttackMenuPanel.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.PlayReverse();
            }
        }

        foreach (var tween in TweenPositions)
        {
            if (tween != null)
            {
                tween.PlayReverse();
            }
        }
        var cutOut = ComboWindow.GetComponent<CutInSprite>();
        if (cutOut != null)
        {
            cutOut.StartAnimation(CutInSprite.Type.Left, 0.3f);
        }
    }
    /// <summary>スキルボタンを操作不可に</summary>
    private void disableSkillButton()
    {
        foreach (var button in CommandSkillButtons)
        {
            if (button != null)
            {
                button.IsEnabled = false;
            }
        }
        foreach (var button in ComboSkillButtons)
        {
            if (button != null)
            {
                button.IsEnabled = false;
            }
        }
        // The special skill button is disabled along with both button rows.
        SpecialSkillButton.isEnabled = false;
    }

    /// <summary>コンボスキル追加</summary>
    public bool AddComboSkillMenu(SkillData skill)
    {
        var attacker = currentAttacker;
        // If AddCombo rejects the skill, this returns false and changes nothing on screen.
        if (attacker != null && attacker.AddCombo(skill))
        {
            // The new skill occupies the last combo position; for the first pick, ComboCount is 1
            // and it goes to button 0.
            var comboCount = attacker.ComboCount - 1;
            var button = ComboSkillButtons[comboCount];
            if (button != null)
            {
                button.SetSkill(skill, comboCount);
            }
            // A full combo or a guard skill ends the selection. The menu closes and startCombo
            // runs 0.4 seconds later via Invoke by method name.
            if (attacker.IsComboMax || skill.IsGuard)
            {
                disableSkillButton();
                hideAttackMenu();
                Invoke("startCombo", 0.4f);
            }
            else
            {
                // Otherwise the buttons are refreshed; if none is usable any more, the combo
                // starts the same way.
                var availableSkillButtonCount = refleshSkillButton();
                if (availableSkillButtonCount == 0)
                {
                    disableSkillButton();
                    hideAttackMenu();
                    Invoke("startCombo", 0.4f);
                }
            }
            // Animates the gauges to show the CP and SP the pick consumed.
            updateGauge(true);
            return true;
        }
        return false;
    }
    /// <summary>コンボスキル削除</summary>
    public void RemoveComboSkillMenu(int index)
    {
        var attacker = currentAttacker;
        if (attacker != null)
        {
            attacker.RemoveCombo(index);
            var saveSkill = SkillData.None;
            // Walks down from the last slot to index, giving each filled slot the skill of the
            // next filled slot above and clearing the topmost. For example, A, B, C with index 1
            // become A, C and an empty slot.
            for (var i = ComboSkillButtons.Length - 1; 0 <= i; i--)
            {
                var button = ComboSkillButtons[i];
                if (button != null && i >= index)
                {
                    var skill = button.Skill;
                    if (skill.IsExist)
                    {
                        if (!saveSkill.IsExist)
                        {
                            button.Reset();
                        }
                        else
                        {
                            button.SetSkill(saveSkill, button.Index);
                        }
                        saveSkill = skill;
                    }
                }
            }
            // Gauges and buttons are refreshed, since removing a pick can make skills affordable
            // again.
            updateGauge(true);
            refleshSkillButton();
        }
    }
    /// <summary>スペシャルスキル</summary>
    public void SpecialSkillButtonClick()
    {
        var attacker = currentAttacker;
        // The special skill goes through AddComboSkillMenu like a command skill, so the same
        // end-of-selection rules apply.
        if (attacker != null && attacker.IsAvailableSpSkill)
        {
            var skill = attacker.Data.SpSkill;
            if (skill.IsExist)
            {
                AddComboSkillMenu(skill);
                playSE("se_spskiil");
            }
        }
    }

    /// <summary>スキルボタン更新</summary>
    /// <return>使用可能なボタン数</return>
    private int refleshSkillButton()
    {
        int availableCount = 0;

        var attacker = currentAttacker;
        if (attacker != null)
        {
            for (var i = 0; i < CommandSkillButtons.Length; ++i)
            {
                var button = CommandSkillButtons[i];
                if (button != null)
                {
                    // Button 0 maps to slot 1, so SkillSlot value 0 is never shown here.
                    var slot = (SkillSlot)(i + 1);
                    var skill = attacker.GetSkill(slot);
                    // Empty slots hide their button entirely instead of showing it disabled.
                    bool isExist = skill.IsExist && skill.Type != SkillType.None;
                    button.gameObject.SetActive(isExist);
                    if (isExist)
                    {
                        button.Initialize(this, skill);
                        // Only usable skills count toward the return value.
                        if (attacker.IsAvailableSkill(button.Skill))
                        {
                            button.IsEnabled = true;
                            availableCount++;
                        }
                        else
                        {
                            button.IsEnabled = false;
                        }
                    }
                }
            }

            if (SPSkillDrawer != null)
            {
                SPSkillDrawer.Initialize(attacker.Data.SpSkill,IsEvent);
            }
            var isAvailableSp = attacker.IsAvailableSpSkill;
            if (SpecialSkillButton != null)
            {
                SpecialSkillButton.isEnabled = isAvailableSp;
            }
            if(attacker.Data.IsPlayer)
            {
                if(isAvailableSp)
                {
                    // When the player's special skill becomes available, the SP tutorial panel is
                    // requested.
                    WorldData.TutorialInfo.Panel(playerData, TutorialData.ID.AttackSP, null, true);
                }
            }
            // Every combo slot button is re-enabled after disableSkillButton turned them off.
            foreach(var button in ComboSkillButtons)
            {
                button.IsEnabled = true;
            }
        }
        // Returns 0 when there is no attacker; AddComboSkillMenu treats 0 as a signal to start the
        // combo.
        return availableCount;
    }

    /// <summary>ゲージの値更新</summary>
    private void updateGauge(bool isAnimation)
    {
        var attacker = currentAttacker;
        if (attacker != null)
        {
            // Values always come from the current attacker, so the gauges switch when the attacker
            // changes.
            ComboGauge.SetValue(attacker.NowCP, attacker.MaxCP, isAnimation);
            SpecialSkillGauge.SetValue(attacker.NowSP, attacker.MaxSP, isAnimation);
            CpLabel.text = attacker.NowCP.ToString();
        }
    }

    /// <summary>ターゲットをしているか</summary>
    public BattleMember LockOnTarget { get { return lockOnTarget == null || lockOnTarget.IsAlive == false ? null : lockOnTarget; } }

    /// <summary>ターゲットを設定</summary>
    public void SetLockOnTarget(BattleMember target)
    {
        if (LockOnSight != null)
        {
            // A new, different target is locked only while the menu is open and it has a center
            // point. Passing null, or the target already locked, clears the lock, so tapping the
            // same target twice toggles it off.
            if (target != null && (LockOnTarget == null || LockOnTarget != target))
            {
                if (isShowAttackMenu && target.ViewObject.CenterTarget != null)
                {
                    lockOnTarget = target;
                    var tweenAlpha = LockOnSight.GetComponent<TweenAlpha>();
                    if (tweenAlpha != null)
                    {
                        tweenAlpha.PlayForward();
                    }
                }
            }
            else
            {
                lockOnTarget = null;
                var tweenAlpha = LockOnSight.GetComponent<TweenAlpha>();
                if (tweenAlpha != null)
                {
                    tweenAlpha.PlayReverse();
                }
            }
        }
    }
    /// <summary>ターゲットの解除</summary>
    public void ResetLockOnTarget()
    {
        SetLockOnTarget(null);
    }
    /// <summary>ターゲット位置更新</summary>
    private void updateLockOnTarget()
    {
        if (lockOnTarget != null)
        {
            if (lockOnTarget.IsAlive)
            {
                var target = lockOnTarget.ViewObject.CenterTarget;
                if (target != null)
                {
                    // Called every InBattle frame: the target's world position is projected
                    // through the battle camera into root UI space.
                    LockOnSight.transform.localPosition = Root.WorldToRootPosition(target.position, this.battleCamera.GetComponent<Camera>());
                }
            }
            else
            {
                // A target that dies is dropped, and the sight fades out.
                ResetLockOnTarget();
            }
        }
    }

    /// <summary>戦闘を一時停止する</summary>
    private void pause()
    {
        // Freezes the battle at TimeScale 0 while the config panel is open; configClosed restores
        // the speed.
        GameSystem.Instance.TimeScale = 0;
    }
    /// <summary>戦闘を再開する</summary>
    private void resume(bool isHighSpeed = false)
    {
        // 2 for high-speed combos, 1 otherwise.
        GameSystem.Instance.TimeScale = isHighSpeed ? 2 : 1;
    }

    /// <summary>設定パネルを開くボタンが押された</summary>
    public void ConfigOpenButtonClick()
    {
        pause();
        Root.AddBattleConfigPanel(configClosed);

        playSE("se_ok");
    }

    /// <summary>設定パネルが閉じられた</summary>
    private void configClosed()
    {
        resume(isAnimationHighSpeed);
    }

    /// <summary>オートバトル開始</summary>
    public void StartAutoBattleButtonClick()
    {
        if (AutoBattlePanel != null && battleData.IsPlayerBattle)
        {
            // Only during InBattle. If the menu is open, the player's picks are removed from the
            // last one down so indices stay valid, and an automatic combo starts immediately.
            if (currentState == State.InBattle)
            {
                GameSystem.Instance.SetEnableAutoBattle();
                GameSystem.Instance.SetSleepEnabled(false);
                if (isShowAttackMenu)
                {
                    hideAttackMenu();
                    for (var i = currentAttacker.ComboCount - 1; 0 <= i; i--)
                    {
                        currentAttacker.RemoveCombo(i);
                    }
                    currentAttacker.PrepareCombo(true);
                    startCombo();
                }

                playSE("se_ok");
            }
        }
    }
    /// <summary>オートバトル終了</summary>
    public void EndAutoBattleButtonClick()
    {
        if (AutoBattlePanel != null && battleData.IsPlayerBattle)
        {
            // Both auto flags are cleared, because isAutoBattle is true when either is set; the
            // change takes effect the next time updateAttacker checks isAutoBattle.
            GameSystem.Instance.SetDisableAutoBattle();
            GameSystem.Instance.SetDisableAutoExplore();
            GameSystem.Instance.SetSleepEnabled(true);

            playSE("se_ok");
        }

    }

    /// <summary>ダメージセルを追加</summary>
    public void AddDamageCell(BattleMember member, int value, bool isCritical = false, DamageType damageType = DamageType.None)
    {
        if (member != null && member.Data.IsView)
        {
            // Drops cells that Unity has already destroyed before counting.
            damageCells.RemoveAll(f => f == null);
            var target = member.ViewObject.CenterTarget;
            int index = 0;
            // Counts cells on the same target that are still in their starting phase; two such
            // cells give index 2 and a vertical offset of 140.
            foreach (var damageCell in damageCells)
            {
                var drawer = damageCell.GetComponent<DamageCell>();
                if (drawer != null && drawer.Target == target && drawer.IsBeginning)
                {
                    index++;
                }
            }
            var damageMark = AtlasImage.None;
            switch (damageType)
            {
                case DamageType.Break:      damageMark = AtlasImage.break_mark; break;
                case DamageType.Counter:    damageMark = AtlasImage.counter_mark; break;
            }
            // A critical hit adds the critical mark. The miss mark and the damage-type mark are
            // passed along for the cell to use.
            var cell = Root.AddDamageCell(target, value, DamageCellsParent, isCritical ? AtlasImage.critical_mark : AtlasImage.None, AtlasImage.miss_mark, 0, damageMark);
            if (cell != null)
            {
                cell.GetComponent<DamageCell>().CorrectY = index * 70;
                damageCells.Add(cell);
            }
        }
    }

    /// <summary>フェードパネル初期化</summary>
    private void initializeFadePanel()
    {
        if (this.FadePanel != null)
        {
            // White matches the overlay that covers the screen during the annihilation item's
            // effect.
            this.FadePanel.Initialize(Color.white);
            this.FadePanel.gameObject.SetActive(false);
        }
    }

    /// <summary>フェードアウト開始</summary>
    public void StartFadeOut(FadeFinishDelegate fadeFinishDelegate = null, float duration = 1f)
    {
        if (this.FadePanel != null)
        {
            this.FadePanel.gameObject.SetActive(true);
            // StartFadeOut covers the screen by calling FadePanel.FadeIn, and StartFadeIn reveals
            // it through FadeOut.
            this.FadePanel.FadeIn(fadeFinishDelegate, duration);
        }
    }
    /// <summary>フェードイン開始</summary>
    public void StartFadeIn(FadeFinishDelegate fadeFinishDelegate = null, float duration = 1f)
    {
        if (this.FadePanel != null)
        {
            this.FadePanel.gameObject.SetActive(true);
            this.FadePanel.FadeOut(fadeFinishDelegate, duration);
        }
    }
    /// <summary>フェード終了</summary>
    public void EndFade()
    {
        if (this.FadePanel != null)
        {
            // Hides the overlay, which also makes IsFadePanel false again.
            this.FadePanel.gameObject.SetActive(false);
        }
    }
}
