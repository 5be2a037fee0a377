// Career events on a map, and the medal, reward, result and lap rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays career events end to end and checks the UI text, sounds, medal, money and stored best
/// result each one produces. Most cases start an event, wait 4.6 seconds for the countdown, then
/// drive or lap, and wait 3.1 seconds after the final lap for the finish window. Across the medal
/// cases, silver always pays half of gold and bronze a quarter: 2000/1000/500 for event 0,
/// 2400/1200/600 for event 1 and 2800/1400/700 for event 2. GameData keeps its values between
/// events, which the repeat-run case relies on.
/// </summary>
public class RaceTests : Game
{
    [Fact]
    public void TimeAttackCountsDownTimesAndPaysByClass()
    {
        // The third argument raises the pay. Gold here pays 8000, four times the 2000 that event
        // 0's gold pays.
        Event(6, TimeAttack, 4);
        Assert.Equal("3", Text("CountdownText"));
        Assert.True(Gm.CountdownSound.isPlaying);
        // 4.6 seconds takes the countdown from "3" to "GO!". Later cases use the same wait to
        // reach the start.
        Wait(4.6f);
        Assert.Equal("GO!", Text("CountdownText"));
        Assert.True(Gm.StartSound.isPlaying);
        Wait(60);
        Assert.StartsWith("1:00.", Text("TimerText"));
        Lap();
        Lap();
        Wait(3.1f);
        Assert.True(On("FinishWindow"));
        Assert.Equal("Gold", Text("MedalText"));
        Assert.Equal("8000", Text("RewardText"));
        Assert.Equal(8000, GameData.Money);
        Assert.InRange(GameData.GetRaceResult(6), 60, 61);
    }

    [Fact]
    public void DriftTimerRunsDownAndPointsEarnMedal()
    {
        Event(1, Drift);
        Assert.Equal("1:00.00", Text("TimerText"));
        Wait(4.6f);
        Do("drive 30 50");
        Wait(30);
        Assert.StartsWith("0:29.", Text("TimerText"));
        // Driving at 30 for 30 seconds earns about 4500 drift points. The full 64 seconds earns
        // about 9000, and that result is stored.
        Assert.InRange(int.Parse(Text("DriftPointsText")), 4400, 4600);
        Wait(34);
        Assert.Equal("Gold", Text("MedalText"));
        Assert.Equal(2400, GameData.Money);
        Assert.InRange(GameData.GetRaceResult(1), 8900, 9100);
    }

    [Fact]
    public void AiCarsSpawnWithPlayersPresetAndDrive()
    {
        // Passes a raw preset string instead of a named look. The AI cars are expected to take
        // their top speed of 60 from it.
        Event(2, "1|0|0|0|0|0|0|1|1|0|0|");
        Wait(6);
        EVP.VehicleController[] ai = Object.FindObjectsOfType<AIController>().Where(a => a.enabled).Select(a => a.GetComponent<EVP.VehicleController>()).ToArray();
        Assert.Equal(2, ai.Length);
        // After 6 seconds both AI cars are past z 50. The player has not driven, so it is still
        // last at "Pos 3/3".
        Assert.All(ai, c => Assert.Equal(60, c.maxSpeedForward));
        Assert.All(ai, c => Assert.True(c.transform.position.z > 50));
        Assert.Equal("Lap 0/1", Text("LapText"));
        Assert.Equal("Pos 3/3", Text("PositionText"));
    }

    [Fact]
    public void DoubleCoinsPaysRewardAgainOnce()
    {
        Load("Menu");
        Event(0, TimeAttack);
        Wait(4.6f);
        Do("WinTheRace");
        Wait(3.1f);
        Assert.Equal(12000, GameData.Money);
        // Paying the reward a second time raises money from 12000 to 14000. The shown reward
        // doubles to 4000, and the button is hidden.
        Do("DoubleCoins");
        Assert.Equal(14000, GameData.Money);
        Assert.Equal("4000", Text("RewardText"));
        Assert.False(On("DoubleRewardButton"));
    }

    [Fact]
    public void OnlySelectedEventsObjectsShow()
    {
        // Only the chosen event's object group is active. The groups for other ids stay off.
        Event(8, Stock);
        Assert.True(On("EventObjects8"));
        Assert.False(On("EventObjects0"));
        Assert.False(On("EventObjects3"));
    }

    [Theory]
    [InlineData(75, RaceState.Silver, 1000)]
    [InlineData(85, RaceState.Bronze, 500)]
    [InlineData(95, RaceState.NotFinished, 0)]
    public void TimeAttackMedalByTime(float seconds, RaceState medal, int reward)
    {
        // After the countdown, 75 seconds gives silver, 85 gives bronze and 95 gives no medal and
        // no pay.
        Event(0, TimeAttack);
        Wait(4.6f + seconds);
        Lap();
        Lap();
        Wait(3.1f);
        Assert.Equal(medal, GameData.GetRaceState(0));
        Assert.Equal(reward, GameData.Money);
    }

    [Theory]
    [InlineData(20, RaceState.Silver, 1200)]
    [InlineData(10, RaceState.Bronze, 600)]
    public void DriftMedalByPoints(int speed, RaceState medal, int reward)
    {
        Event(1, Drift);
        Wait(4.6f);
        Do("drive " + speed + " 50");
        Wait(64);
        Assert.Equal(medal, GameData.GetRaceState(1));
        Assert.Equal(reward, GameData.Money);
    }

    [Theory]
    [InlineData(100, false, RaceState.Gold, 2800)]
    [InlineData(20, true, RaceState.Silver, 1400)]
    [InlineData(20, false, RaceState.Bronze, 700)]
    public void RaceRewardByPosition(int speed, bool oneAiStops, RaceState medal, int reward)
    {
        // Position decides the medal. Speed 100 finishes first. Speed 20 finishes second if one AI
        // car is disabled, otherwise third.
        Event(2, Stock);
        Wait(4.6f);
        if (oneAiStops) Object.FindObjectsOfType<AIController>().First(a => a.enabled).gameObject.SetActive(false);
        Do("drive " + speed + " 0");
        Wait(2);
        Lap();
        Lap();
        Wait(3.1f);
        Assert.Equal(medal, GameData.GetRaceState(2));
        Assert.Equal(reward, GameData.Money);
        // "Place 1" for gold means the enum value of Gold is 3. Then Silver (2) gives "Place 2"
        // and Bronze (1) gives "Place 3".
        Assert.Equal("Place " + (4 - (int)medal), Text("ResultText"));
    }

    [Theory]
    [InlineData(0, TimeAttack, 60, 85, 60, 61)]
    [InlineData(1, Drift, 30, 10, 8900, 9100)]
    public void WorseRunKeepsStarsAndBestResult(int id, string look, int better, int worse, float low, float high)
    {
        // Runs the gold-earning value first and then the worse one. The worse run's medal and
        // result must not replace the better ones.
        foreach (int v in new[] { better, worse })
        {
            Event(id, look);
            Wait(4.6f);
            if (id == 1) Do("drive " + v + " 50");
            Wait(id == 1 ? 64 : v);
            Lap();
            Lap();
            Wait(3.1f);
        }
        Assert.Equal(RaceState.Gold, GameData.GetRaceState(id));
        Assert.InRange(GameData.GetRaceResult(id), low, high);
    }

    [Fact]
    public void LapCountsAtFinishOnlyAfterCheckpoint()
    {
        Event(5, Stock);
        Wait(4.6f);
        Do("drive 100 0");
        Wait(1);
        // Crossing the finish before any checkpoint leaves the lap count at 0.
        Do("trigger Finish");
        Assert.Equal("Lap 0/2", Text("LapText"));
        Assert.Equal("Pos 1/3", Text("PositionText"));
        Lap();
        Do("trigger Finish");
        Assert.Equal("Lap 1/2", Text("LapText"));
        Lap();
        Assert.Equal("Lap 2/2", Text("LapText"));
        // Reaching "Lap 2/2" alone does not open the finish window. It opens only after one more
        // Lap().
        Wait(3.1f);
        Assert.False(On("FinishWindow"));
        Lap();
        Wait(3.1f);
        Assert.True(On("FinishWindow"));
    }
}
