/*
 * Sends a gacha draw to gacha.php. Its parameters start from WorldData.MakeSkipParam and add the
 * ticket count, plus the gacha id or, when gachaId is null, the ticket id.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャでアイテム購入
/// </summary>
public class GachaRequest : HttpRequest
{
    /// <summary>
    /// Static, so it is shared by every instance and replaced on each construction.
    /// </summary>
    static Dictionary<string, string> dicParam;

    public GachaRequest(uint ticket, int count, string gachaId, SuccessDelegate successDelegate, ErrorDelegate errorDelegate)
        :base (makeBase(ticket, count, gachaId), successDelegate, errorDelegate)
    {
    }

    public override string File{get{return "gacha.php";}}

    #region Request
    /// <summary>
    /// Static because it runs as a base constructor argument, before this instance exists.
    /// </summary>
    static Dictionary<string, string> makeBase(uint ticket, int count, string gachaId)
    {
// Parameter
        dicParam = WorldData.MakeSkipParam();
        dicParam["ticket_count"] = count.ToString(); // チケット使用枚数

        if (gachaId != null)
        {
            dicParam["gacha_id"] = gachaId; // ガチャ
        }
        else
        {
            dicParam["ticket_id"] = ticket.ToString();
        }
// End

        return dicParam;
    }

    #region Success
    protected override void success()
    {
        base.success();
    }
    #endregion

    #region Error
    protected override void error()
    {
        base.error();
    }
    #endregion
    #endregion
}
