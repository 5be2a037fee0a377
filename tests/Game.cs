// Test base: a fresh engine, cloud and save for each test; scenes built and played as the host does.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : System.IDisposable
{
    protected const string Stock = "0|0|0|0|0|0|0|1|0|0|0|", Drift = "2|0|0|0|0|0|0|1|0|1|0|", TimeAttack = "3|0|0|0|0|0|0|1|0|0|1|";

    protected Game()
    {
        Engine.Reset();
        PhotonCloud.Reset();
        PlayerPrefs.DeleteAll();
        GameData.GameStarted = GameData.RaceStarted = GameData.AdsInitialized = GameData.ManualDisconnect = GameData.finishedLastEvent = false;
        GameData.SelectedEventID = 0;
        UnityEngine.Advertisements.Advertisement.isInitialized = false;
        Scenes.Install();
    }

    // No exception may be logged by the game during a test.
    public void Dispose() => Assert.Empty(Engine.Errors);

    // Host command lines: a button ("LoadEvent 3"), "drive SPEED ANGLE", "trigger TAG"; each runs a frame.
    protected static void Do(params string[] lines)
    {
        foreach (string l in lines) Program.Command(l);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(0.1f);
    }

    protected static void Wait(float seconds) => Engine.Run(seconds, 0.1f);

    // A career event's map with the given car saved with that look, as LoadEvent would open it.
    protected static void Event(int id, string look, int car = 0)
    {
        PlayerPrefs.SetString("Car" + car, look);
        GameData.SelectedCarID = car;
        GameData.SelectedEventID = id;
        Load("Map" + GameData.GetCurrentEvent().MapID);
    }

    protected static void Lap() => Do("trigger Checkpoint", "trigger Finish");

    // Enters an online event from the menu lobby as player "Me" and waits until in the room.
    protected static void Online(int id, string look = Stock)
    {
        PlayerPrefs.SetString("Car0", look);
        GameData.PlayerName = "Me";
        Load("Menu");
        Do("LoadMultiplayerMenu");
        Wait(0.5f);
        Do("SetSelectedMPEvent " + id, "JoinMultiplayer");
        Wait(0.5f);
    }

    // Another device joins the room and spawns its car with a blue body.
    protected static PhotonPlayer Bob(out PhotonView car)
    {
        PhotonPlayer bob = PhotonCloud.JoinAsOther("Bob");
        car = PhotonCloud.InstantiateAs(bob, "Cars/Car0", Vector3.right * 4, Quaternion.identity, new object[] { "0|0|0|3|0|0|0|1|0|0|0|" }).GetComponent<PhotonView>();
        Wait(0.2f);
        return bob;
    }

    protected static VehicleStats Spawn() => ((GameObject)Object.Instantiate(Resources.Load("Cars/Car0"))).GetComponent<VehicleStats>();

    // Runs an editor context-menu command of a component.
    protected static void Menu(object o, string method) => o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, null);

    protected static GameObject Obj(string name) => Engine.AllObjects().First(g => g.name == name);
    protected static string Text(string name) => Obj(name).GetComponent<Text>().text;
    protected static bool On(string name) => Obj(name).activeSelf;
    protected static Color Paint(Component car, int material = 0) => car.GetComponent<VehicleStats>().Body.materials[material].color;
    protected static GameplayManager Gm => GameplayManager.Instance;
}
