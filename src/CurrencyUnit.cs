/// <summary>
/// 支払い通貨
/// </summary>
public enum CurrencyUnit
{
    Nothing,
    Gold,
    Gem,
    Item,
}
