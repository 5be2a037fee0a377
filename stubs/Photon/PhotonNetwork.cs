// Stand-in for Photon PUN (a networking client): PhotonNetwork; its calls finish a step a frame from a hidden handler.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public enum ClientState
{
    PeerCreated,
    Disconnected,
    Disconnecting,
    ConnectingToNameServer,
    Authenticating,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined
}

public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;
    public static PhotonPlayer player = new PhotonPlayer();
    public static Room room;
    public static ClientState connectionStateDetailed;
    static readonly Queue<System.Action> steps = new Queue<System.Action>();
    static GameObject handler;

    public static bool connected => connectionStateDetailed >= ClientState.ConnectedToMaster;
    public static bool inRoom => room != null;
    public static bool insideLobby => connectionStateDetailed == ClientState.JoinedLobby;
    public static bool isMasterClient => inRoom && room.Players[0] == player;
    public static PhotonPlayer[] otherPlayers => inRoom ? room.Players.Where(p => p != player).ToArray() : new PhotonPlayer[0];

    public static string playerName { get => player.NickName; set => player.NickName = value; }

    /// <summary>
    /// gameVersion is ignored here. In PUN, the version keeps clients of different versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connectionStateDetailed > ClientState.Disconnected)
            return false;
        connectionStateDetailed = ClientState.ConnectingToNameServer;
        Step(() => connectionStateDetailed = ClientState.Authenticating);
        Step(() =>
        {
            connectionStateDetailed = ClientState.ConnectedToMaster;
            Engine.Broadcast("OnConnectedToPhoton");
            ToMaster();
        });
        return true;
    }

    public static void Disconnect()
    {
        if (connectionStateDetailed <= ClientState.Disconnecting)
            return;
        steps.Clear();
        connectionStateDetailed = ClientState.Disconnecting;
        Step(() =>
        {
            Exit();
            connectionStateDetailed = ClientState.Disconnected;
            Engine.Broadcast("OnDisconnectedFromPhoton");
        });
    }

    public static RoomInfo[] GetRoomList()
    {
        return PhotonCloud.Rooms.Select(r => new RoomInfo { Name = r.Name, count = r.PlayerCount, CustomProperties = r.LobbyProperties() }).ToArray();
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return Join(() =>
        {
            Room r = PhotonCloud.Rooms.FirstOrDefault(x => (expectedMaxPlayers == 0 || x.MaxPlayers == expectedMaxPlayers)
                && (x.MaxPlayers == 0 || x.PlayerCount < x.MaxPlayers)
                && (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(e => Equals(x.CustomProperties[e.Key], e.Value))));
            Enter(r);
        });
    }

    /// <summary>
    /// typedLobby is ignored here. In PUN, it names the lobby the new room is listed in.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        RoomOptions o = roomOptions ?? new RoomOptions();
        return Join(() =>
        {
            Room r = new Room { Name = roomName ?? System.Guid.NewGuid().ToString(), MaxPlayers = o.MaxPlayers };
            r.CustomProperties = o.CustomRoomProperties ?? r.CustomProperties;
            r.LobbyKeys = o.CustomRoomPropertiesForLobby ?? r.LobbyKeys;
            PhotonCloud.Rooms.Add(r);
            Enter(r);
        });
    }

    /// <summary>
    /// group is ignored here. In PUN, it sets the interest group of the new object's views.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return Spawn(player, prefabName, position, rotation, data);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        view.owner = owner;
        view.isMine = owner == player;
        view.instantiationData = data;
        Engine.SendMessage(go, "OnPhotonInstantiate", new PhotonMessageInfo { sender = owner, photonView = view });
        return go;
    }

    internal static void Step(System.Action step)
    {
        if (handler == null)
        {
            handler = new GameObject("PhotonMono");
            handler.AddComponent<PhotonHandler>();
            Object.DontDestroyOnLoad(handler);
        }
        steps.Enqueue(step);
    }

    internal static void RunStep()
    {
        if (steps.Count > 0)
            steps.Dequeue()();
    }

    internal static void Reset()
    {
        steps.Clear();
        room = null;
        connectionStateDetailed = ClientState.PeerCreated;
        player = new PhotonPlayer();
        autoJoinLobby = true;
    }

    static bool Join(System.Action step)
    {
        if (!connected || connectionStateDetailed > ClientState.JoinedLobby)
            return false;
        connectionStateDetailed = ClientState.Joining;
        Step(step);
        return true;
    }

    static void Enter(Room r)
    {
        if (r == null)
        {
            connectionStateDetailed = autoJoinLobby ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
            Engine.Broadcast("OnPhotonRandomJoinFailed");
            return;
        }
        r.Add(player);
        room = r;
        connectionStateDetailed = ClientState.Joined;
        Engine.Broadcast("OnJoinedRoom");
    }

    static void Exit()
    {
        if (room != null)
            PhotonCloud.Remove(room, player);
        room = null;
    }

    static void ToMaster()
    {
        connectionStateDetailed = ClientState.ConnectedToMaster;
        if (!autoJoinLobby)
        {
            Engine.Broadcast("OnConnectedToMaster");
            return;
        }
        Step(() =>
        {
            connectionStateDetailed = ClientState.JoinedLobby;
            Engine.Broadcast("OnJoinedLobby");
        });
        Step(() => Engine.Broadcast("OnReceivedRoomListUpdate"));
    }
}

class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.RunStep();
    }
}
