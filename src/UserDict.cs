/// <summary>
/// アイテム図鑑の一項目
/// </summary>
public class UserDict
{
    private uint itemId;

    public UserDict(uint itemId)
    {
        this.itemId = itemId;
    }

    public uint ItemId { get { return itemId; } }
    /// <summary>
    /// Looks the record up in the master on every access instead of caching it.
    /// </summary>
    public MasterItem MasterItem { get { return Master.GetItemRecord(itemId); } }
}
