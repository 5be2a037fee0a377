// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public class Object
{
    internal bool dead;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => !(o is null) && !o.dead;

    public static bool operator ==(Object a, Object b)
    {
        bool x = a, y = b;
        return x && y ? ReferenceEquals(a, b) : x == y;
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public override bool Equals(object o) => o is Object b ? this == b : o == null && !this;

    public override int GetHashCode() => base.GetHashCode();

    public static void Destroy(Object obj, float t = 0f) => Engine.doomed.Add((obj, Time.time + t));

    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

    public static void DontDestroyOnLoad(Object obj) => ((obj as GameObject) ?? ((Component)obj).gameObject).Root.ddol = true;

    public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, position, rotation);

    static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
    {
        Component c = original as Component;
        // The clone is rebuilt from the JSON the original was loaded from, so changes made to the
        // original at runtime are not carried over. Unity's Instantiate copies the object's
        // current state.
        GameObject o = c ? c.gameObject : original as GameObject, g = Json.Prefab(o.src, null);
        g.name = o.name + "(Clone)";
        if (position.HasValue)
        {
            g.transform.position = position.Value;
            g.transform.rotation = rotation.Value;
        }
        Engine.Enter(g);
        return c ? (T)(Object)g.GetComponent(c.GetType()) : (T)(Object)g;
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static Object FindObjectOfType(Type type) => Found(type).FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => Found(typeof(T)).Cast<T>().ToArray();

    /// <summary>
    /// Only components on active objects are searched, so asking for GameObject finds nothing here.
    /// Unity's FindObjectOfType(typeof(GameObject)) does return GameObjects.
    /// </summary>
    static IEnumerable<Object> Found(Type type)
    {
        return Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType);
    }
}

public class ScriptableObject : Object { }

public class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool scene, ddol;
    internal JsonElement src;

    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }
    public GameObject gameObject => this;

    public GameObject(string name = "New Game Object") : this(name, true) { }

    internal GameObject(string name, bool inScene)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        comps.Add(transform);
        if (scene = inScene)
            Engine.all.Add(this);
    }

    internal GameObject Root => transform.parent is null ? this : transform.parent.gameObject.Root;

    public bool activeInHierarchy => scene && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool was = activeInHierarchy;
        activeSelf = value;
        Engine.Changed(this, was);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (!typeof(Component).IsAssignableFrom(type) || type == typeof(Transform))
            throw new ArgumentException(type + " is not a Component that can be added");
        Component c = (Component)Activator.CreateInstance(type, true);
        c.gameObject = this;
        comps.Add(c);
        if (c is MonoBehaviour m)
            Engine.Wake(m);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

    public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);

    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> list = new List<T>();
        Collect(list, includeInactive);
        return list.ToArray();
    }

    void Collect<T>(List<T> list, bool all)
    {
        if (!all && !activeSelf)
            return;
        list.AddRange(comps.OfType<T>());
        foreach (Transform k in transform.kids)
            k.gameObject.Collect(list, all);
    }

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    /// <summary>
    /// A tag that no object uses gives an empty array here, and null from FindGameObjectWithTag.
    /// Unity throws for a tag that is not defined in the project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();

    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component
{
    bool on = true;

    public bool enabled
    {
        get => on;
        set
        {
            on = value;
            if (this is MonoBehaviour m)
                Engine.Wake(m);
        }
    }

    public bool isActiveAndEnabled => on && !dead && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoke, live, started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = this };
        c.stack.Push(routine);
        Engine.cos.Add(c);
        c.Step();
        return c;
    }

    public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time)).invoke = true;

    IEnumerator Later(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        Engine.Call(this, methodName);
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Coroutine
{
    internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal MonoBehaviour owner;
    internal bool invoke;
    internal int frame;
    internal float wake;

    internal void Step()
    {
        frame = Time.frameCount;
        while (stack.Count > 0)
        {
            IEnumerator e = stack.Peek();
            try
            {
                if (!e.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
            }
            catch (Exception x)
            {
                Engine.LogException(x);
                break;
            }
            // Any other yielded value waits one frame here, including a Coroutine returned by
            // StartCoroutine. Unity waits for that Coroutine to finish.
            if (!(e.Current is IEnumerator inner))
            {
                wake = e.Current is WaitForSeconds w ? Time.time + w.seconds - 1e-4f : 0f;
                return;
            }
            stack.Push(inner);
        }
        Engine.cos.Remove(this);
    }
}
