// Stand-in for the Unity engine (UnityEngine): not Unity, only the members that src/ calls, doing
// plainly what Unity does for these scripts, and Engine, the host side that runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

#pragma warning disable 660, 661

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    // A destroyed object equals null, as in Unity.
    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);

    // The prefab is an inactive template; its copy starts active.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // Unlike Unity, the copy keeps the original's name with no "(Clone)" suffix and always
        // ends up active, even from an inactive original. It also takes only the position:
        // rotation is ignored and the scale starts at (1, 1, 1), where Unity copies the original's
        // transform.
        var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = false };
        copy.transform.position = position;
        foreach (var component in original.components)
        {
            // Components are copied field by field, so a reference field still points where the
            // original's did. Unity instead redirects references to parts of the original onto the
            // copy.
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.SetActive(true);
        return copy;
    }

    public static void Destroy(GameObject obj)
    {
        // Destruction takes effect at once here, with OnDisable sent. Unity delays it until after
        // the current Update loop.
        if (obj != null)
        {
            obj.SetActive(false);
            obj.destroyed = true;
            obj.components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(obj);
        }
    }

    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

    public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public int layer;
    internal bool kept;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;
    public Transform transform { get; } = new();
    public GameObject gameObject => this;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        if (activeSelf)
        {
            (component as MonoBehaviour)?.Wake();
        }
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (value != activeSelf)
        {
            activeSelf = value;
            components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Wake(value));
        }
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    bool awake;
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

    public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

    IEnumerator Later(string methodName, float time)
    {
        yield return new WaitForSeconds(time);
        Send(methodName);
    }

    // Awake once, then OnEnable, as the object becomes active; OnDisable as it stops.
    internal void Wake(bool active = true)
    {
        if (active && !awake)
        {
            awake = true;
            Send("Awake");
        }
        Send(active ? "OnEnable" : "OnDisable");
    }

    // A message is found by name, whatever its access.
    internal void Send(string message, params object[] args)
    {
        var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method?.GetParameters().Length == args.Length)
        {
            method.Invoke(this, args);
        }
    }
}

// Unity's Transform is a component; here it is the position and scale alone.
public class Transform
{
    public Vector3 position, localScale = new(1, 1, 1);
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 zero => new();
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00})");
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public Vector3 normalized => this * (x == 0 && y == 0 && z == 0 ? 0 : 1 / (float)Math.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion
{
    public static Quaternion identity => new();
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Mathf
{
    public const float Epsilon = float.Epsilon;
    public static float Abs(float f) => Math.Abs(f);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static float Round(float f) => (float)Math.Round(f);
    public static float Max(float a, float b) => Math.Max(a, b);
}

public enum ForceMode2D
{
    Impulse
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    // Mass 1: an impulse adds itself to the velocity.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

// Any collider is a box here; Unity keeps the size on BoxCollider2D.
public class Collider2D : Component
{
    public Vector2 size = new(1, 1);
}

public class Animator : Component
{
    readonly Dictionary<string, bool> bools = new();
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.GetValueOrDefault(name);
}

public class SpriteRenderer : Component
{
    public Color color = new(1, 1, 1, 1);
}

// No speaker here: a sound is a console line.
public class AudioSource : Component
{
    public void Play() => Console.WriteLine("sound " + gameObject.name);
}

public class TrailRenderer : Component
{
    public bool emitting;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute
{
}

public static class Application
{
    public static void Quit() => Engine.quit = true;
}

// The host side, which Unity has no public name for: the loaded objects and the frame.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    public static bool quit;
    public static double time;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    internal static IEnumerable<T> Components<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();

    // Drops every object, those kept through loads too, and loads scene 0.
    public static void Boot()
    {
        objects.ToList().ForEach(Object.Destroy);
        routines.Clear();
        time = 0;
        quit = false;
        SceneManager.pending = 0;
        Frame(0);
    }

    // A coroutine runs up to its next yield.
    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    // One frame, in Unity's order: Start, physics, Update, coroutines; true when it ended in a
    // scene load.
    public static bool Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        time += deltaTime;
        var behaviours = Components<MonoBehaviour>().Where(b => b.enabled).ToList();
        foreach (var behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        foreach (var body in Components<Rigidbody2D>())
        {
            // Bodies only drift at their velocity, with no gravity, drag or collision response.
            // Unity's default Rigidbody2D falls under gravity.
            body.transform.position += (Vector3)(body.velocity * deltaTime);
        }
        Triggers();
        behaviours.ForEach(b => Send(b, "Update"));
        foreach (var due in routines.Where(r => r.due <= time + 1e-6).ToList())
        {
            routines.Remove(due);
            if (due.owner != null && due.owner.gameObject.activeSelf)
            {
                Resume(due.owner, due.routine);
            }
        }
        int scene = SceneManager.pending;
        SceneManager.pending = -1;
        if (scene < 0)
        {
            return false;
        }
        objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
        SceneManager.scenes[scene]();
        return true;
    }

    static void Send(MonoBehaviour behaviour, string message)
    {
        if (behaviour != null && behaviour.gameObject.activeSelf && behaviour.enabled)
        {
            behaviour.Send(message);
        }
    }

    // OnTriggerEnter2D goes to both objects when two boxes begin to overlap.
    static void Triggers()
    {
        var boxes = Components<Collider2D>().ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                Vector3 p = boxes[i].transform.position, q = boxes[j].transform.position;
                // Every pair of active boxes is tested, with no Rigidbody2D, trigger or layer
                // check. Unity needs a trigger collider and a body on one side, and it honours the
                // layer collision matrix.
                if (Math.Abs(p.x - q.x) * 2 < boxes[i].size.x + boxes[j].size.x && Math.Abs(p.y - q.y) * 2 < boxes[i].size.y + boxes[j].size.y)
                {
                    now.Add((boxes[i], boxes[j]));
                }
            }
        }
        foreach (var (a, b) in now.Except(touching).ToList())
        {
            Enter(a.gameObject, b);
            Enter(b.gameObject, a);
        }
        touching = now;
    }

    static void Enter(GameObject target, Collider2D other)
    {
        if (target.activeSelf)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnTriggerEnter2D", other));
        }
    }
}
