using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Requests are WWW objects polled in Update. Each finished request is handled only once, guarded
/// by the ready flags.
/// </summary>
public class ServerRequest : MonoBehaviour {
	public static string webSetterObject;
	public static string webGetterObject = null;
	private static bool isNetAvailable;
	GoodsDownloader m_downloader;
	GoodsUploader m_uploader;
	
	/// <summary>
	/// Set back to true whenever a new request starts, so the next completion is handled once.
	/// </summary>
	bool m_isDownloaderReady 	= true;
	bool m_isUploaderReady		= true;

	void Awake () {
		
		EventManager.AddTriggerListener(TriggerListener);
	}
	
	void Start () {
	
	}
	
	void TriggerListener(string p_callerName, EventObject p_eventData)
	{ 
		switch(p_eventData.ID)
		{
			case GameTriggerConstant.TRIGGER_REQUEST_ITEMS:
				m_isDownloaderReady = true;
				
				/**
				 * virtual goods variable
				 */
				m_downloader = new GoodsDownloader(268435462.ToString());
				break;
			case GameTriggerConstant.TRIGGER_SEND_ITEMS:
				
				// The data must be an ArrayList with the item id at 0 and the quantity at 1.
				// Convert.ToUInt32 throws on negative or non-numeric values.
				ArrayList _sendItems = p_eventData.data as ArrayList;
				uint _vid = System.Convert.ToUInt32(_sendItems[0]);
				uint _qty = System.Convert.ToUInt32(_sendItems[1]);
				
				m_isUploaderReady = true;
				m_uploader = new GoodsUploader(268435462.ToString(), _vid.ToString(), _qty.ToString());
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_downloader != null && m_downloader.m_webRequest.isDone) // check if the download is done
		{
			
			if(m_downloader.m_webRequest.error != null) // check error
			{
				// On an error, the premium hint count saved in PlayerPrefs is reported instead (0
				// if never saved), so listeners always get TRIGGER_SERVER_FEEDBACK.
				if(m_isDownloaderReady) //check whether object is already finish the thread
				{
					m_isDownloaderReady = false;
					Dictionary<int, int> _serverData = new Dictionary<int, int>();
					_serverData.Add(GameCore.ID_PREMIUM_HINTS, PlayerPrefs.GetInt(GameCore.ID_PREMIUM_HINTS.ToString()));
					//notify the object that request is done.
					EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SERVER_FEEDBACK,_serverData);
				}
			}
			else if(m_downloader.m_webRequest.text == null || m_downloader.m_webRequest.text.Trim() == string.Empty) //check if data empty
			{
				if(m_isDownloaderReady) //check whether object is already finish the thread
				{
					m_isDownloaderReady = false;
					Dictionary<int, int> _serverData = new Dictionary<int, int>();
					_serverData.Add(GameCore.ID_PREMIUM_HINTS, PlayerPrefs.GetInt(GameCore.ID_PREMIUM_HINTS.ToString()));
					//notify the object that request is done.
					EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SERVER_FEEDBACK,_serverData);
				}
			}
			else
			{	
				if(m_isDownloaderReady) //check whether object is already finish the thread
				{
					m_isDownloaderReady = false;
					//notify the object that request is done.
					EventManager.DispatchTriggerEvent(this.ToString(), GameTriggerConstant.TRIGGER_SERVER_FEEDBACK, ParseServerData(m_downloader.m_webRequest.text));
				}
			}
		}
		
		// The upload result is not passed on. The flag only records that the request finished.
		if(m_uploader != null && m_uploader.m_webRequest.isDone) // check if the upload is done
		{
			
			if(m_uploader.m_webRequest.error != null) // check error
			{
				if(m_isUploaderReady) //check whether object is already finish the thread
				{
					m_isUploaderReady = false;
				}
			}
			else if(m_uploader.m_webRequest.text == null || m_uploader.m_webRequest.text.Trim() == string.Empty) //check if data empty
			{
				if(m_isUploaderReady) //check whether object is already finish the thread
				{
					m_isUploaderReady = false;
				}
			}
			else
			{	
				if(m_isUploaderReady) //check whether object is already finish the thread
				{
					m_isUploaderReady = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Each line is "id,quantity", so "10,5\n25,4" gives {10:5, 25:4}. Lines without a comma are
	/// skipped, the first line for an id wins, and fields after the second are ignored. An empty or
	/// non-numeric id or quantity throws FormatException.
	/// </summary>
	Dictionary<int, int> ParseServerData(string p_serverStringData)
	{
		//example of server data format 
		//
		//
		// 10,5
		// 25,4
		// 29,5
		// 50,4
		// 1,1
		// //
		
		//parsing the format to a new variable 
		//using array string split() function
		string [] _serverDataRef = p_serverStringData.Split(new string[] {"\n"},System.StringSplitOptions.None);
		Dictionary<int,int> _currGoodsItem = new Dictionary<int, int>();
		
		if(_serverDataRef.Length>0)
		{
			for(int _parseIndexer = 0; _parseIndexer < _serverDataRef.Length; _parseIndexer++)
			{
				string [] _hintId_n_quantity = _serverDataRef[_parseIndexer].Split(new string[] {","},System.StringSplitOptions.None);
				if(_hintId_n_quantity.Length > 1 && !_currGoodsItem.ContainsKey(System.Convert.ToInt32(_hintId_n_quantity[0])))
				{
					_currGoodsItem.Add(System.Convert.ToInt32(_hintId_n_quantity[0]),System.Convert.ToInt32(_hintId_n_quantity[1]));
				}
			}
		}
		
		return _currGoodsItem;
	}
	
	/**
	 * To check whether device is online or not
	 */
	public static bool IsInternetConnected()
	{
		// Reachability only says a network route exists, not that the server will answer.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			isNetAvailable=true;
		}
		else
		{
			isNetAvailable=false;
		}
		
		return isNetAvailable;
	}
	
	//downloader
	private class GoodsDownloader
	{
		public string m_sid;					//game id 
		public string m_phoneId;				//device id
		public WWW	  m_webRequest; 			//WWW object
		public WWWForm m_webParams;				//parameter
		
		public GoodsDownloader( string p_sid)
		{
			//constructor
			m_sid = p_sid;
			// The device id is sent as phoneid, so the server keeps goods per device.
			m_phoneId = SystemInfo.deviceUniqueIdentifier;
			
			LoadParams();
		}
		
		//load parameters to be pass to PHP
		void LoadParams()
		{
			//create AddField to store parameters before send to server
			m_webParams = new WWWForm();
			m_webParams.AddField("sid" , m_sid);
			m_webParams.AddField("phoneid", m_phoneId);
			
			//use WWW object to send a request from server
			m_webRequest = new WWW(
				"http://games.example/unity3d/live/virtualgoods/download.php"
				,m_webParams);
		}
	}
	
	//uploader
	private class GoodsUploader
	{
		public string m_sid;					//game id 
		public string m_vid;					//item id
		public string m_qty;					//quantity
		public string m_phoneId;				//device id
		public WWW	  m_webRequest; 			//WWW object
		public WWWForm m_webParams;				//parameter
		
		public GoodsUploader(string p_sid, string p_vid, string p_qty)
		{
			m_sid = p_sid;
			m_phoneId = SystemInfo.deviceUniqueIdentifier;
			m_vid = p_vid;
			m_qty = p_qty;
			
			LoadParams();
		}
		
		void LoadParams()
		{
			//create AddField to store parameters before send to server
			m_webParams = new WWWForm();
			m_webParams.AddField("sid" , m_sid);
			m_webParams.AddField("phoneid", m_phoneId);
			m_webParams.AddField("vid",m_vid);
			m_webParams.AddField("qty", m_qty);
			
			m_webRequest = new WWW(
				"http://games.example/unity3d/live/virtualgoods/upload.php"
				,m_webParams);
		}
	}
}
