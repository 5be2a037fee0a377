/*
 * Keeps a local leaderboard as JSON in PlayerPrefs. Each call loads the whole board, reads or
 * changes it, and writes it back. Scores are keyed by player name and game mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{
    [Serializable]
    public class Board
    {
        public List<Score> scores = new List<Score>();
    }

    public static LeaderBoardManager Instance;

    public Score SingleScore;
    public List<Score> RaceScores, DriftScores;
    public Action ScoresLoadedCallback;

    void Awake()
    {
        Instance = this;
    }

    Board Load()
    {
        return PlayerPrefs.HasKey("LeaderBoard") ? JsonUtility.FromJson<Board>(PlayerPrefs.GetString("LeaderBoard")) : new Board();
    }

    public void GetSingleScore(string playerName, int gameMode, Action callback)
    {
        // SingleScore is null when there is no entry. The callback runs at once.
        SingleScore = Load().scores.Find(s => s.playerName == playerName && s.GameMode == gameMode);
        callback();
    }

    public void AddScore(string playerName, int gameMode, int driftPoints, float raceTime)
    {
        Board board = Load();
        int i = board.scores.FindIndex(s => s.playerName == playerName && s.GameMode == gameMode);
        Score score = new Score { playerName = playerName, GameMode = gameMode, DriftPoints = driftPoints, RaceTime = raceTime };
        // An existing entry is replaced only by a better score. For mpRace that is a positive time
        // lower than the stored one, or any positive time when the stored time is 0. For other
        // modes it is more drift points, so a stored 90.5 is replaced by 88 in a race.
        if (i < 0)
        {
            board.scores.Add(score);
        }
        else if (gameMode == (int)RaceEventType.mpRace ? raceTime > 0 && (raceTime < board.scores[i].RaceTime || board.scores[i].RaceTime == 0) : driftPoints > board.scores[i].DriftPoints)
        {
            board.scores[i] = score;
        }
        // The board is written back even when nothing changed.
        PlayerPrefs.SetString("LeaderBoard", JsonUtility.ToJson(board));
    }

    public void GetAllScores()
    {
        List<Score> scores = Load().scores;
        // Top five for each mode. Race times of 0 are left out, and the lowest time comes first.
        RaceScores = scores.Where(s => s.GameMode == (int)RaceEventType.mpRace && s.RaceTime > 0).OrderBy(s => s.RaceTime).Take(5).ToList();
        DriftScores = scores.Where(s => s.GameMode == (int)RaceEventType.mpDrift).OrderByDescending(s => s.DriftPoints).Take(5).ToList();
        if (ScoresLoadedCallback != null)
        {
            ScoresLoadedCallback();
        }
    }
}
