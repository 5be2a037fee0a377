// Stand-in for the Unity engine (UnityEngine): the frame driver that plays the engine's player loop (not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static List<Exception> Errors = new List<Exception>();
    internal static List<GameObject> all = new List<GameObject>();
    internal static List<(Object o, float t)> doomed = new List<(Object, float)>();
    internal static List<Coroutine> cos = new List<Coroutine>();
    static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

    public static void LogException(Exception e) => Errors.Add(e);

    public static IEnumerable<GameObject> AllObjects() => all.ToArray();

    public static void Step(float dt = 0.02f)
    {
        // deltaTime is the fixed dt passed to Step, times timeScale. Unity measures it from real
        // frame time instead.
        Time.deltaTime = dt * Time.timeScale;
        Time.clock += Time.deltaTime;
        Time.frameCount++;
        foreach (MonoBehaviour m in Behaviours().Where(m => m.awoke && !m.started && m.isActiveAndEnabled))
        {
            m.started = true;
            Call(m, "Start");
        }
        Phase("Update");
        foreach (Coroutine c in cos.ToArray().Where(c => cos.Contains(c) && c.frame < Time.frameCount && Time.time >= c.wake))
            c.Step();
        Phase("LateUpdate");
        // The only physics here moves each Rigidbody on an active object by velocity times
        // deltaTime, after LateUpdate. There is no FixedUpdate, gravity, drag or collision. Unity
        // runs its physics step on the fixed timestep, before Update.
        foreach (Rigidbody r in all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()))
            r.transform.position += r.velocity * Time.deltaTime;
        foreach ((Object o, float t) d in doomed.Where(d => d.t <= Time.time + 1e-4f).ToArray())
        {
            doomed.Remove(d);
            DestroyNow(d.o);
        }
    }

    public static void Run(float seconds, float dt = 0.02f)
    {
        for (int i = (int)Math.Ceiling(seconds / dt - 0.001); i > 0; i--)
            Step(dt);
    }

    public static void Reset()
    {
        foreach (GameObject g in all.ToArray())
            DestroyNow(g);
        doomed.Clear();
        cos.Clear();
        Resources.cache.Clear();
        SceneManager.active = default;
        Time.clock = Time.deltaTime = Time.frameCount = 0;
        Time.timeScale = 1;
        Errors.Clear();
    }

    public static void Broadcast(string method, params object[] args)
    {
        foreach (MonoBehaviour m in Behaviours().Where(m => m.isActiveAndEnabled))
            Call(m, method, args);
    }

    public static void SendMessage(GameObject go, string method, params object[] args)
    {
        foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
            Call(m, method, args);
    }

    public static void TriggerEnter(GameObject mover, Collider trigger) => SendMessage(mover, "OnTriggerEnter", trigger);

    static MonoBehaviour[] Behaviours() => all.ToArray().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray();

    static void Phase(string method)
    {
        foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.isActiveAndEnabled))
            Call(m, method);
    }

    internal static void Call(MonoBehaviour m, string method, params object[] args)
    {
        (Type, string, int) key = (m.GetType(), method, args.Length);
        if (!methods.TryGetValue(key, out MethodInfo mi))
        {
            for (Type t = key.Item1; t != null && mi == null; t = t.BaseType)
            {
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            }
            methods[key] = mi;
        }
        try
        {
            if (mi?.Invoke(m, args) is IEnumerator e)
                m.StartCoroutine(e);
        }
        catch (Exception e)
        {
            LogException(e is TargetInvocationException t ? t.InnerException : e);
        }
    }

    internal static void Wake(MonoBehaviour m)
    {
        bool act = m.gameObject.activeInHierarchy;
        if (act && !m.awoke)
        {
            m.awoke = true;
            Call(m, "Awake");
            act = m.gameObject.activeInHierarchy;
        }
        bool on = act && m.enabled && !m.dead;
        if (m.awoke && on != m.live)
        {
            m.live = on;
            if (!act)
                cos.RemoveAll(c => c.owner == m && !c.invoke);
            Call(m, on ? "OnEnable" : "OnDisable");
        }
    }

    internal static void Changed(GameObject g, bool was)
    {
        if (was != g.activeInHierarchy)
            Refresh(g);
    }

    static void Refresh(GameObject g)
    {
        foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
            Wake(m);
        foreach (Transform k in g.transform)
            Refresh(k.gameObject);
    }

    internal static void Enter(GameObject g)
    {
        foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.scene = true;
            all.Add(t.gameObject);
        }
        Refresh(g);
    }

    internal static void DestroyNow(Object o)
    {
        if (!o)
            return;
        if (o is GameObject g)
        {
            foreach (Transform k in g.transform)
                DestroyNow(k.gameObject);
            foreach (Component c in g.comps.Where(c => !(c is Transform)).ToArray())
                DestroyNow(c);
            g.transform.Attach(null);
            g.transform.dead = true;
            g.scene = false;
            all.Remove(g);
        }
        else if (o is Component c)
        {
            if (c is MonoBehaviour m)
            {
                m.dead = true;
                Wake(m);
                if (m.awoke)
                    Call(m, "OnDestroy");
                cos.RemoveAll(x => x.owner == m);
            }
            c.gameObject.comps.Remove(c);
        }
        o.dead = true;
    }
}
