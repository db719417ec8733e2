using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkHTTPInterface : NetworkInterface
{
	public const byte STATUS_NONE = 0;
	public const byte STATUS_INPROGRESS = 1;
	public const byte STATUS_OK = 2;
	
	private class WebRequest
	{
		private string m_requestString;
		private int m_funcId;
		private int m_gid;
		private string m_did;
		private string m_to;
		private string[] m_params;
		private WWW m_wwwObj;
		
		public WebRequest(MessageTypes p_msg, int p_gid, string p_to, string[] p_param)
		{
			// The request is one query parameter of '|'-separated pairs: f = function id, g = gid,
			// d = device id, then each param as p, and p_to as the final p. Each value is
			// URL-escaped.
			if(Game.IS_RELEASED)
				m_requestString = "http://203.0.113.10/gameweb/gameweb.php?p=";
			else
				m_requestString = "http://devtools.example/gameweb.php?p=";
			
			m_funcId = (int)p_msg;
			m_gid = p_gid;
			m_did = SystemInfo.deviceUniqueIdentifier;
			m_to = p_to;
			m_params = p_param;
			
			// With GetRooms, gid 4, params {"a"} and p_to "b", the request ends in
			// "f|3|g|4|d|<id>|p|a|p|b".
			m_requestString	+= "f|"	+ m_funcId;
			m_requestString += "|g|"+ m_gid;
			m_requestString += "|d|"+ System.Uri.EscapeDataString(m_did);
			if(m_params != null)
			{
				foreach(string d in m_params)
				{
					m_requestString += "|p|" + System.Uri.EscapeDataString(d ?? string.Empty);
				}
			}			
			m_requestString += "|p|" + System.Uri.EscapeDataString(m_to ?? string.Empty);
			
			m_wwwObj = null;
		}
		
		public void Start()
		{
				m_wwwObj = new WWW(m_requestString);
		}
		
		public MessageTypes requestType
		{
			get
			{
				return (MessageTypes)m_funcId;
			}
		}
		
		public int state
		{
			get
			{
				if(m_wwwObj != null)
				{
					// A request whose fetch reports an error is disposed and reissued with the
					// same URL each time state is read, so it stays in progress and never produces
					// an event.
					if(m_wwwObj.error != null)
					{
						m_wwwObj.Dispose();
						m_wwwObj = new WWW(m_requestString);
					}
				}
				
				if(m_wwwObj == null)
					return STATUS_NONE;
				else if(!m_wwwObj.isDone)
					return STATUS_INPROGRESS;
				else
					return STATUS_OK;
			}
		}
		
		public string reply
		{
			get
			{
				if(m_wwwObj != null)
				{
					if(m_wwwObj.error != null)
					{
						m_wwwObj.Dispose();
						m_wwwObj = new WWW(m_requestString);
					}
				}
				
				// Before Start there is no WWW object, so the reply is an empty string.
				if(state < STATUS_INPROGRESS)
					return string.Empty;
				
				return m_wwwObj.text;
			}
		}
	}
	
	private Queue<WebRequest> m_requests;
	
	void Awake()
	{
			m_requests = new Queue<WebRequest>();
	}
	
	void Update()
	{
		// Unfinished requests are copied to a new queue, which keeps their order for the next
		// frame.
		Queue<WebRequest> q = new Queue<WebRequest>();
		
		foreach(WebRequest r in m_requests)
		{
			if(r.state == STATUS_NONE)
			{
				r.Start();
			}
			
			// state is read again after Start, so a request that finished between the two reads is
			// handled this frame.
			if(r.state != STATUS_OK)
			{
				q.Enqueue(r);
			}
			else
			{
				// For example, a Login reply arrives as event type 0 with the reply text as
				// m_param.
				QueueEvent((int)r.requestType, this, r.reply);
			}
		}
		
		m_requests.Clear();
		
		m_requests = q;
	}

	public override void sendRequest(MessageTypes p_msg, int p_gid, string p_to, string[] p_param)
	{
		m_requests.Enqueue(new WebRequest(p_msg, p_gid, p_to, p_param));
	}
}
