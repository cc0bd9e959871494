/*
 * Sends the whole User.Item list to user_item_write.php as JSON rows of item id and count.
 * SaveChages creates at most one waiting request. MakeForm clears that request as it reads the
 * items, so changes made after that point get a new request.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ユーザーアイテム書き込み (User.Item をサーバーへ)
/// </summary>
public partial class UserItemWriteRequest : HttpRequest
{
	/// <summary>
	/// まだ送っていない書き込み (送る時に User.Item を読むので、続けて変えても一つで足りる)
	/// </summary>
	private static UserItemWriteRequest waiting;

	private UserItemWriteRequest()
		: base(WorldData.MakeSkipParam(), null, null)
	{
	}

	public override string File { get { return "user_item_write.php"; } }

	/// <summary>
	/// 変更を保存する (blockMode: まとめて変える途中。どちらも待っている書き込みがあればそれに載る)
	/// </summary>
	public static void SaveChages(bool blockMode)
	{
		if (waiting == null) {
			waiting = new UserItemWriteRequest();
		}
	}

	public override Dictionary<string, string> MakeForm()
	{
		// Clearing before reading User.Item means a change made after this point starts a new
		// request instead of being lost.
		if (waiting == this) {
			waiting = null;
		}
		Dictionary<string, string> form = base.MakeForm();
		List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();
		// A null list still sends an empty array.
		if (User.Item != null) {
			foreach (UserItem item in User.Item) {
				Dictionary<string, string> row = new Dictionary<string, string>();
				row["item_id"] = item.ItemId.ToString();
				row["count"] = item.Count.ToString();
				items.Add(row);
			}
		}
		form["items"] = ToJson(items);
		return form;
	}
}
