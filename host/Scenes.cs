// The host's scenes: builds the objects of "Menu" and of each "MapN" when the engine stand-in loads them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // The blank screens and windows made for GameObject fields; the host prints the active ones.
    public static List<GameObject> Screens = new List<GameObject>();
    /// <summary>
    /// The root for the blanks of top-level objects. A fresh canvas is made on every scene load.
    /// </summary>
    static Transform canvas;

    public static void Install()
    {
        // Removed first, so installing twice still leaves one handler and each load builds once.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        Screens.Clear();
        canvas = new GameObject("Canvas").transform;
        // A name starting with "Map" gives the map number after those three letters, so "Map2"
        // builds map 2. Any other name gets only the canvas.
        if (scene.name == "Menu") BuildMenu();
        else if (scene.name.StartsWith("Map")) BuildMap(int.Parse(scene.name.Substring(3)));
    }

    // T on a new object: inspector values set before its Awake, blank objects in its empty fields
    // (under the canvas, or under the object itself when it has a parent).
    public static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // The object stays inactive while setup runs and the fields are filled. The
        // SetActive(true) at the end is what lets Awake run, so Awake sees both.
        go.SetActive(false);
        go.transform.parent = parent;
        T c = go.AddComponent<T>();
        setup?.Invoke(c);
        // A top-level object's blanks go under the canvas with bare field names. A child's blanks
        // go under the child itself with a prefix, such as "Event3.Stars0".
        Transform under = parent == null ? canvas : go.transform;
        string prefix = parent == null ? "" : name + ".";
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Arrays are judged by their element type. Fields that hold no Unity object, such as
            // prices or colours, keep what setup gave them.
            Type e = f.FieldType.GetElementType() ?? f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(e)) continue;
            // A single field gets a blank only while it is still empty by Unity's null test, so
            // objects given in setup stay.
            if (f.FieldType.IsArray)
            {
                // The length comes from setup: Stars = new GameObject[3] gives Stars0 to Stars2,
                // with every element replaced by a blank. An unset array becomes empty.
                Array a = (Array)f.GetValue(c) ?? Array.CreateInstance(e, 0);
                for (int i = 0; i < a.Length; i++) a.SetValue(Blank(e, prefix + f.Name + i, under), i);
                f.SetValue(c, a);
            }
            else if (!(UnityEngine.Object)f.GetValue(c)) f.SetValue(c, Blank(e, prefix + f.Name, under));
        }
        go.SetActive(true);
        return c;
    }

    // An inactive GameObject (a screen), or a new object with the engine component asked for.
    static object Blank(Type t, string name, Transform under)
    {
        bool screen = t == typeof(GameObject);
        // Fields typed as the game's own scripts, as abstract types or as non-components get null
        // and stay empty.
        if (!screen && (t.IsAbstract || t.Assembly != typeof(GameObject).Assembly || !typeof(Component).IsAssignableFrom(t))) return null;
        GameObject go = new GameObject(name);
        go.transform.parent = under;
        // GetComponent is tried first, so a component the new object already has, such as its
        // Transform, is reused.
        if (!screen) return (object)go.GetComponent(t) ?? go.AddComponent(t);
        // Screens start hidden and are listed, so the host prints them once they are shown.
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
        // The array sizes set how many blanks each list gets, such as five customize screens and
        // ten body colour buttons.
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
        // Moves the already-made blanks under the screens they belong to. Each is then active in
        // the hierarchy only while its screen is.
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
            // Copied so the setup lambda sees this pass's id. Ids 0 to 17 go six to a season, so
            // Event7 sits under SeasonsScreen[1].
            int n = id;
            // Under its season's screen, so that it sets up its stars and lock when the screen is shown.
            Make<EventButton>("Event" + n, b =>
            {
                b.gameObject.AddComponent<Button>();
                b.EventID = n;
                b.Stars = new GameObject[3];
            }, m.SeasonsScreen[n / 6].transform);
        }
        foreach (string label in new[] { "PlayLabel|Play|Играть", "SettingsLabel|Settings|Настройки" })
        {
            // Each entry gives the object name, then the string for language 0, then the string
            // for language 1.
            string[] s = label.Split('|');
            Make<TextTranslator>(s[0], t =>
            {
                t.gameObject.AddComponent<Text>();
                t.Strings = new[] { s[1], s[2] };
            }, canvas);
        }
    }

    static void BuildMap(int map)
    {
        GameUIController ui = Make<GameUIController>("GameUI");
        Make<DriftManager>("DriftManager");
        Make<LeaderBoardManager>("LeaderBoardManager");
        Make<GameplayMultiplayerManager>("GameplayMultiplayerManager");
        // The reward button's blank is a component, so its object is taken, put inside the finish
        // window, and listed by hand to print with the screens.
        GameObject button = Make<GameplayManager>("GameplayManager").DoubleRewardButton.gameObject;
        Nest(ui.FinishWindow, button);
        Screens.Add(button);
        // Five points named Respawn0 to Checkpoint4 sit along x at -4, 0, 4, 8 and 12. Only Finish
        // and Checkpoint get trigger colliders, which the host's trigger command finds by tag.
        string[] tags = { "Respawn", "AISpawnPoint", "AISpawnPoint", "Finish", "Checkpoint" };
        for (int i = 0; i < tags.Length; i++)
        {
            GameObject p = new GameObject(tags[i] + i);
            p.tag = tags[i];
            p.transform.position = new Vector3(4 * i - 4, 0, 0);
            if (i > 2) p.AddComponent<Collider>().isTrigger = true;
        }
        // Only events of this map get a holder, and each holder is listed as a screen so its
        // showing and hiding print.
        foreach (RaceEvent e in Resources.Load<RaceEventsHolder>("RaceEventsHolder").raceEvents)
        {
            // EventID is set before Awake, where the holder hides itself unless its event is the selected one.
            if (e.MapID == map) Screens.Add(Make<EventObjectsHolder>("EventObjects" + e.EventID, h => h.EventID = e.EventID).gameObject);
        }
        Make<test>("Test");
    }
}
