// A plain stand-in for Unity's objects, frame loop and coroutines; it is not Unity.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

/// <summary>A scene thing; destroyed, it equals null.</summary>
public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a ? a : null, b ? b : null);
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Only this object's own components are copied, shallowly by MemberwiseClone; Unity also
    /// copies the child objects, which this stub leaves out.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        copy.transform.localScale = original.transform.localScale;
        copy.transform.position = position;
        foreach (var component in original.components.Where(c => c is not Transform))
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.Add(clone);
        }
        return copy;
    }

    public static void Destroy(Object obj, float delay = 0f) => Engine.Later(delay, () => Engine.Remove(obj));
}

/// <summary>A scene object holding components.</summary>
public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal bool activeSelf = true;
    internal readonly List<Component> components = new();
    public readonly Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = AddComponent<Transform>();
    }

    public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes; Unity would also send OnEnable or OnDisable, which no script gets
    /// here.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T { gameObject = this });

    internal Component Add(Component component)
    {
        components.Add(component);
        // Awake is sent at once, even on an inactive object, whereas Unity waits until the object
        // is first active.
        Engine.Send(component, "Awake");
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

/// <summary>A part of a GameObject.</summary>
public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public bool CompareTag(string tag) => gameObject.tag == tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
        for (var t = transform; t; t = t.parent)
        {
            if (t.GetComponent<T>() is T found)
            {
                return found;
            }
        }
        return default;
    }
}

/// <summary>A component that can be switched off.</summary>
public class Behaviour : Component
{
    public bool enabled = true;
}

/// <summary>A script, sent its messages by name.</summary>
public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });

    public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.body == routine);
}

/// <summary>A child follows its parent and mirrors with its scale.</summary>
public class Transform : Component
{
    Vector3 local;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Transform parent { get; private set; }

    Vector3 origin => parent ? parent.position : default;
    /// <summary>
    /// Only the direct parent's scale counts, unlike Unity, which multiplies the scales of all
    /// ancestors.
    /// </summary>
    Vector3 scale => parent ? parent.localScale : new Vector3(1, 1, 1);

    public Vector3 position
    {
        get => new Vector3(origin.x + local.x * scale.x, origin.y + local.y * scale.y, origin.z + local.z * scale.z);
        set => local = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
    }

    public void SetParent(Transform newParent)
    {
        var world = position;
        parent = newParent;
        position = world;
    }
}

/// <summary>The host's part: the scene, frames in Unity's order, serialized fields.</summary>
public static class Engine
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Routine> routines = new();
    static readonly List<(float due, Action act)> later = new();

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public object wait;
        public float due;
    }

    /// <summary>Empties the scene and restarts the clock.</summary>
    public static void Reset()
    {
        objects.Clear();
        routines.Clear();
        later.Clear();
        Physics2D.touching.Clear();
        Time.time = 0;
    }

    public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

    public static void Set(object target, string field, object value) => target.GetType().GetField(field, Members).SetValue(target, value);

    public static void Step()
    {
        Time.frameCount++;
        Time.time += Time.deltaTime;
        foreach (var m in Scripts().Where(m => !m.started).ToList())
        {
            m.started = true;
            Send(m, "Start");
        }
        // Exactly one FixedUpdate runs per frame, as the fixed 0.02 step matches the frame time;
        // Unity may run none or several in a frame.
        Each("FixedUpdate");
        Physics2D.Step();
        ResumeWhere(r => r.wait is WaitForFixedUpdate);
        Each("Update");
        ResumeWhere(r => r.wait is not WaitForFixedUpdate && r.due <= Time.time);
        foreach (var item in later.Where(l => l.due <= Time.time).ToList())
        {
            later.Remove(item);
            item.act();
        }
    }

    internal static void Later(float delay, Action act) => later.Add((Time.time + delay, act));

    internal static void Resume(Routine r)
    {
        routines.Remove(r);
        // Only a destroyed owner ends a routine; Unity also stops an object's coroutines when that
        // object is deactivated.
        if (r.owner && r.body.MoveNext())
        {
            r.wait = r.body.Current;
            // A null wait lasts one frame.
            r.due = Time.time + (r.wait is WaitForSeconds w ? w.seconds : Time.deltaTime);
            routines.Add(r);
        }
    }

    static void ResumeWhere(Func<Routine, bool> ready) => routines.Where(ready).ToList().ForEach(Resume);

    static IEnumerable<MonoBehaviour> Scripts(GameObject only = null) =>
        objects.Where(o => (only == null || o == only) && o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(m => m.enabled);

    internal static void Each(string message, GameObject only = null, object argument = null)
    {
        foreach (var m in Scripts(only).ToList())
        {
            Send(m, message, argument == null ? [] : [argument]);
        }
    }

    internal static void Send(Component component, string message, params object[] arguments) =>
        component.GetType().GetMethod(message, Members)?.Invoke(component, arguments);

    internal static void Remove(Object obj)
    {
        if (!obj)
        {
            return;
        }
        if (obj is GameObject g)
        {
            objects.Where(o => o.transform.parent == g.transform).ToList().ForEach(Remove);
            g.components.ToList().ForEach(Remove);
            objects.Remove(g);
        }
        else if (obj is Component c)
        {
            Send(c, "OnDestroy");
            c.gameObject.components.Remove(c);
        }
        obj.destroyed = true;
    }
}
