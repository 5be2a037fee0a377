// Stand-in for the Photon cloud (a game server): rooms, players, properties; calls that play other devices.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonCloud
{
    public static List<Room> Rooms = new List<Room>();
    public static List<string> SentRpcs = new List<string>();

    public static PhotonPlayer JoinAsOther(string nickName)
    {
        PhotonPlayer p = new PhotonPlayer { NickName = nickName };
        PhotonNetwork.room.Add(p);
        Engine.Broadcast("OnPhotonPlayerConnected", p);
        return p;
    }

    public static GameObject InstantiateAs(PhotonPlayer other, string prefabName, Vector3 pos, Quaternion rot, object[] data)
    {
        return PhotonNetwork.Spawn(other, prefabName, pos, rot, data);
    }

    public static void RpcFrom(PhotonPlayer other, PhotonView view, string method, params object[] args)
    {
        Run(view, method, args, other);
    }

    public static void Leave(PhotonPlayer other)
    {
        foreach (GameObject go in Engine.AllObjects().ToList())
        {
            PhotonView view = go.GetComponent<PhotonView>();
            if (view != null && view.owner == other)
                Object.Destroy(go);
        }
        Remove(Rooms.First(r => r.Players.Contains(other)), other);
        Engine.Broadcast("OnPhotonPlayerDisconnected", other);
    }

    public static Room AddRoom(string name, Hashtable props, int playerCount)
    {
        Room r = new Room { Name = name, CustomProperties = props, LobbyKeys = props.Keys.Select(k => k.ToString()).ToArray() };
        for (int i = 1; i <= playerCount; i++)
            r.Add(new PhotonPlayer { NickName = "Player" + i });
        Rooms.Add(r);
        Changed();
        return r;
    }

    public static void Reset()
    {
        Rooms.Clear();
        SentRpcs.Clear();
        PhotonNetwork.Reset();
    }

    internal static void Remove(Room room, PhotonPlayer p)
    {
        room.Players.Remove(p);
        if (room.PlayerCount == 0)
            Rooms.Remove(room);
        Changed();
    }

    internal static void Send(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        SentRpcs.Add(method + "(" + string.Join(",", args.Select(a => System.Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
        // No other device receives anything; only the local call runs, as PUN does for targets
        // that include the sender.
        if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered && (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient))
            Run(view, method, args, PhotonNetwork.player);
    }

    static void Run(PhotonView view, string method, object[] args, PhotonPlayer sender)
    {
        foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || !m.IsDefined(typeof(PunRPC)))
                continue;
            m.Invoke(mb, m.GetParameters().Length > args.Length ? args.Append(new PhotonMessageInfo { sender = sender, photonView = view }).ToArray() : args);
        }
    }

    static void Changed()
    {
        if (PhotonNetwork.insideLobby)
            PhotonNetwork.Step(() => Engine.Broadcast("OnReceivedRoomListUpdate"));
    }
}
