/// <summary>
/// Maps an ItemSortFlags value to pull-down text: All uses SystemText, Food, Costume and Fitment
/// have fixed names, and any other flag reads "Other".
/// </summary>
public static class ItemSortFlagsExt
{
    public static string GetLabelText(this ItemSortFlags self)
    {
        switch (self)
        {
            case ItemSortFlags.All: return SystemText.All.GetText();
            case ItemSortFlags.Food: return "Food";
            case ItemSortFlags.Costume: return "Costume";
            case ItemSortFlags.Fitment: return "Accessory";
        }
        return "Other";
    }
}
