/*
 * Runs one event in the gameplay scene. Start reads the selected RaceEvent and spawns the player
 * and AI cars for singleplayer modes. It then either starts the countdown or fetches the player's
 * best leaderboard score. Update drives each mode's timers, race positions and multiplayer player
 * lists, with GameData.RaceStarted gating when time counts. Trigger hits reach EnteredTrigger:
 * crossing Finish after a Checkpoint calls Finished, which counts laps. On the last lap, Finished
 * schedules WriteRecord after one second and Finish after three, and Finish turns the result into
 * a reward, saved progress and a result window.
 */
using UnityEngine;
using System.Collections;
using EVP;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using UnityStandardAssets.Utility;

//данный скрипт управляет таймером выполнения уровня, гоняет таймер дрифта. Обрабатывает триггеры.
public class GameplayManager : MonoBehaviour {

    /// <summary>
    /// Awake assigns it without checking, so the instance that woke last is the one referenced.
    /// </summary>
    public static GameplayManager Instance;

    [Header("Debug")]
    public bool OverrideEventID = false;
    public int EventID = 0;

    RaceEvent raceEvent;

    VehicleController PlayerCar;
    GameUIController gameUI;
    DriftManager driftManager;

    [HideInInspector]
    public float TimeCounter;
    /// <summary>
    /// Coins earned by the last Finish; RewardedVideoResult pays this amount once more and then
    /// doubles the shown figure.
    /// </summary>
    int reward;

    /// <summary>
    /// Set by any Checkpoint trigger and cleared on each lap increment, so a Finish trigger counts
    /// a lap only if a checkpoint was passed since the previous one.
    /// </summary>
    bool CheckpointPassed = false;

    //ниже переменные для гоночного режима
    int CurrentLap;
    WaypointProgressTracker PlayerProgressTracker;

    /// <summary>
    /// Seconds left in a drift event, copied from raceEvent.DriftTimer in Start and counted down
    /// only while the race runs.
    /// </summary>
    float DriftEventTimer;

    List<WaypointProgressTracker> Opponents;
    /// <summary>
    /// Number of AI opponents at or ahead of the player, so 0 means first place.
    /// </summary>
    int PlayerRacePosition = 0;

    [HideInInspector]
    public RpcHandler rpcHandler;

    /// <summary>
    /// Holds the local player, added by SetPlayerCar, plus one entry per other Photon player;
    /// Update compares Count − 1 with otherPlayers to notice joins and leaves.
    /// </summary>
    public List<MPPlayer> mpPlayers = new List<MPPlayer>();

    //Раздел объявления кнопок и аудиоклипов победного экрана
    public Button DoubleRewardButton;
    public AudioSource CountdownSound;
    public AudioSource StartSound;
    public Score myBestScore;

    public GameplayManager()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

	void Awake ()
    {
        Instance = this;
        GameData.RaceStarted = false;
        CurrentLap = 0;
    }

    /// <summary>
    /// Before the race starts with no time counted, or in free roam, players whose tracker object
    /// is gone are removed. Otherwise they stay in the list flagged HasLeft, so result tables still
    /// show them. Other Photon players not yet listed are added once their TagObject holds a
    /// GameObject, and its WaypointProgressTracker is taken as theirs.
    /// </summary>
    public void UpdateMPPlayersList()
    {
        #region Удаление Игроков
        for (int i = 0; i < mpPlayers.Count; i++)
        {
            if (mpPlayers[i].progressTracker == null)
            {
                if ((GameData.RaceStarted == false&&TimeCounter==0)||raceEvent.eventType == RaceEventType.mpFreeRoam)
                {
                    mpPlayers.RemoveAt(i);
                }
                else
                   mpPlayers[i].HasLeft = true;
                
            }
        }
        #endregion
        foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
        {
            bool exists = false;
            
            #region Добавление Игроков
            foreach (MPPlayer mpPlayer in mpPlayers)
            {

                if (mpPlayer.pPlayer == player)
                    exists = true;

            }
            if (!exists)
            {
                if (player.TagObject != null)
                {
                    MPPlayer _mpPlayer = new MPPlayer(player, false, null);
                    _mpPlayer.progressTracker = ((GameObject)_mpPlayer.pPlayer.TagObject).GetComponent<WaypointProgressTracker>();
                    mpPlayers.Add(_mpPlayer);
                }

            }
            #endregion
        }
    }

    /// <summary>
    /// The sender is looked up by PhotonPlayer, and the list is refreshed once if it is missing, so
    /// a player whose car spawned after the last refresh is still found.
    /// </summary>
    public void UpdateMPPlayerDriftPoints(PhotonPlayer player, int Points)
    {
        MPPlayer _mpPlayer = mpPlayers.Find(mp => mp.pPlayer == player);

        if (_mpPlayer == null)
        {
            UpdateMPPlayersList();
            _mpPlayer = mpPlayers.Find(mp => mp.pPlayer == player);
        }
            
        _mpPlayer.DriftPoints = Points;
    }

    /// <summary>
    /// Marks the sender as finished with its time and then refreshes the finish window;
    /// UpdateMPRaceWindow does nothing while the local race is still running.
    /// </summary>
    public void UpdateMPPlayerRaceTime(PhotonPlayer player, float time)
    {
        MPPlayer _mpPlayer = mpPlayers.Find(mp => mp.pPlayer == player);

        if (_mpPlayer == null)
        {
            UpdateMPPlayersList();
            _mpPlayer = mpPlayers.Find(mp => mp.pPlayer == player);
        }

        _mpPlayer.Finished = true;
        _mpPlayer.RaceTime = time;

        UpdateMPRaceWindow();
    }

    /// <summary>
    /// Order matters here: raceEvent must be loaded before the mode checks, and the player car must
    /// exist before LoadAICars copies its presets. In multiplayer, no countdown starts here; the
    /// best-score lookup fills myBestScore through GetMyBestScore, and WriteRecord uses it later.
    /// </summary>
    void Start ()
    {
        gameUI = GameUIController.Instance;
        raceEvent = GameData.GetCurrentEvent();
        driftManager = DriftManager.Instance;
        gameUI.SetupEvent(raceEvent);

        if (GameData.IsSingleplayer())
        {
            LoadPlayerCar();
        }

        if (raceEvent.eventType == RaceEventType.Race)
        {
            LoadAICars();
        }

        if (raceEvent.eventType == RaceEventType.Drift||raceEvent.eventType==RaceEventType.mpDrift)
        {
            DriftEventTimer = raceEvent.DriftTimer;
        }

        if (GameData.IsSingleplayer())
        {
            StartCountdown();
        }
        else
        {
            //находим свой рекорд в списке
            LeaderBoardManager.Instance.GetSingleScore(GameData.PlayerName,(int)raceEvent.eventType, GetMyBestScore);
        }
	}

    void GetMyBestScore()
    {
        myBestScore = LeaderBoardManager.Instance.SingleScore;
    }

    public void SetProgressTracker(WaypointProgressTracker tracker)
    {
        PlayerProgressTracker = tracker;
    }

    /// <summary>
    /// Called with the spawned local car. It registers the car in mpPlayers as the local entry, and
    /// the Count − 1 checks in Update rely on that entry.
    /// </summary>
    public void SetPlayerCar(GameObject car)
    {
        PlayerCar = car.GetComponent<VehicleController>();
        PlayerCar.GetComponent<VehicleStats>().LoadVehicleData();
        PlayerCar.GetComponent<AIController>().enabled=false;
        PlayerProgressTracker = PlayerCar.GetComponent<WaypointProgressTracker>();
        rpcHandler = PlayerCar.GetComponent<RpcHandler>();

        //в свободном режиме время не ведётся, гонка считается начатой сразу
        if (GameData.GetCurrentEvent().eventType == RaceEventType.mpFreeRoam)
        {
            GameData.RaceStarted = true;
        }
        mpPlayers.Add(new MPPlayer(PhotonNetwork.player, true, PlayerProgressTracker));
    }

    /// <summary>
    /// Keeps a car already set by SetPlayerCar; otherwise it creates the prefab Cars/Car plus
    /// SelectedCarID at the object tagged Respawn, for example Cars/Car3. Unlike SetPlayerCar, it
    /// adds no mpPlayers entry.
    /// </summary>
    void LoadPlayerCar()
    {
        //spawn point
        Transform spawnPoint = GameObject.FindGameObjectWithTag("Respawn").transform;

        if (PlayerCar == null)
        { 
        //create car
        PlayerCar = (Instantiate(Resources.Load("Cars/Car"+GameData.SelectedCarID),spawnPoint.position,spawnPoint.rotation) as GameObject).GetComponent<VehicleController>();
        }

        PlayerCar.GetComponent<VehicleStats>().LoadVehicleData();

        //load settings
        PlayerCar.GetComponent<AIController>().enabled = false;
        rpcHandler = PlayerCar.GetComponent<RpcHandler>();

        PlayerProgressTracker = PlayerCar.GetComponent<WaypointProgressTracker>();
    }

    /// <summary>
    /// Spawns one opponent per AISpawnPoint from a random prefab between Cars/Car0 and Cars/Car8,
    /// since Random.Range with ints excludes the upper bound. Each opponent gets a random config,
    /// and then the player's presets are copied over before ApplyChanges, so opponents match the
    /// player's tuning.
    /// </summary>
    void LoadAICars()
    {
        GameObject[] spawnpoints = GameObject.FindGameObjectsWithTag("AISpawnPoint");

        Opponents = new List<WaypointProgressTracker>();

        VehicleStats playerStats = PlayerCar.GetComponent<VehicleStats>();

        for (int i = 0; i < spawnpoints.Length; i++)
        {
            int randomCarID = Random.Range(0, 9);

            GameObject opponentCar = Instantiate(Resources.Load("Cars/Car" + randomCarID)) as GameObject;
            opponentCar.transform.position = spawnpoints[i].transform.position;
            opponentCar.transform.rotation = spawnpoints[i].transform.rotation;
            VehicleStats EnemyStats = opponentCar.GetComponent<VehicleStats>();
            EnemyStats.SetRandomConfig();

            //Загоняем характеристики игрока
            EnemyStats.StockPreset = playerStats.StockPreset;
            EnemyStats.RacingPreset = playerStats.RacingPreset;
            EnemyStats.DriftPreset = playerStats.DriftPreset;
            EnemyStats.TimeAttackPreset = playerStats.TimeAttackPreset;
            EnemyStats.handlingPreset = playerStats.handlingPreset;
            EnemyStats.ApplyChanges();

            opponentCar.GetComponent<AIController>().enabled = true;
            Opponents.Add(opponentCar.GetComponent<WaypointProgressTracker>());
        }

    }

    /// <summary>
    /// Finish counts only after a checkpoint and never in drift modes, where the drift timer ends
    /// the event instead.
    /// </summary>
    public void EnteredTrigger(Collider trigger)
    {
        if (trigger.tag == "Finish" && CheckpointPassed&&((raceEvent.eventType!=RaceEventType.Drift)&&(raceEvent.eventType != RaceEventType.mpDrift)))
        {
            Finished();
        }

        if (trigger.tag == "Checkpoint")
        {
            Checkpoint();
        }
    }

    public void StartCountdown()
    {
        StartCoroutine(Countdown());
    }

    /// <summary>
    /// Shows 3, 2, 1, 0 and -1 at 1.5 second steps. The beep plays for 3 to 1, and at 0 the race
    /// starts with the start sound, so driving begins 4.5 seconds after the call.
    /// </summary>
    IEnumerator Countdown()
    {

        for (int i = 3; i >= -1;i-- )
        {
            gameUI.UpdateCountdown(i);

            if (i>0)
            {
                CountdownSound.Play();
            }

            if (i==0)
            {
                GameData.RaceStarted = true;
                StartSound.Play();
            }

            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Forces a win by setting the last lap, marking the checkpoint passed and setting 10000 drift
    /// points; it has an effect only once the race has started. The position is zeroed after
    /// Finished, and Update stops recalculating it because RaceStarted is now false, so Finish,
    /// invoked three seconds later, sees first place.
    /// </summary>
    public void WinTheRace()
    {
        driftManager.DriftPoints = 10000;
        CurrentLap = raceEvent.Laps;
        CheckpointPassed = true;
        Finished();
        PlayerRacePosition = 0;
    }

    void Update ()
    {
        // Rechecked every frame, so the doubling button is usable only while a rewarded video is
        // ready.
        DoubleRewardButton.interactable = Advertisement.IsReady("rewardedVideo");

        if (raceEvent.eventType == RaceEventType.TimeAttack)
        {
            if (GameData.RaceStarted)
                TimeCounter+=Time.deltaTime;

            gameUI.UpdateTimer(TimeCounter);
        }

        // Opponents exists only after LoadAICars, which Start calls for Race events.
        if (raceEvent.eventType == RaceEventType.Race&&GameData.RaceStarted==true)
        {
            CalculateRacePosition();
            gameUI.UpdateRacingLabel(CurrentLap,raceEvent.Laps,PlayerRacePosition,Opponents.Count);
        }

        if (raceEvent.eventType == RaceEventType.Drift || raceEvent.eventType == RaceEventType.mpDrift)
        {
            if (GameData.RaceStarted)
            {
                DriftEventTimer -= Time.deltaTime;
            }
            // Clamped to zero so the displayed timer does not go negative.
            if (DriftEventTimer<0)
            {
                DriftEventTimer = 0;
                Finished();
            }
            // Count − 1 leaves out the local entry; any mismatch with otherPlayers triggers a
            // rebuild.
            if (mpPlayers.Count-1!=PhotonNetwork.otherPlayers.Length)
            {
                UpdateMPPlayersList();
            }

            gameUI.UpdateDriftTimer(DriftEventTimer);
            gameUI.UpdateMPDriftPlayers(mpPlayers.ToArray());

        }
        #region FreeRoam
        if (raceEvent.eventType == RaceEventType.mpFreeRoam)
        {
                if (mpPlayers.Count - 1 != PhotonNetwork.otherPlayers.Length)
                {
                    UpdateMPPlayersList();
                }
                gameUI.UpdateFreeRoamPlayers(mpPlayers.ToArray());

        }
        #endregion
        #region RaceMultiplayer
        if (raceEvent.eventType == RaceEventType.mpRace)
        {
            if (mpPlayers.Count - 1 != PhotonNetwork.otherPlayers.Length)
            {
                UpdateMPPlayersList();
            }

            if (GameData.RaceStarted)
                TimeCounter += Time.deltaTime;

            //расчёт дистанции
            foreach (MPPlayer mpPlayer in mpPlayers)
            {
                // Players whose car is gone keep their last recorded distance.
                if (mpPlayer.progressTracker!=null)
                {
                    mpPlayer.RaceDistance = mpPlayer.progressTracker.progressDistance;
                }
            }

            //вывод окна с гонщиками только при условии, что гонка не идёт (то есть показываем только результат после окончания гонки), либо когда идёт первых пару секунд когда список гонщиков только формируется
            if ((GameData.RaceStarted == false && TimeCounter == 0)||GameData.RaceStarted==true)
            gameUI.UpdateMPRacePlayers(mpPlayers.ToArray());

            gameUI.UpdateMPRaceTimer(TimeCounter);
        }
        #endregion
    }

    /// <summary>
    /// Counts opponents whose progress is at least the player's, so ties count against the player.
    /// With opponents at 120 and 80 and the player at 100, the position is 1, which the finish
    /// window shows as 2.
    /// </summary>
    void CalculateRacePosition()
    {
        PlayerRacePosition = 0;
        if (Opponents.Count>0)
        {
            for (int i = 0; i < Opponents.Count; i++)
            {
                if (Opponents[i].progressDistance >= PlayerProgressTracker.progressDistance)
                {
                    PlayerRacePosition++;
                }
            }
        }
    }

    void Checkpoint()
    {
        CheckpointPassed = true;
    }

    /// <summary>
    /// Does nothing unless the race is running. On the last lap it stops drifting and the race,
    /// writes the leaderboard record after one second and shows results after three. In mpRace it
    /// also passes TimeCounter to rpcHandler.SendRaceTime. On any other lap it only counts the lap
    /// and requires a new checkpoint.
    /// </summary>
    public void Finished()
    {
        if (!GameData.RaceStarted)
            return;

        if (CurrentLap==raceEvent.Laps)
        {
            DriftManager.Instance.DoDrifting = false;
            GameData.RaceStarted = false;
            Invoke("Finish", 3);
            Invoke("WriteRecord", 1f);
            if (raceEvent.eventType == RaceEventType.mpRace)
            {
                rpcHandler.SendRaceTime(TimeCounter);
            }

        }
        else
        {
            CurrentLap += 1;
            CheckpointPassed = false;
        }
    }

    /// <summary>
    /// Only multiplayer results go to the leaderboard. A saved best of 0 means there is no record
    /// yet, so the score is submitted; otherwise a time slower than the best is skipped.
    /// </summary>
    void WriteRecord()
    {
        if (GameData.IsSingleplayer()) return;

        bool skipLimit = false;

        //проверяем, не установил ли прошлый гонщик рекорд. Если raceTime больше, выходим из процедуры
        if (TimeCounter > myBestScore.RaceTime && myBestScore.RaceTime != 0)
            skipLimit = true;

        if (!skipLimit)
        {
            LeaderBoardManager.Instance.AddScore(GameData.PlayerName, (int)GameData.GetCurrentEvent().eventType,(int)driftManager.DriftPoints, TimeCounter);
        }
    }

    /// <summary>
    /// Callback from LeaderBoardManager after GetAllScores. It picks the drift or race list by
    /// event type and shows it; for any other type it shows an empty table.
    /// </summary>
    public void ScoresLoaded()
    {
        List<Score> scoresTop5 = new List<Score>();

        if (raceEvent.eventType == RaceEventType.mpDrift)
        {
            scoresTop5 = LeaderBoardManager.Instance.DriftScores;
        }

        if (raceEvent.eventType == RaceEventType.mpRace)
        {
            scoresTop5 = LeaderBoardManager.Instance.RaceScores;
        }

        gameUI.ShowTop5Leaders(scoresTop5.ToArray());
    }

    public void DoubleCoins()
    {
        //references to play a rewarded video
        ShowRewardedVideo();

    }

    /// <summary>
    /// Plays the rewardedVideo placement; the outcome arrives in RewardedVideoResult.
    /// </summary>
    public void ShowRewardedVideo()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardedVideoResult;

        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// Pays only for a fully watched video: a reward of 500 already paid by Finish gets another
    /// 500, and the window shows 1000. Skipped or failed videos pay nothing.
    /// </summary>
    void RewardedVideoResult(ShowResult result)
    {
        if(result == ShowResult.Finished)
        {
            GameData.Money += reward;
            reward *= 2;
            gameUI.UpdateFinishReward(reward);

            //disable DoubleButton to avoid multiple rewards;
            DoubleRewardButton.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Shows results only after the local race has ended. ScoresLoaded is registered before the
    /// request, so the top-five table fills in when the scores arrive.
    /// </summary>
    void UpdateMPRaceWindow()
    {
        if (GameData.RaceStarted)
            return;

        LeaderBoardManager.Instance.ScoresLoadedCallback = ScoresLoaded;

        LeaderBoardManager.Instance.GetAllScores();

        gameUI.ShowMPFinishWindow(raceEvent, mpPlayers.ToArray());
    }

    /// <summary>
    /// Runs three seconds after the last Finished call, through Invoke. Each mode picks its reward
    /// from raceEvent, and singleplayer modes also save progress; Money receives the reward at the
    /// end.
    /// </summary>
    void Finish()
    {
        // The car's multiplier scales every mode's reward except mpDrift.
        int priceMultiplier = PlayerCar.GetComponent<VehicleStats>().PriceMultiplier;

        if (raceEvent.eventType == RaceEventType.mpDrift)
        {
            int place = 0;
            
            // Place is the number of listed players with strictly more points, so ties share the
            // better place; place 3 or worse earns nothing.
            for (int i = 0; i < mpPlayers.Count; i++)
            {
                if (mpPlayers[i].DriftPoints>driftManager.DriftPoints)
                {
                    place++;
                }
            }

            switch (place)
            {
                case 0:
                    reward = raceEvent.GoldReward;
                    break;
                case 1:
                    reward = raceEvent.SilverReward;
                    break;
                case 2:
                    reward = raceEvent.BronzeReward;
                    break;

                default:
                    reward = 0;
                    break;
            }
            LeaderBoardManager.Instance.ScoresLoadedCallback = ScoresLoaded;
            LeaderBoardManager.Instance.GetAllScores();
            gameUI.ShowMPFinishWindow(raceEvent, mpPlayers.ToArray());
        }

        if (raceEvent.eventType == RaceEventType.mpRace)
        {
            int place = 0;

            // Only players with a positive RaceTime who were faster count. Finishers at 60 s and
            // 70 s against a local 65 s give place 1, which pays Silver.
            for (int i = 0; i < mpPlayers.Count; i++)
            {
                if (mpPlayers[i].RaceTime < TimeCounter && mpPlayers[i].RaceTime > 0)
                {
                    place++;
                }
            }

            switch (place)
            {
                case 0:
                    reward = raceEvent.GoldReward*priceMultiplier;
                    break;
                case 1:
                    reward = raceEvent.SilverReward * priceMultiplier;
                    break;
                case 2:
                    reward = raceEvent.BronzeReward * priceMultiplier;
                    break;

                default:
                    reward = 0;
                    break;
            }
            UpdateMPRaceWindow();
        }

        // Tiers are checked from Bronze up, so the highest tier passed sets the reward. With
        // BronzePts 1000, SilverPts 3000, GoldPts 6000 and 4000 points, the result is Silver.
        // SetRaceState keeps any better state saved earlier.
        if (raceEvent.eventType == RaceEventType.Drift)
        {
            if (driftManager.DriftPoints>raceEvent.BronzePts)
            {
                reward = raceEvent.BronzeReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Bronze);
            }
            if (driftManager.DriftPoints > raceEvent.SilverPts)
            {
                reward = raceEvent.SilverReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Silver);
            }
            if (driftManager.DriftPoints > raceEvent.GoldPts)
            {
                reward = raceEvent.GoldReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Gold);
            }
            // For drift, the highest score is the best, unlike TimeAttack, where a lower result is
            // better.
            if (driftManager.DriftPoints>GameData.GetRaceResult(GameData.SelectedEventID))
            {
                GameData.SetRaceResult(GameData.SelectedEventID, driftManager.DriftPoints);
            }
            gameUI.ShowFinishWindow(raceEvent,driftManager.DriftPoints, reward);
        }

        if (raceEvent.eventType == RaceEventType.TimeAttack)
        {

            // Times must be strictly under each limit: 75 s against limits of 90, 80 and 70 passes
            // Bronze and Silver, and Silver is paid.
            if (TimeCounter < raceEvent.BronzeTime)
            {
                reward = raceEvent.BronzeReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Bronze);
            }
            if (TimeCounter < raceEvent.SilverTime)
            {
                reward = raceEvent.SilverReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Silver);
            }
            if (TimeCounter < raceEvent.GoldTime)
            {
                reward = raceEvent.GoldReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Gold);
            }
            // A saved result of 0 means no time has been recorded yet, so the first finish is
            // stored.
            if (TimeCounter < GameData.GetRaceResult(GameData.SelectedEventID)||GameData.GetRaceResult(GameData.SelectedEventID)==0)
            {
                GameData.SetRaceResult(GameData.SelectedEventID, TimeCounter);
            }

            gameUI.ShowFinishWindow(raceEvent, TimeCounter, reward);
        }
        

        // Positions 0, 1 and 2 map to Gold, Silver and Bronze, and any further back sets no state.
        // The first finish stores the position outright, because a saved 0 would never pass the
        // smaller-than check below.
        if (raceEvent.eventType==RaceEventType.Race)
        {
            //results for singleplayer

            if (GameData.GetRaceState(GameData.SelectedEventID) == RaceState.NotFinished)
            {
                GameData.SetRaceResult(GameData.SelectedEventID, PlayerRacePosition);
            }

            if (PlayerRacePosition == 0)
            {
                reward = raceEvent.GoldReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Gold);
            }
            if (PlayerRacePosition == 1)
            {
                reward = raceEvent.SilverReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Silver);
            }
            if (PlayerRacePosition ==2)
            {
                reward = raceEvent.BronzeReward * priceMultiplier;
                GameData.SetRaceState(GameData.SelectedEventID, RaceState.Bronze);
            }
            if (GameData.GetRaceResult(GameData.SelectedEventID) > PlayerRacePosition)
            {
                GameData.SetRaceResult(GameData.SelectedEventID, PlayerRacePosition);
            }
            // Shown 1-based, so position 0 appears as 1.
            gameUI.ShowFinishWindow(raceEvent,PlayerRacePosition + 1, reward);
            
        }

        //костыль
        if (GameData.GetCurrentEvent().EventID==17)
            GameData.finishedLastEvent = true;

        // Added for every mode, including 0 when no place or tier was reached.
        GameData.Money += reward;
    }
} 
