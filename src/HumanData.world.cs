public partial class HumanData
{
    /// <summary> この人が受け持つキャラスロットの番号（0 は無し） </summary>
    public int WrapSlotNo { get { return wrapSlotNo; } }
}
