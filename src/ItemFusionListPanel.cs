/*
 * Lists the fusion recipes for one FusionPlace and lets the player pick one to make. Initialize
 * prepares the type and sort pull-downs, title, tabs and pause state, then builds cells with
 * createCellList. The filter, sort order, tab, place and read-only flag all feed into which
 * recipes get a cell. Picking a cell opens the confirm panel with fusionDelegate as its callback.
 * That callback runs the fusion, plays feedback and closes the panel, and Close lifts the animal
 * pause that Initialize set.
 */
using System;
using UnityEngine;

/// <summary>
/// 専用タブ付くItemFusionのパネル
/// </summary>
[RequireComponent(typeof(ToggleController))]
public class ItemFusionListPanel : AbstractListPanel
{
    private FusionPlace place;

    /// <summary>
    /// 作るか確認もしないほど読み取り専用Panelか
    /// </summary>
    private bool isReadOnly;

    public GameObject[] Tabs;

    /// <summary>
    /// Holds 0 until Initialize calls changeTab(1, false), so that first call always counts as a
    /// change.
    /// </summary>
    private int currentTab;

    protected enum TypePullDownCategory
    {
        All,
        PossibleMake,
        ImpossibleMake,
    }

    public UIPopupList TypePullDown;
    /// <summary>
    /// Updated only from the pull-down's shown text, through updateTypePullDownValue.
    /// </summary>
    protected TypePullDownCategory typePullDownValue = TypePullDownCategory.All;

    protected enum SortPullDownCategory
    {
        PriceAscending,
        PriceDescending,
    }

    public UIPopupList SortPullDown;
    protected SortPullDownCategory sortPullDownValue = SortPullDownCategory.PriceAscending;

    public FusionPlace Place
    {
        get { return place; }
    }

    public bool IsReadOnly
    {
        get { return isReadOnly; }
    }

    /// <summary>
    /// Only the kitchen title depends on read-only (recipe book or recipe); a place not listed gets
    /// a null title.
    /// </summary>
    private static string getTitle(FusionPlace place, bool isReadOnly)
    {
        switch (place)
        {
        case FusionPlace.Kitchen:
            return isReadOnly ? SystemText.RecipeBook.GetText() : SystemText.Recipe.GetText();
        case FusionPlace.Loom:
            return SystemText.TitleLoom.GetText();
        case FusionPlace.Craft:
            return SystemText.TitleMakeCraft.GetText();
        case FusionPlace.Medicine:
            return SystemText.TitleMakeMedicine.GetText();
        case FusionPlace.Cheese:
            return SystemText.TitleMakeCheese.GetText();
        case FusionPlace.Perfume:
            return SystemText.TitleMakePerfume.GetText();
        }
        return null;
    }

    /// <summary>
    /// Used for the single tab that non-kitchen places show; other places get SystemText.None.
    /// </summary>
    private static SystemText getTabText(FusionPlace place)
    {
        switch (place)
        {
        case FusionPlace.Loom: return SystemText.LoomTab;
        case FusionPlace.Craft: return SystemText.MakeCraftTab;
        case FusionPlace.Medicine: return SystemText.MakeMedicineTab;
        case FusionPlace.Cheese: return SystemText.MakeCheeseTab;
        case FusionPlace.Perfume: return SystemText.MakePerfumeTab;
        default: return SystemText.None;
        }
    }


    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(FusionPlace place, bool isReadOnly)
    {
        // The pull-downs are set up first so the filter and sort values are in place before
        // createCellList runs further down.
        initializeTypePullDown();
        initializeSortPullDown();

        var title = getTitle(place, isReadOnly);
        addCommonParts(title, true, true);
        setNoCellLabelText(SystemText.ListNoCell.GetText());

        // Runs before place and isReadOnly are stored, so nothing in the base setup can read them.
        base.initialize();

        this.place = place;
        this.isReadOnly = isReadOnly;

        // The kitchen keeps all its tabs; every other place keeps only the first tab, renamed for
        // that place, and hides the rest.
        if (place != FusionPlace.Kitchen)
        {
            for (var i = 0; i < Tabs.Length; ++i)
            {
                var tabObj = Tabs[i];

                if (tabObj != null)
                {
                    if (i == 0)
                    {
                        var label = tabObj.GetComponentInChildren<UILabel>();
                        if (label != null)
                        {
                            label.text = getTabText(place).GetText();
                        }
                    }
                    else
                    {
                        tabObj.SetActive(false);
                    }
                }
            }
        }

        // Selects tab 1 (toggle index 0) without refreshing, since the cell list is built just
        // below; the tab sound still plays because currentTab was 0.
        changeTab(1, false);

        // Paused under the ItemFusion mode; Close resumes the same mode, so every route out should
        // go through Close.
        WorldData.PauseAllAnimals(WorldData.PauseMode.ItemFusion);

        createCellList();

        //チュートリアル
        switch (place)
        {
        case FusionPlace.Loom:
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.UsedLoom, null, true);
            break;
        case FusionPlace.Medicine:
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.UsedPharmacy, null, true);
            break;
        case FusionPlace.Craft:
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.UseCraft, null, true);
            break;
        case FusionPlace.Cheese:
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.MakeCheese, null, true);
            break;
        case FusionPlace.Perfume:
            WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.MakeBottle, null, true);
            break;
        }
    }

    /// <summary>
    /// Cell作成
    /// </summary>
    protected override void createCellList()
    {
        // Builds cells on each call, using the current filter, sort, tab and read-only state.
        var itemFusions = KitchenData.FindAll(place, WorldData.PlayerData);

        if (itemFusions != null)
        {
            switch (typePullDownValue)
            {
            case TypePullDownCategory.PossibleMake:
                // The possible and impossible filters test a single unit of each recipe against
                // the player's data.
                itemFusions = itemFusions.FindAll((f) => { return KitchenData.TestCooking(playerData, f , 1); });
                break;

            case TypePullDownCategory.ImpossibleMake:
                itemFusions = itemFusions.FindAll((f) => { return !KitchenData.TestCooking(playerData, f, 1); });
                break;
            }

            // The sort is skipped when no sort pull-down exists, leaving the order from
            // KitchenData.FindAll.
            if (SortPullDown != null)
            {
				itemFusions.Sort (pulldownSortFunc);
            }

            foreach (var itemFusion in itemFusions)
            {
                // Only kitchen recipes are split by tab; for other places Tab is ignored.
                if (place == FusionPlace.Kitchen)
                {
                    if (itemFusion.Tab != currentTab)
                    {
                        continue;
                    }
                }
                // Read-only mode lists only recipes already made; normal mode lists recipes that
                // pass the rank check for this place.
                if (isReadOnly)
                {
                    // リストアップは調理済みアイテムのみ
                    if (WorldData.Achievement.IsCooked(itemFusion.FinishedItemId))
                    {
                        createCell(itemFusion);
                    }
                }
                else
                {
                    if (KitchenData.CheckRank(WorldData.PlayerData, itemFusion.Rank, this.place))
                    {
                        createCell(itemFusion);
                    }
                }
            }
        }

        // Runs even when FindAll returned null, so the no-cell label can show for an empty list.
        updateNoCellLabel();
    }

    /// <summary>
    /// Cell作成
    /// </summary>
    private void createCell(MasterItemFusion itemFusion)
    {
        // Cells whose object or ItemFusionListCell component is missing are skipped without an
        // error.
        var cellObject = createCell();

        if (cellObject != null)
        {
            var cell = cellObject.GetComponent<ItemFusionListCell>();
            if (cell != null)
            {
                cell.Initialize(this, itemFusion);
            }
        }
    }

    /// <summary>
    /// Cell選択
    /// </summary>
    public void SelectCell(ItemFusionListCell cell)
    {
        // The confirm panel receives fusionDelegate and calls it later with the recipe, place and
        // chosen count.
        Root.AddItemFusionConfirmPanel(cell.ItemFusion, fusionDelegate, place, isReadOnly);
    }

    private void fusionDelegate(MasterItemFusion itemFusion, FusionPlace place, int count)
    {
        // Feedback plays only when KitchenData.Cooking succeeds; a null recipe or a failed fusion
        // still closes the panel.
        if (itemFusion != null && KitchenData.Cooking(playerData, itemFusion, count))
        {
            switch (place)
            {
            case FusionPlace.Kitchen:
                playSE("se_foodmake");
                break;
            case FusionPlace.Craft:
                playSE("se_metalmake");
                break;

            // Cheese and perfume also show a tutorial panel after a successful fusion.
            case FusionPlace.Cheese:
                playSE("se_cheesemake");
                WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.FinishedCheese, null, true);
                break;

            case FusionPlace.Loom:
                playSE("se_fabricmake");
                break;
            case FusionPlace.Medicine:
                playSE("se_magicmake");
                break;
            case FusionPlace.Perfume:
                playSE("se_perfumemake");
                WorldData.TutorialInfo.Panel(WorldData.PlayerData, TutorialData.ID.FinishedBottle, null, true);
                break;
            }
        }

        Close();
    }

    public override void Close()
    {
        // Undoes the pause from Initialize before the base close runs.
        WorldData.ResumeAllAnimals(WorldData.PauseMode.ItemFusion);
        base.Close();
    }

    /// <summary>
    /// タブ切り替え
    /// </summary>
    public void Tab1ButtonClick()
    {
        changeTab(1, true);
    }

    public void Tab2ButtonClick()
    {
        changeTab(2, true);
    }

    public void Tab3ButtonClick()
    {
        changeTab(3, true);
    }

    public void Tab4ButtonClick()
    {
        changeTab(4, true);
    }

    /// <summary>
    /// Selecting the current tab again does nothing: no refresh and no sound. Tab numbers start at
    /// 1 and map to toggle index tab - 1.
    /// </summary>
    private void changeTab(int tab, bool isReflesh)
    {
        if (tab != currentTab)
        {
            currentTab = tab;
            toggleController.SetActiveToggle(tab - 1);

            if (isReflesh)
            {
                RefleshCellList();
            }

            playSE("se_tab");
        }
    }

    /// <summary>
    /// The type pull-down stores display text, and updateTypePullDownValue maps it back by
    /// comparing with these strings, so each category needs its own text.
    /// </summary>
    protected static string getTypePullDownText(TypePullDownCategory category)
    {
        switch (category)
        {
        case TypePullDownCategory.All:
            return SystemText.All.GetText();
        case TypePullDownCategory.PossibleMake:
            return SystemText.ItemFusionSortOrderPossibleMake.GetText();
        case TypePullDownCategory.ImpossibleMake:
            return SystemText.ItemFusionSortOrderImpossibleMake.GetText();
        }
        return null;
    }

    protected void initializeTypePullDown()
    {
        if (TypePullDown != null)
        {
            TypePullDown.Clear();

            // Items are added in enum order, so items[0] is All.
            foreach (TypePullDownCategory category in System.Enum.GetValues(typeof(TypePullDownCategory)))
            {
                TypePullDown.AddItem(getTypePullDownText(category));
            }

            // Setting the value here is the first value change, which OnValueChangeTypePullDown
            // ignores.
            TypePullDown.value = TypePullDown.items[0];

            updateTypePullDownValue();
        }
    }

    protected void updateTypePullDownValue()
    {
        // Falls back to All when the pull-down is missing, empty or shows text that matches no
        // category.
        typePullDownValue = TypePullDownCategory.All;

        if (TypePullDown != null && TypePullDown.value != null)
        {
            string typeValue = TypePullDown.value;

            foreach (TypePullDownCategory category in System.Enum.GetValues(typeof(TypePullDownCategory)))
            {
                if (typeValue.Equals(getTypePullDownText(category)))
                {
                    typePullDownValue = category;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// One-shot per instance: only the first change event is dropped, and every later one refreshes
    /// the list.
    /// </summary>
    private bool isFirstValueChangeTypePullDown = true;

    public void OnValueChangeTypePullDown()
    {
        // 初期化時のValueChange防止
        if (isFirstValueChangeTypePullDown)
        {
            isFirstValueChangeTypePullDown = false;
            return;
        }

        updateTypePullDownValue();
        RefleshCellList();

        playSE("se_input");
    }

    public void TypePullDownButtonClick()
    {
        playSE("se_node");
    }

    /// <summary>
    /// Must stay distinct per category, for the same text round trip as the type pull-down.
    /// </summary>
    protected static string getSortPullDownText(SortPullDownCategory category)
    {
        switch (category)
        {
        case SortPullDownCategory.PriceAscending:
            return SystemText.LowPriceOrder.GetText();
        case SortPullDownCategory.PriceDescending:
            return SystemText.HighPriceOrder.GetText();
        }
        return null;
    }

    protected void initializeSortPullDown()
    {
        if (SortPullDown != null)
        {
            SortPullDown.Clear();

            foreach (SortPullDownCategory category in System.Enum.GetValues(typeof(SortPullDownCategory)))
            {
                SortPullDown.AddItem(getSortPullDownText(category));
            }

            // items[0] is PriceAscending, matching the field's initial value.
            SortPullDown.value = SortPullDown.items[0];

            updateSortPullDownValue();
        }
    }

    protected void updateSortPullDownValue()
    {
        // Falls back to ascending price when no text matches.
        sortPullDownValue = SortPullDownCategory.PriceAscending;

        if (SortPullDown != null && SortPullDown.value != null)
        {
            string sortValue = SortPullDown.value;

            foreach (SortPullDownCategory category in System.Enum.GetValues(typeof(SortPullDownCategory)))
            {
                if (sortValue.Equals(getSortPullDownText(category)))
                {
                    sortPullDownValue = category;
                    break;
                }
            }
        }
    }

    private bool isFirstValueChangeSortPullDown = true;

    public void OnValueChangeSortPullDown()
    {
        // 初期化時のValueChange防止
        if (isFirstValueChangeSortPullDown)
        {
            isFirstValueChangeSortPullDown = false;
            return;
        }

        updateSortPullDownValue();
        RefleshCellList();

        playSE("se_input");
    }

    public void SortPullDownButtonClick()
    {
        playSE("se_node");
    }

    /// <summary>
    /// Passed to the list's Sort: a negative result puts a first. Prices 100 and 80 give 20 when
    /// ascending, so b goes first, and -20 when descending.
    /// </summary>
    protected int pulldownSortFunc (MasterItemFusion a, MasterItemFusion b)
    {
        // 価格ソート
        switch (sortPullDownValue)
        {
        case SortPullDownCategory.PriceAscending:
        case SortPullDownCategory.PriceDescending:
            {
                var priceOf = new System.Func<MasterItemFusion, int>((m) =>
                {
                    return m.FinishedItem.Price;
                });
                var a_price = priceOf(a);
                var b_price = priceOf(b);
                if(a_price != b_price)
                {
                    return sortPullDownValue == SortPullDownCategory.PriceAscending ?
                        a_price - b_price :
                        b_price - a_price;
                }

            }
            break;
        }
        // 価格が同じ場合はID順
        return a.Id - b.Id;
    }
}
