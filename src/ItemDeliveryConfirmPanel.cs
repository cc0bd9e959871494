/*
 * Confirms handing over an item stack for points: in Amber mode the items are sold for amber,
 * otherwise they are delivered for job points. Initialize stores the item, rate and limits and
 * starts the count at 1, or at 0 when nothing may be delivered. The count lives in the item's own
 * Count field, so the item passed to the delegate carries the chosen quantity. The number input
 * panel and the All button change the count, each change redraws every label through
 * updateConfirmPanel, and delivering calls the delegate once and closes.
 */
using System;
using UnityEngine;

public class ItemDeliveryConfirmPanel : AbstractPanel
{
    public UILabel PointLabel = null;
    public UILabel NumLabel = null;
    public UILabel PointNameLabel = null;
    
    public UILabel NowPointTitleLabel = null;
    public UILabel NowPointLabel = null;
    public UILabel AfterPointTitleLabel = null;
    public UILabel AfterPointLabel = null;
    public UILabel WarningLabel = null;
    public UIButton DeliveryButton = null;
    public GameObject NumButtonObject = null;
    public GameObject AllButtonObject = null;

    private ItemData item = default(ItemData);
    /// <summary>
    /// Backed by item.Count, so every change here is part of the item handed to deliveryDelegate.
    /// </summary>
    private int selectNum
    {
        get { return item.Count; }
        set { item.Count = value; }
    }
    private int now = 0;
    private int totalMax = 0;
    private bool isAmber { get { return item.PointType == ItemPointType.Amber; } }
    private float magnitude = 1.0f;
    /// <summary>
    /// Value of one unit after the job point magnitude, e.g. Point 10 at magnitude 1.5 gives 15.
    /// </summary>
    private float point { get { return item.Point * magnitude; } }
    private int selectMax = 0;
    /// <summary>
    /// A selectMax of 0 or less means no room is left, and every handler then refuses to deliver.
    /// </summary>
    private bool isDelivery { get { return selectMax > 0; } }
    private DeliveryDelegate deliveryDelegate = null;
    
    public void Initialize(ItemData item, float magnitude, int selectMax, int now, int totalMax, DeliveryDelegate deliveryDelegate)
    {
        base.initialize();
        this.item = item;
        this.magnitude = magnitude;
        this.selectMax = selectMax;
        selectNum = selectMax <= 0 ? 0 : 1;
        this.now = now;
        this.totalMax = totalMax;
        this.deliveryDelegate = deliveryDelegate;

        ItemInfoDrawer infoDrawer = GetComponent<ItemInfoDrawer>();
        if (infoDrawer != null)
        {
            infoDrawer.Initialize(this.item);
        }

        updateConfirmPanel();
    }

    private void updateConfirmPanel()
    {
        // With 15 per unit and 3 units the total is 45; a non-zero totalMax of 40 caps the shown
        // total at 40.
        int totalPoint = UnityUtility.FloatToInt(UnityUtility.MultipleFloat(point, selectNum));
        if (totalMax != 0)
        {
            totalPoint = UnityUtility.Range(0, totalMax, totalPoint);
        }
        // Amber mode counts the amber item held; otherwise the local job points are used.
        int nowPoint = isAmber ? playerData.CountItem(AreaRoot.AmberItemId) : playerData.JobPointLocal;

        if (NumLabel != null)
        {
            NumLabel.text = selectNum.ToString();
        }
        if (PointLabel != null)
        {
            PointLabel.text = string.Format("{0:#,0}", totalPoint);
        }
        if (PointNameLabel != null)
        {
            PointNameLabel.text = isAmber ? SystemText.Price.GetText() : SystemText.JobP.GetText();
        }
        if (NowPointTitleLabel != null)
        {
            NowPointTitleLabel.text = isAmber ? SystemText.Amber.GetText() : SystemText.YearJobPoint.GetText();
        }
        if (NowPointLabel != null)
        {
            NowPointLabel.text = string.Format("{0:#,0}", nowPoint);
        }
        if (AfterPointTitleLabel != null)
        {
            AfterPointTitleLabel.text = isAmber ? SystemText.BalanceAfterSale.GetText() : SystemText.PointAfterDelivery.GetText();
        }
        if (AfterPointLabel != null)
        {
            // The projected balance is clamped to 0..99999, the same ceiling the list panel uses
            // for its room; "-" is shown when delivery is impossible.
            AfterPointLabel.text = isDelivery ? string.Format("{0:#,0}", UnityUtility.Range(0, 99999, nowPoint + totalPoint)) : "-";
        }
        if (WarningLabel != null)
        {
            string warningText = null;
            // The warning appears only when no room remains and is cleared otherwise.
            if (!isDelivery)
            {
                warningText = isAmber ? SystemText.WarningAmberOver.GetText() : SystemText.WarningJobPointOver.GetText();
            }
            WarningLabel.text = warningText;
        }
        if (DeliveryButton != null)
        {
            UILabel label = DeliveryButton.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = isAmber ? SystemText.Sale.GetText() : SystemText.ButtonDelivery.GetText();
            }

            // Needs both room and a count above zero.
            DeliveryButton.isEnabled = isDelivery && selectNum > 0;
        }
        if (NumButtonObject != null)
        {
            NumButtonObject.SetActive(isDelivery);
        }
        if (AllButtonObject != null)
        {
            AllButtonObject.SetActive(isDelivery);
        }
    }

    public void NumButtonClick()
    {
        if (isDelivery)
        {
            playSE("se_ok");
            NumInputPanel.Mode mode = isAmber ? NumInputPanel.Mode.ItemSelectAmber : NumInputPanel.Mode.ItemSelectJobPoint;
            // Passes the current points, count, maximum, unit value and cap so the input panel can
            // bound the choice; the result comes back through inputFinished.
            Root.AddNumInputPanel(mode, now, selectNum, selectMax, point, totalMax, inputFinished);
        }
    }

    private void inputFinished(int count)
    {
        selectNum = count;
        updateConfirmPanel();
    }

    public void AllButtonClick()
    {
        if (isDelivery)
        {
            selectNum = selectMax;
            updateConfirmPanel();
            playSE("se_ok");
        }
    }

    public void DeliveryButtonClick()
    {
        if (isDelivery)
        {
            playSE("se_ok");
            if (deliveryDelegate != null)
            {
                deliveryDelegate(item);
                // Cleared after one call so a second click does not call it again.
                deliveryDelegate = null;
            }
            Close();
        }
    }

    public delegate void DeliveryDelegate(ItemData item);
}
