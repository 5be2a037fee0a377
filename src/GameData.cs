/*
 * Holds game-wide state: static flags shared between scenes, plus PlayerPrefs-backed values for
 * the player name, money, controls, car, language and per-event progress. Progress is stored under
 * keys built from a prefix and the event ID, so event 3 uses "RaceState3" and "RaceResult3".
 * GetCurrentEvent finds SelectedEventID in the RaceEventsHolder resource, and IsSingleplayer
 * builds on it.
 */
using UnityEngine;
using EVP;

public static class GameData {

    public static bool GameStarted = false;
    public static bool RaceStarted = false;
    /// <summary>
    /// When no name is stored, or the stored one is empty, a random name such as Player4821 is
    /// created and saved, so later reads return that same name.
    /// </summary>
    public static string PlayerName { get
        {
            if (PlayerPrefs.HasKey("PlayerName")&& PlayerPrefs.GetString("PlayerName")!=string.Empty)
            {
                return PlayerPrefs.GetString("PlayerName");
            }
            else
            {
                string newPlayerName = "Player"+Random.Range(0,100000);
                PlayerPrefs.SetString("PlayerName",newPlayerName);
                return newPlayerName;
            }
        }
        set { PlayerPrefs.SetString("PlayerName", value); }
    }
    public static int Money { get { return PlayerPrefs.GetInt("Money"); } set { PlayerPrefs.SetInt("Money", value); } }
    public static int ControlsType { get
        {
            if (PlayerPrefs.HasKey("ControlsType"))
            {
                return PlayerPrefs.GetInt("ControlsType");
            }
            else
            {
                return 1;
            }
        }
        set { PlayerPrefs.SetInt("ControlsType", value); } }

    public static int SelectedCarID { get { return PlayerPrefs.GetInt("SelectedCarID", 0); } set { PlayerPrefs.SetInt("SelectedCarID", value); } }

    public static RaceState GetRaceState(int raceID)
    {
        return (RaceState)PlayerPrefs.GetInt("RaceState" + raceID,0);
    }
    /// <summary>
    /// Only raises the stored state: writing Bronze over a saved Gold is ignored, so a worse run
    /// never lowers progress.
    /// </summary>
    public static void SetRaceState(int raceID, RaceState state)
    {
        if (state > GetRaceState(raceID))
        {
            PlayerPrefs.SetInt("RaceState" + raceID, (int)state);
        }
    }
    public static float GetRaceResult(int raceID)
    {
        return PlayerPrefs.GetFloat("RaceResult" + raceID,0);
    }
    public static void SetRaceResult(int raceID, float Result)
    {
        PlayerPrefs.SetFloat("RaceResult" + raceID, Result);
    }

    /// <summary>
    /// Only the three mp event types count as multiplayer; any other type, including ones not
    /// listed, is treated as singleplayer.
    /// </summary>
    public static bool IsSingleplayer()
    {
        RaceEvent evt = GetCurrentEvent();

        switch (evt.eventType)
        {
            case RaceEventType.TimeAttack:
                return true;

            case RaceEventType.Drift:
                return true;

            case RaceEventType.Race:
                return true;

            case RaceEventType.mpRace:
                return false;

            case RaceEventType.mpDrift:
                return false;

            case RaceEventType.mpFreeRoam:
                return false;


            default:
                return true;
        }

    }

    /// <summary>
    /// The setter stores 1 whatever value is assigned, so once set the flag stays true.
    /// </summary>
    public static bool EverPlayed { get { return PlayerPrefs.GetInt("EverPlayed") == 1; } set { PlayerPrefs.SetInt("EverPlayed", 1); } }
    public static bool AdFree { get { return PlayerPrefs.GetInt("AdFree") == 1; } set { PlayerPrefs.SetInt("AdFree", value ? 1 : 0); } }
    public static bool AdsInitialized = false;
    public static bool ManualDisconnect = false;
    public static bool finishedLastEvent = false;
    public static int SelectedEventID = 0;



    /// <summary>
    /// Loads the RaceEventsHolder asset on each call and returns the first event whose EventID
    /// equals SelectedEventID, or null when none matches.
    /// </summary>
    public static RaceEvent GetCurrentEvent()
    {
        RaceEventsHolder holder = Resources.Load<RaceEventsHolder>("RaceEventsHolder");

        foreach (RaceEvent raceEvent in holder.raceEvents)
        {
            if (raceEvent.EventID == SelectedEventID)
                return raceEvent;
        }

        return null;
        
    }

    /// <summary>
    /// Takes the highest event ID from 0 to 17 that has any saved state and maps it to a season of
    /// six events: IDs 0–5 give 0, 6–11 give 1 and 12–17 give 2. With state saved only on event 7,
    /// the result is 1.
    /// </summary>
    public static int GetLastUnlockedSeason()
    {
        int Season = 0;
        int LockEventID = 0;
        for (int i = 0; i < 18; i++)
        {
            if (GetRaceState(i)!=RaceState.NotFinished)
                LockEventID = i;
        }
        if (LockEventID>5)
        {
            Season = 1;
        }
        if (LockEventID > 11)
        {
            Season = 2;
        }
        return Season;
    }

    /// <summary>
    /// Returns the first vehicle whose AIController is disabled and, inside a Photon room, whose
    /// PhotonView is owned locally. If none qualifies it falls back to the first vehicle found, or
    /// null when the scene has none.
    /// </summary>
    public static Transform GetPlayerCar()
    {
        VehicleController[] vehicles = GameObject.FindObjectsOfType<VehicleController>();

        if (vehicles == null)
            return null;

        if (vehicles.Length == 0)
            return null;

        //нужно вернуть свою машину, а не ботов
        foreach (VehicleController veh in vehicles)
        {
            //если контроллер бота включен, пропускаем её
            if (veh.GetComponent<AIController>().enabled==true)
                continue;

            //Если играем в МП, пропускаем чужие машины
            if (PhotonNetwork.inRoom)
            {
                if (!veh.GetComponent<PhotonView>().isMine)
                {
                    continue;
                }
            }

            return veh.transform;
        }

        //если не нашли, возвращаем первую попавшуюся
        return vehicles[0].transform;
    }

    /// <summary>
    /// Adds up the numeric RaceState of events 0 to 29, which is the same number EventButton uses
    /// for lit stars.
    /// </summary>
    public static int StarsEarned
    {
        get
        {
            int _stars = 0;
            for (int i = 0; i < 30; i++)
            {
                _stars += (int)GetRaceState(i);
            }

            return _stars;
        }
    }

    /// <summary>
    /// Without a saved choice, a Russian system language gives 1 and any other gives 0; that value
    /// is not written back.
    /// </summary>
    public static int LanguageID {
        get
        {
            if (!PlayerPrefs.HasKey("LanguageID"))
            {
                //если языка нет, а игра запущена на русском, ставим русский язык
                
                if (Application.systemLanguage == SystemLanguage.Russian)
                    return 1;
            }

            return PlayerPrefs.GetInt("LanguageID", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LanguageID", value);
        }
    }


}
