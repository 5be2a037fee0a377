/*
 * Writes the race state into the in-game labels and finish windows. Gameplay code calls its Update
 * and Show methods through Instance, which is set in Awake. Times print as minutes:seconds, and
 * ranked lists are numbered from 1.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour
{
    public static GameUIController Instance;

    public Text EventNameText, LapText, PositionText, CountdownText, TimerText, DriftPointsText, PlayersText;
    public Text ResultText, RewardText, MedalText, MPResultsText, Top5Text;
    public GameObject FinishWindow, MPFinishWindow;

    void Awake()
    {
        Instance = this;
    }

    public void SetupEvent(RaceEvent raceEvent)
    {
        RaceEventType type = raceEvent.eventType;
        // The enum name is split at capitals, so TimeAttack shows as "Time Attack".
        EventNameText.text = Tools.DividedByUpperCaseString(type.ToString());
        LapText.text = type == RaceEventType.Race ? "Lap 0/" + raceEvent.Laps : string.Empty;
        // Race and free roam start with a blank timer. Drift types show their DriftTimer, and
        // every other type shows 0:00.00.
        TimerText.text = type == RaceEventType.Race || type == RaceEventType.mpFreeRoam ? string.Empty
            : FormatTime(type == RaceEventType.Drift || type == RaceEventType.mpDrift ? raceEvent.DriftTimer : 0);
        FinishWindow.SetActive(false);
        MPFinishWindow.SetActive(false);
    }

    public void UpdateCountdown(int count)
    {
        // Positive counts are shown, 0 shows "GO!", and a negative count clears the label.
        CountdownText.text = count > 0 ? count.ToString() : count == 0 ? "GO!" : string.Empty;
    }

    public void UpdateTimer(float time)
    {
        TimerText.text = FormatTime(time);
    }

    public void UpdateRacingLabel(int lap, int laps, int position, int opponents)
    {
        LapText.text = "Lap " + lap + "/" + laps;
        // Position and opponent count are both zero-based. For example, position 0 with 3
        // opponents shows "Pos 1/4".
        PositionText.text = "Pos " + (position + 1) + "/" + (opponents + 1);
    }

    public void UpdateDriftTimer(float time)
    {
        TimerText.text = FormatTime(time);
        DriftPointsText.text = ((int)DriftManager.Instance.DriftPoints).ToString();
    }

    public void UpdateMPDriftPlayers(MPPlayer[] players)
    {
        PlayersText.text = string.Join("\n", players.Select(p => p.pPlayer.NickName + " " + Points(p)));
    }

    public void UpdateFreeRoamPlayers(MPPlayer[] players)
    {
        PlayersText.text = string.Join("\n", players.Select(p => p.pPlayer.NickName));
    }

    public void UpdateMPRacePlayers(MPPlayer[] players)
    {
        // The player furthest along comes first.
        PlayersText.text = Numbered(players.OrderByDescending(p => p.RaceDistance).Select(p => p.pPlayer.NickName));
    }

    public void UpdateMPRaceTimer(float time)
    {
        TimerText.text = FormatTime(time);
    }

    public void ShowFinishWindow(RaceEvent raceEvent, float result, int reward)
    {
        FinishWindow.SetActive(true);
        ResultText.text = raceEvent.eventType == RaceEventType.TimeAttack ? FormatTime(result)
            : raceEvent.eventType == RaceEventType.Drift ? (int)result + " pts" : "Place " + (int)result;
        MedalText.text = GameData.GetRaceState(GameData.SelectedEventID).ToString();
        UpdateFinishReward(reward);
    }

    public void UpdateFinishReward(int reward)
    {
        RewardText.text = reward.ToString();
    }

    public void ShowMPFinishWindow(RaceEvent raceEvent, MPPlayer[] players)
    {
        MPFinishWindow.SetActive(true);
        float myTime = GameplayManager.Instance.TimeCounter;
        if (raceEvent.eventType == RaceEventType.mpDrift)
        {
            // Ordered by points, highest first. A player who left keeps a row, with "left" in
            // place of the points.
            MPResultsText.text = Numbered(players.OrderByDescending(Points).Select(p => p.pPlayer.NickName + " " + (p.HasLeft ? "left" : Points(p).ToString())));
            return;
        }
        // The local player and finished players sort first, by time. The local time comes from
        // GameplayManager's TimeCounter, not from a received RaceTime, and unfinished players show
        // "-".
        MPResultsText.text = Numbered(players.OrderBy(p => p.IsMine || p.Finished ? 0 : 1).ThenBy(p => p.IsMine ? myTime : p.RaceTime)
            .Select(p => p.pPlayer.NickName + " " + (p.HasLeft ? "left" : p.IsMine ? FormatTime(myTime) : p.Finished ? FormatTime(p.RaceTime) : "-")));
    }

    public void ShowTop5Leaders(Score[] scores)
    {
        // Drift scores show points, and other modes show a time.
        Top5Text.text = Numbered(scores.Select(s => s.playerName + " " + (s.GameMode == (int)RaceEventType.mpDrift ? s.DriftPoints.ToString() : FormatTime(s.RaceTime))));
    }

    public void BackToMenu()
    {
        // The flag is set before leaving, while still connected.
        if (PhotonNetwork.connected) GameData.ManualDisconnect = true;
        SceneManager.LoadScene("Menu");
    }

    static int Points(MPPlayer p)
    {
        // The local player's points are read live from DriftManager, and other players' points are
        // the last values received.
        return p.IsMine ? (int)DriftManager.Instance.DriftPoints : p.DriftPoints;
    }

    static string Numbered(System.Collections.Generic.IEnumerable<string> lines)
    {
        return string.Join("\n", lines.Select((l, i) => (i + 1) + ". " + l));
    }

    static string FormatTime(float t)
    {
        // For example, 125.5 seconds gives 2 minutes and a remainder of 5.5, so it shows
        // "2:05.50".
        return (int)(t / 60) + ":" + (t % 60).ToString("00.00", CultureInfo.InvariantCulture);
    }
}
