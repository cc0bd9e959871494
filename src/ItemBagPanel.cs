/*
 * Runs the bag screen. ItemBagPanel lists bag items and lets a tap take an item into the player's
 * hand or put it back. It also hosts an equipped-item list with a details view for unequipping.
 * HandItemDrawer shows the current hand item with Use, Remove and Put buttons and checks
 * playerData.HandItem every frame, so changes made elsewhere still reach its display, while
 * ItemBagListCell marks the cell that matches the hand item. When a use opens a hair, face or
 * personality change panel, the bag waits in Update for that panel to go away before refreshing,
 * and the type and sort pull-down choices are kept in static fields from Close to the next
 * Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ItemInfoDrawer))]
public class HandItemDrawer : AbstractWidget
{
    /// <summary>
    /// Looked up lazily on the first Reflesh; RequireComponent keeps the component on the same
    /// object.
    /// </summary>
    private ItemInfoDrawer itemInfoDrawer = null;

    /// <summary>
    /// True while a change panel opened by UseButtonClick is still referenced; ItemBagPanel polls
    /// this to know when to refresh.
    /// </summary>
    public bool IsShowPanel { get { return showPanel != null; } }
    private GameObject showPanel = null;
    /// <summary>
    /// Snapshot of the hand item from the last Reflesh, compared with the live value each frame.
    /// </summary>
    private ItemData item = default(ItemData);
    public bool IsShow { get { return isShow; } }
    /// <summary>
    /// Changes only when a TweenPosition is present, so without one the drawer always reports
    /// hidden.
    /// </summary>
    private bool isShow = false;

    public UIButton UseButton = null;
    public UIButton RemoveButton = null;
    public UIButton PutButton = null;

    private void Update()
    {
        // Put availability depends on the player's live state, so it is re-evaluated every frame
        // while the button is visible.
        if (PutButton != null && PutButton.gameObject.activeSelf)
        {
            PutButton.isEnabled = isEnablePutButton;
        }

        ItemData hand = playerData.HandItem;
        // A changed id or count means the hand item was swapped or consumed, e.g. a stack going
        // from 3 to 2 after a use, so the display is rebuilt.
        if (item.Id != hand.Id || item.Count != hand.Count)
        {
            Reflesh();
        }

        // Hides once the hand becomes empty while shown, for instance after the last unit is used.
        if (isShow && !hand.IsExist)
        {
            Hide();
        }
    }

    public void Show()
    {
        // Refreshes before sliding in so the tween reveals current data.
        Reflesh();
        TweenPosition tween = GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.PlayForward();
            isShow = true;
        }
    }

    public void Hide()
    {
        TweenPosition tween = GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.PlayReverse();
            isShow = false;
        }
    }

    /// <summary>
    /// Deactivates only after Hide; if Show was called since, isShow is true and the object stays
    /// active.
    /// </summary>
    public void AnimationFinished()
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }

    public void Reflesh()
    {
        item = playerData.HandItem;

        if (itemInfoDrawer == null)
        {
            itemInfoDrawer = GetComponent<ItemInfoDrawer>();
        }
        itemInfoDrawer.Initialize(item);

        if (UseButton != null)
        {
            // Use is shown only when the hand holds an item the player can use, and its label then
            // takes the item's own use text.
            bool active = isEnableUseButton;
            UseButton.gameObject.SetActive(active);
            if (active)
            {
                UILabel label = UseButton.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.text = item.UseButtonText;
                }
            }
        }

        if (RemoveButton != null)
        {
            bool active = isEnableRemoveButton;
            RemoveButton.gameObject.SetActive(active);
        }

        if (PutButton != null)
        {
            // Charge items never show the Put button; for other items it is shown and its enabled
            // state follows isEnablePutButton.
            bool active = !item.IsCharges;
            PutButton.gameObject.SetActive(active);
            if (active)
            {
                PutButton.isEnabled = isEnablePutButton;
            }
        }
    }

    private bool isEnableUseButton
    {
        get
        {
            return item.IsExist && playerData.IsUseItem(item.Item, true);
        }
    }

    /// <summary>
    /// Runs only when use is allowed. Barber items, the item with id 2501 and personality items
    /// open change panels kept in showPanel, and lunches start the eat action. Other items pass
    /// costume and fatigue checks before playerData.UseItem, or show an alert on failure. The
    /// drawer hides in every allowed case.
    /// </summary>
    public void UseButtonClick()
    {
        if (isEnableUseButton)
        {
            playSE("se_ok");

            ItemData hand = playerData.HandItem;
            if (hand.Type == ItemType.Barber)
            {
                showPanel = Root.AddHairChangePanel(playerData, playerData, 0, null);
            }
            else if (hand.Id == 2501u)
            {
                showPanel = Root.AddFaceChangePanel(playerData, playerData, 0, null);
            }
            else if (hand.Type == ItemType.Personality)
            {
                showPanel = Root.AddPersonalityChangePanel(hand.Item, playerData, 0, null);
            }
            else if (hand.IsLunch)
            {
                playerData.HumanObject.StartEatLunchAction();
            }
            else
            {
                string errorText = null;
                AbstractRoot.AlertType alertType = AbstractRoot.AlertType.Normal;
                // A non-null text from CheckCostumeError blocks the use; fatigue recovery items
                // are refused with a small alert unless IsFatigue80Per is true.
                if (hand.Type == ItemType.Costume)
                {
                    errorText = playerData.CheckCostumeError(hand.Id);
                }
                else if (hand.Type == ItemType.FatigueRecovery && !playerData.IsFatigue80Per)
                {
                    errorText = SystemText.ItemCanNotUse.GetText();
                    alertType = AbstractRoot.AlertType.Small;
                }
                if (errorText == null)
                {
                    playerData.UseItem(hand.Item);
                }
                else
                {
                    Root.AddAlertPanel(alertType, errorText, new AlertPanel.ButtonParam(SystemText.Back.GetText(), gameObject, "alertCloseButtonClick", true, AtlasImage.button_foot_green), null, true);
                }
            }
            Hide();
        }
    }

    private bool isEnableRemoveButton
    {
        get
        {
            // Removal needs the player view (IsView) and an item in hand.
            return playerData.IsView && item.IsExist;
        }
    }

    public void RemoveButtonClick()
    {
        if (isEnableRemoveButton)
        {
            playerData.HumanObject.RemoveHandItem();
            playSE("se_bagputaway");
            Hide();
        }
    }

    private bool isEnablePutButton
    {
        get
        {
            // Putting needs the player view and the human object's IsCanPutItemAction.
            return playerData.IsView && playerData.HumanObject.IsCanPutItemAction;
        }
    }

    public void PutButtonClick()
    {
        if (isEnablePutButton)
        {
            // Inside a Feed zone the zone's own action runs instead of a plain put.
            if (playerData.HumanObject.IsStayZoneTag(WorldData.Tag.Feed))
            {
                playerData.HumanObject.ZoneAction(WorldData.Tag.Feed);
            }
            else
            {
                playerData.HumanObject.StartPutItemAction();
            }
            Hide();
        }
    }

    public void CloseButtonClick()
    {
        playSE("se_cancel");
        Hide();
    }
}

/// <summary>
/// Bag list cell that marks itself when its item id equals the hand item's id.
/// </summary>
public class ItemBagListCell : ItemListCell
{
    [SerializeField]
    public GameObject haveCursor = null;

    public override void Initialize(ItemListPanel parentPanel, ItemData item)
    {
        base.Initialize(parentPanel, item);
        // Marks the cell right away so a freshly built list shows the current hand item.
        Reflesh();
    }

    public void Reflesh()
    {
        ItemData hand = playerData.HandItem;
        if (haveCursor != null)
        {
            // With a cursor object the mark is its visibility; without one the button is tinted
            // red for the hand item and white otherwise.
            haveCursor.SetActive(hand.IsExist && hand.Id == Item.Id);
        }
        else
        {
            Color color = hand.IsExist && hand.Id == Item.Id ? Color.red : Color.white;
            NGUIUtility.UIButtonChangeColor(gameObject, color, false);
        }
    }
}

public class ItemBagPanel : ItemPageListPanel
{
    /// <summary>
    /// Static, so the last pull-down choices survive between bag openings; written in Close and
    /// read in Initialize.
    /// </summary>
    private static ItemSortFlags saveTypePullDownValue;
    private static SortPullDownCategory saveSortPullDownValue;

    public TweenPosition selectItemPanel = null;
    public UILabel MoneyLabel = null;
    public HandItemDrawer HandItemDrawer = null;
    /// <summary>
    /// Set when a use opened a change panel; Update refreshes once the drawer stops reporting that
    /// panel, then clears the flag.
    /// </summary>
    private bool isShowPanel = false;

    public EquipItemListPanel EquipItemPanel = null;
    public UIPanel EquipItemDetailsPanel = null;
    public UIButton EquipItemRemoveButton = null;

    private void Start()
    {
        playSE("se_bag");
    }

    private void Update()
    {
        if (isShowPanel && !HandItemDrawer.IsShowPanel)
        {
            reflesh();
            isShowPanel = false;
        }
    }

    /// <summary>
    /// Pauses animals for the item view, builds the common parts and prepares the equipped list
    /// with its details view hidden. The saved filter and sort are assigned after base.initialize
    /// and before createCellList, so the first list already uses them.
    /// </summary>
    public void Initialize()
    {
        WorldData.PauseAllAnimals(WorldData.PauseMode.Item);
        addCommonParts(SystemText.Bag.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemSelectListNoCell.GetText());
        HandItemDrawer.Reflesh();

        EquipItemPanel.IsInitializedDepth = true;
        EquipItemPanel.Initialize(this);
        EquipItemDetailsPanel.gameObject.SetActive(false);

        base.initialize();
        RefleshMoneyLabel();

        typePullDownValue = saveTypePullDownValue;
        if (TypePullDown != null)
        {
            TypePullDown.value = typePullDownValue.GetLabelText();
        }
        sortPullDownValue = saveSortPullDownValue;
        if (SortPullDown != null)
        {
            SortPullDown.value = getSortPullDownText(sortPullDownValue);
        }
        createCellList();
    }

    protected override List<ItemData> getItemList()
    {
        // Keeps only items with the Bag attribute that match the current type filter.
        return playerData.FindBagItemList(it => it.Attribute == ItemAttribute.Bag && it.TestSortFlag(typePullDownValue));
    }

    /// <summary>
    /// Rebuilds both lists and the hand drawer after anything that may change holdings or
    /// equipment.
    /// </summary>
    private void reflesh()
    {
        RefleshCellList();
        EquipItemPanel.RefleshCellList();
        HandItemDrawer.Reflesh();
    }

    /// <summary>
    /// Saves the pull-down values, resumes the animals paused in Initialize and lets the human
    /// object update its hand item before closing.
    /// </summary>
    public override void Close()
    {
        saveTypePullDownValue = typePullDownValue;
        saveSortPullDownValue = sortPullDownValue;
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Item);
        playerData.HumanObject.UpdateHandItem();
        base.Close();
    }

    public override void CloseButtonClick()
    {
        playSE("se_bag");
        Close();
    }

    public void SpecialItemButtonClick()
    {
        Root.AddSpecialItemListPanel();
        playSE("se_ok");
    }

    /// <summary>
    /// Works as a toggle: selecting the item already in hand puts it away, and any other cell puts
    /// that item in hand and slides in the selected-item panel. Afterwards the drawer and every
    /// cell's mark are refreshed, so each entry in cellList needs an ItemBagListCell component.
    /// </summary>
    public override void SelectCell(ItemListCell selectCell)
    {
        base.SelectCell(selectCell);
        if (!playerData.HandItem.IsExist || playerData.HandItem.Id != selectCell.Item.Id)
        {
            selectItemPanel.gameObject.SetActive(true);
            selectItemPanel.PlayForward();
            playerData.SetHandItem(selectCell.Item, false);
            playSE("se_bagtakeout");
        }
        else
        {
            playerData.RemoveHandItem(false);
            playSE("se_bagputaway");
        }

        if (HandItemDrawer != null)
        {
            HandItemDrawer.Reflesh();
        }

        foreach (GameObject cellObject in cellList)
        {
            cellObject.GetComponent<ItemBagListCell>().Reflesh();
        }
    }

    /// <summary>
    /// Acts after the drawer handles the use. A lunch in hand closes the bag, and an open change
    /// panel defers the refresh to Update. Otherwise the selected-item panel slides out and the
    /// lists refresh at once.
    /// </summary>
    public void HandItemUseButtonClick()
    {
        HandItemDrawer.UseButtonClick();

        if (playerData.HandItem.IsLunch)
        {
            Close();
        }
        else if (HandItemDrawer.IsShowPanel)
        {
            isShowPanel = true;
        }
        else
        {
            selectItemPanel.PlayReverse();
            reflesh();
        }
    }

    public void HandItemRemoveButtonClick()
    {
        // Slides the panel out before removing, so it leaves even when removal is not allowed.
        selectItemPanel.PlayReverse();

        HandItemDrawer.RemoveButtonClick();
        reflesh();
    }

    public void EquipItemCloseButtonClock()
    {
        closeEquipItemDetailsPanel();
    }

    /// <summary>
    /// Hides the selected-item panel and shows the equipped item's details; the remove button is
    /// enabled only when isRemoveEquipItem allows it.
    /// </summary>
    public void OpenEquipItemDetailsPanel(ItemData item)
    {
        selectItemPanel.PlayReverse();

        if (EquipItemDetailsPanel != null)
        {
            EquipItemDetailsPanel.gameObject.SetActive(true);

            ItemInfoDrawer infoDrawer = EquipItemDetailsPanel.GetComponent<ItemInfoDrawer>();
            infoDrawer.Initialize(item);
        }

        if (EquipItemRemoveButton != null)
        {
            EquipItemRemoveButton.isEnabled = isRemoveEquipItem(item);
        }
    }

    private void closeEquipItemDetailsPanel()
    {
        EquipItemDetailsPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Empty items are never removable, costumes also need IsRemoveCostume, and any other existing
    /// item is removable.
    /// </summary>
    private bool isRemoveEquipItem(ItemData item)
    {
        if (item.IsExist)
        {
            if (item.Type == ItemType.Costume)
            {
                if (!playerData.IsRemoveCostume) return false;
            }
            return true;
        }
        return false;
    }

    public void EquipItemRemoveButtonClick()
    {
        // The item is read back from the details drawer, which holds the one last passed to
        // OpenEquipItemDetailsPanel.
        ItemInfoDrawer infoDrawer = EquipItemDetailsPanel.GetComponent<ItemInfoDrawer>();
        ItemData item = infoDrawer.Item;
        if (item.IsExist && isRemoveEquipItem(item))
        {
            if (item.Type == ItemType.Costume)
            {
                // The model reloads only when SetCostume(0) reports success.
                if (playerData.SetCostume(0))
                {
                    playerData.ViewObject.ReloadModel();
                }
            }
            else if (item.Type == ItemType.Accessory)
            {
                // The accessory record is found through the item's EffectValue; without a record
                // nothing is removed, but the lists still refresh and the details close.
                MasterAccessory accessory = Master.GetAccessoryRecord((uint)item.EffectValue);
                if (accessory != null)
                {
                    playerData.RemoveAccessory(accessory.Type);
                }
            }
            else if (item.Type == ItemType.FishingBait)
            {
                playerData.SetFishingBaitItem(0);
            }
            else if (item.Type == ItemType.MoveSpeed)
            {
                playerData.SetMoveSpeedItem(0);
            }
            reflesh();
            closeEquipItemDetailsPanel();
        }
    }

    public void SelectItemPanelClose()
    {
        // isEnableButtons comes from the base panel; when it is false the close request is
        // ignored.
        if (isEnableButtons)
        {
            selectItemPanel.PlayReverse();
            playSE("se_cancel");
        }
    }

    public void RefleshMoneyLabel()
    {
        if (MoneyLabel != null)
        {
            // Formats the player's money into the HaveMoneyFormat text.
            MoneyLabel.text = string.Format(SystemText.HaveMoneyFormat.GetText(), playerData.Money);
        }
    }
}
