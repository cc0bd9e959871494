/// <summary>
/// 衣装・アクセサリの種類
/// </summary>
public enum TypePullDownCostume
{
    Costume,
    Head,
    Face,
    Back,
    Hip,
}
