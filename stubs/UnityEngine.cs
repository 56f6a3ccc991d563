// Stand-in for the Unity engine (namespace UnityEngine), not Unity's code:
// a plain in-process frame loop with objects, messages, coroutines, time, input, PlayerPrefs and box physics,
// holding only what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// The rotation argument is ignored here, whereas Unity gives the clone that rotation.
    /// </summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, active = source.active };
        copy.transform.position = position;
        copy.components.AddRange(source.components.Skip(1).Select(c => c.Copy(copy)));
        Engine.Wake(copy);
        return (T)(original is GameObject ? copy : (Object)copy.components[source.components.IndexOf(original as Component)]);
    }

    /// <summary>
    /// Only a GameObject can be passed here, because a component fails the cast, whereas Unity's
    /// Destroy also removes a single component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => Engine.destroyAt[(GameObject)obj] = Time.time + t;

    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal bool active = true, keep;
    internal List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only this object's own scripts get OnEnable or OnDisable here; in Unity, children whose
    /// active state in the hierarchy changes get them too.
    /// </summary>
    public void SetActive(bool value)
    {
        if (active != value)
        {
            active = value;
            Engine.Message(this, value ? "OnEnable" : "OnDisable", null, true);
            Engine.Wake(this);
        }
    }

    /// <summary>
    /// Nothing is sent when a component is added here, whereas Unity calls Awake and OnEnable at
    /// once on an active object. This engine wakes scripts only at scene load, on SetActive and on
    /// Instantiate.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    /// <summary>
    /// A method that no script has is silently skipped here, whereas Unity's SendMessage by default
    /// logs an error when a message has no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => Engine.Message(this, methodName, value, false);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal virtual Component Copy(GameObject to)
    {
        Component c = (Component)MemberwiseClone();
        c.gameObject = to;
        return c;
    }
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
        // Only the parents' positions add up here; Unity also applies their rotation and scale.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }
}

public class Behaviour : Component
{
    bool on = true;
    internal bool awoken, started;

    public bool enabled
    {
        get => on;
        set
        {
            bool changed = on != value;
            on = value;
            if (changed && awoken && gameObject.activeInHierarchy)
            {
                Send(value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    // Calls a message method of the script, private or not, as Unity does.
    internal void Send(string method, object arg)
    {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
    }
}

public class MonoBehaviour : Behaviour
{
    List<IEnumerator> routines = new List<IEnumerator>();

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add(routine);
        }
    }

    internal void RunCoroutines() => routines.RemoveAll(r => !(r.Current is WaitForSeconds w && Time.time < w.until) && !r.MoveNext());

    public static void print(object message) => Debug.Log(message);

    internal override Component Copy(GameObject to)
    {
        MonoBehaviour b = (MonoBehaviour)base.Copy(to);
        b.awoken = b.started = false;
        b.routines = new List<IEnumerator>();
        return b;
    }
}

public class WaitForSeconds
{
    internal float until;

    public WaitForSeconds(float seconds) => until = Time.time + seconds;
}

// Unity's player loop: the example builds each scene through build and calls Step once a frame.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    public static Action<string> build;
    internal static string sceneToLoad;
    internal static Dictionary<GameObject, float> destroyAt = new Dictionary<GameObject, float>();

    static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

    internal static void Message(GameObject o, string method, object arg, bool awokenOnly)
    {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.enabled && (b.awoken || !awokenOnly)).ToList())
        {
            b.Send(method, arg);
        }
    }

    internal static void Wake(GameObject o)
    {
        foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken && o.activeInHierarchy).ToList())
        {
            b.awoken = true;
            b.Send("Awake", null);
            if (b.enabled)
            {
                b.Send("OnEnable", null);
            }
        }
    }

    /// <summary>
    /// Unity sends OnDestroy to the scripts of a destroyed object; here they get only OnDisable.
    /// </summary>
    static void Remove(GameObject o)
    {
        if (o.activeInHierarchy)
        {
            Message(o, "OnDisable", null, true);
        }
        objects.Remove(o);
    }

    public static void Step()
    {
        if (sceneToLoad != null)
        {
            objects.Where(o => !o.keep).ToList().ForEach(Remove);
            destroyAt.Clear();
            build(sceneToLoad);
            sceneToLoad = null;
            objects.ToList().ForEach(Wake);
        }
        // deltaTime is a fixed 0.02 s times timeScale, and FixedUpdate runs once a frame. In Unity
        // the frame time varies, and the fixed step can run zero or several times a frame.
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour b in Live().Where(b => !b.started))
        {
            b.started = true;
            b.Send("Start", null);
        }
        if (Time.timeScale > 0)
        {
            Live().ForEach(b => b.Send("FixedUpdate", null));
            Physics.Step();
        }
        Live().ForEach(b => b.Send("Update", null));
        Live().ForEach(b => b.RunCoroutines());
        foreach (GameObject o in destroyAt.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
        {
            destroyAt.Remove(o);
            Remove(o);
        }
        Input.keys.Clear();
        Input.touches = new Touch[0];
    }
}

public static class Time
{
    public static float timeScale = 1;
    public static float time;
    public static float deltaTime => 0.02f * timeScale;
}

public enum KeyCode
{
    A, E, Space, Tab
}

public enum TouchPhase
{
    Began, Ended
}

public struct Touch
{
    public TouchPhase phase;
    public Vector2 position;
}

// The example sets the keys and touches of the next frame.
public static class Input
{
    public static List<KeyCode> keys = new List<KeyCode>();
    public static Touch[] touches = new Touch[0];

    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

    public static Touch GetTouch(int index) => touches[index];
}

// Ints kept in a small file in the working directory.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static Dictionary<string, int> values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

    public static int GetInt(string key) => values.GetValueOrDefault(key);

    public static bool HasKey(string key) => values.ContainsKey(key);

    public static void SetInt(string key, int value)
    {
        values[key] = value;
        File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public static void DeleteAll()
    {
        values.Clear();
        File.Delete(file);
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogWarning(object message) => Log("Warning: " + message);

    public static void LogError(object message) => Log("Error: " + message);
}

public static class Random
{
    static System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public float magnitude => MathF.Sqrt(x * x + y * y);

    public void Normalize() => this = new Vector2(x / magnitude, y / magnitude);

    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 up => new Vector3(0, 1);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => new Quaternion();

    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float mass = 1;
    public bool isKinematic;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
}

public enum ForceMode
{
    Impulse
}

// Colliders are boxes around their object's position.
public abstract class Collider : Component
{
    public bool isTrigger;
    internal abstract Vector3 Size { get; }
    internal float Min(int i) => transform.position[i] - Size[i] / 2;
    internal float Max(int i) => transform.position[i] + Size[i] / 2;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
    internal override Vector3 Size => size;
}

public class CapsuleCollider : Collider
{
    public float height = 2;
    internal override Vector3 Size => new Vector3(1, height, 1);
}

public struct RaycastHit
{
    public float distance;
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    static List<Collider> Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToList();

    static bool Overlap(Collider a, Collider b, int axis) => a.Min(axis) < b.Max(axis) && b.Min(axis) < a.Max(axis);

    // The nearest collider along the ray within maxDistance, leaving out the colliders that hold the ray's start;
    // a ray along an axis divides by zero into infinities, which keep or drop the box as its slab holds the start.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit { distance = float.MaxValue };
        foreach (Collider c in Colliders())
        {
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float a = (c.Min(i) - origin[i]) / direction[i], b = (c.Max(i) - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            if (near > 0 && near <= far && near < hitInfo.distance)
            {
                hitInfo.distance = near;
            }
        }
        return hitInfo.distance <= maxDistance;
    }

    // Bodies fall with gravity, move by their velocity and land on the top of a solid collider below them;
    // colliders that start to overlap, one of them a trigger, get OnTriggerEnter.
    internal static void Step()
    {
        List<Collider> colliders = Colliders();
        foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null && !r.isKinematic).ToList())
        {
            Transform t = body.transform;
            Collider own = body.GetComponent<Collider>();
            float from = t.position.y;
            body.velocity += new Vector3(0, -9.81f * Time.deltaTime);
            t.position += body.velocity * Time.deltaTime;
            foreach (Collider c in colliders.Where(c => !c.isTrigger && c != own && Overlap(c, own, 0)))
            {
                if (from >= c.Max(1) && own.Min(1) < c.Max(1))
                {
                    t.position = new Vector3(t.position.x, c.Max(1) + own.Size.y / 2, t.position.z);
                    body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
                }
            }
        }
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            // A trigger event here needs no Rigidbody, whereas Unity sends OnTriggerEnter only
            // when one of the two has one. OnTriggerStay and OnTriggerExit are never sent here.
            foreach (Collider b in colliders.Skip(i + 1).Where(b => (colliders[i].isTrigger || b.isTrigger) && Enumerable.Range(0, 3).All(axis => Overlap(colliders[i], b, axis))))
            {
                Collider a = colliders[i];
                if (now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Engine.Message(a.gameObject, "OnTriggerEnter", b, true);
                    Engine.Message(b.gameObject, "OnTriggerEnter", a, true);
                }
            }
        }
        touching = now;
    }
}

public class Animator : Component
{
    /// <summary>
    /// Unity's Animator writes nothing to the log; here each trigger is logged, and that line shows
    /// in the example's output.
    /// </summary>
    public void SetTrigger(string name) => Debug.Log(gameObject.name + " plays " + name);
}

public static class Shader
{
    static HashSet<string> keywords = new HashSet<string>();

    public static void EnableKeyword(string keyword) => keywords.Add(keyword);

    public static void DisableKeyword(string keyword) => keywords.Remove(keyword);

    public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
}

// Like Unity's, vertices and normals hand out and take copies.
public class Mesh : Object
{
    Vector3[] v = new Vector3[0], n = new Vector3[0];

    public Vector3[] vertices { get => (Vector3[])v.Clone(); set => v = (Vector3[])value.Clone(); }
    public Vector3[] normals { get => (Vector3[])n.Clone(); set => n = (Vector3[])value.Clone(); }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public class ExecuteInEditMode : Attribute
{
}

public class RequireComponent : Attribute
{
    public RequireComponent(Type type)
    {
    }
}
