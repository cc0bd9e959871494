/*
 * Sends queued HttpRequest objects one at a time from a coroutine and hands each result back
 * through Finish. Current finds the manager to use, and AddHttpQueue enqueues a request and starts
 * the coroutine when idle. sendAll drains the queue, including requests added while it runs,
 * because the count is rechecked every loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP 通信管理 (キューに入ったリクエストを一つずつ WWW で送る)
/// </summary>
public partial class HttpManager : MonoBehaviour
{
	private Queue<HttpRequest> queue = new Queue<HttpRequest>();
	private bool isSending;

	private static HttpManager own;

	/// <summary>
	/// 送信に使うマネージャー (GameSystem のもの。GameSystem がまだ無い時は自前で一つ作る)
	/// </summary>
	public static HttpManager Current
	{
		get {
			if (GameSystem.Instance != null && GameSystem.Instance.HttpManager != null) {
				return GameSystem.Instance.HttpManager;
			}
			if (own == null) {
				GameObject go = new GameObject("HttpManager");
				DontDestroyOnLoad(go);
				own = go.AddComponent<HttpManager>();
			}
			return own;
		}
	}

	public bool IsBusy { get { return isSending || queue.Count > 0; } }

	public void AddHttpQueue(HttpRequest request)
	{
		// A request already waiting is not queued twice.
		if (!queue.Contains(request)) {
			queue.Enqueue(request);
		}
		// isSending keeps a second coroutine from starting; it is cleared only once the queue is
		// empty.
		if (!isSending) {
			isSending = true;
			StartCoroutine(sendAll());
		}
	}

	private IEnumerator sendAll()
	{
		// 送るのは次のフレームから (作ったリクエストの組み立てが終わってから)
		yield return null;
		while (queue.Count > 0) {
			HttpRequest request = queue.Dequeue();
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> pair in request.MakeForm()) {
				// Null form values are sent as empty strings.
				form.AddField(pair.Key, pair.Value != null ? pair.Value : string.Empty);
			}
			WWW www = new WWW(request.Url, form);
			yield return www;
			string error = www.error;
			// On a transport error no body text is passed on, only the error.
			string text = string.IsNullOrEmpty(error) ? www.text : null;
			www.Dispose();
			try {
				request.Finish(text, error);
			} catch (Exception e) {
				Debug.Log("HttpManager " + request.File + ": " + e);
			}
		}
		isSending = false;
	}
}
