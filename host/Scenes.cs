// The host's scenes: builds the objects of "Menu" and of each "MapN" when the engine stand-in loads them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // The placeholder screens and windows, in the order made; the host prints the active ones.
    public static List<GameObject> Screens = new List<GameObject>();
    static Transform canvas;

    public static void Install()
    {
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        Screens.Clear();
        canvas = new GameObject("Canvas").transform;
        if (scene.name == "Menu")
        {
            BuildMenu();
        }
        else if (scene.name.StartsWith("Map"))
        {
            BuildMap(int.Parse(scene.name.Substring(3)));
        }
    }

    // Adds T on a new object with its inspector values set before Awake and blank objects in its empty fields.
    public static T Make<T>(string name, Action<T> setup = null, Transform parent = null, string prefix = "") where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        T c = go.AddComponent<T>();
        if (setup != null) setup(c);
        Fill(c, prefix);
        go.SetActive(true);
        return c;
    }

    public static void Fill(Component c, string prefix = "")
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(e))
            {
                continue;
            }
            if (t.IsArray)
            {
                Array a = (Array)f.GetValue(c) ?? Array.CreateInstance(e, 0);
                for (int i = 0; i < a.Length; i++)
                {
                    if ((UnityEngine.Object)a.GetValue(i) == null) a.SetValue(Blank(e, prefix + f.Name + i), i);
                }
                f.SetValue(c, a);
            }
            else if ((UnityEngine.Object)f.GetValue(c) == null)
            {
                f.SetValue(c, Blank(t, prefix + f.Name));
            }
        }
    }

    // A blank object for a field: an inactive GameObject (a screen), or one with the engine component asked for.
    static object Blank(Type t, string name)
    {
        if (t != typeof(GameObject) && (t.IsAbstract || t.Assembly != typeof(GameObject).Assembly || !typeof(Component).IsAssignableFrom(t)))
        {
            return null;
        }
        GameObject go = new GameObject(name);
        go.transform.parent = canvas;
        if (t != typeof(GameObject))
        {
            return (object)go.GetComponent(t) ?? go.AddComponent(t);
        }
        go.SetActive(false);
        Screens.Add(go);
        return go;
    }

    static void Nest(GameObject parent, params GameObject[] children)
    {
        foreach (GameObject child in children) child.transform.parent = parent.transform;
    }

    static void BuildMenu()
    {
        MenuManager m = Make<MenuManager>("MenuManager", m =>
        {
            m.CanvasHolder = canvas.gameObject;
            m.GraphicsButtons = new Image[3];
            m.ControlsButtons = new Image[2];
            m.CustomizeScreens = new GameObject[5];
            m.BodyColorButtons = new Image[10];
            m.WheelColorButtons = new Image[9];
            m.WindowColorButtons = new Image[9];
            m.CustomizeButtons = new Image[5];
            m.PresetButtons = new Image[4];
            m.SeasonButtons = new Image[3];
            m.SeasonsScreen = new GameObject[3];
            m.Prices = new[] { 1000, 500, 500, 2000, 1500 };
            m.PresetPrices = new[] { 0, 5000, 5000, 5000 };
            m.SelectedGraphicsButton = Color.green;
            m.DeselectedGraphicsButton = Color.grey;
            m.SelectedControlsButon = Color.yellow;
            m.DeselectedControlsButton = Color.white;
        });
        Nest(m.VehicleSelector, m.LockIcon, m.UnlockCarButton, m.PlayBar);
        Nest(m.Customize, m.CustomizeScreens);
        Nest(m.Customize, m.BuyBodyPartButton);
        Nest(m.Tuning, m.BuyPresetButton);
        Nest(m.TrackSelector, m.SeasonsScreen);
        Nest(m.IAPScreen, m.AdFreeButton);
        Make<MenuMultiplayerManager>("MenuMultiplayerManager");
        Make<AdsManager>("AdsManager");
        Make<GraphicsManager>("GraphicsManager");
        for (int id = 0; id < 18; id++)
        {
            int n = id;
            EventButton e = Make<EventButton>("Event" + n, b =>
            {
                b.gameObject.AddComponent<Button>();
                b.EventID = n;
                b.Stars = new GameObject[3];
            }, m.SeasonsScreen[n / 6].transform, "Event" + n + ".");
            Nest(e.gameObject, e.Stars);
            Nest(e.gameObject, e.Lock);
        }
        Label("PlayLabel", "Play", "Играть");
        Label("SettingsLabel", "Settings", "Настройки");
    }

    static void Label(string name, params string[] strings)
    {
        Make<TextTranslator>(name, t =>
        {
            t.gameObject.AddComponent<Text>();
            t.Strings = strings;
        }, canvas);
    }

    static void Point(string name, string tag, float x)
    {
        GameObject p = new GameObject(name);
        p.tag = tag;
        p.transform.position = new Vector3(x, 0, 0);
    }

    static void BuildMap(int map)
    {
        GameUIController ui = Make<GameUIController>("GameUI");
        Make<DriftManager>("DriftManager");
        Make<LeaderBoardManager>("LeaderBoardManager");
        Make<GameplayMultiplayerManager>("GameplayMultiplayerManager");
        GameplayManager gm = Make<GameplayManager>("GameplayManager");
        Nest(ui.FinishWindow, gm.DoubleRewardButton.gameObject);
        Screens.Add(gm.DoubleRewardButton.gameObject);
        Point("SpawnPoint", "Respawn", 0);
        Point("AISpawnPoint0", "AISpawnPoint", -4);
        Point("AISpawnPoint1", "AISpawnPoint", 4);
        foreach (string tag in new[] { "Finish", "Checkpoint" })
        {
            Make<Collider>(tag, c =>
            {
                c.isTrigger = true;
                c.gameObject.tag = tag;
            });
        }
        foreach (RaceEvent e in Resources.Load<RaceEventsHolder>("RaceEventsHolder").raceEvents)
        {
            if (e.MapID == map)
            {
                Screens.Add(Make<EventObjectsHolder>("EventObjects" + e.EventID, h => h.EventID = e.EventID).gameObject);
            }
        }
        Make<test>("Test");
    }
}
