/// <summary>
/// Gives the English message shown to someone who fails a ShopLicense condition. None, and any
/// value without a case, return null, so callers must check for null before showing the text. For
/// example, OnlyAdultPC gives the message saying only the player as an adult can buy.
/// </summary>
public static class ShopLicenseExt
{
    public static string GetWarningText(this ShopLicense self)
    {
        switch (self)
        {
            case ShopLicense.OnlyKnight: return "Only knights can buy this.";
            case ShopLicense.OnlyStriker: return "Only strikers can buy this.";
            case ShopLicense.OnlyGunner: return "Only gunners can buy this.";
            case ShopLicense.OnlyFarmer: return "Only farmers can buy this.";
            case ShopLicense.DisableTraveler: return "Travelers cannot buy this.";
            case ShopLicense.DisableChild: return "Children cannot buy this.";
            case ShopLicense.DisableAdult: return "Adults cannot buy this.";
            case ShopLicense.OnlyPlayer: return "Only you can buy this.";
            case ShopLicense.OnlyAdultPC: return "Only you as an adult can buy this.";
            case ShopLicense.OnlyChildPC: return "Only you as a child can buy this.";
        }
        return null;
    }
}
