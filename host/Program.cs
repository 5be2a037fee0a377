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
    static string shown = "";
    static Dictionary<MonoBehaviour, string> texts = new Dictionary<MonoBehaviour, string>();

    static void Main()
    {
        Scenes.Install();
        SceneManager.LoadScene("Menu");
        Engine.Run(0.1f);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Command(line);
            Show();
        }
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            if (w[0] == "wait")
            {
                Engine.Run(Number(w[1]));
                return;
            }
            Transform car = w[0] == "drive" || w[0] == "trigger" ? GameData.GetPlayerCar() : null;
            if (w[0] == "drive")
            {
                car.GetComponent<Rigidbody>().velocity = car.forward * Number(w[1]);
                car.rotation = Quaternion.AngleAxis(Number(w[2]), Vector3.up) * car.rotation;
            }
            else if (w[0] == "trigger")
            {
                Engine.TriggerEnter(car.gameObject, GameObject.FindGameObjectWithTag(w[1]).GetComponent<Collider>());
            }
            else if (!Press(w))
            {
                Console.WriteLine("Unknown command: " + line);
                return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            Console.WriteLine("Cannot do: " + line);
            return;
        }
        Engine.Step();
    }

    static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Calls the first public method of that name on a component in the scene; a last string parameter takes the rest.
    static bool Press(string[] w)
    {
        foreach (GameObject go in Engine.AllObjects().ToList())
        {
            foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] p = m.GetParameters();
                    bool rest = p.Length > 0 && p[p.Length - 1].ParameterType == typeof(string);
                    if (m.Name != w[0] || m.DeclaringType.Assembly == typeof(GameObject).Assembly || !(p.Length == w.Length - 1 || rest && w.Length >= p.Length))
                    {
                        continue;
                    }
                    object[] a = new object[p.Length];
                    for (int i = 0; i < p.Length; i++)
                    {
                        a[i] = rest && i == p.Length - 1 ? string.Join(" ", w.Skip(i + 1)) : Convert.ChangeType(w[i + 1], p[i].ParameterType, CultureInfo.InvariantCulture);
                    }
                    try
                    {
                        m.Invoke(c, a);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return true;
                }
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
            string v = c is Text t ? t.text : c is InputField f ? f.text : c is Slider l ? l.value.ToString(CultureInfo.InvariantCulture) : null;
            texts.TryGetValue(c, out string old);
            if (v != old && (old != null || !string.IsNullOrEmpty(v))) Console.WriteLine(c.name + ": " + v.Replace("\n", " | "));
            texts[c] = v;
        }
        foreach (var g in Engine.Errors.GroupBy(e => e.GetType().Name + ": " + e.Message))
        {
            Console.WriteLine("Error: " + g.Key + (g.Count() > 1 ? " (x" + g.Count() + ")" : ""));
        }
        Engine.Errors.Clear();
    }
}
