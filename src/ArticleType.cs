/// <summary>
/// 商品の種類
/// </summary>
public enum ArticleType
{
    Item,
    Weapon,
    Skill,
    Money,
}
