// Stand-in for the virtual-goods web server that ServerRequest calls: download.php answers a
// phone's goods for a game id as lines "vid,qty"; upload.php stores a quantity. It keeps what it
// is sent while it runs, on the loopback address and port it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public sealed class GoodsServer
{
	private readonly HttpListener m_listener = new HttpListener();
	private readonly Dictionary<string, Dictionary<string, string>> m_goods = new Dictionary<string, Dictionary<string, string>>();

	/// <summary>
	/// p_address is "host:port", such as "127.0.0.1:8080".
	/// </summary>
	public GoodsServer(string p_address)
	{
		m_listener.Prefixes.Add("http://" + p_address + "/");
	}

	public void Start()
	{
		m_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		m_listener.Close();
	}

	private void Serve()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext l_context;
			try
			{
				l_context = m_listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string l_reply = Answer(l_context.Request.Url.AbsolutePath, Form(l_context.Request));
			l_context.Response.StatusCode = l_reply == null ? 404 : 200;
			byte[] l_bytes = Encoding.UTF8.GetBytes(l_reply ?? "not found");
			l_context.Response.OutputStream.Write(l_bytes, 0, l_bytes.Length);
			l_context.Response.Close();
		}
	}

	private static Dictionary<string, string> Form(HttpListenerRequest p_request)
	{
		Dictionary<string, string> l_fields = new Dictionary<string, string>();
		string l_body = new StreamReader(p_request.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string l_pair in l_body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] l_parts = l_pair.Split('=');
			l_fields[WebUtility.UrlDecode(l_parts[0])] = l_parts.Length > 1 ? WebUtility.UrlDecode(l_parts[1]) : string.Empty;
		}
		return l_fields;
	}

	/// <summary>
	/// The reply to one request, or null for an unknown path.
	/// </summary>
	private string Answer(string p_path, Dictionary<string, string> p_form)
	{
		string l_sid, l_phone, l_vid, l_qty;
		p_form.TryGetValue("sid", out l_sid);
		p_form.TryGetValue("phoneid", out l_phone);
		string l_key = l_sid + "|" + l_phone;
		lock (m_goods)
		{
			if (!m_goods.ContainsKey(l_key))
				m_goods[l_key] = new Dictionary<string, string>();
			Dictionary<string, string> l_items = m_goods[l_key];
			string l_reply = null;
			if (p_path.EndsWith("/download.php"))
			{
				StringBuilder l_lines = new StringBuilder();
				foreach (KeyValuePair<string, string> l_item in l_items)
					l_lines.Append(l_item.Key + "," + l_item.Value + "\n");
				l_reply = l_lines.ToString();
			}
			else if (p_path.EndsWith("/upload.php") && p_form.TryGetValue("vid", out l_vid) && p_form.TryGetValue("qty", out l_qty))
			{
				l_items[l_vid] = l_qty;
				l_reply = "OK";
			}
			List<string> l_fields = new List<string>();
			foreach (KeyValuePair<string, string> l_field in p_form)
				l_fields.Add(l_field.Key + "=" + l_field.Value);
			Console.WriteLine("[goods] " + p_path + " " + string.Join("&", l_fields) + " -> " + (l_reply ?? "404").Replace("\n", "\\n"));
			return l_reply;
		}
	}

	/// <summary>
	/// Serves on the address given as the first argument (default 127.0.0.1:8080) until stopped.
	/// </summary>
	public static void Main(string[] p_args)
	{
		string l_address = p_args.Length > 0 ? p_args[0] : "127.0.0.1:8080";
		GoodsServer l_server = new GoodsServer(l_address);
		l_server.Start();
		Console.WriteLine("[goods] serving on " + l_address);
		Thread.Sleep(Timeout.Infinite);
	}
}
