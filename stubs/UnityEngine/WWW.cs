// Stand-in for the Unity engine written for this game (plain, no rendering): WWW and WWWForm over real HTTP (HttpClient).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public WWWForm() { }
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	/// <summary>The request starts at construction (GET, or a form-urlencoded POST); times out after 10 s.</summary>
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly string m_Url;
		private volatile bool m_Done;
		private string m_Error;
		private byte[] m_Bytes = new byte[0];

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			HttpContent content = form != null ? new FormUrlEncodedContent(form.m_Fields) : null;
			Task.Run(() => Run(content));
		}

		private async Task Run(HttpContent content)
		{
			try
			{
				using (HttpResponseMessage resp = content == null ? await s_Client.GetAsync(m_Url) : await s_Client.PostAsync(m_Url, content))
				{
					m_Bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { m_Error = "Request timeout"; }
			catch (Exception e) { m_Error = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message; }
			finally { m_Done = true; }
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }

		/// <summary>
		/// Disposing does nothing here, so a running request goes on; Unity's Dispose aborts a
		/// download still in progress.
		/// </summary>
		public void Dispose() { }
	}
}
