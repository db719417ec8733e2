/*
 * Keeps a game client in step with a remote server by polling it. Update sends a round of
 * automatic requests about every two seconds. ProcessNetworkQueue drains the replies from the
 * device's network interface each frame and hands each one, split on '|', to its matching On
 * handler. Each request marks its message type INPROGRESS in m_status so later rounds skip it, and
 * the handlers set it back to NONE or OK to allow the next one. The handlers fill a shared room
 * table, per-device player objects, an event queue, the shop and the leaderboard text, which the
 * public getters expose; Login must succeed before any automatic request goes out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.Text;

using System.Xml;

public class NetworkManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, which Unity runs inside AddComponent, so GetInstance can return it right after
    /// creating the object.
    /// </summary>
    private static NetworkManager m_inst;

    /// <summary>
    /// Created on first use by GetAdManager; once Start has run, m_ads holds the same instance.
    /// </summary>
    private AdManager m_adManager;

    /// <summary>
    /// Latch that lets only one automatic round run per even second of the countdown in Update,
    /// even though many frames fall inside that second.
    /// </summary>
    private bool m_autoRequestsExecuted = false;
    /// <summary>
    /// Counts poll cycles since the last keep-alive reply; Update reinitializes once it passes 2
    /// and OnLogin and OnKeepAlive reset it to 0.
    /// </summary>
    private byte m_timeoutTrigger = 0;

    /// <summary>
    /// Game id parsed from the first field of the login reply and sent with every later request; it
    /// stays 0 until then.
    /// </summary>
    private int m_gid;
    /// <summary>
    /// Current room id, or -1 outside a room; DoRoomAutoRequests polls the room list at -1 and the
    /// room's status otherwise.
    /// </summary>
    private int m_roomId;
    /// <summary>
    /// Newest event date seen so far, sent as the date parameter of each GetEvents request.
    /// </summary>
    private DateTime m_lastEventDate;

    /// <summary>
    /// Filled by LoadKeys during Awake; a key the resource does not contain leaves its property
    /// null.
    /// </summary>
    public static string s_flurryKey { get; private set; }
    public static string s_crittercismKey { get; private set; }
    public static string s_tapjoyAppId { get; private set; }
    public static string s_tapjoySecretKey { get; private set; }
    public static string s_googleCheckoutKey { get; private set; }
    public static string s_fbKey { get; private set; }

    /*  PUBLIC METHODS */
    public const byte STATUS_NONE = 0;
    /// <summary>
    /// Per-type request states: NONE lets the automatic poll send again, INPROGRESS blocks it, OK
    /// marks a finished reply; GetShop relies on this numeric order.
    /// </summary>
    public const byte STATUS_INPROGRESS = 1;
    public const byte STATUS_OK = 2;

    public const string ASCENDING = "ASC";
	public const string DESCENDING = "DESC";

    /// <summary>
    /// Sort order and entry range sent with each leaderboard request made by RequestLeaderboards;
    /// Awake sets DESC, 0 and 50.
    /// </summary>
    public static string leaderboardsSortOrder { get; set; }
    public static int leaderboardsStart { get; set; }
    public static int leaderboardsEnd { get; set; }

    /// <summary>
    /// On first use this creates a persistent object that holds this component and the two Android
    /// manager children. That object is parented under a "_Game" object, found or created, which is
    /// marked DontDestroyOnLoad so everything survives scene loads. Later calls return the same
    /// instance.
    /// </summary>
    public static NetworkManager GetInstance() {
        if (m_inst == null) {
            GameObject go = new GameObject("Network Manager");
            go.AddComponent<NetworkManager>();

            GameObject emanager = new GameObject("EtceteraAndroidManager", typeof(EtceteraAndroidManager));
            emanager.transform.parent = go.transform;

            GameObject tmanager = new GameObject("TapjoyAndroidManager", typeof(TapjoyAndroidManager));
            tmanager.transform.parent = go.transform;

            GameObject gameRef = GameObject.Find("_Game");
            if (gameRef == null) {
                gameRef = new GameObject("_Game");
            }
            go.transform.parent = gameRef.transform;
            DontDestroyOnLoad(gameRef);
        }
        return m_inst;
    }

    /**PRIVATE METHODS**/
    public abstract class Room {
        public abstract int id { get; }
        public abstract string host { get; }
        public abstract string[] players { get; }
        public abstract int state { get; }
    }

    /// <summary>
    /// Mutable room record kept in m_rooms. Only this class can reach its setters, so outside
    /// callers see just the Room view. The shown handlers always set players to a one-element array
    /// holding an empty string.
    /// </summary>
    private class RoomInternal : Room {
        private int m_id;
        private string m_host;
        private string[] m_players;
        private int m_state;

        public override int id {
            get {
                return m_id;
            }
        }

        public override string host {
            get {
                return m_host;
            }
        }

        public override string[] players {
            get {
                return m_players;
            }
        }

        public override int state {
            get {
                return m_state;
            }
        }

        public void setId(int p_val) {
            m_id = p_val;
        }

        public void setHost(string p_val) {
            m_host = p_val;
        }

        public void setPlayers(string[] p_val) {
            m_players = p_val;
        }

        public void setState(int p_val) {
            m_state = p_val;
        }
    }

    /// <summary>
    /// Rooms keyed by their id as text; OnGetRooms replaces the table and OnGetRoomStatus adds to
    /// it.
    /// </summary>
    private Dictionary<string, RoomInternal> m_rooms;
    /// <summary>
    /// One state byte per message type. Awake and ReinitializeRequests fill it for every enum
    /// value, so the indexer never misses a key.
    /// </summary>
    private Dictionary<NetworkInterface.MessageTypes, byte> m_status;

    /// <summary>
    /// Parsed server events waiting for GetEvent; OnGetEvents caps it at 10.
    /// </summary>
    private Queue<NetworkEvent> m_networkEvents;
    /// <summary>
    /// NetworkConnection components keyed by device id, each on its own child GameObject, so
    /// clearing this also requires destroying those objects, as the room handlers do.
    /// </summary>
    private Dictionary<string, NetworkConnection> m_players;

    /// <summary>
    /// Items by name from the last shop reply; GetShop builds a Shop from this table when none is
    /// kept.
    /// </summary>
    private Dictionary<string, ShopItem> m_items;
    private Shop m_shop;
    private AdManager m_ads;

    private string m_leaderboardEntries;

    /// <summary>
    /// Name passed to Login, reused by the one-argument AddToLeaderboard.
    /// </summary>
    private string m_defaultUser;

    /// <summary>
    /// Loads the keys text asset from Resources, parses it as XML and walks every top-level node.
    /// If the asset is missing, the as cast yields null and reading text throws.
    /// </summary>
    private static void LoadKeys() {
        string xml = (Resources.Load("Common/Plugins/keys", typeof(TextAsset)) as TextAsset).text;
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml);
        foreach (XmlNode node in xmldoc.ChildNodes) {
            ReadKey(node);
        }
    }

    /// <summary>
    /// Recurses through the whole tree, so key elements count at any depth. Each element named key
    /// sets the static property that matches its name attribute to its value attribute. Unlisted
    /// names are ignored, a later duplicate overwrites an earlier one, and a key element without a
    /// name attribute throws NullReferenceException.
    /// </summary>
    private static void ReadKey(XmlNode p_node) {
        if (p_node.Name.Equals("key")) {
            switch (p_node.Attributes["name"].Value) {
            case "CrittercismKey":
                s_crittercismKey = p_node.Attributes["value"].Value;
                break;
            case "FlurryKey":
                s_flurryKey = p_node.Attributes["value"].Value;
                break;
            case "TapjoyAppId":
                s_tapjoyAppId = p_node.Attributes["value"].Value;
                break;
            case "TapjoySecretKey":
                s_tapjoySecretKey = p_node.Attributes["value"].Value;
                break;
            case "GoogleCheckoutKey":
                s_googleCheckoutKey = p_node.Attributes["value"].Value;
                break;
            case "FacebookKey":
                s_fbKey = p_node.Attributes["value"].Value;
                break;
            }
        }
        if (p_node.HasChildNodes) {
            foreach (XmlNode childNode in p_node.ChildNodes) {
                ReadKey(childNode);
            }
        }
    }
    /// <summary>
    /// The child GameObject is named after the device id, so destroying the connection's gameObject
    /// removes the player from the scene.
    /// </summary>
    private NetworkConnection CreatePlayerInstance(string p_deviceId) {
        GameObject go = new GameObject(p_deviceId);
        go.transform.parent = transform;
        return go.AddComponent<NetworkConnection>();
    }
    /*
     *	NETWORK REQUEST CALLBACKS
     */
    private void OnLogin(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.Login] = STATUS_OK;
        // The counter has been running before login, so the keep-alive timeout starts again here.
        m_timeoutTrigger = 0;

        // DateTime(0) is the earliest possible value, so the next GetEvents request sends
        // "0001-01-01 00:00:00".
        m_lastEventDate = new DateTime(0);

        // int.Parse throws if the first field is not a number, and then the leaderboard request
        // below is not sent.
        m_gid = int.Parse(p_param[0]);
        RequestLeaderboards();
    }

    /// <summary>
    /// Clearing the counter here keeps Update from reinitializing, and setting the status to NONE
    /// lets the next round send another keep-alive.
    /// </summary>
    private void OnKeepAlive(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.KeepAlive] = STATUS_NONE;
        m_timeoutTrigger = 0;
        RequestLeaderboards();
    }

    /// <summary>
    /// The reply is flat groups of four fields: room id, host, an unread field, and state. For
    /// example, "3|h1|x|1|7|h2|y|0" yields rooms 3 and 7.
    /// </summary>
    private void OnGetRooms(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.GetRooms] = STATUS_NONE;
        // Fewer than four fields, including an empty reply, leaves the room table unchanged; the
        // status is already NONE, so the next round asks again.
        if (p_param.Length < 4) {
            return;
        }
        if (m_rooms == null) {
            m_rooms = new Dictionary<string, RoomInternal>();
        }
        Dictionary<string, RoomInternal> tempDict = new Dictionary<string, RoomInternal>();
        for (int i = 0; i < p_param.Length; i += 4) {
            // A trailing incomplete group is ignored.
            if (i + 4 > p_param.Length) {
                break;
            }

            RoomInternal room = new RoomInternal();
            room.setId(int.Parse(p_param[i]));
            room.setHost(p_param[i + 1]);
            room.setState(int.Parse(p_param[i + 3]));
            room.setPlayers(new string[] {
                string.Empty
            });
            tempDict[p_param[i]] = room;
            m_rooms[p_param[i]] = room;
        }
        // Rebuilding the table from this reply alone means rooms the server no longer lists vanish
        // from rooms and currentRoom.
        Dictionary<string, RoomInternal> finalDict = new Dictionary<string, RoomInternal>();
        foreach (RoomInternal value in m_rooms.Values) {
            if (tempDict.ContainsKey(value.id.ToString())) {
                value.setHost(tempDict[value.id.ToString()].host);
                value.setState(tempDict[value.id.ToString()].state);
                value.setPlayers(tempDict[value.id.ToString()].players);
                finalDict.Add(value.id.ToString(), value);
            }
        }
        m_rooms = finalDict;
    }

    /// <summary>
    /// Field 1 holds the room state and field 2 the host. From field 3 on, each player takes a
    /// group of four fields: user name first, player state third and device id fourth. Field 0 and
    /// each group's second field are not read.
    /// </summary>
    private void OnGetRoomStatus(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.GetRoomStatus] = STATUS_NONE;
        // Adds an entry for the current room if the room list never held it, so currentRoom works
        // right after a create or join.
        if (m_rooms == null) {
            m_rooms = new Dictionary<string, RoomInternal>();
        }
        if (!m_rooms.ContainsKey(m_roomId.ToString())) {
            m_rooms[m_roomId.ToString()] = new RoomInternal();
            m_rooms[m_roomId.ToString()].setId(m_roomId);
            m_rooms[m_roomId.ToString()].setPlayers(new string[] {
                string.Empty
            });
        }
        RoomInternal room = m_rooms[m_roomId.ToString()];

        room.setState(int.Parse(p_param[1]));
        room.setHost(p_param[2]);
        for (int i = 3; i < p_param.Length; i += 4) {
            // A group with an empty name, such as one left by a trailing '|', is skipped.
            if (p_param[i] == string.Empty) {
                continue;
            }
            if (!m_players.ContainsKey(p_param[i + 3])) {
                m_players[p_param[i + 3]] = CreatePlayerInstance(p_param[i + 3]);
            }
            m_players[p_param[i + 3]].state = int.Parse(p_param[i + 2]);
            m_players[p_param[i + 3]].userName = p_param[i];
        }
    }

    private void OnCreateRoom(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.CreateRoom] = STATUS_OK;
        // Only the room id changes here; any existing player objects are kept.
        m_roomId = int.Parse(p_param[0]);
    }

    private void OnJoinRoom(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.JoinRoom] = STATUS_OK;
        // Player objects from any earlier room are destroyed, so only members reported by the new
        // room's status come back.
        m_roomId = int.Parse(p_param[0]);
        foreach (var conn in m_players.Values) {
            Destroy(conn.gameObject);
        }
        m_players.Clear();
    }

    private void OnLeaveRoom(string[] p_param) {
        // Resetting the CreateRoom and JoinRoom statuses and setting the id to -1 switches polling
        // back to the room list.
        m_status[NetworkInterface.MessageTypes.LeaveRoom] = STATUS_NONE;
        m_status[NetworkInterface.MessageTypes.CreateRoom] = STATUS_NONE;
        m_status[NetworkInterface.MessageTypes.JoinRoom] = STATUS_NONE;
        m_roomId = -1;
        foreach (var conn in m_players.Values) {
            Destroy(conn.gameObject);
        }
        m_players.Clear();
    }

    /// <summary>
    /// The reply is groups of four fields: event id, sender device id, parameter text, and a date
    /// that DateTime.Parse reads and that throws on bad text. A sender not yet known gets a new
    /// player object.
    /// </summary>
    private void OnGetEvents(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.GetEvents] = STATUS_NONE;
        if (p_param.Length < 4) {
            return;
        }
        for (int i = 0; i < p_param.Length; i += 4) {
            if (i + 4 > p_param.Length) {
                break;
            }
            DateTime eventDate = DateTime.Parse(p_param[i + 3]);
            if (eventDate > m_lastEventDate) {
                m_lastEventDate = eventDate;
            }
            if (!m_players.ContainsKey(p_param[i + 1])) {
                m_players[p_param[i + 1]] = CreatePlayerInstance(p_param[i + 1]);
            }
            NetworkEvent eventObj = new NetworkEvent();
            eventObj.eventId = p_param[i];
            eventObj.owner = m_players[p_param[i + 1]];
            eventObj.eventDate = eventDate;
            eventObj.eventParams = p_param[i + 2];
            m_networkEvents.Enqueue(eventObj);
            // Only ten events are kept; the eleventh enqueued drops the oldest unread one.
            if (m_networkEvents.Count > 10) {
                m_networkEvents.Dequeue();
            }
        }
    }

    private void OnGameSpecific(string[] p_param) {
        //Some game specific message confirmation
        m_status[NetworkInterface.MessageTypes.GameSpecific] = STATUS_OK;
    }

    /// <summary>
    /// The reply is groups of five fields: id, name, description, price, and an owned flag where
    /// "1" means owned. A reply shorter than five fields returns before the status changes, so it
    /// stays INPROGRESS and DoGlobalAutoRequests does not ask again.
    /// </summary>
    private void OnReceiveShopItems(string[] p_param) {
        if (p_param.Length < 5) {
            return;
        }
        m_items = new Dictionary<string, ShopItem>();
        for (int i = 0; i < p_param.Length; i += 5) {
            // Stops at an empty id, as left by a trailing separator.
            if (p_param[i] == string.Empty) {
                break;
            }
            ShopItem item = new ShopItem();
            item.id = int.Parse(p_param[i]);
            item.name = p_param[i + 1];
            item.description = p_param[i + 2];
            item.price = float.Parse(p_param[i + 3]);
            item.isOwned = p_param[i + 4] == "1" ? true : false;
            // Items are keyed by name with Add, so two items with the same name throw
            // ArgumentException.
            m_items.Add(item.name, item);
        }

        // Each shop reply builds a new Shop, whose constructor subscribes to the
        // TapjoyAndroidManager events and asks for the point balance.
        m_shop = new Shop(m_items);

        m_status[NetworkInterface.MessageTypes.GetShopItems] = STATUS_OK;
    }

    private void OnReceiveLeaderboards(string p_param) {
        // Stored whole and unsplit; callers read it through leaderboardString.
        m_leaderboardEntries = p_param;
    }

    private void OnAddToLeaderboard(string[] p_param) {
        m_status[NetworkInterface.MessageTypes.AddLeaderboardEntry] = STATUS_OK;
        // After an entry is added, the board is fetched again, this time with no sort or range
        // parameters.
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetLeaderboards, m_gid, "sys", null);
        m_status[NetworkInterface.MessageTypes.GetLeaderboards] = STATUS_INPROGRESS;
    }

    private void RequestLeaderboards() {
        if (m_gid > -1) {
            // The sort order and range are read from the static properties at the time of the
            // call.
            string[] otherParams = {
                leaderboardsSortOrder,
                leaderboardsStart.ToString(),
                leaderboardsEnd.ToString()
            };
            DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetLeaderboards, m_gid, "sys", otherParams);
            m_status[NetworkInterface.MessageTypes.GetLeaderboards] = STATUS_INPROGRESS;
        }
    }

    /* If network requests such as those that refresh rooms and 
     * room state continuously return nothing, force the network
     * to reinitialize
     */
    private void ReinitializeRequests() {
        Debug.Log("Reinitializing...");
        m_timeoutTrigger = 0;
        m_shop = null;
        m_networkEvents.Clear();
        foreach (var conn in m_players.Values) {
            Destroy(conn.gameObject);
        }
        m_players.Clear();
        // Every status goes back to NONE, Login included, so both automatic request methods send
        // nothing until Login succeeds again; GetShop also returns null until a new shop reply
        // arrives.
        m_status.Clear();
        var values = Enum.GetValues(typeof(NetworkInterface.MessageTypes));
        foreach (NetworkInterface.MessageTypes type in values) {
            m_status[type] = STATUS_NONE;
        }
    }

    /**Intialize class variables**/

    void Awake() {
        m_inst = this;

        // -1 means no room, which DoRoomAutoRequests and currentRoom both check.
        m_roomId = -1;
        m_networkEvents = new Queue<NetworkEvent>();
        m_players = new Dictionary<string, NetworkConnection>();

        m_status = new Dictionary<NetworkInterface.MessageTypes, byte>();
        var values = Enum.GetValues(typeof(NetworkInterface.MessageTypes));
        foreach (NetworkInterface.MessageTypes type in values) {
            m_status[type] = STATUS_NONE;
        }
        leaderboardsSortOrder = DESCENDING;
        leaderboardsStart = 0;
        leaderboardsEnd = 50;

        // Keys are loaded here because Start passes two of them to TapjoyAndroid.init, and Unity
        // runs Awake before Start.
        LoadKeys();
    }

    /// <summary>
    /// Countdown in seconds that drives the poll in Update; it starts at 0.
    /// </summary>
    private float m_elapsedTime;

    /*
     *	NETWORK COMMUNITATION:
     * 	Most upper level requests perform the appropriate handshake calls
     *	automatically
     * 
     */
    void Start() {
        m_ads = GetAdManager();
        TapjoyAndroid.init(s_tapjoyAppId, s_tapjoySecretKey, false);
    }

    void Update() {
        m_elapsedTime -= Time.deltaTime;

        // The cast truncates, so the round runs on the first frame of each even whole second. It
        // fires on the very first frame, where 0 minus deltaTime truncates to 0, and then at 58.x,
        // 56.x and so on down to 0.x, about every two seconds. Frames in odd seconds clear the
        // latch.
        if ((int)m_elapsedTime % 2 == 0) {
            if (!m_autoRequestsExecuted) {
                DoGlobalAutoRequests();
                DoRoomAutoRequests();
                // The check comes before the increment. After a reply sets the counter to 0,
                // rounds one to three raise it to 3, and the fourth round without a reply
                // reinitializes.
                if (m_timeoutTrigger > 2) {
                    ReinitializeRequests();
                }
                m_timeoutTrigger++;
                m_autoRequestsExecuted = true;
            }
        }
        else {
            m_autoRequestsExecuted = false;
        }

        // When the countdown reaches 0 it restarts at 60, so the even-second pattern repeats every
        // minute.
        if (m_elapsedTime < 0.00001f) {
            m_elapsedTime = 60f;
        }

        // Replies are drained on every frame, not only on poll rounds.
        ProcessNetworkQueue();
    }

    /// <summary>
    /// Handlers attached to static plugin events would outlive this object, so they are removed on
    /// quit.
    /// </summary>
    void OnApplicationQuit() {
        if (m_shop != null) {
            m_shop.DetachListeners();
        }
        if (m_ads != null) {
            m_ads.DetachListeners();
        }
    }

    private void DoGlobalAutoRequests() {
        if (m_status[NetworkInterface.MessageTypes.Login] != STATUS_OK) {
            return;
        }

        //Keepalives every 2 seconds on idle
        if (m_status[NetworkInterface.MessageTypes.KeepAlive] == STATUS_NONE ||
            m_status[NetworkInterface.MessageTypes.KeepAlive] == STATUS_OK) {
            DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.KeepAlive, m_gid, "sys", null);
            m_status[NetworkInterface.MessageTypes.KeepAlive] = STATUS_INPROGRESS;
        }
        if (m_status[NetworkInterface.MessageTypes.GetShopItems] == STATUS_NONE) {
            DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetShopItems, m_gid, "sys", null);
            m_status[NetworkInterface.MessageTypes.GetShopItems] = STATUS_INPROGRESS;
        }
    }
    /* Requests that only need to be executed when the player is in or not in a room, respectively
     */
    private void DoRoomAutoRequests() {
        if (m_status[NetworkInterface.MessageTypes.Login] != STATUS_OK) {
            return;
        }

        // GetRooms and GetRoomStatus never go out in the same round, because m_roomId decides
        // between them.
        if (m_status[NetworkInterface.MessageTypes.GetRooms] == STATUS_NONE ||
            m_status[NetworkInterface.MessageTypes.GetRooms] == STATUS_OK) {
            if (m_roomId == -1) {
                DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetRooms, m_gid, "sys", null);
                m_status[NetworkInterface.MessageTypes.GetRooms] = STATUS_INPROGRESS;
            }
        }
        if (m_status[NetworkInterface.MessageTypes.GetRoomStatus] == STATUS_NONE ||
            m_status[NetworkInterface.MessageTypes.GetRoomStatus] == STATUS_OK) {
            if (m_roomId != -1) {
                DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetRoomStatus, m_gid, "sys", null);
                m_status[NetworkInterface.MessageTypes.GetRoomStatus] = STATUS_INPROGRESS;
            }
        }

        // OnGetEvents resets this status to NONE, so a new request follows each reply whether or
        // not a room is joined.
        if (m_status[NetworkInterface.MessageTypes.GetEvents] == STATUS_NONE ||
            (m_status[NetworkInterface.MessageTypes.GetEvents] == STATUS_OK && m_roomId != -1)) {
            // HH gives a 24-hour clock, so DateTime(0) becomes "0001-01-01" and "00:00:00".
            string date = m_lastEventDate.ToString("yyyy-MM-dd");
            string time = m_lastEventDate.ToString("HH:mm:ss");
            // The network interface URL-escapes the space between date and time.
            string theDate = date + " " + time;
            DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GetEvents, m_gid, "sys", new string[] {
                theDate
            });
            m_status[NetworkInterface.MessageTypes.GetEvents] = STATUS_INPROGRESS;
        }
    }

    /// <summary>
    /// Every queued reply is handled within this frame. Message types with no branch here are still
    /// taken off the queue and dropped.
    /// </summary>
    private void ProcessNetworkQueue() {
        DeviceEvent response = DeviceManager.GetInstance().GetNetworkInterface().GetEvent();
        while (response != null) {
            NetworkInterface.MessageTypes msgtype = (NetworkInterface.MessageTypes)response.m_type;
            // The payload is cast to string, so a payload of any other type throws
            // InvalidCastException.
            string param = (string)response.m_param;
            if (msgtype == NetworkInterface.MessageTypes.Login) {
                OnLogin(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.CreateRoom) {
                OnCreateRoom(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.GetRooms) {
                OnGetRooms(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.GetRoomStatus) {
                OnGetRoomStatus(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.JoinRoom) {
                OnJoinRoom(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.KeepAlive) {
                OnKeepAlive(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.GetEvents) {
                OnGetEvents(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.LeaveRoom) {
                OnLeaveRoom(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.GetShopItems) {
                OnReceiveShopItems(param.Split('|'));
            }
            else if (msgtype == NetworkInterface.MessageTypes.GetLeaderboards) {
                OnReceiveLeaderboards(param);
            }
            else if (msgtype == NetworkInterface.MessageTypes.AddLeaderboardEntry) {
                OnAddToLeaderboard(param.Split('|'));
            }
            response = DeviceManager.GetInstance().GetNetworkInterface().GetEvent();
        }
    }
    /**
     * MANAGEMENT AND GETTERS
     * 
     **/

    public NetworkEvent GetEvent() {
        // Returns the oldest unread event, or null when the queue is empty.
        if (m_networkEvents == null || m_networkEvents.Count < 1) {
            return null;
        }
        return m_networkEvents.Dequeue();
    }

    /// <summary>
    /// Sends the name together with this device's unique id. The game id comes from the argument
    /// here, while later requests use the one parsed from the reply.
    /// </summary>
    public void Login(int p_gid, string p_username) {
        m_defaultUser = p_username;
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(
            NetworkInterface.MessageTypes.Login, 
            p_gid, 
            "sys", 
            new string[] { 
                m_defaultUser,
                SystemInfo.deviceUniqueIdentifier
            }
        );
        m_status[NetworkInterface.MessageTypes.Login] = STATUS_INPROGRESS;
    }

    public void CreateRoom() {
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.CreateRoom, m_gid, "sys", null);
        m_status[NetworkInterface.MessageTypes.CreateRoom] = STATUS_INPROGRESS;
    }

    public void JoinRoom(int p_roomId) {
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.JoinRoom, m_gid, "sys", new string[] {
            p_roomId.ToString()
        });
        m_status[NetworkInterface.MessageTypes.JoinRoom] = STATUS_INPROGRESS;
    }

    public void LeaveRoom() {
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.LeaveRoom, m_gid, "sys", null);
        m_status[NetworkInterface.MessageTypes.LeaveRoom] = STATUS_INPROGRESS;
    }

    public void SetRoomState(int p_state) {
        // Passes the room id where other requests pass "sys"; no status is tracked, so no reply is
        // awaited.
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.SetRoomState, m_gid, m_roomId.ToString(), new string[] {
            p_state.ToString()
        });
    }

    public void SetPlayerState(int p_state) {
        // Targets this device by its unique id; as with SetRoomState, no status is tracked.
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.SetPlayerState, m_gid, SystemInfo.deviceUniqueIdentifier, new string[] {
            p_state.ToString()
        });
    }

    public void SendNetMessage(string p_to, string[] p_param) {
        // Messages go only to a device id present in players or to "all"; any other target is
        // dropped without sending.
        if (!m_players.ContainsKey(p_to) && p_to != "all") {
            return;
        }
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.GameSpecific, m_gid, p_to, p_param);
        m_status[NetworkInterface.MessageTypes.GameSpecific] = STATUS_INPROGRESS;
    }

    /// <summary>
    /// Verbose output gives one line per type in the form "Type\t:\tLABEL". Compact output appends
    /// each status byte as a digit, giving one digit per type, for example "201...".
    /// </summary>
    public string GetStatus(bool p_verbose) {
        StringBuilder sb = new StringBuilder();
        if (p_verbose) {
           foreach (var keyPair in m_status) {
                sb.Append(keyPair.Key);
                sb.Append("\t:\t");
                switch (keyPair.Value) {
                case STATUS_OK:
                    sb.Append("OK");
                    break;
                case STATUS_INPROGRESS:
                    sb.Append("IN_PROGRESS");
                    break;
                case STATUS_NONE:
                    sb.Append("NONE");
                    break;
                default:
                    sb.Append("UNKNOWN");
                    break;    
                }
                sb.AppendLine();
            }
        }
        else {
            foreach (KeyValuePair<NetworkInterface.MessageTypes, byte> keyPair in m_status) {
                sb.Append(keyPair.Value);
            }
        }
        return sb.ToString();        
    }

    public void AddToLeaderboard(string p_value) {
        // Uses the name stored by Login; before any Login it sends a null name.
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.AddLeaderboardEntry, m_gid, "sys", new string[] {
            m_defaultUser,
            p_value
        });
        m_status[NetworkInterface.MessageTypes.AddLeaderboardEntry] = STATUS_INPROGRESS;
    }

    public void AddToLeaderboard(string p_name, string p_value) {
        DeviceManager.GetInstance().GetNetworkInterface().sendRequest(NetworkInterface.MessageTypes.AddLeaderboardEntry, m_gid, "sys", new string[] {
            p_name,
            p_value
        });
        m_status[NetworkInterface.MessageTypes.AddLeaderboardEntry] = STATUS_INPROGRESS;
    }

    public Shop GetShop() {
        // Returns null until login and the shop reply have both finished, because NONE and
        // INPROGRESS are both below OK.
        if (m_status[NetworkInterface.MessageTypes.Login] != STATUS_OK ||
            m_status[NetworkInterface.MessageTypes.GetShopItems] < STATUS_OK) {
            return null;
        }
        // The shop built when the items arrived is kept, so its Tapjoy listeners are added once.
        if (m_shop == null) {
            m_shop = new Shop(m_items);
        }
        return m_shop;
    }

    public AdManager GetAdManager() {
        if (m_adManager == null) {
            // Built on first call and reused afterwards.
            m_adManager = new AdManager();
        }
        return m_adManager;
    }

    public int gameId {
        get {
            return m_gid;
        }
    }

    public Dictionary<string, NetworkConnection> players {
        get {
            // Returns the live dictionary, not a copy.
            return m_players;
        }
    }

    public Room [] rooms {
        get {
            // Null before any room reply. Each call builds a new array, but the Room objects in it
            // are the stored records.
            if (m_rooms == null) {
                return null;
            }
            RoomInternal [] room = new RoomInternal [m_rooms.Count];
            m_rooms.Values.CopyTo(room, 0);
            return room;
        }
    }

    public Room currentRoom {
        get {
            // Null outside a room, or while the room table lacks an entry for the current id.
            if (m_roomId == -1) {
                return null;
            }
            if (m_rooms == null) {
                return null;
            }
            if (!m_rooms.ContainsKey(m_roomId.ToString())) {
                return null;
            }
            return m_rooms[m_roomId.ToString()];
        }
    }

    public string leaderboardString {
        get {
            // Raw reply text, null until the first leaderboard reply.
            return m_leaderboardEntries;
        }
    }
}
