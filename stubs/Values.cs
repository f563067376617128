// A plain stand-in for Unity's values, clock, animator, audio and preferences; it is not Unity.
using System.Globalization;

namespace UnityEngine;

/// <summary>A 2D vector.</summary>
public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => default;
    public static Vector2 right => new Vector2(1, 0);
    public static Vector2 left => new Vector2(-1, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + new Vector2(b.x - a.x, b.y - a.y) * Mathf.Clamp(t, 0, 1);
}

/// <summary>A 3D vector.</summary>
public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 right => new Vector3(1, 0);
    public static Vector3 left => new Vector3(-1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
}

/// <summary>A rotation; nothing rotates here.</summary>
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 angles) => new Quaternion { eulerAngles = angles };
}

/// <summary>Float helpers.</summary>
public static class Mathf
{
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static float Abs(float f) => Math.Abs(f);
    public static float Log10(float f) => MathF.Log10(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

/// <summary>A colour.</summary>
public struct Color
{
    public float r, g, b;

    public static Color yellow => new Color { r = 1, g = 1 };
    public static Color blue => new Color { b = 1 };
}

/// <summary>The clock that Engine.Step advances.</summary>
public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime => 0.02f;
    public static int frameCount { get; internal set; }
}

/// <summary>Waits for a time.</summary>
public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

/// <summary>Waits for the next physics step.</summary>
public class WaitForFixedUpdate
{
}

/// <summary>A field a scene sets.</summary>
public class SerializeField : Attribute
{
}

/// <summary>A heading in the editor.</summary>
public class Header : Attribute
{
    public Header(string header)
    {
    }
}

/// <summary>The log, written to standard output.</summary>
public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

/// <summary>Editor drawing; draws nothing.</summary>
public static class Gizmos
{
    public static Color color;

    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }

    public static void DrawLine(Vector3 from, Vector3 to)
    {
    }
}

/// <summary>Animation parameters; a set trigger reads true.</summary>
public class Animator : Behaviour
{
    readonly Dictionary<string, bool> parameters = new();

    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetTrigger(string name) => parameters[name] = true;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
}

/// <summary>Draws nothing here.</summary>
public class SpriteRenderer : Component
{
}

/// <summary>A sound, known by its name.</summary>
public class AudioClip : Object
{
}

/// <summary>Prints a clip that starts, and a playing loop's volume changes.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    float level = 1;

    public bool isPlaying { get; private set; }

    public float volume
    {
        get => level;
        set
        {
            if (isPlaying && value != level)
            {
                Console.WriteLine($"sound {clip.name} volume {value}");
            }
            level = value;
        }
    }

    public void Play()
    {
        isPlaying = true;
        PlayOneShot(clip);
    }

    public void PlayOneShot(AudioClip sound) => Console.WriteLine($"sound {sound.name}");

    public void PlayDelayed(float delay) => Engine.Later(delay, Play);
}

/// <summary>Settings saved in a file in the working folder.</summary>
public static class PlayerPrefs
{
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, float> saved;

    static Dictionary<string, float> Values => saved ??= File.Exists(FileName)
        ? File.ReadLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
        : new();

    public static float GetFloat(string key, float defaultValue) => Values.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => Values[key] = value;
    public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }
}
