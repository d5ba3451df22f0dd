using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVARIA
{
	/// <summary>
	/// WWWでHTTP通信を行うクラス.
	/// The request runs as a coroutine on the given MonoBehaviour: OnDone on success, OnFail on an
	/// HTTP or network error, OnDisposed when Timeout runs out before the answer.
	/// </summary>
	public class WWWClient
	{
		/// <summary>
		/// 通信終了時の処理（デリゲート）
		/// </summary>
		public delegate void FinishedDelegate(WWW www);

		/// <summary>
		/// タイムアウトで破棄した時の処理（デリゲート）
		/// </summary>
		public delegate void DisposedDelegate();

		public FinishedDelegate OnDone;
		public FinishedDelegate OnFail;
		public DisposedDelegate OnDisposed;

		/// <summary>
		/// タイムアウト(秒). 0以下は無制限
		/// </summary>
		public float Timeout { get; set; }

		private MonoBehaviour monoBehaviour;
		private string url;
		private Dictionary<string, string> headers = new Dictionary<string, string>();
		private WWWForm form;

		public WWWClient(MonoBehaviour monoBehaviour, string url)
		{
			this.monoBehaviour = monoBehaviour;
			this.url = url;
		}

		public void AddHeader(string key, string value)
		{
			headers[key] = value;
		}

		public void AddData(string key, string value)
		{
			if (form == null) {
				form = new WWWForm();
			}
			form.AddField(key, value);
		}

		/// <summary>
		/// リクエストを発行する(POSTデータがあればPOST、なければGET)
		/// </summary>
		public void Request()
		{
			monoBehaviour.StartCoroutine(RequestCoroutine());
		}

		private IEnumerator RequestCoroutine()
		{
			WWW www;
			if (form != null) {
				foreach (KeyValuePair<string, string> header in form.headers) {
					if (!headers.ContainsKey(header.Key)) {
						headers.Add(header.Key, header.Value);
					}
				}
				www = new WWW(url, form.data, headers);
			} else {
				www = new WWW(url, null, headers);
			}

			float startTime = Time.realtimeSinceStartup;
			while (!www.isDone) {
				if (Timeout > 0f && Time.realtimeSinceStartup - startTime > Timeout) {
					www.Dispose();
					if (OnDisposed != null) {
						OnDisposed();
					}
					yield break;
				}
				yield return null;
			}

			if (string.IsNullOrEmpty(www.error)) {
				if (OnDone != null) {
					OnDone(www);
				}
			} else {
				if (OnFail != null) {
					OnFail(www);
				}
			}
		}
	}
}
