// Stand-in for UnityEngine.WWW (Unity engine, not available here): real HTTP through HttpClient.
// The request runs in the background; a coroutine can yield on it until the answer is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url) : this(url, null, null) { }

		// With post data the request is a POST, otherwise a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var h in headers)
				{
					if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove("Content-Type");
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					else
						request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			m_Task = Send(request);
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					// Unity keeps the body of an error answer in text and bytes.
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_Error = e.GetBaseException().Message;
			}
			m_Done = true;
		}

		// Frames run as fast as they can here, so a look at an unfinished request waits (ten seconds at
		// the most) for its answer: runs against a local server stay repeatable.
		bool Done()
		{
			if (!m_Done)
				m_Task.Wait(10000);
			return m_Done;
		}

		internal override bool KeepWaiting { get { return !Done(); } }

		public bool isDone { get { return Done(); } }

		// Null until done, and when the request succeeded.
		public string error { get { return m_Done ? m_Error : null; } }

		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		// A new blank texture, sized from the answer when it is a PNG.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s); }

		public void Dispose() { m_Cancel.Cancel(); }
	}
}
