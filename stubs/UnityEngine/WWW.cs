// Stand-in for Unity's WWW: real HTTP. The device settings point the hosts the game names at a
// loopback address; other hosts are asked as they are. The request completes before the
// constructor returns, so a run is repeatable; each one is printed.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string p_fieldName, string p_value)
		{
			m_fields.Add(new KeyValuePair<string, string>(p_fieldName, p_value));
		}
	}

	public sealed class WWW
	{
		private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		private string m_text;
		private string m_error;

		public WWW(string p_url) : this(p_url, null)
		{
		}

		public WWW(string p_url, WWWForm p_form)
		{
			UriBuilder l_uri = new UriBuilder(p_url);
			string l_address;
			if (Engine.webHosts.TryGetValue(l_uri.Host, out l_address))
			{
				string[] l_parts = l_address.Split(':');
				l_uri.Host = l_parts[0];
				if (l_parts.Length > 1)
					l_uri.Port = int.Parse(l_parts[1]);
			}
			string l_request = (p_form == null ? "GET " : "POST ") + p_url;
			if (p_form != null)
			{
				List<string> l_fields = new List<string>();
				foreach (KeyValuePair<string, string> l_field in p_form.m_fields)
					l_fields.Add(l_field.Key + "=" + l_field.Value);
				l_request += " " + string.Join("&", l_fields);
			}
			try
			{
				HttpResponseMessage l_response = p_form == null
					? s_client.GetAsync(l_uri.Uri).Result
					: s_client.PostAsync(l_uri.Uri, new FormUrlEncodedContent(p_form.m_fields)).Result;
				m_text = l_response.Content.ReadAsStringAsync().Result;
				if (!l_response.IsSuccessStatusCode)
					m_error = (int)l_response.StatusCode + " " + l_response.ReasonPhrase;
			}
			catch (Exception l_e)
			{
				m_error = (l_e.InnerException ?? l_e).Message;
				m_text = string.Empty;
			}
			Engine.Print("web", l_request + " -> " + (m_error ?? "\"" + m_text.Replace("\n", "\\n") + "\""));
		}

		/// <summary>
		/// The request is over when the constructor returns, so nothing is left open to release.
		/// </summary>
		public void Dispose()
		{
		}

		public bool isDone { get { return true; } }
		public string error { get { return m_error; } }
		public string text { get { return m_text; } }
	}
}
