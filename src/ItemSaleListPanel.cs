/*
 * Lists the bag items the shop will buy and sells them. Initialize pauses animals in Shop mode,
 * and Close resumes them. Picking a cell opens a number input for how many to sell. Its callback,
 * sale, passes the chosen count to ShopData.Sale and then redraws the list and the money label.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>売却: 売れるもちものの一覧。選んで数を決めると、売値が所持金に入る</summary>
public class ItemSaleListPanel : ItemPageListPanel
{
    public UILabel MoneyLabel;

    private ItemData saleItem;

    public void Initialize()
    {
        WorldData.PauseAllAnimals(WorldData.PauseMode.Shop);
        addCommonParts(SystemText.Sale.GetText(), true, true);
        setNoCellLabelText(SystemText.ItemListNoCell.GetText());
        // base.initialize sets up the pull-downs before createCellList reads their values.
        base.initialize();
        createCellList();
        refleshMoneyLabel();
    }

    protected override List<ItemData> getItemList()
    {
        return playerData.FindBagItemList(it => ShopData.IsSale(playerData, it) && it.TestSortFlag(typePullDownValue));
    }

    public override void SelectCell(ItemListCell cell)
    {
        base.SelectCell(cell);
        saleItem = cell.Item;
        // The input is given the player's money, 1 and the number of this item held, the sale
        // price of one, 0, and sale as the callback.
        Root.AddNumInputPanel(NumInputPanel.Mode.ItemSelectAmber, playerData.Money, 1, playerData.CountItem(saleItem.Id),
            ShopData.GetSalePrice(playerData, saleItem.Price, 1), 0, sale);
    }

    private void sale(int count)
    {
        if (ShopData.Sale(playerData, new ItemData(saleItem.Id, count)))
        {
            playSE("se_buy");
        }
        // Both refreshes run whether or not the sale succeeded.
        RefleshCellList();
        refleshMoneyLabel();
    }

    private void refleshMoneyLabel()
    {
        MoneyLabel = AddLabel(transform, "MoneyLabel", string.Format(SystemText.HaveMoneyFormat.GetText(), playerData.Money));
    }

    public override void Close()
    {
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Shop);
        base.Close();
    }
}
