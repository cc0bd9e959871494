/// <summary>
/// Turns a DictionaryType into display text: the localized "all" text for None, fixed English names
/// for the others, and "Other" for anything not listed.
/// </summary>
public static class DictionaryTypeExt
{
    public static string GetText(this DictionaryType self)
    {
        switch (self)
        {
            case DictionaryType.None: return SystemText.All.GetText();
            case DictionaryType.Food: return "Food";
            case DictionaryType.Fish: return "Fish";
            case DictionaryType.Plant: return "Plant";
            case DictionaryType.Material: return "Material";
            case DictionaryType.Costume: return "Costume";
            case DictionaryType.Accessory: return "Accessory";
            case DictionaryType.Tool: return "Tool";
        }
        // Reached by Other and by any value without a case above.
        return "Other";
    }
}
