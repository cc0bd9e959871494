/// <summary>
/// 納品ポイントの種類（Amber: 琥珀で買い取り、Delivery: ジョブポイント）
/// </summary>
public enum ItemPointType
{
    None,
    Amber,
    Delivery,
}
