/// <summary>
/// アイテムの置き場所（Bag: もちもの一覧に出る、Special: 特別なアイテム一覧、Equip: 装備品一覧）
/// </summary>
public enum ItemAttribute
{
    Bag,
    Special,
    Equip,
}
