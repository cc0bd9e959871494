/*
 * Wraps one gacha draw: the constructor sends a GachaRequest with this object's onSuccess and
 * onError as callbacks. The status properties read the live request's condition until finished
 * drops it, then the stored Done or Error. On success the response's "gacha" entries become
 * ArticleData items, weapons and skills. A non-empty result deducts the used tickets, refreshes
 * the bag cache and goes to the caller's success callback; anything else is handled as an error.
 */
using System.Collections.Generic;

/// <summary>
/// ガチャデータ
/// </summary>
public class GachaData
{
    public delegate void SuccessDelegate(List<ArticleData> list);
    public delegate void ErrorDelegate();

    private uint useTicketId;
    private int countTicket;
    private GachaRequest request = null;
    private HttpRequest.ReqCondition condition;
    private SuccessDelegate cbOK;
    private ErrorDelegate cbNG;

    public GachaData(uint ticket, int count, string gachaId, SuccessDelegate ok = null, ErrorDelegate ng = null)
    {
        useTicketId = ticket;
        countTicket = count;

        // Wait is only read after finished has cleared the request; before that the request's own
        // condition is used.
        condition = HttpRequest.ReqCondition.Wait;

        cbOK = ok;
        cbNG = ng;
        // Created last, because its callbacks are this object's methods, which use the fields set
        // above.
        request = new GachaRequest(ticket, count, gachaId, onSuccess, onError);
    }

    // 状態取得
    private HttpRequest.ReqCondition getCond { get { return (request != null) ? request.Condition : condition; } }
    public bool IsConnection { get { return getCond == HttpRequest.ReqCondition.Wait; } }
    public bool IsDone { get { return getCond == HttpRequest.ReqCondition.Done; } }
    public bool IsError { get { return getCond == HttpRequest.ReqCondition.Error; } }
    /// <summary>
    /// Compares by the enum's order, so any condition ordered at or after Done counts as finished.
    /// </summary>
    public bool IsFinished { get { return getCond >= HttpRequest.ReqCondition.Done; } }

    #region Callback
    // 取得成功時
    void onSuccess(HttpRequest request)
    {
        if (request != null)
        {
            Dictionary<string, object> dicRes = request.Response;
            // Each value under "gacha" is one drawn entry; only the values are read, not their
            // keys.
            if (dicRes != null && dicRes.Count > 0 && dicRes.ContainsKey("gacha"))
            {
                Dictionary<string, object> dicGachaList = (Dictionary<string, object>)dicRes["gacha"];
                if (dicGachaList != null && dicGachaList.Count > 0)
                {
                    List<ArticleData> articleList = new List<ArticleData>();
                    foreach (KeyValuePair<string, object> pairGachaBuy in dicGachaList)
                    {
                        Dictionary<string, object> dicGachaBuy = (Dictionary<string, object>)pairGachaBuy.Value;
                        if (dicGachaBuy != null && dicGachaBuy.Count > 0 && dicGachaBuy.ContainsKey("kind"))
                        {
                            // kind selects which id field to read; entries of any other kind are
                            // skipped.
                            ArticleType type = EnumUtility.Parse<ArticleType>((string)dicGachaBuy["kind"]);
                            if (type == ArticleType.Item)
                            {
                                if (dicGachaBuy.ContainsKey("item") &&
                                        dicGachaBuy.ContainsKey("count")
                                    )
                                {
                                    uint itemId = uint.Parse((string)dicGachaBuy["item"]);
                                    int count = int.Parse((string)dicGachaBuy["count"]);
                                    // Entries with id 0 or a count of 0 or less are dropped; for
                                    // example, item "0" with count "3" adds nothing.
                                    if (itemId != 0 && count > 0)
                                    {
                                        articleList.Add(new ArticleData(type, itemId, count));
                                    }
                                }
                            }
                            else if (type == ArticleType.Weapon)
                            {
                                if (dicGachaBuy.ContainsKey("weapon"))
                                {
                                    uint weaponId = uint.Parse((string)dicGachaBuy["weapon"]);
                                    if (weaponId != 0)
                                    {
                                        articleList.Add(new ArticleData(type, weaponId));
                                    }
                                }
                            }
                            else if (type == ArticleType.Skill)
                            {
                                if (dicGachaBuy.ContainsKey("skill"))
                                {
                                    uint skillId = uint.Parse((string)dicGachaBuy["skill"]);
                                    if (skillId != 0)
                                    {
                                        articleList.Add(new ArticleData(type, skillId));
                                    }
                                }
                            }
                        }
                    }

                    // An empty list, for example when every entry was skipped, falls through to
                    // onError below.
                    if (articleList.Count > 0)
                    {
                        if (User.Item != null)
                        {
                            //チケットの変更
                            int useTicketIdIndex = User.Item.FindIndex(i => i.ItemId == useTicketId);
                            if (useTicketIdIndex >= 0)
                            {
                                UserItem useTicketItem = User.Item[useTicketIdIndex];
                                useTicketItem.UseGachaTicket(countTicket);

                                //WorldDataのキャッシュを更新
                                WorldData.PlayerData.RefreshBagCache();
                            }
                        }

                        // Set before finished clears request, so IsDone stays true afterwards.
                        condition = HttpRequest.ReqCondition.Done;
                        if (cbOK != null)
                        {
                            cbOK(articleList);
                        }
                        finished();
                        return;
                    }
                }
            }
        }

        // Reached for a null request, a missing or empty "gacha" table, or no usable entries.
        onError(request);
    }

    // 取得失敗時
    void onError(HttpRequest request)
    {
        condition = HttpRequest.ReqCondition.Error;
        if (cbNG != null)
        {
            cbNG();
        }
        finished();
    }

    // 終了
    void finished()
    {
        // With both callbacks cleared, any later callback reaches no caller, and with request null
        // the status properties switch to condition.
        cbOK = null;
        cbNG = null;
        request = null;
    }
    #endregion
}
