/// <summary>
/// もちもの一覧の種類絞り込み
/// </summary>
public enum ItemSortFlags
{
    All,
    Food,
    Costume,
    Fitment,
    Other,
}
