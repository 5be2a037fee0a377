// The garage menu.
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void FirstStartGivesMoneyOnceAndShowsSavedCar()
    {
        PlayerPrefs.SetString("Car4", TimeAttack);
        GameData.SelectedCarID = 4;
        Load("Menu");
        Load("Menu");
        Assert.Equal("10000", Text("MoneyText"));
        Assert.Equal(10000, GameData.Money);
        Assert.Equal("B", Text("ClassText"));
        Assert.Equal(6, Obj("SpeedSlider").GetComponent<Slider>().value);
        Assert.Equal(5, Obj("HandlingSlider").GetComponent<Slider>().value);
        Assert.Equal("Time Attack", Text("PresetText"));
        Assert.Equal("45000", Text("CarPriceText"));
        Assert.False(On("LockIcon"));
    }

    [Fact]
    public void BrowsingWrapsAndKeepsChoice()
    {
        Load("Menu");
        Do("PrevVehicle");
        Assert.Equal("A", Text("ClassText"));
        Do("NextVehicle", "NextVehicle");
        Load("Menu");
        Assert.Equal(1, GameData.SelectedCarID);
        Assert.Equal("8000", Text("CarPriceText"));
    }

    [Fact]
    public void BuyingCarTakesPriceOrShowsMessage()
    {
        Load("Menu");
        Do("NextVehicle", "UnlockVehicle");
        Assert.Equal(2000, GameData.Money);
        Assert.False(On("LockIcon"));
        Assert.True(On("PlayBar"));
        Do("NextVehicle", "ChangeLanguage 1", "UnlockVehicle");
        Assert.Equal(2000, GameData.Money);
        Assert.StartsWith("Недостаточно наличных!", Text("MessageText"));
        Assert.True(On("LockIcon"));
    }

    [Fact]
    public void CustomisingPaysSavesAndDropsUnboughtLook()
    {
        GameData.SelectedCarID = 4;
        Load("Menu");
        Do("OpenCustomizeCategory 3", "SetWheels 2");
        Assert.Equal("4000", Text("BodyPartPriceText"));
        Do("BuyBodyPart", "OpenCustomizeCategory 0", "SetColor 2");
        Assert.Equal(6000, GameData.Money);
        Assert.Equal(Color.red, Paint(Object.FindObjectOfType<VehicleStats>()));
        Do("OpenVehicleSelector");
        VehicleStats car = Object.FindObjectOfType<VehicleStats>();
        Assert.Equal(Color.white, Paint(car));
        Assert.Equal("Wheel2(Clone)", car.WheelHolders[0].GetChild(0).name);
    }

    [Fact]
    public void TuningBuysPresetIntoController()
    {
        Load("Menu");
        Do("OpenTuning", "SetPreset 2");
        Assert.True(On("BuyPresetButton"));
        Assert.Equal("5000", Text("PresetPriceText"));
        Do("BuyPreset");
        Assert.Equal(5000, GameData.Money);
        Load("Menu");
        Assert.Equal("Drift", Text("PresetText"));
        Assert.Equal(45, Object.FindObjectOfType<EVP.VehicleController>().maxSpeedForward);
    }

    [Fact]
    public void TrackSelectorShowsStarsAndLocks()
    {
        GameData.SetRaceState(0, RaceState.Gold);
        GameData.SetRaceState(1, RaceState.Bronze);
        Load("Menu");
        Do("LoadTrackSelector");
        Assert.Equal("4/90", Text("StarsEarnedText"));
        Assert.True(On("Event0.Stars2"));
        Assert.False(On("Event1.Stars1"));
        Assert.False(On("Event2.Lock"));
        Assert.False(Obj("Event3").GetComponent<Button>().interactable);
        Do("ChangeSeason 2");
        Assert.True(On("SeasonsScreen2"));
        Assert.False(On("SeasonsScreen0"));
    }

    [Fact]
    public void LoadEventOpensItsMap()
    {
        PlayerPrefs.SetString("Car0", TimeAttack);
        Load("Menu");
        Do("LoadEvent 3");
        Assert.Equal("Map0", SceneManager.GetActiveScene().name);
        Assert.True(On("EventObjects3"));
        Assert.NotNull(GameData.GetPlayerCar());
    }

    [Fact]
    public void SettingsApplyAndTranslate()
    {
        Load("Menu");
        Do("ChangePlayerName Ann", "ToggleSettings true", "SetGraphicsLevel 2", "SetControlsType 0", "ChangeLanguage 1");
        Assert.Equal("Ann", Obj("nameField").GetComponent<InputField>().text);
        Assert.Equal(2, PlayerPrefs.GetInt("GraphicsLevel"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(Color.green, Obj("GraphicsButtons2").GetComponent<Image>().color);
        Assert.Equal(Color.yellow, Obj("ControlsButtons0").GetComponent<Image>().color);
        Assert.Equal("Играть", Text("PlayLabel"));
    }

    [Fact]
    public void ShopPaysAndHidesAdFree()
    {
        Load("Menu");
        Do("ToggleIAPs true");
        Assert.True(On("AdFreeButton"));
        GameData.AdFree = true;
        Do("ToggleIAPs true", "GetMoneySmall", "GetMoneyMedium", "GetMoneyBig", "ShowRewardedVideo", "SetLowRes");
        Assert.False(On("AdFreeButton"));
        Assert.Equal("187000", Text("MoneyText"));
        Assert.Equal(640, Screen.width);
    }

    [Fact]
    public void LobbyConnectsCountsAndHandlesLoss()
    {
        PhotonCloud.AddRoom("r", new Hashtable { ["EventType"] = 3 }, 2);
        PhotonCloud.AddRoom("d", new Hashtable { ["EventType"] = 4 }, 1);
        Load("Menu");
        Do("LoadMultiplayerMenu", "wait 0.02");
        Assert.True(On("ConnectionScreen"));
        Assert.Contains(Text("ConnectionStatusText"), new[] { "Authenticating", "ConnectedToMaster" });
        Wait(0.5f);
        Assert.True(On("MultiplayerScreen"));
        Assert.Equal("2", Text("RacePlayerCount"));
        Assert.Equal("1", Text("DriftPlayerCount"));
        Do("CancelConnection");
        Wait(0.5f);
        Assert.True(On("TrackSelector"));
        Assert.False(On("MessageWindow"));
        Do("LoadMultiplayerMenu");
        Wait(0.5f);
        PhotonNetwork.Disconnect();
        Wait(0.5f);
        Assert.True(On("TrackSelector"));
        Assert.Equal("Connection lost", Text("MessageText"));
    }

    [Theory]
    [InlineData(2, 0)]
    [InlineData(17, 8)]
    public void BackFromMapOpensTrackSelectorOrCongratulates(int id, int car)
    {
        GameData.SelectedCarID = car;
        Load("Menu");
        Do("LoadEvent " + id);
        Wait(4.6f);
        Do("WinTheRace");
        Wait(3.1f);
        Do("BackToMenu");
        Assert.Equal(id != 17, On("TrackSelector"));
        Assert.Equal(id == 17, On("MessageWindow") && Text("MessageText").StartsWith("Congratulations!"));
    }

    [Fact]
    public void PresetBoughtOnceStockFreeUnboughtNotKept()
    {
        Load("Menu");
        Do("OpenTuning", "SetPreset 1", "BuyPreset", "SetPreset 0");
        Assert.False(On("BuyPresetButton"));
        Do("SetPreset 1");
        Assert.False(On("BuyPresetButton"));
        Assert.Equal(5000, GameData.Money);
        Do("SetPreset 3");
        Assert.True(On("BuyPresetButton"));
        Load("Menu");
        Assert.Equal("Racing", Text("PresetText"));
    }

    [Theory]
    [InlineData("LoadEvent 6", TimeAttack, "You need class B to enter this event!")]
    [InlineData("LoadEvent 0", Drift, "Your vehicle should have Time Attack setup!")]
    [InlineData("LoadEvent 1", TimeAttack, "Your vehicle should have Drift setup!")]
    [InlineData("LoadEvent 2", Drift, "Your vehicle should have Stock or Racing setup!")]
    [InlineData("SetSelectedMPEvent 19;JoinMultiplayer", Stock, "Your vehicle should have Drift setup!")]
    [InlineData("SetSelectedMPEvent 18;JoinMultiplayer", TimeAttack, "Your vehicle should have Stock or Racing setup!")]
    public void EntryChecksClassAndPreset(string press, string look, string message)
    {
        PlayerPrefs.SetString("Car0", look);
        Load("Menu");
        Do(press.Split(';'));
        Assert.Equal(message, Text("MessageText"));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EmptyNameGetsGeneratedNameKept()
    {
        Load("Menu");
        Do("ChangePlayerName", "ToggleSettings true");
        string name = Obj("nameField").GetComponent<InputField>().text;
        Assert.Matches(@"^Player\d{1,5}$", name);
        Assert.Equal(name, GameData.PlayerName);
    }
}
