/*
 * Lists the bag items that can be turned in for the given point type, 25 cells per page. Selecting
 * a cell works out how many of that item fit under the 99999 point ceiling and opens an
 * ItemDeliveryConfirmPanel. When that panel confirms, the list forwards the item to its own
 * delegate and closes. Animals stay paused while the list is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemDeliveryListPanel : ItemPageListPanel
{
    public UILabel JobPointLocalLabel = null;
    public UILabel JobPointTotalLabel = null;

    protected override int cellLimit { get { return 25; } }

    /// <summary>
    /// Holds the open confirm panel; while it is set, further selections only record selectCell.
    /// </summary>
    GameObject confirmPanel = null;
    private ItemPointType pointType;
    private DeliveryDelegate deliveryDelegate;
    
    private void Start()
    {
        playSE("se_winopen");
    }

    public void Initialize(ItemPointType pointType, DeliveryDelegate deliveryDelegate)
    {
        this.pointType = pointType;
        this.deliveryDelegate = deliveryDelegate;

        WorldData.PauseAllAnimals(WorldData.PauseMode.Item);
        // Point labels and common parts are set up only for Delivery; other point types skip them.
        if (pointType == ItemPointType.Delivery)
        {
            EarnedPoints jobPoint = playerData.JobPoint;
            if (JobPointLocalLabel != null)
            {
                JobPointLocalLabel.text = string.Format(SystemText.PointLocalFormat.GetText(), jobPoint == null ? 0 : jobPoint.Local);
            }
            if (JobPointTotalLabel != null)
            {
                JobPointTotalLabel.text = string.Format(SystemText.PointTotalFormat.GetText(), jobPoint == null ? 0 : jobPoint.Total);
            }
            addCommonParts(SystemText.TitleItemDelivery.GetText(), true, true);
        }
        setNoCellLabelText(SystemText.ItemListNoCell.GetText());
        base.initialize();
        createCellList();
    }

    protected override List<ItemData> getItemList()
    {
        // Keeps items that IsCanDelivery allows for this point type and that match the type
        // filter.
        return playerData.FindBagItemList(it => it.IsCanDelivery(pointType) && it.TestSortFlag(typePullDownValue));
    }

    public override void Close()
    {
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Item);
        base.Close();
    }

    public override void SelectCell(ItemListCell selectCell)
    {
        this.selectCell = selectCell;
        if (confirmPanel == null)
        {
            ItemData item = selectCell.Item;
            float magnitude = playerData.JobPointMagnitude;
            int selectMax;
            int nowPoint = pointType == ItemPointType.Amber ? playerData.CountItem(AreaRoot.AmberItemId) : playerData.JobPointLocal;
            // Room left under 99999, never negative.
            int room = UnityUtility.Range(0, 99999, 99999 - nowPoint);
            if (room > 0)
            {
                selectMax = playerData.CountItem(item.Id);
                float eachPoint = item.Point * magnitude;
                // For example, holding 99900 points leaves a room of 99; at 10 per unit a stack of
                // 20 totals 200, which is over the room, so selectMax becomes ceil(9.9) = 10.
                int totalPoint = UnityUtility.FloatToInt(UnityUtility.MultipleFloat(eachPoint, selectMax));
                // When the whole stack would exceed that room, the count is cut to the room
                // divided by the unit value, rounded up. The confirm panel then caps the points at
                // that room.
                if (totalPoint > room)
                {
                    selectMax = Mathf.CeilToInt(UnityUtility.DivisionFloat(room, eachPoint));
                }
            }
            else
            {
                // No room gives a selectMax of 0, which the confirm panel shows as undeliverable.
                selectMax = 0;
            }
            confirmPanel = Root.AddItemDeliveryConfirmPanel(item, magnitude, selectMax, nowPoint, room, confirmDeliveryFinished);
        }
    }

    private void confirmDeliveryFinished(ItemData item)
    {
        // Cleared first so the list no longer counts a panel as open; the list's delegate is then
        // called at most once before closing.
        confirmPanel = null;
        if (deliveryDelegate != null)
        {
            deliveryDelegate(item);
            deliveryDelegate = null;
        }
        Close();
    }

    public delegate void DeliveryDelegate(ItemData item);
}
