// Stand-in for the Photon PUN client and its game server: one local client, with the host
// (PhotonServer) playing the server and the other players. RPCs to All run here at once, Others run
// nothing here, MasterClient runs here on the master. Callbacks go by name to every script on
// active objects. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key gives null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(IDictionary<object, object> values) : base(values) { }

        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return PhotonView.Get(this); } }
    }

    public class PunBehaviour : MonoBehaviour { }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class AuthenticationValues { }

public class TypedLobby { }

public class RoomOptions
{
    public byte MaxPlayers;
}

public class Room
{
    public string name;
    public bool open = true;
    public int maxPlayers;
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    internal int nextID = 1;
    internal int turn;
    internal double turnStart;

    public int playerCount { get { return players.Count; } }

    internal PhotonPlayer Add(PhotonPlayer player)
    {
        player.ID = nextID++;
        players.Add(player);
        if (master == null) master = player;
        return player;
    }
}

public class PhotonPlayer
{
    public int ID;
    public string name;
    public readonly bool isLocal;
    public Hashtable customProperties = new Hashtable();

    public PhotonPlayer(bool isLocal, int ID, string name)
    {
        this.isLocal = isLocal;
        this.ID = ID;
        this.name = name;
    }

    public Hashtable allProperties { get { return new Hashtable(customProperties); } }
    public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

    /// <summary>Merges the values in; a null value removes its key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        // No OnPhotonPlayerPropertiesChanged callback follows in this stub, unlike PUN, which
        // calls it once the server applies the change.
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
        }
    }

    /// <summary>The player with the next ID up in the room, wrapping to the lowest.</summary>
    public PhotonPlayer GetNext()
    {
        PhotonPlayer[] list = PhotonNetwork.playerList;
        return list.FirstOrDefault(p => p.ID > ID) ?? list.FirstOrDefault();
    }

    public static PhotonPlayer Find(int ID) { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ID); }

    public override string ToString() { return string.Format("#{0:00} '{1}'", ID, name); }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer(true, -1, string.Empty);
    public static AuthenticationValues AuthValues;
    public static bool connected;
    public static Room room;

    public static bool inRoom { get { return room != null; } }
    public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
    public static bool isMasterClient { get { return room != null && room.master == player; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.OrderBy(p => p.ID).ToArray(); } }

    /// <summary>
    /// Both callbacks run before this returns, unlike PUN, which connects asynchronously and calls
    /// OnJoinedLobby when autoJoinLobby is set and OnConnectedToMaster only when it is not.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        Callback("OnConnectedToMaster");
        Callback("OnJoinedLobby");
        return true;
    }

    /// <summary>Joins an open room that the server holds, else OnPhotonRandomJoinFailed.</summary>
    public static bool JoinRandomRoom()
    {
        // A room with maxPlayers 0 is never joined here, though PUN treats 0 as no player limit.
        Room open = PhotonServer.rooms.FirstOrDefault(r => r.open && r.playerCount < r.maxPlayers);
        if (open == null)
        {
            Callback("OnPhotonRandomJoinFailed");
            return false;
        }
        room = open;
        open.Add(player);
        Callback("OnJoinedRoom");
        return true;
    }

    /// <summary>This client creates the room and becomes its master.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        room = new Room { name = roomName ?? Guid.NewGuid().ToString(), maxPlayers = roomOptions.MaxPlayers };
        PhotonServer.rooms.Add(room);
        room.Add(player);
        Callback("OnCreatedRoom");
        Callback("OnJoinedRoom");
        return true;
    }

    /// <summary>
    /// No callback runs here, unlike PUN, which calls OnDisconnectedFromPhoton after a disconnect.
    /// </summary>
    public static void Disconnect()
    {
        if (room != null)
        {
            room.players.Remove(player);
            if (room.playerCount == 0) PhotonServer.rooms.Remove(room);
            else if (room.master == player) room.master = room.players.OrderBy(p => p.ID).First();
        }
        room = null;
        connected = false;
        player.ID = -1;
    }

    public static int GetPing() { return PhotonServer.Ping; }

    /// <summary>
    /// Any client may pick any player here; PUN lets only the current master switch and then calls
    /// OnMasterClientSwitched.
    /// </summary>
    public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        if (room == null) return false;
        room.master = masterClientPlayer;
        return true;
    }

    /// <summary>Instantiates the prefab the host registered under that name, owned by this client.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return PhotonServer.Spawn(player, prefabName, position);
    }

    /// <summary>Calls the named callback on every script of the active objects.</summary>
    internal static void Callback(string name, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour mb in Engine.Behaviours()) Engine.SendMessage(mb, name, args);
    }
}

/// <summary>The host's side: the game server and the other players.</summary>
public static class PhotonServer
{
    public static int Ping = 40;
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    internal static readonly List<Room> rooms = new List<Room>();
    static int lastViewID = 1000;

    /// <summary>A room already held by other players (the first is its master), open for a random join.</summary>
    public static Room OpenRoom(params string[] playerNames)
    {
        Room room = new Room { name = Guid.NewGuid().ToString(), maxPlayers = 6 };
        foreach (string name in playerNames) room.Add(new PhotonPlayer(false, 0, name));
        rooms.Add(room);
        return room;
    }

    /// <summary>Another player joins this client's room.</summary>
    public static PhotonPlayer AddPlayer(string name, Hashtable properties)
    {
        PhotonPlayer p = PhotonNetwork.room.Add(new PhotonPlayer(false, 0, name));
        if (properties != null) p.SetCustomProperties(properties);
        PhotonNetwork.Callback("OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>Another player leaves: its objects are removed, the lowest ID takes over as master.</summary>
    public static void RemovePlayer(PhotonPlayer p)
    {
        Room room = PhotonNetwork.room;
        room.players.Remove(p);
        foreach (PhotonView view in Engine.Behaviours().OfType<PhotonView>().Where(v => v.ownerId == p.ID).ToList())
        {
            UnityEngine.Object.Destroy(view.gameObject);
        }
        // The new master gets no OnMasterClientSwitched callback here, unlike in PUN.
        if (room.master == p) room.master = room.players.OrderBy(x => x.ID).FirstOrDefault();
        PhotonNetwork.Callback("OnPhotonPlayerDisconnected", p);
    }

    /// <summary>Another player's PhotonNetwork.Instantiate, as it arrives here.</summary>
    public static GameObject Instantiate(PhotonPlayer owner, string prefabName)
    {
        return Spawn(owner, prefabName, Vector3.zero);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position)
    {
        // A name missing from Prefabs throws KeyNotFoundException here; PUN logs an error and
        // returns null when it finds no such prefab.
        GameObject go = UnityEngine.Object.Instantiate(Prefabs[prefabName]);
        go.transform.position = position;
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = ++lastViewID;
        view.ownerId = owner.ID;
        return go;
    }

    public static void Reset()
    {
        rooms.Clear();
        Prefabs.Clear();
        Ping = 40;
        PhotonNetwork.room = null;
        PhotonNetwork.connected = false;
        PhotonNetwork.AuthValues = null;
        PhotonNetwork.player = new PhotonPlayer(true, -1, string.Empty);
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    static int lastSceneViewID;
    public int viewID = ++lastSceneViewID;
    /// <summary>0 for a scene object, which the master client owns.</summary>
    public int ownerId;

    public bool isMine { get { return ownerId == 0 ? (PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom) : ownerId == PhotonNetwork.player.ID; } }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
    public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC)) && x.GetParameters().Length == parameters.Length);
                if (m != null)
                {
                    found = true;
                    Engine.Invoke(mb, m, parameters);
                    break;
                }
            }
        }
        if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes " + parameters.Length + " parameter(s).");
    }
}

public class PunTeams : Photon.PunBehaviour
{
    public enum Team : byte { none, red, blue }
    public const string TeamPlayerProp = "team";
}

public static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object team = player.customProperties[PunTeams.TeamPlayerProp];
        return team == null ? PunTeams.Team.none : (PunTeams.Team)(byte)team;
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        player.SetCustomProperties(new Hashtable { { PunTeams.TeamPlayerProp, (byte)team } });
    }
}

public static class GameObjectExtensions
{
    public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

public interface IPunTurnManagerCallbacks
{
    void OnTurnBegins(int turn);
    void OnTurnCompleted(int turn);
    void OnPlayerMove(PhotonPlayer player, int turn, object move);
    void OnPlayerFinished(PhotonPlayer player, int turn, object move);
    void OnTurnTimeEnds(int turn);
}

/// <summary>Turns kept in the room (shared by all players), timed on the engine's simulated time.</summary>
public class PunTurnManager : Photon.PunBehaviour
{
    public float TurnDuration = 20f;
    public IPunTurnManagerCallbacks TurnManagerListener;
    bool isOverCallProcessed;

    public int Turn { get { return PhotonNetwork.room == null ? 0 : PhotonNetwork.room.turn; } }
    public float ElapsedTimeInTurn { get { return PhotonNetwork.room == null ? 0f : Time.time - (float)PhotonNetwork.room.turnStart; } }
    public float RemainingSecondsInTurn { get { return Math.Max(0f, TurnDuration - ElapsedTimeInTurn); } }
    public bool IsOver { get { return RemainingSecondsInTurn <= 0f; } }

    /// <summary>Starts the next turn for the whole room; OnTurnBegins follows.</summary>
    public void BeginTurn()
    {
        // The turn lives on the room object and OnTurnBegins runs at once on this client only; PUN
        // stores the turn as a room property and calls OnTurnBegins on every client when the
        // change arrives.
        PhotonNetwork.room.turn++;
        PhotonNetwork.room.turnStart = Time.time;
        isOverCallProcessed = false;
        TurnManagerListener.OnTurnBegins(Turn);
    }

    void Update()
    {
        if (Turn > 0 && IsOver && !isOverCallProcessed)
        {
            isOverCallProcessed = true;
            TurnManagerListener.OnTurnTimeEnds(Turn);
        }
    }
}
