/*
 * Sends the gem parameters to user_gem.php as strings. On success it calls
 * ValbenixGem.DoneSaveGem; on error it retries up to retryCount more times, then calls
 * ValbenixGem.ErrorSaveGem.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ジェム記録リクエスト (サーバーの残高を変える。失敗は回数まで送り直す)
/// </summary>
public partial class UserGemRequest : HttpRequest
{
	private int retryCount;

	public UserGemRequest(Dictionary<string, object> param, int retryCount)
		: base(makeParam(param), null, null)
	{
		this.retryCount = retryCount;
	}

	public override string File { get { return "user_gem.php"; } }

	private static Dictionary<string, string> makeParam(Dictionary<string, object> param)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		foreach (KeyValuePair<string, object> pair in param) {
			// Null values stay null and the rest become their ToString text, so 5 becomes "5".
			dic[pair.Key] = pair.Value == null ? null : pair.Value.ToString();
		}
		return dic;
	}

	protected override void success()
	{
		ValbenixGem.DoneSaveGem();
		base.success();
	}

	protected override void error()
	{
		if (retryCount > 0) {
			// With a retryCount of 2, the first two errors retry and the third reports failure.
			--retryCount;
			retry();
			return;
		}
		ValbenixGem.ErrorSaveGem();
		base.error();
	}
}
