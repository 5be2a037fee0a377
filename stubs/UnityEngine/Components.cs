// Stand-in for the Unity engine (UnityEngine): Transform, physics, rendering and audio components and assets.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    internal List<Transform> kids = new List<Transform>();
    Transform mParent;

    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
        get => mParent;
        set
        {
            bool was = gameObject.activeInHierarchy;
            Attach(value);
            Engine.Changed(gameObject, was);
        }
    }

    internal void Attach(Transform p)
    {
        mParent?.kids.Remove(this);
        mParent = p;
        p?.kids.Add(this);
    }

    public int childCount => kids.Count;

    public Transform GetChild(int index) => kids[index];

    public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

    public Vector3 position
    {
        // Parent scale is ignored here: the world position is only the parent's position plus the
        // parent's rotation applied to localPosition. Unity also multiplies localPosition by the
        // parent's lossy scale first.
        get => mParent is null ? localPosition : mParent.position + mParent.rotation * localPosition;
        set => localPosition = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
    }

    public Quaternion rotation
    {
        get => mParent is null ? localRotation : mParent.rotation * localRotation;
        set => localRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value;
    }

    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
}

public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float angularDrag = 0.05f;
    public RigidbodyInterpolation interpolation;
}

public class Collider : Behaviour
{
    public bool isTrigger;
}

public struct JointSpring
{
    public float spring, damper;
}

public class WheelCollider : Collider
{
    /// <summary>
    /// In this stub isGrounded is a settable field that starts true. In Unity it is read-only and
    /// comes from the wheel's physics contact.
    /// </summary>
    public bool isGrounded = true;
    public float suspensionDistance = 0.3f;
    public JointSpring suspensionSpring;
}

public class Mesh : Object { }

public class Texture : Object { }

public class Material : Object
{
    public Color color = Color.white;
    HashSet<string> keywords = new HashSet<string>();
    Dictionary<string, object> values = new Dictionary<string, object>();

    public Material() { }

    public Material(Material source)
    {
        name = source.name;
        color = source.color;
        keywords = new HashSet<string>(source.keywords);
        values = new Dictionary<string, object>(source.values);
    }

    public void EnableKeyword(string keyword) => keywords.Add(keyword);
    public void SetTexture(string key, Texture value) => values[key] = value;
    public Texture GetTexture(string key) => values.GetValueOrDefault(key) as Texture;
    public void SetFloat(string key, float value) => values[key] = value;
    public float GetFloat(string key) => values.GetValueOrDefault(key) as float? ?? 0f;

    public void SetColor(string key, Color value)
    {
        if (key == "_Color")
            color = value;
        values[key] = value;
    }
}

public class Renderer : Behaviour
{
    public Material[] sharedMaterials = new Material[0];
    bool copied;

    public Material[] materials
    {
        get
        {
            if (!copied)
                sharedMaterials = Array.ConvertAll(sharedMaterials, m => m is null ? null : new Material(m));
            copied = true;
            return sharedMaterials;
        }
        set
        {
            sharedMaterials = value;
            copied = false;
        }
    }
}

public class MeshRenderer : Renderer { }

public class AudioSource : Behaviour
{
    public bool isPlaying;

    /// <summary>
    /// Play only sets isPlaying, and nothing ever sets it back to false. In Unity, isPlaying turns
    /// false once the clip ends or the source is stopped.
    /// </summary>
    public void Play() => isPlaying = true;
}
