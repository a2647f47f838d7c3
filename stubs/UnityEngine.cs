// Stand-in for the Unity engine: runs src/ frame by frame, with simple physics; renders nothing.
global using Quaternion = System.Numerics.Quaternion;
global using Vector3 = System.Numerics.Vector3;
using System.Reflection;

namespace UnityEngine;

public static class UnityMath
{
    extension(Vector3)
    {
        public static Vector3 one => Vector3.One;
    }

    extension(Quaternion)
    {
        public static Quaternion identity => Quaternion.Identity;
    }
}

public class SerializeField : Attribute { }
public enum KeyCode { Space }
public enum CursorLockMode { None, Confined }
public enum RigidbodyConstraints { None }

public static class Time { public static float deltaTime, time; }
public static class Cursor { public static CursorLockMode lockState; }

public static class Mathf
{
    public static float SmoothStep(float from, float to, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return from + (to - from) * t * t * (3 - 2 * t);
    }
}

public static class Input
{
    public static readonly HashSet<object> down = new();
    public static float horizontal;

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetMouseButtonDown(int button) => down.Contains(button);
    /// <summary>
    /// Returns the set value at once, while Unity's keyboard Horizontal axis eases toward it over
    /// several frames.
    /// </summary>
    public static float GetAxis(string axis) => axis == "Horizontal" ? horizontal : 0;
}

public class Object
{
    public string name;

    /// <summary>
    /// Copies only the components, not child objects, whereas Unity's Instantiate copies the whole
    /// hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        (copy.transform.position, copy.transform.rotation) = (position, rotation);
        original.components.ForEach(component => copy.Add((Component)component.MemberwiseClone()));
        return copy;
    }

    public static void Destroy(GameObject obj, float t = 0) => Engine.Later(t, () => Engine.scene.Remove(obj));
}

public class GameObject : Object
{
    public string tag;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public bool CompareTag(string tag) => this.tag == tag;
}

public class Component : Object
{
    public bool enabled = true;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public static void print(object message) => Console.WriteLine(message);

    public void Invoke(string methodName, float time) => Engine.Later(time, () => Engine.Send(this, methodName));

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Later(time, () =>
    {
        Engine.Send(this, methodName);
        InvokeRepeating(methodName, repeatRate, repeatRate);
    });
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = Vector3.One;
    public Quaternion localRotation = Quaternion.Identity;

    public Transform parent
    {
        get;
        set
        {
            var worldPosition = position;
            field = value;
            position = worldPosition;
        }
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + Vector3.Transform(localPosition, parent.rotation);
        set => localPosition = parent == null ? value : Vector3.Transform(value - parent.position, Quaternion.Inverse(parent.rotation));
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 forward => Vector3.Transform(Vector3.UnitZ, rotation);
    /// <summary>
    /// Matches direct children by exact name only, whereas Unity's Find also takes "/" paths.
    /// </summary>
    public Transform Find(string name) => Engine.scene.Find(o => o.transform.parent == this && o.name == name)?.transform;
}

public class Rigidbody : Component
{
    public Vector3 velocity, angularVelocity;
    public float mass = 1, drag;
    public bool isKinematic, useGravity = true;
    public RigidbodyConstraints constraints;

    public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;
}

public class ConstantForce : Component { public Vector3 relativeForce; }

public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine(clip.name);
}

public static class Engine
{
    public static readonly List<GameObject> scene = new();
    static readonly List<(float time, Action action)> pending = new();
    static readonly HashSet<object> started = new(), touching = new();

    public static void Unload()
    {
        scene.Clear();
        pending.Clear();
    }

    internal static void Later(float delay, Action action) => pending.Add((Time.time + delay, action));

    internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
    {
        if (scene.Contains(behaviour.gameObject))
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }

    public static void Frame(float dt)
    {
        (Time.deltaTime, Time.time) = (dt, Time.time + dt);
        foreach (var message in new[] { "Start", "Update", "LateUpdate" })
        {
            foreach (var behaviour in scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && (message != "Start" || started.Add(b))).ToArray())
            {
                Send(behaviour, message);
            }
        }
        // Moves bodies once per frame after LateUpdate with the frame's dt, whereas Unity steps
        // physics on a fixed timestep before Update.
        foreach (var body in scene.Select(o => o.GetComponent<Rigidbody>()).Where(body => body is { isKinematic: false }))
        {
            var t = body.transform;
            if (body.GetComponent<ConstantForce>() is { enabled: true } force)
            {
                body.velocity += Vector3.Transform(force.relativeForce, t.rotation) * dt / body.mass;
            }
            body.velocity.Y -= body.useGravity ? 9.81f * dt : 0;
            body.velocity *= 1 - body.drag * dt;
            t.position += body.velocity * dt;
            var turn = body.angularVelocity * dt;
            t.rotation = Quaternion.CreateFromYawPitchRoll(turn.Y, turn.X, turn.Z) * t.rotation;
        }
        var colliders = scene.SelectMany(o => o.components.OfType<Collider>()).ToArray();
        // Events are sent here even when neither object has a Rigidbody, which Unity requires
        // before it reports a contact.
        foreach (var (a, b) in colliders.SelectMany(a => colliders.Select(b => (a, b))))
        {
            if (a == b || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
            {
                touching.Remove((a, b));
            }
            else if (touching.Add((a, b)))
            {
                var trigger = a.isTrigger || b.isTrigger;
                foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    Send(behaviour, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { gameObject = b.gameObject });
                }
            }
        }
        var due = pending.Where(call => call.time <= Time.time).ToList();
        pending.RemoveAll(due.Contains);
        due.ForEach(call => call.action());
        Input.down.Clear();
    }
}
