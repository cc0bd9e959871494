/// <summary>
/// 購入できる人の条件
/// </summary>
public enum ShopLicense
{
    /// <summary>
    /// None means no condition; GetWarningText returns no text for it.
    /// </summary>
    None,
    OnlyKnight,
    OnlyStriker,
    OnlyGunner,
    OnlyFarmer,
    DisableTraveler,
    DisableChild,
    DisableAdult,
    OnlyPlayer,
    OnlyAdultPC,
    OnlyChildPC,
}
