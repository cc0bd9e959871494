/// <summary>
/// 調合する場所
/// </summary>
public enum FusionPlace
{
    Kitchen,
    Loom,
    Craft,
    Medicine,
    Cheese,
    Perfume,
}
