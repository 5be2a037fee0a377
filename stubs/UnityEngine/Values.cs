// Stand-in for the Unity engine (UnityEngine): value types, math, time, application, screen, quality, logging and attributes.
using System;
using System.Globalization;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 right => new Vector3(1, 0, 0);

    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public override bool Equals(object o) => o is Vector3 v && this == v;
    public override int GetHashCode() => (x, y, z).GetHashCode();

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

    public static float Angle(Vector3 a, Vector3 b)
    {
        return a == zero || b == zero ? 0f : (float)Math.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1f, 1f)) * Mathf.Rad2Deg;
    }
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        double h = angle * Math.PI / 360;
        Vector3 n = axis.normalized * (float)Math.Sin(h);
        return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(h));
    }

    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized;
        return Euler(-(float)Math.Asin(f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
    }

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public Vector3 eulerAngles => new Vector3(Deg(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Deg(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Deg(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

    static float Deg(double r) => (float)((r * 180 / Math.PI + 360) % 360);

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color white => new Color(1, 1, 1);
    public static Color grey => new Color(0.5f, 0.5f, 0.5f);
    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);

    public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
    public static bool operator !=(Color p, Color q) => !(p == q);

    public override bool Equals(object o) => o is Color c && this == c;
    public override int GetHashCode() => (r, g, b, a).GetHashCode();
}

public struct Matrix4x4
{
    public float m00, m11, m22, m33;

    public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
}

public static class Mathf
{
    public const float Rad2Deg = 180f / (float)Math.PI;

    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
}

public static class Random
{
    static System.Random rng = new System.Random();

    public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
}

public static class Time
{
    internal static double clock;
    public static float deltaTime;
    public static float timeScale = 1f;
    public static int frameCount;

    public static float time => (float)clock;
}

public enum SystemLanguage { English, Russian }

public static class Application
{
    public static bool isPlaying => true;

    public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English;
}

public static class Screen
{
    public static int width = 1920, height = 1080;

    public static void SetResolution(int w, int h, bool fullscreen) => (width, height) = (w, h);
}

public static class QualitySettings
{
    static int level = 2;

    public static int GetQualityLevel() => level;

    public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
}

public static class Debug
{
    public static void LogException(Exception e) => Engine.LogException(e);
}

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
public class HideInInspector : Attribute { }
