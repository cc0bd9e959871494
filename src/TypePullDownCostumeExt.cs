/// <summary>
/// Maps each costume pull-down value to an English label; any value not listed, including one
/// outside the enum, falls through to "Hip".
/// </summary>
public static class TypePullDownCostumeExt
{
    public static string GetLabelText(this TypePullDownCostume self)
    {
        switch (self)
        {
            case TypePullDownCostume.Costume: return "Costume";
            case TypePullDownCostume.Head: return "Head";
            case TypePullDownCostume.Face: return "Face";
            case TypePullDownCostume.Back: return "Back";
        }
        return "Hip";
    }
}
