/*
 * Forwards Photon callbacks for disconnecting, joining the lobby and room-list updates to the
 * scene's MenuManager, looking it up on each call.
 */
using UnityEngine;

public class MenuMultiplayerManager : Photon.MonoBehaviour
{
    public virtual void OnDisconnectedFromPhoton()
    {
        FindObjectOfType<MenuManager>().ConnectionLost();
    }
    public virtual void OnJoinedLobby()
    {
        FindObjectOfType<MenuManager>().ConnectionEstablished();
    }
    public virtual void OnReceivedRoomListUpdate()
    {
        FindObjectOfType<MenuManager>().UpdatePlayerCount();
    }
}
