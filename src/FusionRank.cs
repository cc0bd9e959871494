/// <summary>
/// 階級グループ（A が最上位）
/// </summary>
public enum FusionRank
{
    None,
    A,
    B,
    C,
    D,
}
