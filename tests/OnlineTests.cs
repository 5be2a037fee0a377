// Online events entered from the lobby, another device played through the cloud stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests : Game
{
    [Fact]
    public void OnlineRaceListsPlacesRecordsAndPays()
    {
        Online(18, "1|0|0|4|0|0|0|1|1|0|0|");
        Assert.Equal("1|0|0|4|0|0|0|1|1|0|0|", GameData.GetPlayerCar().GetComponent<PhotonView>().instantiationData[0]);
        PhotonPlayer bob = Bob(out PhotonView car);
        Assert.Null(car.GetComponent<EVP.VehicleController>());
        Assert.Equal(new Color(0, 0, 1), Paint(car));
        Wait(4.6f);
        car.transform.position += Vector3.forward * 50;
        Wait(13);
        Assert.Equal("1. Bob\n2. Me", Text("PlayersText"));
        PhotonCloud.RpcFrom(bob, car, "ReceiveRaceTime", 12.5f);
        Lap();
        Lap();
        Assert.StartsWith("ReceiveRaceTime(13.", PhotonCloud.SentRpcs.Last());
        Wait(3.1f);
        Assert.Equal(11000, GameData.Money);
        Assert.Matches(@"^1\. Bob 0:12\.50\n2\. Me 0:13\.\d\d$", Text("MPResultsText"));
        Assert.Matches(@"^1\. Me 0:13\.\d\d$", Text("Top5Text"));
        Do("BackToMenu");
        Wait(0.5f);
        Assert.False(On("MessageWindow"));
    }

    [Fact]
    public void OnlineDriftSharesPointsAndPlacesByThem()
    {
        Online(19, Drift);
        PhotonPlayer bob = Bob(out PhotonView car);
        Wait(4.6f);
        Do("drive 30 50");
        Wait(2);
        Assert.StartsWith("ReceiveDriftPoints(", PhotonCloud.SentRpcs.Last());
        PhotonCloud.RpcFrom(bob, car, "ReceiveDriftPoints", 99999);
        Wait(0.2f);
        Assert.Contains("Bob 99999", Text("PlayersText"));
        Wait(92);
        Assert.Equal(11000, GameData.Money);
        Assert.Matches(@"^1\. Bob 99999\n2\. Me 13\d\d\d$", Text("MPResultsText"));
        Assert.Matches(@"^1\. Me 13\d\d\d$", Text("Top5Text"));
    }

    [Fact]
    public void FreeRoamStartsAtOnceAndListsWhoIsThere()
    {
        Online(20);
        Assert.True(GameData.RaceStarted);
        PhotonPlayer bob = Bob(out _);
        Assert.Equal("Me\nBob", Text("PlayersText"));
        PhotonCloud.Leave(bob);
        Wait(0.2f);
        Assert.Equal("Me", Text("PlayersText"));
    }

    [Fact]
    public void ToggleCarSwitchesNetworkedCarComponents()
    {
        Online(20);
        GameObject car = GameData.GetPlayerCar().gameObject;
        Behaviour[] parts = { car.GetComponent<PhotonView>(), car.GetComponent<PhotonTransformView>(), car.GetComponent<MPCarHandler>(), car.GetComponent<RpcHandler>(),
            car.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>(), car.GetComponent<EVP.VehicleAudio>(), car.GetComponent<EVP.VehicleTireEffects>(), car.GetComponent<EVP.VehicleVisualEffects>() };
        Do("ToggleCar false");
        Assert.All(parts, p => Assert.False(p.enabled));
        Do("ToggleCar true");
        Assert.All(parts, p => Assert.True(p.enabled));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LeaverDroppedBeforeStartKeptFlaggedAfter(bool started)
    {
        Online(18);
        PhotonPlayer bob = Bob(out _);
        Assert.Equal(2, Gm.mpPlayers.Count);
        if (started) Wait(4.6f);
        PhotonCloud.Leave(bob);
        Wait(0.2f);
        MPPlayer left = Gm.mpPlayers.Find(p => p.pPlayer == bob);
        Assert.Equal(started, left != null && left.HasLeft);
        Assert.Equal(started ? 2 : 1, Gm.mpPlayers.Count);
    }

    [Theory]
    [InlineData(18, Stock, "ReceiveRaceTime", 99f)]
    [InlineData(19, Drift, "ReceiveDriftPoints", 5)]
    public void FirstPlaceWhenOtherIsSlowerOrScoresLess(int id, string look, string rpc, object result)
    {
        Online(id, look);
        PhotonPlayer bob = Bob(out PhotonView car);
        Wait(4.6f);
        Do("drive 30 50");
        Wait(5);
        Lap();
        Lap();
        PhotonCloud.RpcFrom(bob, car, rpc, result);
        Wait(id == 19 ? 90 : 3.1f);
        Assert.Equal(12000, GameData.Money);
    }

    [Fact]
    public void LeaderBoardKeepsBestPerPlayerAndTop5()
    {
        Load("Map0");
        LeaderBoardManager board = LeaderBoardManager.Instance;
        foreach ((string name, float time) in new[] { ("A", 30f), ("A", 20f), ("A", 25f), ("B", 10f), ("C", 40f), ("D", 50f), ("E", 60f), ("F", 70f) })
            board.AddScore(name, 3, 0, time);
        board.AddScore("A", 4, 500, 0);
        board.AddScore("A", 4, 300, 0);
        board.GetAllScores();
        Assert.Equal("B A C D E", string.Join(" ", board.RaceScores.Select(s => s.playerName)));
        Assert.Equal(20, board.RaceScores[1].RaceTime);
        Assert.Equal(500, board.DriftScores.Single().DriftPoints);
    }
}
