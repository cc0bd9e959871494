/*
 * Lets the player preview and choose costume and accessory items for a HumanData target. The
 * pending choice lives in costumeItemId and a separate AccessoryData, and is written to the target
 * only when the decision button is pressed. Initialize lists the equippable bag items plus
 * everything currently worn, sorted by id, then loads the preview model. SelectCell equips or
 * unequips the tapped item and reloads the preview, and the decision button is enabled only while
 * the choice differs from the target.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 服変更ボタン押したら出てくるパネル
/// </summary>
[RequireComponent(typeof(HumanModelDrawer))]
public class CostumeChangePanel : CostumeListPanel {
    /// <summary>
    /// 変更対象.
    /// </summary>
    private HumanData target;
    /// <summary>
    /// 現在選択している服ID.
    /// </summary>
    private uint costumeItemId;
    /// <summary>
    /// 現在選択しているアクセサリ.
    /// </summary>
    private AccessoryData accessory;
    /// <summary>
    /// 決定ボタン.
    /// </summary>
    public UIButton DecisionButton;
    /// <summary>
    /// 服ID.
    /// </summary>
    private uint costumeId { 
        // Item id 0 means no costume item is chosen, so the target's default costume is shown;
        // otherwise the item is mapped to a costume id for the target's sex.
        get {
            if (this.costumeItemId != 0) {
                return CostumeData.GetItemCostumeId(this.costumeItemId, this.target.Sex);
            }
            return this.target.DefaultCostumeId;
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private new void Update() {
        // Polls every frame: once the model reports loaded during a loading state, the drawer is
        // enabled and the loading panel removed. This is the step that ends loading, since
        // modelLoaded here only plays a pose.
        if (this.isNowLoading && this.modelDrawer != null && this.modelDrawer.IsLoadedModel) {
            this.setEnabledModel(true);
            this.removeNowLoadingPanel();
        }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize(HumanData target, CloseDelegate closeDelegate = null) {
        this.target = target;
        this.costumeItemId = target.CurrentCostumeItemId;
        // Edits go to this separate AccessoryData; isChanged and DecisionButtonClick compare it
        // against the target's accessories.
        this.accessory = new AccessoryData(target.Accessory);

        List<ItemData> itemList = this.playerData.FindBagItemList(delegate (ItemData item) {
            return (item.IsCostume || item.IsAccessory) && this.IsCanEquip(item);
        });

        // 現在身につけている装備は絶対必要.
        ItemData currentItem = new ItemData(target.CurrentCostumeItemId, 1);
        // Items currently worn are added to the list even when they are not in the bag, so they
        // can be shown as equipped and unequipped.
        if (currentItem.IsExist) {
            ItemListPanel.addItemList(itemList, currentItem.Id, currentItem.Count);
        }
        foreach (AccessoryType type in AccessoryTypeExt.Types) {
            currentItem = new ItemData(target.GetCurrentAccessory(type), 1);
            if (currentItem.IsExist) {
                ItemListPanel.addItemList(itemList, currentItem.Id, currentItem.Count);
            }
        }

        // Sorts by ascending item id.
        itemList.Sort(delegate (ItemData x, ItemData y) {
            return (int)x.Id - (int)y.Id;
        });
        this.Initialize(itemList, SystemTextExt.GetText(SystemText.CostumeChangeTitle), closeDelegate: closeDelegate);
        
        this.setNoCellLabelText(SystemTextExt.GetText(SystemText.ItemSelectListNoCell));

        this.refleshDecisionButton();

        loadModel();
    }

    /// <summary>
    /// アイテムリストを取得.
    /// </summary>
    /// <returns>The item list.</returns>
    protected override List<ItemData> getItemList() {
        List<ItemData> itemList = new List<ItemData>();

        itemList.AddRange(base.getItemList());

        return itemList;
    } 

    /// <summary>
    /// 装備できる服かどうか.
    /// </summary>
    public bool IsCanEquip(ItemData item) {
        if (item.IsCostume) {
            if (this.target.IsCanEquipCostume(item.Id)) {
                return true;
            }
        }
        // アクセサリ
        else if (item.IsAccessory) {
            if (this.target.IsCanEquipAccessory(item.Id)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// セル選択.
    /// </summary>
    public override void SelectCell(ItemListCell selectCell) {
        base.SelectCell(selectCell);
        ItemData item = selectCell.Item;
        // Tapping an unequipped item equips it, replacing the costume or the accessory of its
        // type. Tapping an equipped item clears that slot to 0. Either way the cells and the
        // decision button are refreshed; non-existent items are ignored.
        if (item.IsExist) {
            //装備し直し
            if (!this.IsSelected(item)) {
                if (item.IsCostume) {
                    if (item.Id != this.costumeItemId) {
                        this.costumeItemId = item.Id;
                        this.reloadModel();
                    }
                } else if (item.IsAccessory) {
                    AccessoryType accessoryType = item.GetAccessoryType();
                    if (item.Id != this.accessory.GetCurrentEquip(accessoryType)) {
                        this.accessory.SetEquip(accessoryType, item.Id);
                        this.reloadAccessory();
                    }
                }
            }
            // 未装備にする
            else {
                if (item.IsCostume) {
                    this.costumeItemId = 0;
                    this.reloadModel();
                } else if (item.IsAccessory) {
                    this.accessory.SetEquip(item.GetAccessoryType(), 0);
                    this.reloadAccessory();
                }
            }
            this.RefleshCellList();
            this.refleshDecisionButton();
        }
    }

    /// <summary>
    /// 装備中かどうか.
    /// </summary>
    public override bool IsSelected(ItemData item) {
        // Non-existent items count as selected.
        if (!item.IsExist) {
            return true;
        }
        if (item.IsCostume && item.Id == this.costumeItemId) {
            return true;
        }
        if (item.IsAccessory && item.Id == this.accessory.GetCurrentEquip(item.GetAccessoryType())) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 変更したかどうか.
    /// </summary>
    private bool isChanged {
        get {
            // Returns true on the first difference, whether in the costume item or in any
            // accessory type.
            if (this.target.CurrentCostumeItemId != this.costumeItemId) {
                return true;
            }
            foreach (AccessoryType type in AccessoryTypeExt.Types) {
                uint value = this.accessory.GetCurrentEquip(type);
                if (this.target.GetCurrentAccessory(type) != value) {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 決定ボタンのリフレッシュ.
    /// </summary>
    private void refleshDecisionButton() {
        if (this.DecisionButton != null) {
            this.DecisionButton.isEnabled = this.isChanged;
        }
    }

    #region 決定外す

    /// <summary>
    /// 決定完了.
    /// </summary>
    public void DecisionButtonClick() {
        playSE("se_ok");
        //キャラに着せ替え設定
        if (this.target.CurrentCostumeItemId != this.costumeItemId) {
            // When the costume check reports an error, an alert is shown and the model disabled,
            // and nothing is applied, accessories included; alertCloseButtonClick re-enables the
            // model.
            string error = this.target.CheckCostumeError(this.costumeItemId);
            if(error != null){
                // visibleをいじらないと描画が変わらない。
                Root.AddAlertPanel(AbstractRoot.AlertType.Normal, error, new AlertPanel.ButtonParam(SystemTextExt.GetText(SystemText.Back), this.gameObject, "alertCloseButtonClick"), null);
                this.setEnabledModel(false);
                return;
            }
            this.target.SetCostume(this.costumeItemId);
        }

        // Only accessory types that differ from the target are written.
        foreach (AccessoryType type in AccessoryTypeExt.Types) {
            uint value = this.accessory.GetCurrentEquip(type);
            if (this.target.GetCurrentAccessory(type) != value) {
                this.target.SetAccessory(type, value);
            }
        }

        // When the target is in view, its in-world hand item and model are refreshed so the new
        // outfit appears.
        if (this.target.IsView) {
            this.target.HumanObject.UpdateHandItem();
            this.target.HumanObject.ReloadModel();
        }
        this.Close();
    }


    /// <summary>
    /// アラートを閉じる.
    /// </summary>
    protected override void alertCloseButtonClick() {
        base.alertCloseButtonClick();
        this.setEnabledModel(true);
    }

    #endregion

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
            this.modelDrawer.Initialize(this.target.Appearance, this.costumeId, this.accessory, this.target.Profile.GetFaceBaseType, this.target.Profile.GetFacePartsType, this.modelLoaded);
        }
    }

    /// <summary>
    /// モデルロード完了時に呼ばれる処理.
    /// </summary>
    private void modelLoaded(AnimalModelDrawer drawer) {
        // Only plays the pose; the drawer is enabled and the loading panel removed by Update.
        if(drawer != null) {
            drawer.PlayGachaPoseMotion();
        }
    }

    /// <summary>
    /// モデルを読み込んで再描画.
    /// </summary>
    private void reloadModel() {
        this.setEnabledModel(false);
        this.loadModel();
        this.addNowLoadingPanel();
    }

    /// <summary>
    /// アクセサリモデルを再描画.
    /// </summary>
    private void reloadAccessory() {
        if (this.modelDrawer != null) {
            MasterCostume costume = Master.GetCostumeRecord(this.costumeId);
            // Accessories are reloaded only when a costume record exists for the current costume
            // id; the loading panel added here is removed by Update.
            if (costume != null) {
                this.modelDrawer.LoadAccessoryModel(costume, this.accessory);
                this.addNowLoadingPanel();
            }
        }
    }

    /// <summary>
    /// モデル描画スクリプトの有効設定.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    private void setEnabledModel(bool enabled) {
        if (this.modelDrawer != null) {
            this.modelDrawer.enabled = enabled;
        }
    }

    #endregion

    /// <summary>
    /// ソートフラグの配列.
    /// </summary>
    private ItemSortFlags[] flagArray = new ItemSortFlags[]{ItemSortFlags.All, ItemSortFlags.Costume, ItemSortFlags.Fitment};
    /// <summary>
    /// お洒落タイプのソートフラグ一覧取得.
    /// </summary>
    /// <value>The type sort flag array.</value>
    protected override ItemSortFlags[] typeSortFlagArray { get { return this.flagArray; } }
}
