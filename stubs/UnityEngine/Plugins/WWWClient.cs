// Stands in for WWWKit's WWWClient: one WWW request (GET, or POST of the added bytes) with headers, run as a
// coroutine of the caller's MonoBehaviour; OnDone or OnFail when it ends, OnDisposed when Timeout seconds pass first.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WWWKit
{
	public class WWWClient
	{
		public Action<WWW> OnDone;
		public Action<WWW> OnFail;
		public Action OnDisposed;
		public float Timeout;

		MonoBehaviour mMonoBehaviour;
		string mUrl;
		Dictionary<string, string> mHeaders = new Dictionary<string, string>();
		List<byte> mPostData;

		public WWWClient(MonoBehaviour monoBehaviour, string url)
		{
			mMonoBehaviour = monoBehaviour;
			mUrl = url;
		}

		public void AddHeader(string name, string value)
		{
			mHeaders[name] = value;
		}

		public void AddBinaryData(byte[] data)
		{
			if (mPostData == null)
				mPostData = new List<byte>();
			mPostData.AddRange(data);
		}

		public void Request()
		{
			mMonoBehaviour.StartCoroutine(RequestProcess());
		}

		IEnumerator RequestProcess()
		{
			WWW www = new WWW(mUrl, mPostData == null ? null : mPostData.ToArray(), mHeaders);
			float startTime = Time.realtimeSinceStartup;
			while (!www.isDone) {
				if (Timeout > 0f && Time.realtimeSinceStartup - startTime >= Timeout) {
					www.Dispose();
					OnDisposed();
					yield break;
				}
				yield return null;
			}
			if (string.IsNullOrEmpty(www.error))
				OnDone(www);
			else
				OnFail(www);
		}
	}
}
