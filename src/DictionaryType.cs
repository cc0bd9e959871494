/// <summary>
/// アイテム図鑑の分類
/// </summary>
public enum DictionaryType
{
    /// <summary>
    /// GetText shows None as the localized "all" text, not as a type name.
    /// </summary>
    None,
    Food,
    Fish,
    Plant,
    Material,
    Costume,
    Accessory,
    Tool,
    Other,
}
