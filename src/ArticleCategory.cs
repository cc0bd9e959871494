/// <summary>
/// アイテムの分類。Ticket 以降はユーザー単位（User.Item）で持つチャージ品
/// </summary>
public enum ArticleCategory
{
    Normal,
    Gift,
    Rare,
    Ticket,
    Charges,
}
