// Stand-in for the Unity engine (UnityEngine): Resources (JSON assets and prefabs beside the assemblies) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public static Object Load(string path) => Load(path, typeof(Object));

    public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

    public static Object Load(string path, Type type)
    {
        if (!cache.TryGetValue(path, out Object o))
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            JsonElement j = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            if (j.TryGetProperty("components", out _) || j.TryGetProperty("children", out _))
                o = Json.Prefab(j, null);
            else
            {
                Type t = j.TryGetProperty("$type", out JsonElement n) ? Json.Find(n.GetString()) : type;
                if (t.IsAbstract || t == typeof(Object) || typeof(Component).IsAssignableFrom(t))
                    return null;
                o = (Object)Json.Read(j, t, null);
            }
            o.name = o.name ?? Path.GetFileName(path);
            cache[path] = o;
        }
        if (o is GameObject g && typeof(Component).IsAssignableFrom(type))
            return g.GetComponent(type);
        return type.IsInstanceOfType(o) ? o : null;
    }

    /// <summary>
    /// This clears the whole cache at once and returns nothing, so the next Load builds new
    /// objects. Unity unloads only assets that are no longer referenced, and returns an
    /// AsyncOperation.
    /// </summary>
    public static void UnloadUnusedAssets() => cache.Clear();
}

public static class JsonUtility
{
    public static T FromJson<T>(string json) => (T)Json.Read(JsonDocument.Parse(json).RootElement, typeof(T), null);

    public static void FromJsonOverwrite(string json, object objectToOverwrite) => Json.Fill(objectToOverwrite, JsonDocument.Parse(json).RootElement, null);

    public static string ToJson(object obj)
    {
        MemoryStream ms = new MemoryStream();
        using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
            Json.Write(w, obj, true);
        return Encoding.UTF8.GetString(ms.ToArray());
    }
}

static class Json
{
    const BindingFlags Pub = BindingFlags.Public | BindingFlags.Instance;
    static Dictionary<string, Type> types = new Dictionary<string, Type>();

    internal static Type Find(string name)
    {
        if (!types.TryGetValue(name, out Type t))
        {
            t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types).FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
            types[name] = t ?? throw new Exception("Unknown type " + name);
        }
        return t;
    }

    static IEnumerable<Type> Types(Assembly a)
    {
        try
        {
            return a.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(t => t != null);
        }
    }

    static IEnumerable<JsonProperty> Members(JsonElement j, string key) => j.TryGetProperty(key, out JsonElement m) ? m.EnumerateObject() : new JsonProperty[0];

    internal static GameObject Prefab(JsonElement j, GameObject root)
    {
        GameObject g = new GameObject(j.TryGetProperty("name", out JsonElement n) ? n.GetString() : null, false) { src = j };
        foreach (JsonProperty p in j.EnumerateObject())
        {
            if (p.Name == "tag")
                g.tag = p.Value.GetString();
            else if (p.Name == "layer")
                g.layer = p.Value.GetInt32();
            else if (p.Name == "active")
                g.SetActive(p.Value.GetBoolean());
            else if (p.Name == "children")
            {
                foreach (JsonElement k in p.Value.EnumerateArray())
                    Prefab(k, root ?? g).transform.Attach(g.transform);
            }
        }
        foreach (JsonProperty p in Members(j, "components").Where(p => p.Name != "Transform"))
        {
            Component c = (Component)Activator.CreateInstance(Find(p.Name), true);
            c.gameObject = g;
            g.comps.Add(c);
        }
        if (root == null)
        {
            foreach (Transform x in g.GetComponentsInChildren<Transform>(true))
            {
                foreach (JsonProperty p in Members(x.gameObject.src, "components"))
                    Fill(p.Name == "Transform" ? x : x.gameObject.GetComponent(Find(p.Name)), p.Value, g);
            }
        }
        return g;
    }

    internal static void Fill(object o, JsonElement j, GameObject root)
    {
        foreach (JsonProperty p in j.EnumerateObject().Where(p => p.Name != "$type"))
        {
            FieldInfo f = o.GetType().GetField(p.Name, Pub | BindingFlags.NonPublic);
            if (f != null)
                f.SetValue(o, Read(p.Value, f.FieldType, root));
            else
            {
                // A JSON key that matches no field or property throws here. Unity's JsonUtility
                // skips keys the type does not have.
                PropertyInfo q = o.GetType().GetProperty(p.Name) ?? throw new Exception("No field " + p.Name + " in " + o.GetType());
                q.SetValue(o, Read(p.Value, q.PropertyType, root));
            }
        }
    }

    internal static object Read(JsonElement v, Type t, GameObject root)
    {
        switch (v.ValueKind)
        {
            case JsonValueKind.Null:
                return null;
            case JsonValueKind.True:
            case JsonValueKind.False:
                return v.GetBoolean();
            case JsonValueKind.Number:
                return t.IsEnum ? Enum.ToObject(t, v.GetInt64()) : Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            case JsonValueKind.String:
                string s = v.GetString();
                return t.IsEnum ? Enum.Parse(t, s) : typeof(Object).IsAssignableFrom(t) ? Ref(s, t, root) : s;
            case JsonValueKind.Array:
                Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                FieldInfo[] fs = t.GetFields(Pub);
                object[] items = v.EnumerateArray().Select((x, i) => Read(x, e ?? fs[i].FieldType, root)).ToArray();
                if (e == null)
                {
                    object o = New(t);
                    for (int i = 0; i < items.Length; i++)
                        fs[i].SetValue(o, items[i]);
                    return o;
                }
                Array a = Array.CreateInstance(e, items.Length);
                items.CopyTo(a, 0);
                return t.IsArray ? a : Activator.CreateInstance(t, a);
            default:
                if (v.TryGetProperty("$type", out JsonElement n))
                    t = Find(n.GetString());
                object r = New(t);
                Fill(r, v, root);
                return r;
        }
    }

    static object New(Type t) => t == typeof(Color) ? new Color(0, 0, 0) : Activator.CreateInstance(t, true);

    static object Ref(string s, Type t, GameObject root)
    {
        if (root != null && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
        {
            GameObject g = s == "" || s == "." ? root : root.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == s)?.gameObject;
            if (g != null)
                return t == typeof(GameObject) ? g : g.GetComponent(t);
        }
        return s == "" ? null : Resources.Load(s, t);
    }

    internal static void Write(Utf8JsonWriter w, object v, bool top = false)
    {
        // Fields that hold a UnityEngine.Object are written as null. Unity's JsonUtility writes an
        // instance ID for them.
        if (v is null || v is Object && !top)
            w.WriteNullValue();
        else if (v is IConvertible)
            JsonSerializer.Serialize(w, v, v.GetType());
        else if (v is IEnumerable || v is Vector3 || v is Color)
        {
            // Vector3, Color and any IEnumerable are written as JSON arrays here. Unity's
            // JsonUtility writes Vector3 and Color as objects with named fields such as x, y and
            // z.
            w.WriteStartArray();
            foreach (object x in v as IEnumerable ?? v.GetType().GetFields(Pub).Select(f => f.GetValue(v)))
                Write(w, x);
            w.WriteEndArray();
        }
        else
        {
            w.WriteStartObject();
            foreach (FieldInfo f in v.GetType().GetFields(Pub))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(v));
            }
            w.WriteEndObject();
        }
    }
}
