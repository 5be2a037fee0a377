/*
 * In a multiplayer event, joins a random room whose EventType matches the current event, or
 * creates a room for 8 players if none fits. Once inside, it spawns the player's car over the
 * network and starts the countdown, except in free roam. Photon calls OnPhotonRandomJoinFailed and
 * OnJoinedRoom by name.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class GameplayMultiplayerManager : Photon.MonoBehaviour
{
    void Start()
    {
        if (!GameData.IsSingleplayer())
        {
            // An expected maximum of 0 accepts any room size.
            PhotonNetwork.JoinRandomRoom(EventProperties(), 0);
        }
    }

    void OnPhotonRandomJoinFailed()
    {
        RoomOptions options = new RoomOptions();
        options.MaxPlayers = 8;
        options.CustomRoomProperties = EventProperties();
        // EventType is listed for the lobby, so that later random joins can match on it.
        options.CustomRoomPropertiesForLobby = new string[] { "EventType" };
        PhotonNetwork.CreateRoom(null, options, null);
    }

    void OnJoinedRoom()
    {
        int carID = GameData.SelectedCarID;
        Transform spawnPoint = GameObject.FindGameObjectWithTag("Respawn").transform;
        // The saved look string is the car's GetVehicleData, so the others rebuild the same car.
        PhotonNetwork.Instantiate("Cars/Car" + carID, spawnPoint.position, spawnPoint.rotation, 0, new object[] { PlayerPrefs.GetString("Car" + carID, string.Empty) });
        if (GameData.GetCurrentEvent().eventType != RaceEventType.mpFreeRoam)
        {
            GameplayManager.Instance.StartCountdown();
        }
    }

    static Hashtable EventProperties()
    {
        Hashtable properties = new Hashtable();
        properties["EventType"] = (int)GameData.GetCurrentEvent().eventType;
        return properties;
    }
}
