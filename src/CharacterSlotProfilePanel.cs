/*
 * Shows one saved character slot, with its 3D model, profile info and weapon, and lets the player
 * change that slot's personality, hair style, hair color, costume, accessories, enchant and
 * weapon. Initialize must run first: it stores the slot's SlotPC and number, which every later
 * handler reads, starts the model load and shows the object groups for the chosen mode. Most
 * change buttons follow one pattern: play a sound, disable the model drawer, then open a
 * sub-panel, or the premium induction panel when the player is not premium. The sub-panel's
 * callback writes the change for this slot into WorldData.SaveData, saves, reloads the model or
 * info, and re-enables the drawer.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラプロフィールパネル.
/// </summary>
[RequireComponent(typeof(WeaponInfoDrawer))]
[RequireComponent(typeof(CharacterSlotInfoDrawer))]
[RequireComponent(typeof(HumanModelDrawer))]
public class CharacterSlotProfilePanel : AbstractPanel {
    /// <summary>
    /// モード.
    /// </summary>
    public enum Modes : int {
        /// <summary>
        /// 通常.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// カスタマイズ.
        /// </summary>
        Customize,
        /// <summary>
        /// 限定イベント用.
        /// </summary>
        LimitedEvent,
    }

    /// <summary>
    /// パネルのモード.
    /// </summary>
    private Modes mode = Modes.Normal;

    /// <summary>
    /// 決定時デリゲート.
    /// </summary>
    /// <param name="slotNo">A slot no.</param>
    public delegate void DecisionDelegate(int slotNo);

    /// <summary>
    /// 通常モードに含まれるオブジェクト.
    /// </summary>
    public GameObject[] NormalObjects;

    /// <summary>
    /// カスタマイズモードに含まれるオブジェクト.
    /// </summary>
    public GameObject[] CustomizeObjects;

    /// <summary>
    /// 限定イベントモードに含まれるオブジェクト.
    /// </summary>
    public GameObject[] LimitedEventObjects;

    /// <summary>
    /// メッセージテキスト.
    /// </summary>
    public UILabel MessageLabel;

    /// <summary>
    /// メッセージオブジェクト.
    /// </summary>
    public GameObject MessageObject;

    /// <summary>
    /// 決定ボタン.
    /// </summary>
    public UIButton DecisionButton;

    /// <summary>
    /// 通常モードかどうか.
    /// </summary>
    private bool isNormal {
        get { return this.mode == Modes.Normal; }
    }

    /// <summary>
    /// 外見カスタマイズモードかどうか.
    /// </summary>
    private bool isCustomize { 
        get { return this.mode == Modes.Customize; }
    }

    /// <summary>
    /// 限定イベントモードかどうか.
    /// </summary>
    private bool isLimitedEvent { 
        get { return this.mode == Modes.LimitedEvent; }
    }

    /// <summary>
    /// スロット番号.
    /// </summary>
    private int slotNo;
    /// <summary>
    /// スロットキャラ情報.
    /// </summary>
    private SaveInfo.SlotPC slotPC;

    /// <summary>
    /// ラップしたキャラデータ.
    /// </summary>
    private HumanData wrapHumanData { get { return WorldData.SaveData.GetSlotWrapHuman(this.slotNo); } }

    /// <summary>
    /// 情報描画.
    /// </summary>
    private CharacterSlotInfoDrawer _infoDrawer;
    /// <summary>
    /// 情報描画.
    /// </summary>
    private CharacterSlotInfoDrawer infoDrawer {
        // The component is looked up on first access and cached; while the cached value is null,
        // every access repeats the GetComponent lookup.
        get {
            if (this._infoDrawer == null) {
                this._infoDrawer = GetComponent<CharacterSlotInfoDrawer>();
            }
            return this._infoDrawer;
        }
    }

    /// <summary>
    /// 武器取得.
    /// </summary>
    private WeaponInfoDrawer _weaponInfoDrawer;
    /// <summary>
    /// 武器取得.
    /// </summary>
    private WeaponInfoDrawer weaponInfoDrawer {
        get {
            if (this._weaponInfoDrawer == null) {
                this._weaponInfoDrawer = GetComponent<WeaponInfoDrawer>();
            }
            return this._weaponInfoDrawer;
        }
    }

    /// <summary>
    /// パネルを初期化.
    /// </summary>
    /// <param name="slotNo">A slot no.</param>
    /// <param name="message">Message.</param>
    public void Initialize(Modes mode, SaveInfo.SlotPC slotPC, int slotNo, string message = null, DecisionDelegate decisionDelegate = null, CloseDelegate closeDelegate = null) {
        // Delegates and slot state are stored before base.initialize and reloadModel, because the
        // model load and the info refresh below read slotPC and slotNo.
        this.decisionDelegate = decisionDelegate;
        this.closeDelegate = closeDelegate;

        this.slotPC = slotPC;
        this.slotNo = slotNo;
        this.mode = mode;

        base.initialize();
        addCommonParts(SystemTextExt.GetText(SystemText.CharacterSlot));

        // reloadModel disables the drawer and shows the loading panel; modelLoaded re-enables the
        // drawer and removes the loading panel when the load completes.
        reloadModel();

        RefleshInfoDrawer();

        // A null message leaves the label text null and hides the message object, so the message
        // area appears only when a message is passed.
        if (this.MessageLabel != null) {
            this.MessageLabel.text =  message;
        }
        if (this.MessageObject != null) {
            this.MessageObject.SetActive(message != null);
        }

        // Each group is active only when its mode is selected; for example, with Modes.Customize
        // the CustomizeObjects are shown and the Normal and LimitedEvent groups are hidden. Null
        // array entries are skipped.
        foreach (GameObject modeObject in this.NormalObjects) {
            if (modeObject != null) {
                modeObject.SetActive(this.isNormal);
            }
        }
        foreach (GameObject modeObject in this.CustomizeObjects) {
            if (modeObject != null) {
                modeObject.SetActive(this.isCustomize);
            }
        }
        foreach (GameObject modeObject in this.LimitedEventObjects) {
            if (modeObject != null) {
                modeObject.SetActive(this.isLimitedEvent);
            }
        }
        // The decision button is shown only when Initialize received a decision delegate, since
        // DecisionButtonClick has nothing else to report the slot to.
        if (this.DecisionButton != null) {
            this.DecisionButton.gameObject.SetActive(this.decisionDelegate != null);
        }
    }

    /// <summary>
    /// 情報更新.
    /// </summary>
    public void RefleshInfoDrawer() {
        // Slot info is drawn from slotPC, but the weapon comes from the slot's wrapped HumanData;
        // when the slot has no wrapped human, WeaponData.None is drawn instead.
        if (this.infoDrawer != null) {
            this.infoDrawer.Initialize(this.slotPC);
        }
        if (this.weaponInfoDrawer != null) {
            HumanData human = WorldData.SaveData.GetSlotWrapHuman(this.slotNo);
            WeaponData weapon;
            if (human != null) {
                weapon = human.Weapon;
            } else {
                weapon = WeaponData.None;
            }
            this.weaponInfoDrawer.Initialize(weapon);
        }
    }

    /// <summary>
    /// アラート閉じるボタン処理.
    /// </summary>
    protected override void alertCloseButtonClick() {
        // Re-enables the model after the base class has handled the alert.
        base.alertCloseButtonClick();
        this.setEnabledModel(true);
    }

    /// <summary>
    /// プレミアム誘導閉じた時点での処理.
    /// </summary>
    private void premiumPanelClosed() {
        // Undoes the setEnabledModel(false) done by the button click that opened the premium
        // induction panel.
        this.setEnabledModel(true);
    }

    #region モデル描画

    /// <summary>
    /// モデル描画.
    /// </summary>
    private HumanModelDrawer _modelDrawer;
    /// <summary>
    /// モデル描画.
    /// </summary>
    private HumanModelDrawer modelDrawer {
        get {
            if (this._modelDrawer == null) {
                this._modelDrawer = GetComponent<HumanModelDrawer>();
            }
            return this._modelDrawer;
        }
    }

    /// <summary>
    /// モデルを読み込んで描画.
    /// </summary>
    private void loadModel() {
        if (this.modelDrawer != null) {
            // modelLoaded is passed as the completion callback, so the drawer is re-enabled and
            // the loading panel removed only after this asynchronous load finishes.
            this.modelDrawer.Initialize(this.slotPC.Appearance, this.costumeId, this.accessory, this.slotPC.Prof.GetFaceBaseType, this.slotPC.Prof.GetFacePartsType, this.modelLoaded);
        }
    }

    /// <summary>
    /// モデルロード完了時に呼ばれる処理.
    /// </summary>
    private void modelLoaded(AnimalModelDrawer drawer) {
        // Pairs with reloadModel: it undoes both the disabled drawer and the loading panel that
        // reloadModel set up.
        this.setEnabledModel(true);
        this.removeNowLoadingPanel();
    }

    /// <summary>
    /// モデルを読み込んで再描画.
    /// </summary>
    private void reloadModel() {
        // The drawer is disabled before the load starts and the loading panel is added afterwards;
        // the costume part of the info is refreshed right away from the updated slot data.
        this.setEnabledModel(false);
        this.loadModel();
        this.addNowLoadingPanel();

        if (this.infoDrawer != null) {
            this.infoDrawer.RefleshCostumeInfo();
        }
    }

    /// <summary>
    /// モデル描画スクリプトの有効設定.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    private void setEnabledModel(bool enabled) {
        if (this.modelDrawer != null) {
            this.modelDrawer.SetEnabled(enabled);
        }
    }

    #endregion

    #region 決定

    /// <summary>
    /// 決定ボタンを押した時の処理.
    /// </summary>
    public void DecisionButtonClick() {
        // The delegate is cleared after it is called, so later clicks that reach this method do
        // not call it again; Close runs whether or not a delegate was set.
        this.playSE("se_ok");
        if (this.decisionDelegate != null) {
            this.decisionDelegate(this.slotNo);
            this.decisionDelegate = null;
        }
        this.Close();
    }

    private DecisionDelegate decisionDelegate;

    #endregion

    #region 性格変更

    /// <summary>
    /// 性格変更ボタンを押した時の処理.
    /// </summary>
    public void PersonalityChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);

        // Uses the item record of type Personality returned by Master.Item.Find. Unlike the other
        // customization buttons, this path is not gated by premium status.
        MasterItem item = Master.Item.Find(delegate (MasterItem record) {
            return record.Type == ItemType.Personality;
        });
        Root.AddPersonalityChangePanel(item, this.playerData, this.slotNo, this.personalityChangeFinished);
    }

    /// <summary>
    /// 性格個性終わった時の処理.
    /// </summary>
    private void personalityChangeFinished() {
        // A personality change affects only profile info, so the info is redrawn and the model is
        // not reloaded.
        this.setEnabledModel(true);
        this.RefleshInfoDrawer();
    }

    #endregion

    #region 髪形

    /// <summary>
    /// 髪形ボタンを押した時の処理.
    /// </summary>
    public void HairStyleChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        // Non-premium players get the induction panel instead, and premiumPanelClosed re-enables
        // the model when it closes.
        if (PremiumData.IsPremium) {
            Root.AddHairChangePanel(this.playerData, null, this.slotNo, this.hairChangeFinished);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 髪形を変更し終わった時の処理.
    /// </summary>
    private void hairChangeFinished() {
        // Calls loadModel rather than reloadModel, so no loading panel is added. The drawer
        // disabled by the button click stays off until modelLoaded re-enables it.
        this.loadModel();
    }

    #endregion

    #region 髪色

    /// <summary>
    /// 髪色ボタンを押した時の処理.
    /// </summary>
    public void HairColorChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            // No current item is passed (ItemData.None). selectedHairColor handles a pick and
            // selectHairColorClosed handles closing the chooser.
            Root.AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes.HairColor, this.slotPC, ItemData.None, this.selectedHairColor, this.selectHairColorClosed);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した染料を使って髪色をいい感じに.
    /// </summary>
    private void selectedHairColor(ItemData item) {
        // One dye is consumed only when the item exists, is a dye and would change the color. For
        // example, if the slot's CustomHairColor already equals the dye's EffectValue, nothing is
        // spent and the model is simply re-enabled.
        if (item.IsExist && item.IsDye && this.slotPC.Appearance.CustomHairColor != item.EffectValue) {
            this.playerData.AddItem(item.Id, -1);
            WorldData.SaveData.SetSlotHairColor(this.slotNo, item.EffectValue);
            WorldData.SavePC(false, true);
            this.reloadModel();
            return;
        } else {
            this.setEnabledModel(true);
        }
    }

    /// <summary>
    /// 染料選択を閉じた時に髪色を変えるにあたってか関わっていた描画系を有効にして回る.
    /// </summary>
    private void selectHairColorClosed() {
        // The drawer is re-enabled here only if its model is loaded; otherwise modelLoaded
        // re-enables it when the reload started by selectedHairColor finishes.
        if (this.modelDrawer.IsLoadedModel) {
            this.setEnabledModel(true);
        }
    }

    #endregion

    #region 衣装

    /// <summary>
    /// 衣装ID.
    /// </summary>
    private uint costumeId { get { return this.slotPC.CostumeId; } }
    /// <summary>
    /// 衣装描画用マスターデータ.
    /// </summary>
    private MasterCostume costume { get { return Master.GetCostumeRecord(this.costumeId); } }

    /// <summary>
    /// 衣装ボタンを押した時の処理.
    /// </summary>
    public void CostumeChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            // The currently worn costume item is passed as preselected. No close delegate is
            // given, so selectedCostume is the path that re-enables or reloads the model.
            Root.AddCharacterSlotCostumeChangePanel(CharacterSlotCostumeChangePanel.Modes.Costume, this.slotPC, new ItemData(this.slotPC.CostumeItemId, 1), this.selectedCostume);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した衣装で着せ替え画面.
    /// </summary>
    private void selectedCostume(ItemData item) {
        // If the same item is picked, the model is only re-enabled. A non-existent item unequips
        // the costume (id 0). An existing item is applied only if it is a costume the player owns,
        // in which case one is consumed. In every case where the id differs, the save is written
        // and the model reloaded.
        if (this.slotPC.CostumeItemId != item.Id) {
            if (item.IsExist) {
                if (item.IsCostume && this.playerData.IsHaveItem(item.Id)) {
                    this.playerData.AddItem(item.Id, -1);
                    WorldData.SaveData.SetSlotCostume(this.slotNo, item.Id);
                }
            } else {
                WorldData.SaveData.SetSlotCostume(this.slotNo, 0);
            }
            WorldData.SavePC(false, true);
            this.reloadModel();
            return;
        } else {
            this.setEnabledModel(true);
        }
    }

    #endregion


    #region アクセサリー

    /// <summary>
    /// アクセサリ装備.
    /// </summary>
    private AccessoryData accessory {
        get { return this.slotPC.Accessory; }
    }
    /// <summary>
    /// 現在の眼鏡アクセサリ.
    /// </summary>
    private UInt32 currentGlass {
        // These getters give the id currently equipped in each accessory slot; it is passed to the
        // chooser as the preselected item.
        get { return this.slotPC.Accessory.GetCurrentEquip(AccessoryType.Glass); }
    }
    /// <summary>
    /// 現在の肩アクセサリ.
    /// </summary>
    private UInt32 currentShoulder {
        get { return this.slotPC.Accessory.GetCurrentEquip(AccessoryType.Shoulder); }
    }
    /// <summary>
    /// 現在の頭アクセサリ.
    /// </summary>
    private UInt32 currentHead {
        get { return this.slotPC.Accessory.GetCurrentEquip(AccessoryType.Head); }
    }
    /// <summary>
    /// 現在の腰アクセサリ.
    /// </summary>
    private UInt32 currentHip {
        get { return this.slotPC.Accessory.GetCurrentEquip(AccessoryType.Hip); }
    }

    /// <summary>
    /// アクセサリモデルを再描画.
    /// </summary>
    private void reloadAccessoryModel() {
        // Only the accessory models are reloaded on the current costume, and only the accessory
        // info is refreshed. Unlike reloadModel, this neither disables the drawer nor adds a
        // loading panel.
        if (this.modelDrawer != null) {
            this.modelDrawer.LoadAccessoryModel(this.costume, this.accessory);
        }

        if (this.infoDrawer != null) {
            this.infoDrawer.RefleshAccessoryInfo();
        }
    }

    /// <summary>
    /// 眼鏡ボタンを押した時の処理.
    /// </summary>
    public void GlassChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            // The selection callback maps the chosen item back to AccessoryType.Glass through
            // selectedGlass; the shoulder, head and hip buttons below do the same with their own
            // types.
            Root.AddCharacterSlotCostumeChangePanel(
                CharacterSlotCostumeChangePanel.Modes.Glass, this.slotPC, new ItemData(this.currentGlass, 1),
                this.selectedGlass);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した眼鏡.
    /// </summary>
    private void selectedGlass(ItemData item) {
        this.selectedAccessory(AccessoryType.Glass, item);
    }

    /// <summary>
    /// 肩アクセサリーボタンを押した時の処理.
    /// </summary>
    public void ShoulderChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            Root.AddCharacterSlotCostumeChangePanel(
                    CharacterSlotCostumeChangePanel.Modes.Shoulder, this.slotPC, new ItemData(this.currentShoulder, 1),
                    this.selectedShoulder);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した肩アクセサリー.
    /// </summary>
    private void selectedShoulder(ItemData item) {
        this.selectedAccessory(AccessoryType.Shoulder, item);
    }

    /// <summary>
    /// 頭アクセサリーボタンを押した時の処理.
    /// </summary>
    public void HeadChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            Root.AddCharacterSlotCostumeChangePanel(
                CharacterSlotCostumeChangePanel.Modes.Head, this.slotPC, new ItemData(this.currentHead, 1),
                this.selectedHead);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した頭アクセサリー.
    /// </summary>
    private void selectedHead(ItemData item) {
        this.selectedAccessory(AccessoryType.Head, item);
    }

    /// <summary>
    /// 腰アクセサリーボタンを押した時の処理.
    /// </summary>
    public void HipChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            Root.AddCharacterSlotCostumeChangePanel(
                CharacterSlotCostumeChangePanel.Modes.Hip, this.slotPC, new ItemData(this.currentHip, 1), 
                this.selectedHip);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// 選択した腰アクセサリー.
    /// </summary>
    private void selectedHip(ItemData item) {
        this.selectedAccessory(AccessoryType.Hip, item);
    }

    /// <summary>
    /// 選択したアクセサリー.
    /// </summary>
    /// <param name="type">A type.</param>
    /// <param name="item">Item.</param>
    private void selectedAccessory(AccessoryType type, ItemData item) {
        // Same rules as selectedCostume, but with no item-type check: a different owned item
        // consumes one and is equipped, and a non-existent item clears the slot (id 0). The drawer
        // is re-enabled in every branch, because reloadAccessoryModel does not re-enable it.
        if (this.slotPC.Accessory.GetCurrentEquip(type) != item.Id) {
            if (item.IsExist) {
                if (this.playerData.IsHaveItem(item.Id)) {
                    this.playerData.AddItem(item.Id, -1);
                    WorldData.SaveData.SetSlotAccessory(this.slotNo, type, item.Id);
                }
            } else {
                WorldData.SaveData.SetSlotAccessory(this.slotNo, type, 0);
            }
            WorldData.SavePC(false, true);
            this.reloadAccessoryModel();
        }
        this.setEnabledModel(true);
    }

    #endregion

    #region エンチャ

    /// <summary>
    /// エンチャボタン押した時の処理.
    /// </summary>
    public void EnchantChangeButtonClick() {
        this.playSE("se_ok");
        this.setEnabledModel(false);
        if (PremiumData.IsPremium) {
            Root.AddEnchantChangeListPanel(null, this.slotNo, this.enchantChangeFinished);
        } else {
            Root.AddPremiumPanel(PremiumPanel.Mode.Induction, this.premiumPanelClosed);
        }
    }

    /// <summary>
    /// エンチャ変更終わった時の処理.
    /// </summary>
    private void enchantChangeFinished() {
        // Re-applies the slot's current Enchant value through SetEnchant before redrawing the
        // enchant info; the model is not reloaded.
        this.slotPC.SetEnchant(this.slotPC.Enchant);
        if (this.infoDrawer != null) {
            this.infoDrawer.RefleshEnchantInfo();
        }
        this.setEnabledModel(true);
    }

    #endregion

    #region 武器

    /// <summary>
    /// 武器ボタンを押した時の処理.
    /// </summary>
    public void WeaponSelectButtonClick() {
        // Nothing happens, not even the sound, when the slot has no wrapped human. This button has
        // no premium gate, and the model is disabled only after the list panel is added.
        HumanData human = this.wrapHumanData;
        if (human != null) {
            this.playSE("se_ok");
            Root.AddCharacterSlotWeaponChangeListPanel(this.slotPC, human.Weapon, this.weaponSelected, this.weaponChangeClosed);
            this.setEnabledModel(false);
        }
    }

    /// <summary>
    /// 選択した武器.
    /// </summary>
    /// <param name="weaponId">A weapon identifier.</param>
    private void weaponSelected(uint weaponId) {
        HumanData human = this.wrapHumanData;
        if (human != null) {
            // The chosen id is looked up in the user's weapon list, and a WeaponData.Clone of the
            // match replaces every weapon on the slot's human. The info is redrawn even when no
            // match is found.
            WeaponData userWeapon = (User.Weapon == null) ? WeaponData.None : User.Weapon.Find(
                delegate(WeaponData candidate) {
                    return candidate.WeaponId == weaponId;
                }
            );
            if (userWeapon.IsExist) {
                WeaponData weapon = WeaponData.Clone(userWeapon);
                human.RemoveWeaponAll();
                human.AddWeapon(weapon);
            }
        }
        this.RefleshInfoDrawer();
    }

    /// <summary>
    /// 武器選択閉じた時の処理.
    /// </summary>
    private void weaponChangeClosed() {
        this.setEnabledModel(true);
    }

    #endregion
}
