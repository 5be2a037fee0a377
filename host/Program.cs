// The console host: plays the engine's part, reads typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The last printed list of active screens. The Screens line is printed again only when the
    /// list changes.
    /// </summary>
    static string shown = "";
    /// <summary>
    /// The last text seen for each component, so Show prints only what changed since the previous
    /// command.
    /// </summary>
    static Dictionary<MonoBehaviour, string> texts = new Dictionary<MonoBehaviour, string>();

    static void Main()
    {
        // Installed before the first load, so Build also makes the Menu objects.
        Scenes.Install();
        SceneManager.LoadScene("Menu");
        Engine.Run(0.1f);
        Show();
        string line;
        // The loop ends when input runs out.
        while ((line = Console.ReadLine()) != null)
        {
            // Echoes piped input, so a transcript shows each command above its output.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Command(line);
            Show();
        }
    }

    public static void Command(string line)
    {
        // Words are split on spaces. For example, "drive 10 90" gives a speed of 10 and a turn of
        // 90 degrees.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            if (w[0] == "wait")
            {
                // Wait returns early and skips the single step that other commands take at the
                // end.
                Engine.Run(Number(w[1]));
                return;
            }
            if (w[0] == "drive")
            {
                Transform car = GameData.GetPlayerCar();
                // Velocity is set along the heading before the turn, so the car moves the old way
                // and only faces the new one.
                car.GetComponent<Rigidbody>().velocity = car.forward * Number(w[1]);
                car.rotation = Quaternion.AngleAxis(Number(w[2]), Vector3.up) * car.rotation;
            }
            else if (w[0] == "trigger") Engine.TriggerEnter(GameData.GetPlayerCar().gameObject, GameObject.FindGameObjectWithTag(w[1]).GetComponent<Collider>());
            else if (!Press(w))
            {
                Console.WriteLine("Unknown command: " + line);
                return;
            }
        }
        catch (Exception)
        {
            // Any failure lands here and skips the step: a missing word, a bad number, a tag with
            // no object, or a word that cannot convert to a parameter.
            Console.WriteLine("Cannot do: " + line);
            return;
        }
        Engine.Step();
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Calls the first public method of that name on a component in the scene; a last string parameter takes the rest.
    static bool Press(string[] w)
    {
        foreach (MonoBehaviour c in Engine.AllObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                ParameterInfo[] p = m.GetParameters();
                int n = p.Length;
                bool rest = n > 0 && p[n - 1].ParameterType == typeof(string);
                // A method matches by name and must not be declared in the engine's assembly. It
                // needs one word per parameter, or, when its last parameter is a string, one word
                // for each earlier parameter. So M(int id, string note) takes "M 2 red car" as 2
                // and "red car", and "M 2" with an empty note.
                if (m.Name != w[0] || m.DeclaringType.Assembly == typeof(GameObject).Assembly || n != w.Length - 1 && !(rest && w.Length >= n)) continue;
                try
                {
                    m.Invoke(c, p.Select((q, i) => rest && i == n - 1 ? string.Join(" ", w.Skip(n)) : Convert.ChangeType(w[i + 1], q.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown by the method itself is logged, and the command still
                    // counts as handled.
                    Debug.LogException(e.InnerException);
                }
                // The first match ends the search, even if other components have a method of that
                // name.
                return true;
            }
        }
        return false;
    }

    public static void Show()
    {
        string s = string.Join(", ", Scenes.Screens.Where(g => g != null && g.activeInHierarchy).Select(g => g.name));
        if (s != shown) Console.WriteLine("Screens: " + (shown = s));
        foreach (MonoBehaviour c in Engine.AllObjects().SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            // Only Text, InputField and Slider give a value. Other components give null and never
            // print.
            string v = c is Text t ? t.text : c is InputField f ? f.text : c is Slider l ? l.value.ToString(CultureInfo.InvariantCulture) : null;
            texts.TryGetValue(c, out string old);
            // A component's first value prints only when it is not empty. Newlines are flattened
            // so each value stays on one line.
            if (v != old && (old != null || !string.IsNullOrEmpty(v))) Console.WriteLine(c.name + ": " + v.Replace("\n", " | "));
            texts[c] = v;
        }
        // Repeats of the same type and message print once with a count, such as "(x3)". The list
        // is then cleared, so nothing prints twice.
        foreach (var g in Engine.Errors.GroupBy(e => e.GetType().Name + ": " + e.Message))
            Console.WriteLine("Error: " + g.Key + (g.Count() > 1 ? " (x" + g.Count() + ")" : ""));
        Engine.Errors.Clear();
    }
}
