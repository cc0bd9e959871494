/*
 * Represents a server call. The constructor stores form values and callbacks and queues the
 * request on HttpManager at once; HttpManager later calls MakeForm and Finish. Finish turns the
 * reply into a dictionary with ParseJson, sets Done or Error, and calls success or error while
 * Processing points at this request. Subclasses supply File and may override the hooks, and retry
 * sends the same request again.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// ゲームサーバーへのリクエスト (フォームで送り、JSON を受け取る)
/// </summary>
public partial class HttpRequest
{
	public delegate void SuccessDelegate(HttpRequest request);
	public delegate void ErrorDelegate(HttpRequest request);

	/// <summary>
	/// 状態 (Error は Done の後ろ: Done 以上は終了)
	/// </summary>
	public enum ReqCondition
	{
		Wait,
		Done,
		Error,
	}

	/// <summary>
	/// サーバーのルートURL (設定 GAME_SERVER_URL、既定はこのマシンの GAME_SERVER_PORT)
	/// </summary>
	public static string ServerUrl
	{
		get {
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url)) {
				string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
				// Without either setting, the server is taken to be on this machine at a fixed
				// default port.
				url = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "8765" : port) + "/";
			}
			// A trailing slash is ensured so that File can be appended directly.
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	/// <summary>
	/// アセットバンドルのルートURL (設定 GAME_ASSET_URL、既定はサーバーの assetbundle/)
	/// </summary>
	public static string AssetBundleUrl
	{
		get {
			string url = Environment.GetEnvironmentVariable("GAME_ASSET_URL");
			if (string.IsNullOrEmpty(url)) {
				url = ServerUrl + "assetbundle/";
			}
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	/// <summary>
	/// 成功通知を処理中のリクエスト
	/// </summary>
	public static HttpRequest Processing { get; private set; }

	private const string loginKey = "login_key";

	private Dictionary<string, string> param;
	private SuccessDelegate successDelegate;
	private ErrorDelegate errorDelegate;
	private ReqCondition condition = ReqCondition.Wait;
	private Dictionary<string, object> response;
	private string errorText;

	public HttpRequest() { }

	/// <summary>
	/// 作ったリクエストはそのまま送信キューに入る
	/// </summary>
	public HttpRequest(Dictionary<string, string> param, SuccessDelegate successDelegate, ErrorDelegate errorDelegate)
	{
		this.param = param != null ? param : new Dictionary<string, string>();
		this.successDelegate = successDelegate;
		this.errorDelegate = errorDelegate;
		// Queuing happens before any subclass constructor body runs.
		HttpManager.Current.AddHttpQueue(this);
	}

	/// <summary>
	/// スクリプト名 (load.php など)
	/// </summary>
	public virtual string File { get { return null; } }

	public string Url { get { return ServerUrl + File; } }
	public ReqCondition Condition { get { return condition; } }
	public bool IsFinished { get { return condition >= ReqCondition.Done; } }
	public Dictionary<string, object> Response { get { return response; } }
	public string ErrorText { get { return errorText; } }

	/// <summary>
	/// 送る値 (送信の時に作る。ログインキーがあれば添える)
	/// </summary>
	public virtual Dictionary<string, string> MakeForm()
	{
		// The form is built from a copy at send time, so a login key stored after construction is
		// still sent and param itself is never changed.
		Dictionary<string, string> form = new Dictionary<string, string>(param);
		string key = PlayerPrefs.GetString(loginKey);
		if (!form.ContainsKey(loginKey) && !string.IsNullOrEmpty(key)) {
			form[loginKey] = key;
		}
		return form;
	}

	/// <summary>
	/// 重複しない引数を足す (同じ送信が二重に受け付けられないように)
	/// </summary>
	public static Dictionary<string, string> addUniqArg(Dictionary<string, string> dic)
	{
		// Adds a new GUID in N format, 32 hex digits, on every call; an existing uniq entry is
		// overwritten.
		dic["uniq"] = Guid.NewGuid().ToString("N");
		return dic;
	}

	/// <summary>
	/// 送信を終えた (HttpManager から)
	/// </summary>
	public void Finish(string text, string errorMessage)
	{
		errorText = errorMessage;
		response = null;
		// After a transport error the text is not parsed. A parse failure leaves response null and
		// puts the exception message in errorText.
		if (string.IsNullOrEmpty(errorMessage)) {
			try {
				response = ParseJson(text);
			} catch (Exception e) {
				errorText = e.Message;
			}
			// サーバーが断った時の答えは {"error": 理由} だけ
			if (response != null && response.Count == 1 && response.ContainsKey("error")) {
				// If the reason is not a string, errorText becomes null.
				errorText = response["error"] as string;
				response = null;
			}
		}
		HttpRequest previous = Processing;
		// The previous value is restored in finally, so a Finish that runs inside another
		// request's callback leaves Processing correct afterwards.
		Processing = this;
		try {
			if (response != null) {
				// condition is set before the callback, so handlers already see IsFinished.
				condition = ReqCondition.Done;
				success();
			} else {
				// A JSON null root also ends here, as an Error whose text is the empty transport
				// error.
				condition = ReqCondition.Error;
				error();
			}
		} finally {
			Processing = previous;
		}
	}

	protected virtual void success()
	{
		if (successDelegate != null) {
			successDelegate(this);
		}
	}

	protected virtual void error()
	{
		Debug.Log("HttpRequest error " + File + ": " + errorText);
		if (errorDelegate != null) {
			errorDelegate(this);
		}
	}

	/// <summary>
	/// もう一度送る (状態を戻してキューへ)
	/// </summary>
	protected void retry()
	{
		condition = ReqCondition.Wait;
		// A request still in the queue is not added again.
		HttpManager.Current.AddHttpQueue(this);
	}

	// ============================================================ //

	/// <summary>
	/// JSON オブジェクトを読む (値は string / long / double / bool / List&lt;object&gt; / Dictionary&lt;string, object&gt;)
	/// </summary>
	public static Dictionary<string, object> ParseJson(string text)
	{
		using (JsonDocument doc = JsonDocument.Parse(text)) {
			// A root that is JSON null gives a null dictionary; any other non-object root throws
			// on the cast, which Finish catches.
			return (Dictionary<string, object>)convert(doc.RootElement);
		}
	}

	private static object convert(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Dictionary<string, object> dic = new Dictionary<string, object>();
			foreach (JsonProperty p in e.EnumerateObject()) {
				// A repeated property name keeps its last value.
				dic[p.Name] = convert(p.Value);
			}
			return dic;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach (JsonElement v in e.EnumerateArray()) {
				list.Add(convert(v));
			}
			return list;
		case JsonValueKind.String:
			return e.GetString();
		case JsonValueKind.Number:
			long l;
			// Whole numbers that fit in a long become long, others double: 3 gives 3L, while 2.5
			// and 1e20 give double.
			if (e.TryGetInt64(out l)) {
				return l;
			}
			return e.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		}
		// JSON null, and any kind not handled above, becomes null.
		return null;
	}

	public static string ToJson(object value)
	{
		return JsonSerializer.Serialize(value);
	}
}
