/*
 * Holds an item id and count for the user. Changing Count or using gacha tickets saves the whole
 * User file at once, and JsonValue uses the same string keys that the server-JSON constructor
 * reads.
 */
using System.Collections.Generic;

/// <summary>
/// ユーザー単位で持つアイテム（キャラスロット、チャージ品、ガチャ券）
/// </summary>
public class UserItem
{
    private uint itemId;
    private int count;

    public UserItem(uint itemId, int count)
    {
        this.itemId = itemId;
        this.count = count;
    }

    //サーバアイテム
    public UserItem(Dictionary<string, object> json)
    {
        this.itemId = uint.Parse((string)json["item_id"]);
        this.count = int.Parse((string)json["count"]);
    }

    public uint ItemId { get { return itemId; } }
    public int Count
    {
        get { return count; }
        // Every assignment saves the file, so changing many items in a row writes it once per
        // change.
        set { count = value; User.Save(); }
    }

    /// <summary>セーブ用データ.</summary>
    public Dictionary<string, object> JsonValue
    {
        get
        {
            Dictionary<string, object> objData = new Dictionary<string, object>();
            objData.Add("item_id", itemId.ToString());
            objData.Add("count", count.ToString());
            return objData;
        }
    }

    /// <summary>ガチャを引いた分の券を減らす</summary>
    public void UseGachaTicket(int use)
    {
        // Clamped at 0, so a count of 2 using 3 leaves 0.
        count = System.Math.Max(0, count - use);
        User.Save();
    }
}
