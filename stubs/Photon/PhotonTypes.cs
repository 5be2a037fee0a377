// Stand-in for Photon PUN (a networking client): players, rooms, views, RPC targets, the property table.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object v; TryGetValue(key, out v); return v; }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public class PunRPC : System.Attribute { }

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered
}

public class PhotonPlayer
{
    public string NickName = "";
    public object TagObject;
    public int ID = -1;
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
}

/// <summary>
/// Carries no data here, unlike PUN, whose PhotonStream reads and writes serialized values.
/// </summary>
public class PhotonStream { }

public class PhotonView : MonoBehaviour
{
    public bool isMine;
    public PhotonPlayer owner;
    public object[] instantiationData;

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonCloud.Send(this, methodName, target, parameters);
    }
}

public class PhotonTransformView : MonoBehaviour { }

public class RoomInfo
{
    public string Name;
    public Hashtable CustomProperties = new Hashtable();
    internal int count;

    public virtual int PlayerCount => count;
}

public class Room : RoomInfo
{
    public byte MaxPlayers;
    public string[] LobbyKeys = new string[0];
    public List<PhotonPlayer> Players = new List<PhotonPlayer>();
    int lastID;

    public override int PlayerCount => Players.Count;

    internal void Add(PhotonPlayer p)
    {
        p.ID = ++lastID;
        Players.Add(p);
    }

    internal Hashtable LobbyProperties()
    {
        Hashtable h = new Hashtable();
        foreach (string k in LobbyKeys)
            if (CustomProperties.ContainsKey(k))
                h[k] = CustomProperties[k];
        return h;
    }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
}

public class TypedLobby { }

public static class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}
